using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkFlow;

namespace IXLETIX.WorkFlow
{
	/// <summary>
	/// 工时计划管理(工作流节点消息)接口
	/// </summary>
    public interface IWorkFlowNodeMsgBLL
	{
		#region  成员接口

		/// <summary>
		/// 根据条件获得数据对象
		/// </summary>
		WorkFlowNodeMsgModel GetModel(string strWhere);

		/// <summary>
		/// 向WorkFlowNodeMsg中新增一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>插入数据后的id</returns>
        int Add(WorkFlowNodeMsgModel model);

		/// <summary>
		/// 向WorkFlowNodeMsg中更新一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>是否新增成功：失败返回False，成功返回True</returns>
		bool Update(WorkFlowNodeMsgModel model);

		/// <summary>
		/// 根据条件删除记录
		/// </summary>
		/// <param name="strWhere">条件</param>
		/// <returns>true表示执行成功；false表示执行失败</returns>
		bool Del(string strWhere);

        /// <summary>
        /// Unpaged list by condition. GetModel above also takes a condition rather than an id.
        /// </summary>
        DataSet GetList(string strWhere);

        /// <summary>
        /// Takes a workflow message id rather than a condition.
        /// </summary>
        DataSet GetParentNodeList(string workFlowMsgId);
		#endregion  成员接口
	}
}
