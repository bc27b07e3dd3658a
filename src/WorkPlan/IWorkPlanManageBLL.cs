using System;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using System.Data;
using ZYHISModel.ZYOA.WorkPlan;

namespace IXLETIX.WorkPlan
{
    /// <summary>
    /// Accept-person side of work plans. Paging uses an int size and index, with the count fetched
    /// by a separate call. The record model is WorkPlanAcceptPersonModel, not the plan message
    /// model.
    /// </summary>
    public interface IWorkPlanManageBLL : IBLL
    {
        #region 成员接口
        /// <summary>
        /// 根据指定的条件与分页在出发信息中查询记录
        /// </summary>
        /// <param name="strSqlWhere">查询的条件</param>
        /// <param name="PageSize">没页记录大小</param>
        /// <param name="PageIndex">指定的页码</param>
        /// <returns>符合条件的记录集</returns>
        DataSet GetQueryData(String strSqlWhere, int PageSize, int PageIndex);

        /// <summary>
        /// 根据指定的条件在出发信息中查询符合条件的总记录数
        /// </summary>
        /// <param name="strSqlWhere">查询的条件</param>
        /// <returns>出发信息中符合条件的总记录数</returns>
        int GetQueryDataCounts(String strSqlWhere);



        /// <summary>
        /// Returns the accept-person row for the given id, not the work plan message. The id is
        /// passed as a string.
        /// </summary>
        WorkPlanAcceptPersonModel GetModelById(string id);

        /// <summary>
        /// 向出发信息中新增一条记录
        /// </summary>
        /// <param name="model">站内消息内容的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool AddNewRecord(WorkPlanAcceptPersonModel model);

        /// <summary>
        /// 向出发信息中更新一条记录
        /// </summary>
        /// <param name="model">站内消息内容的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool UpdateRecord(WorkPlanAcceptPersonModel model);

        /// <summary>
        /// 根据点击产生的ID删除一条记录
        /// </summary>
        /// <param name="id">指定的ID号</param>
        /// <returns>执行的结果：删除成功则返回True，否则返回False</returns>
        bool DeleteRecord(string id);

        /// <summary>
        /// 获取汇报批示及时间
        /// </summary>
        /// <param name="msgid">工作计划的主键编号</param>
        /// <returns>汇报批示及时间</returns>
        DataSet GetReportOpinions(string msgid);

        /// <summary>
        /// 获取汇报对象的名称
        /// </summary>
        /// <param name="id">工作计划消息的编号</param>
        /// <returns>汇报对象的姓名</returns>
        DataSet GetReportObjectNames(String id);
        

        #endregion
    }
}
