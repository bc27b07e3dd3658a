/*
 * Defines storage for plan and summary types: add, update and delete by id, a list filtered by
 * type flag and hospital, and paged items with a matching count.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkPlan;

namespace ZYHISDAL.ZYOA.WorkPlan
{
    public interface IWorkPlanTypeDAL
    {
        WorkPlanTypeModel GetModelById(string id);
        bool Add(WorkPlanTypeModel model);
        bool Update(WorkPlanTypeModel model);
        bool Del(string id);
        DataSet GetQueryResult(string type, string hospitalid);
        DataSet GetQueryItem(string strSqlWhere, int intPageSize, int intPageIndex);
        int GetQueryItemCounts(string strSqlWhere);
    }
}
