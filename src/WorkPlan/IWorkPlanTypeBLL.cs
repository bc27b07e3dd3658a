using System;
using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkPlan;

namespace IXLETIX.WorkPlan
{
	/// <summary>
	/// 工作计划类型 业务逻辑接口
	/// </summary>
    public interface IWorkPlanTypeBLL : IBLL
	{
		#region  成员接口

        /// <summary>
        /// 根据ID号获取消息内容和附加内容
        /// </summary>
        /// <param name="id">记录号</param>
        /// <returns>获取的消息内容和附加内容</returns>
        WorkPlanTypeModel GetModelById(string id);

        /// <summary>
        /// 向TaskPlanType中新增一条记录
        /// </summary>
        /// <param name="model">站内消息内容的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool AddNewRecord(WorkPlanTypeModel model);

        /// <summary>
        /// 向TaskPlanType中更新一条记录
        /// </summary>
        /// <param name="model">站内消息内容的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool UpdateRecord(WorkPlanTypeModel model);

        /// <summary>
        /// 根据点击产生的ID删除一条记录
        /// </summary>
        /// <param name="id">指定的ID号</param>
        /// <returns>执行的结果：删除成功则返回True，否则返回False</returns>
        bool DeleteRecord(string id);

        /// <summary>
        /// Takes the type and the hospital id as separate strings instead of a condition.
        /// </summary>
        DataSet GetQueryResult(string type,string hospitalid);

        /// <summary>
        /// Paged query that takes a raw condition. This interface declares no matching count
        /// method.
        /// </summary>
        DataSet GetQueryItem(String strSqlWhere, int intPageSize, int intPageIndex);

        int GetQueryItemCounts(String strSqlWhere);
		#endregion  成员接口		
	}
}
