using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkFlow;

namespace IXLETIX.WorkFlow
{
	/// <summary>
	/// 任务申请批示记录 业务逻辑接口
	/// </summary>
	public interface ITaskApprovalOpinionBLL
	{
		#region  成员接口

		/// <summary>
		/// 根据主键获得数据对象
		/// </summary>
		TaskApprovalOpinionModel GetModel(string id);

		/// <summary>
		/// 向TaskApprovalOpinion中新增一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>是否新增成功：失败返回False，成功返回True</returns>
		bool Add(TaskApprovalOpinionModel model);

		/// <summary>
		/// 向TaskApprovalOpinion中更新一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>是否新增成功：失败返回False，成功返回True</returns>
		bool Update(TaskApprovalOpinionModel model);

		/// <summary>
		/// 根据条件删除记录
		/// </summary>
		/// <param name="strWhere">条件</param>
		/// <returns>true表示执行成功；false表示执行失败</returns>
		bool Del(string strWhere);

		/// <summary>
		/// Returns all opinion records matching the condition. This interface has no paged query,
		/// so the condition is the only filter.
		/// </summary>
		DataSet GetList(string strWhere);

		#endregion  成员接口
	}
}
