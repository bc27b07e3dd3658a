using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.MssageManage;

namespace IXLETIX.MessageManage
{
	/// <summary>
    /// 手机短信消息 业务逻辑接口
	/// </summary>
    public interface IPhoneMessageBLL
	{
		#region  成员接口

		/// <summary>
		/// 根据主键获得数据对象
		/// </summary>
        PhoneMessageModel GetModel(string id);

		/// <summary>
		/// 新增一条记录
		/// </summary>
        bool Add(PhoneMessageModel model);

		/// <summary>
		/// 更新一条记录
		/// </summary>
        bool Update(PhoneMessageModel model);

		/// <summary>
		/// 根据条件删除记录
		/// </summary>
        bool Del(string strWhere);

        /// <summary>
        /// Returns every record matching the condition, with no paging. GetListByStrWherePaging
        /// below takes its page number and size as strings, not ints.
        /// </summary>
        DataSet GetList(string strWhere);

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="pageSize">一页的数据量</param>
        /// <param name="strSort">排序</param>
        DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort);
		#endregion  成员接口
	}
}
