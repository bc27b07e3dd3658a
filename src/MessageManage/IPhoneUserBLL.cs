using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.MssageManage;

namespace IXLETIX.MessageManage
{
	/// <summary>
    /// 手机短信用户 业务逻辑接口
	/// </summary>
    public interface IPhoneUserBLL
	{
		#region  成员接口

		/// <summary>
		/// 根据条件获得数据对象
		/// </summary>
        PhoneUserModel GetModel(string strWhere);

		/// <summary>
		/// 新增一条记录
		/// </summary>
        bool Add(PhoneUserModel model);

		/// <summary>
		/// 更新一条记录
		/// </summary>
        bool Update(PhoneUserModel model);

		/// <summary>
		/// 根据条件删除记录
		/// </summary>
        bool Del(string strWhere);

        /// <summary>
        /// Unpaged counterpart of GetListByStrWherePaging. GetModel in this interface takes a
        /// condition rather than an id, unlike IPhoneMessageBLL.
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
