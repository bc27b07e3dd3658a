using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkFlow;

namespace IXLETIX.WorkFlow
{
	/// <summary>
	/// 任务审批附加消息 业务逻辑接口
	/// </summary>
	public interface ITaskMsgAnnexFilesBLL
	{
		#region  成员接口

		/// <summary>
		/// 根据主键获得数据对象
		/// </summary>
		TaskMsgAnnexFilesModel GetModel(string id);

		/// <summary>
		/// 向TaskMsgAnnexFiles中新增一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>是否新增成功：失败返回False，成功返回True</returns>
		bool Add(TaskMsgAnnexFilesModel model);

		/// <summary>
		/// 向TaskMsgAnnexFiles中更新一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>是否新增成功：失败返回False，成功返回True</returns>
		bool Update(TaskMsgAnnexFilesModel model);
        
        /// <summary>
        /// Going by its parameter names, this moves attachment rows from oldTaskMsgId to
        /// newTaskMsgId under the given WorkFlowMsgId. All three are strings.
        /// </summary>
        bool UpdateTaskMsgId(string oldTaskMsgId, string newTaskMsgId, string WorkFlowMsgId);

		/// <summary>
		/// 根据条件删除记录
		/// </summary>
		/// <param name="strWhere">条件</param>
		/// <returns>true表示执行成功；false表示执行失败</returns>
		bool Del(string strWhere);

		/// <summary>
		/// Unpaged list by condition.
		/// </summary>
		DataSet GetList(string strWhere);

		#endregion  成员接口
	}
}
