/*
 * Keeps plan and summary types in ZYOA.OA.WORK_PLAN_TYPE, where type_flag separates the two kinds.
 * GetQueryResult lists one kind for one hospital. GetQueryItem and GetQueryItemCounts page through
 * all types under a caller's condition and share one column list, so the count matches what the
 * pages show.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkPlan;

namespace ZYHISDAL.ZYOA.WorkPlan
{
    /// <summary>
    /// 计划/总结类型：ZYOA.OA.WORK_PLAN_TYPE，type_flag 1为计划类型，2为总结类型
    /// </summary>
    public class WorkPlanTypeDAL : AbstractDAL, IWorkPlanTypeDAL
    {
        /// <summary>
        /// hospital_id is not in this list, so paged items do not show it.
        /// </summary>
        private const string SelectItem = "SELECT id, plan_summary_name, type_flag FROM ZYOA.OA.WORK_PLAN_TYPE";

        public WorkPlanTypeModel GetModelById(string id)
        {
            // Unlike the paged list, this read includes hospital_id so that Update can write it
            // back.
            return ToModel<WorkPlanTypeModel>(Query("SELECT id, plan_summary_name, type_flag, hospital_id FROM ZYOA.OA.WORK_PLAN_TYPE WHERE id = @p0", id));
        }

        public bool Add(WorkPlanTypeModel model)
        {
            return Execute("INSERT INTO ZYOA.OA.WORK_PLAN_TYPE (plan_summary_name, type_flag, hospital_id) VALUES (@p0, @p1, @p2)",
                model.PlanSummaryName, model.TypeFlag, model.HospitalId) > 0;
        }

        public bool Update(WorkPlanTypeModel model)
        {
            Execute("UPDATE ZYOA.OA.WORK_PLAN_TYPE SET plan_summary_name = @p0, type_flag = @p1, hospital_id = @p2 WHERE id = @p3",
                model.PlanSummaryName, model.TypeFlag, model.HospitalId, model.Id);
            return true;
        }

        public bool Del(string id)
        {
            var values = new System.Collections.Generic.List<object>();
            // InIds builds the IN list from id and fills values with its parameters.
            Execute("DELETE FROM ZYOA.OA.WORK_PLAN_TYPE WHERE id IN " + InIds(id, values), values.ToArray());
            return true;
        }

        public DataSet GetQueryResult(string type, string hospitalid)
        {
            // Returns only id and name, ordered by id, for one type_flag within one hospital.
            return Query("SELECT id, plan_summary_name FROM ZYOA.OA.WORK_PLAN_TYPE WHERE type_flag = @p0 AND hospital_id = @p1 ORDER BY id", type, hospitalid);
        }

        public DataSet GetQueryItem(string strSqlWhere, int intPageSize, int intPageIndex)
        {
            // Items are ordered by id, ascending.
            return PageQuery(SelectItem, strSqlWhere, "id", intPageSize, intPageIndex);
        }

        public int GetQueryItemCounts(string strSqlWhere)
        {
            return Count(SelectItem, strSqlWhere);
        }
    }
}
