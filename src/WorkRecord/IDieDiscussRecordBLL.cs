using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA;

namespace IXLETIX.WorkRecord
{
	/// <summary>
	/// 死亡病例讨论接口
	/// </summary>
	public interface IDieDiscussRecordBLL
	{
        /// <summary>
        /// 增加一条数据
        /// </summary>
        bool Add(DieDiscussRecordModel model);

        /// <summary>
        /// 删除一条数据
        /// </summary>
        bool Del(string strWhere);

		/// <summary>
		/// 获得数据列表
		/// </summary>
		DataSet GetList(string strWhere);

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <param name="currentPage">当前（第几页，从1开始）</param>
        /// <param name="pageSize">一页的数据量</param>
        /// <param name="strSort">排序条件，如" order by id desc"</param>
        DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort);

        /// <summary>
        /// 获得数据实体
        /// </summary>
        /// <param name="id"></param>
        DieDiscussRecordModel GetModel(string id);

        /// <summary>
        /// 修改一条数据
        /// </summary>
        bool Update(DieDiscussRecordModel model);

        /// <summary>
        /// 查询病人信息
        /// </summary>
        DataSet GetPatientByInputCode(string inputCode);

        /// <summary>
        /// 查询诊断信息
        /// </summary>
        DataSet GetDiagnosisByInputCode(string inputCode);

        /// <summary>
        /// 查询人员信息
        /// </summary>
        DataSet GetUsersByStrWhere(string strWhere);

        /// <summary>
        /// 查询科室
        /// </summary>
        /// <returns></returns>
        DataSet GetDepts();

        /// <summary>
        /// 查询科室列表
        /// </summary>
        DataSet GetDeptsList();
    }
}
