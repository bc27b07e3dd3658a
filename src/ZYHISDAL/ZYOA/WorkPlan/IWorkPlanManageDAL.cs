/*
 * Defines storage for the per-recipient rows of work plans: a paged search and count, add, update
 * and delete by id, and a plan's submitted opinions and recipient names.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkPlan;

namespace ZYHISDAL.ZYOA.WorkPlan
{
    public interface IWorkPlanManageDAL
    {
        DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex);
        int GetQueryRecordCounts(string strSqlWhere);
        WorkPlanAcceptPersonModel GetModelById(string id);
        bool Add(WorkPlanAcceptPersonModel model);
        bool Update(WorkPlanAcceptPersonModel model);
        bool Del(string id);
        DataSet GetReportOpinions(string msgid);
        DataSet GetReportObjectNames(string id);
    }
}
