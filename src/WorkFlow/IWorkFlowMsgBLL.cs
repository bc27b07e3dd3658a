using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkFlow;

namespace IXLETIX.WorkFlow
{
	/// <summary>
	/// 工时计划管理(工作流总消息)接口
	/// </summary>
	interface IWorkFlowMsgBLL 
	{
		#region  成员接口

		/// <summary>
		/// 根据主键获得数据对象
		/// </summary>
		WorkFlowMsgModel GetModel(string id);
		
		/// <summary>
		/// 向WorkFlowMsg中新增一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>是否新增成功：失败返回False，成功返回True</returns>
		bool Add(WorkFlowMsgModel model);
        
		/// <summary>
		/// 根据条件删除记录
		/// </summary>
		/// <param name="strWhere">条件</param>
		/// <returns>true表示执行成功；false表示执行失败</returns>
		bool Del(string strWhere);

        /// <summary>
        /// Unpaged list by condition. The interface has no access modifier, so it is internal and
        /// can be implemented or referenced only inside this assembly.
        /// </summary>
        DataSet GetList(string strWhere);

		/// <summary>
		/// 向WorkFlowMsg中更新一条记录
		/// </summary>
		/// <param name="model">本地模式内容的实体列表</param>
		/// <returns>是否更新成功：失败返回False，成功返回True</returns>
		bool Update(WorkFlowMsgModel model);

        /// <summary>
        /// 修改可用条件
        /// </summary>
        /// <param name="flagUse">可用标志</param>
        /// <param name="strWhere">条件</param>
        /// <returns>是否成功：失败返回False，成功返回True</returns>
        bool SetUse(string flagUse,string strWhere);

        /// <summary>
        /// 查询模板类型与个人类型的列表
        /// </summary>
        /// <param name="suser">人员信息</param>
        /// <returns></returns>
        DataSet GetListByQCPrivate(SystemUser suser);
		#endregion  成员接口
	}
}
