using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA;

namespace IXLETIX.WorkRecord
{
	/// <summary>
	/// 护理查房接口
	/// </summary>
	public interface INursingCheckRoomRecordBLL
	{
        /// <summary>
        /// 获取护理查房信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        NursingCheckRoomRecordModel GetModel(string id);

        /// <summary>
        /// 增加一条记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool Add(NursingCheckRoomRecordModel model);

        /// <summary>
        /// 更新一条记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool Update(NursingCheckRoomRecordModel model);

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        bool Del(string strWhere);

        /// <summary>
        /// 获取护理查房信息列表
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        DataSet GetList(string strWhere);

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        /// <param name="strWhere"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="strSort"></param>
        /// <returns></returns>
        DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort);

        /// <summary>
        /// 根据病人拼音码，获取病人信息
        /// </summary>
        /// <param name="inputCode"></param>
        /// <returns></returns>
        DataSet GetPatientByInputCode(string inputCode);
    }

}
