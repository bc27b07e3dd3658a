using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA;

namespace IXLETIX.WorkRecord
{
	/// <summary>
	/// 领导检查接口
	/// </summary>
	public interface ILeaderCheckRecordBLL
	{
        /// <summary>
        /// 根据id获取数据
        /// </summary>
        LeaderCheckRecordModel GetModel(string id);

        /// <summary>
        /// 增加一条数据
        /// </summary>
        bool Add(LeaderCheckRecordModel model);

        /// <summary>
        /// 修改一条数据
        /// </summary>
        bool Update(LeaderCheckRecordModel model);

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
    }
}
