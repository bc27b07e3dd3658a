/*
 * Reads and writes work plans in ZYOA.OA.WORK_PLAN_MSG with parameterized SQL, and reads each
 * plan's recipient rows from ZYOA.OA.WORK_PLAN_ACCEPT_PERSON. Paged search, count and single reads
 * share one column list, so all three see the same columns. Add stamps the write date on the
 * database side. GetMaxId then reads back the identity value so a caller can add recipient rows
 * for the new plan. @@IDENTITY is tracked per connection, so both calls must run on the same
 * connection for the value to belong to this insert.
 */
using System.Collections.Generic;
using System.Data;
using ZYHISModel.ZYOA.WorkPlan;

namespace ZYHISDAL.ZYOA.WorkPlan
{
    /// <summary>
    /// 工作计划：ZYOA.OA.WORK_PLAN_MSG，其汇报对象在ZYOA.OA.WORK_PLAN_ACCEPT_PERSON
    /// </summary>
    public class WorkPlanDAL : AbstractDAL, IWorkPlanDAL
    {
        /// <summary>
        /// Callers' search conditions refer to these plan columns.
        /// </summary>
        private const string SelectPlan = "SELECT id, plan_type_id, plan_type_name, plan_writer, dept_id, dept_name, plan_begin_date, plan_end_date,"
            + " plan_simple_introduction, plan_content, plan_write_date, user_id, user_sys_id, hospital_id FROM ZYOA.OA.WORK_PLAN_MSG";

        public DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex)
        {
            // Pages are ordered by id descending, so page indexes count down from the highest ids.
            return PageQuery(SelectPlan, strSqlWhere, "id DESC", PageSize, PageIndex);
        }

        public int GetQueryRecordCounts(string strSqlWhere)
        {
            return Count(SelectPlan, strSqlWhere);
        }

        public WorkPlanMsgModel GetModelById(string id)
        {
            return ToModel<WorkPlanMsgModel>(Query(SelectPlan + " WHERE id = @p0", id));
        }

        public bool Add(WorkPlanMsgModel model)
        {
            // plan_write_date comes from getdate(), formatted with style 120 as 19 characters of
            // yyyy-mm-dd hh:mi:ss text, so the model is not asked for it. The remaining values
            // therefore shift: UserId binds as @p9, UserGYMSysId as @p10 and HospitalId as @p11.
            return Execute("INSERT INTO ZYOA.OA.WORK_PLAN_MSG (plan_type_id, plan_type_name, plan_writer, dept_id, dept_name, plan_begin_date, plan_end_date,"
                + " plan_simple_introduction, plan_content, plan_write_date, user_id, user_sys_id, hospital_id)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, convert(varchar(19), getdate(), 120), @p9, @p10, @p11)",
                model.PlanTypeId, model.PlanTypeName, model.PlanWriter, model.DeptId, model.DeptName, model.PlanBeginDate, model.PlanEndDate,
                model.PlanSimpleIntroduction, model.PlanContent, model.UserId, model.UserGYMSysId, model.HospitalId) > 0;
        }

        public bool Update(WorkPlanMsgModel model)
        {
            // Every column except plan_write_date is overwritten, including hospital_id. The id
            // binds last, as @p12, and the result is true whenever no exception escapes.
            Execute("UPDATE ZYOA.OA.WORK_PLAN_MSG SET plan_type_id = @p0, plan_type_name = @p1, plan_writer = @p2, dept_id = @p3, dept_name = @p4,"
                + " plan_begin_date = @p5, plan_end_date = @p6, plan_simple_introduction = @p7, plan_content = @p8, user_id = @p9, user_sys_id = @p10,"
                + " hospital_id = @p11 WHERE id = @p12",
                model.PlanTypeId, model.PlanTypeName, model.PlanWriter, model.DeptId, model.DeptName, model.PlanBeginDate, model.PlanEndDate,
                model.PlanSimpleIntroduction, model.PlanContent, model.UserId, model.UserGYMSysId, model.HospitalId, model.Id);
            return true;
        }

        public bool Del(string id)
        {
            List<object> values = new List<object>();
            // InIds builds the text after IN and fills values, which are then passed as the
            // statement's parameters. Only plan rows are deleted here; recipient rows are not
            // touched.
            Execute("DELETE FROM ZYOA.OA.WORK_PLAN_MSG WHERE id IN " + InIds(id, values), values.ToArray());
            return true;
        }

        public DataSet GetAccept(string id)
        {
            // Returns one accept_status per recipient of the plan, in id order.
            return Query("SELECT accept_status FROM ZYOA.OA.WORK_PLAN_ACCEPT_PERSON WHERE work_plan_msg_id = @p0 ORDER BY id", id);
        }

        /// <summary>
        /// 本事务（连接）刚插入的记录的id
        /// </summary>
        public string GetMaxId()
        {
            // @@IDENTITY is the last identity value created on this connection in any scope, so
            // this must run right after Add.
            return Scalar("SELECT @@IDENTITY").ToString();
        }

        public string GetReportOjectNames(string id)
        {
            // JoinFirstColumn combines the accept_person values of the plan's recipients in id
            // order, so the names line up with the ids from GetReportOjectIds.
            return JoinFirstColumn(Query("SELECT accept_person FROM ZYOA.OA.WORK_PLAN_ACCEPT_PERSON WHERE work_plan_msg_id = @p0 ORDER BY id", id));
        }

        public string GetReportOjectIds(string id)
        {
            // These are the recipient rows' own ids, in the same order as the names.
            return JoinFirstColumn(Query("SELECT id FROM ZYOA.OA.WORK_PLAN_ACCEPT_PERSON WHERE work_plan_msg_id = @p0 ORDER BY id", id));
        }
    }
}
