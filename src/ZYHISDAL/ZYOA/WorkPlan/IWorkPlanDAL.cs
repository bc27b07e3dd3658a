/*
 * Defines storage for work plans: a paged search with a separate count, single-plan add, update
 * and delete keyed by id strings, and lookups of a plan's recipients and the last inserted id.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkPlan;

namespace ZYHISDAL.ZYOA.WorkPlan
{
    public interface IWorkPlanDAL
    {
        DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex);
        int GetQueryRecordCounts(string strSqlWhere);
        WorkPlanMsgModel GetModelById(string id);
        bool Add(WorkPlanMsgModel model);
        bool Update(WorkPlanMsgModel model);
        bool Del(string id);
        DataSet GetAccept(string id);
        string GetMaxId();
        string GetReportOjectNames(string id);
        string GetReportOjectIds(string id);
    }
}
