/*
 * Manages the recipient rows of work plans in ZYOA.OA.WORK_PLAN_ACCEPT_PERSON. Each row holds one
 * person's status, opinion and date for one plan. Paged search and count join each row to its plan
 * in ZYOA.OA.WORK_PLAN_MSG, so a recipient sees the plan summary next to their own status. The
 * other methods work on the recipient table alone, using bound parameters.
 */
using System.Collections.Generic;
using System.Data;
using ZYHISModel.ZYOA.WorkPlan;

namespace ZYHISDAL.ZYOA.WorkPlan
{
    /// <summary>
    /// 工作计划的汇报对象：ZYOA.OA.WORK_PLAN_ACCEPT_PERSON
    /// </summary>
    public class WorkPlanManageDAL : AbstractDAL, IWorkPlanManageDAL
    {
        /// <summary>
        /// 汇报给某人的计划：条件中的user_id、hospital_id、user_sys_id是汇报对象的
        /// </summary>
        private const string SelectReported = "SELECT A.id, M.plan_type_id, M.plan_type_name, M.plan_writer, M.dept_name, M.plan_begin_date, M.plan_end_date,"
            + " M.plan_simple_introduction, M.plan_write_date, A.accept_status, A.work_plan_msg_id, A.accpet_person_opinion, A.accept_person,"
            + " A.accept_date, A.user_id, A.user_sys_id, A.hospital_id"
            + " FROM ZYOA.OA.WORK_PLAN_ACCEPT_PERSON A JOIN ZYOA.OA.WORK_PLAN_MSG M ON A.work_plan_msg_id = M.id";

        public DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex)
        {
            // Rows are ordered by the recipient row id, ascending.
            return PageQuery(SelectReported, strSqlWhere, "id", PageSize, PageIndex);
        }

        public int GetQueryRecordCounts(string strSqlWhere)
        {
            return Count(SelectReported, strSqlWhere);
        }

        public WorkPlanAcceptPersonModel GetModelById(string id)
        {
            // Reads the recipient row alone, without any plan columns.
            return ToModel<WorkPlanAcceptPersonModel>(Query("SELECT * FROM ZYOA.OA.WORK_PLAN_ACCEPT_PERSON WHERE id = @p0", id));
        }

        public bool Add(WorkPlanAcceptPersonModel model)
        {
            // A null status becomes '0', and a null opinion or date becomes an empty string. A new
            // recipient therefore starts with a status other than the '1' that GetReportOpinions
            // treats as submitted.
            return Execute("INSERT INTO ZYOA.OA.WORK_PLAN_ACCEPT_PERSON (work_plan_msg_id, accept_person, accept_status, accpet_person_opinion, accept_date,"
                + " user_id, user_sys_id, hospital_id) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                model.WorkPlanMsgId, model.AcceptPerson, model.AcceptStatus ?? "0", model.AccpetPersonOpinion ?? "", model.AcceptDate ?? "",
                model.UserId, model.UserGYMSysId, model.HospitalId) > 0;
        }

        public bool Update(WorkPlanAcceptPersonModel model)
        {
            // No defaults are applied here as they are in Add: every column comes from the model,
            // and the id binds last as @p8.
            Execute("UPDATE ZYOA.OA.WORK_PLAN_ACCEPT_PERSON SET work_plan_msg_id = @p0, accept_person = @p1, accept_status = @p2, accpet_person_opinion = @p3,"
                + " accept_date = @p4, user_id = @p5, user_sys_id = @p6, hospital_id = @p7 WHERE id = @p8",
                model.WorkPlanMsgId, model.AcceptPerson, model.AcceptStatus, model.AccpetPersonOpinion, model.AcceptDate,
                model.UserId, model.UserGYMSysId, model.HospitalId, model.Id);
            return true;
        }

        public bool Del(string id)
        {
            List<object> values = new List<object>();
            // Deletes recipient rows by their own ids, which InIds turns into the IN list and its
            // parameter values.
            Execute("DELETE FROM ZYOA.OA.WORK_PLAN_ACCEPT_PERSON WHERE id IN " + InIds(id, values), values.ToArray());
            return true;
        }

        /// <summary>
        /// 已提交的意见：工作系统号、时间、意见
        /// </summary>
        public DataSet GetReportOpinions(string msgid)
        {
            // Only rows with accept_status '1' appear, so recipients still at '0' are left out.
            return Query("SELECT user_sys_id, accept_date, accpet_person_opinion FROM ZYOA.OA.WORK_PLAN_ACCEPT_PERSON WHERE work_plan_msg_id = @p0 AND accept_status = '1' ORDER BY id", msgid);
        }

        public DataSet GetReportObjectNames(string id)
        {
            // Returns every recipient of the plan with their system id and name, whatever their
            // status.
            return Query("SELECT user_sys_id, accept_person FROM ZYOA.OA.WORK_PLAN_ACCEPT_PERSON WHERE work_plan_msg_id = @p0 ORDER BY id", id);
        }
    }
}
