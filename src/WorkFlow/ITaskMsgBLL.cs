using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkFlow;

namespace IXLETIX.WorkFlow
{
	/// <summary>
	/// 工作流任务消息 业务逻辑接口
	/// </summary>
	public interface ITaskMsgBLL
	{
		#region  成员接口

		/// <summary>
		/// 根据主键获得数据对象
		/// </summary>
		TaskMsgModel GetModel(string id);

		/// <summary>
		/// 向TaskMsg中新增一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>成功新增消息后的id</returns>
        int Add(TaskMsgModel model);

		/// <summary>
		/// 向TaskMsg中更新一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>是否新增成功：失败返回False，成功返回True</returns>
		bool Update(TaskMsgModel model);

		/// <summary>
		/// 根据条件删除记录
		/// </summary>
		/// <param name="strWhere">条件</param>
		/// <returns>true表示执行成功；false表示执行失败</returns>
		bool Del(string strWhere);

		/// <summary>
		/// Unpaged list by condition. Unlike the paged query below, it takes no type such as
		/// MyTodo, so any such filter has to be written into the condition.
		/// </summary>
		DataSet GetList(string strWhere);

		/// <summary>
		/// 分页基础上的相关查询
		/// </summary>
		/// <param name="type">查询的类型：
		/// MyTodo 待我办理；MyDraftsman 我发起的; MyApproval 我已办理的</param>
		/// <param name="strWhere">查询条件</param>
		/// <param name="currentPage">当前页</param>
		/// <param name="pageSize">一页的数据量</param>
		/// <param name="strSort">排序</param>
		/// <returns>返回两个表，一个表是查询到的总数据条数，一个是一页数据</returns>
        DataSet GetListByStrWherePaging(string type, string strWhere, string currentPage, string pageSize, string strSort);

		#endregion  成员接口
	}
}
