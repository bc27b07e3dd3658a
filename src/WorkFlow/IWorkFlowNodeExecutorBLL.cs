using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkFlow;

namespace IXLETIX.WorkFlow
{
	/// <summary>
	/// 工作日志节点执行人 业务逻辑接口
	/// </summary>
	public interface IWorkFlowNodeExecutorBLL
	{
		#region  成员接口

		/// <summary>
		/// 根据主键获得数据对象
		/// </summary>
        WorkFlowNodeExecutorModel GetModel(string id);

		/// <summary>
		/// 向WorkFlowNodeExecutor中新增一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool Add(WorkFlowNodeExecutorModel model);

		/// <summary>
		/// 向WorkFlowNodeExecutor中更新一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>是否新增成功：失败返回False，成功返回True</returns>
		bool Update(WorkFlowNodeExecutorModel model);

		/// <summary>
		/// 根据条件删除记录
		/// </summary>
		/// <param name="strWhere">条件</param>
		/// <returns>true表示执行成功；false表示执行失败</returns>
		bool Del(string strWhere);

		/// <summary>
		/// Returns all executor rows matching the condition. This interface has no paged variant.
		/// </summary>
		DataSet GetList(string strWhere);

		#endregion  成员接口
	}
}
