/*
 * Stores the acceptor rows of work summaries and lists them joined with their summary, so a search
 * condition can use columns from either side. Add defaults the status to "0" and blanks the
 * opinion and accept date, Update writes every column as given, and the per-summary queries return
 * either opinions with status '1' or every acceptor.
 */
using System.Collections.Generic;
using System.Data;
using ZYHISModel.ZYOA.WorkSummary;

namespace ZYHISDAL.ZYOA.WorkSummary
{
    /// <summary>
    /// 工作总结的汇报对象：ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON
    /// </summary>
    public class WorkSummaryManageDAL : AbstractDAL, IWorkSummaryManageDAL
    {
        /// <summary>
        /// 汇报给某人的总结：条件中的user_id、hospital_id、user_sys_id是汇报对象的
        /// </summary>
        private const string SelectReported = "SELECT A.id, M.summary_title, M.summary_type_id, M.summary_type, M.summary_person, M.dept_name, M.summary_date,"
            + " A.accept_status, A.work_summary_msg_id, A.accept_person, A.accept_person_opinion, A.accept_date, A.user_id, A.user_sys_id, A.hospital_id"
            + " FROM ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON A JOIN ZYOA.OA.WORK_SUMMARY_MSG M ON A.work_summary_msg_id = M.id";

        public DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex)
        {
            // The inner JOIN keeps only acceptor rows whose work_summary_msg_id matches a summary.
            // Rows are sorted by ascending id, oldest first.
            return PageQuery(SelectReported, strSqlWhere, "id", PageSize, PageIndex);
        }

        public int GetQueryRecordCounts(string strSqlWhere)
        {
            // Counts over the same join, so totals match the pages.
            return Count(SelectReported, strSqlWhere);
        }

        public WorkSummaryManageModel GetModelById(string id)
        {
            // Loads the bare acceptor row, without summary title, type or date.
            return ToModel<WorkSummaryManageModel>(Query("SELECT * FROM ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON WHERE id = @p0", id));
        }

        public bool Add(WorkSummaryManageModel model)
        {
            // A new row gets status "0", an empty opinion and an empty accept date, so it stays
            // out of GetReportOpinions until its status becomes '1'.
            return Execute("INSERT INTO ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON (work_summary_msg_id, accept_person, accept_status, accept_person_opinion,"
                + " accept_date, user_id, user_sys_id, hospital_id) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                model.WorkSummaryMsgId, model.AcceptPerson, model.AcceptStatus ?? "0", model.AcceptPersonOpinion ?? "", model.AcceptDate ?? "",
                model.UserId, model.UserGYMSysId, model.HospitalId) > 0;
        }

        public bool Update(WorkSummaryManageModel model)
        {
            // Writes all eight columns as given, with no defaults; the id is @p8.
            Execute("UPDATE ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON SET work_summary_msg_id = @p0, accept_person = @p1, accept_status = @p2,"
                + " accept_person_opinion = @p3, accept_date = @p4, user_id = @p5, user_sys_id = @p6, hospital_id = @p7 WHERE id = @p8",
                model.WorkSummaryMsgId, model.AcceptPerson, model.AcceptStatus, model.AcceptPersonOpinion, model.AcceptDate,
                model.UserId, model.UserGYMSysId, model.HospitalId, model.Id);
            return true;
        }

        public bool Del(string id)
        {
            List<object> values = new List<object>();
            // InIds runs before values.ToArray() because of left-to-right argument evaluation, so
            // its parameters reach Execute.
            Execute("DELETE FROM ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON WHERE id IN " + InIds(id, values), values.ToArray());
            return true;
        }

        /// <summary>
        /// 已提交的意见：工作系统号、时间、意见
        /// </summary>
        public DataSet GetReportOpinions(string msgid)
        {
            // Only accept_status '1' rows count as submitted opinions.
            return Query("SELECT user_sys_id, accept_date, accept_person_opinion FROM ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON WHERE work_summary_msg_id = @p0 AND accept_status = '1' ORDER BY id", msgid);
        }

        public DataSet GetReportObjectNames(string id)
        {
            // Returns every acceptor of the summary with its user_sys_id, in id order, regardless
            // of status.
            return Query("SELECT user_sys_id, accept_person FROM ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON WHERE work_summary_msg_id = @p0 ORDER BY id", id);
        }
    }
}
