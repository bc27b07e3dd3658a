/*
 * Stores the acceptor rows of report messages and lists them joined with their message. Searches
 * and counts run over the join, so a condition can use acceptor or message columns. Add defaults
 * the status to "0" and blanks the opinion and date, Update writes every column as given, and the
 * two per-message queries return either the submitted opinions (status '1') or every acceptor.
 */
using System.Collections.Generic;
using System.Data;
using ZYHISModel.ZYOA.WorkReportManage;

namespace ZYHISDAL.ZYOA.WorkReportManage
{
    /// <summary>
    /// 工作汇报的汇报对象（领导）：ZYOA.OA.WORK_REPORT_ACCEPT_PERSON
    /// </summary>
    public class WorkReportLeadDAL : AbstractDAL, IWorkReportLeadDAL
    {
        /// <summary>
        /// 汇报给某人的汇报：条件中的user_id、hospital_id、user_sys_id是汇报对象的
        /// </summary>
        private const string SelectReported = "SELECT A.id, M.report_title, M.write_report_person, M.report_date, M.dept_name, M.report_flag,"
            + " A.accept_status, A.work_report_msg_id, A.report_object_name, A.report_object_opinion, A.process_date, A.user_id, A.user_sys_id, A.hospital_id"
            + " FROM ZYOA.OA.WORK_REPORT_ACCEPT_PERSON A JOIN ZYOA.OA.WORK_REPORT_MSG M ON A.work_report_msg_id = M.id";

        /// <summary>
        /// The inner JOIN drops acceptor rows whose work_report_msg_id matches no message. Rows are
        /// sorted by ascending id, oldest first, unlike the report list.
        /// </summary>
        public DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex)
        {
            return PageQuery(SelectReported, strSqlWhere, "id", PageSize, PageIndex);
        }

        public int GetQueryRecordCounts(string strSqlWhere)
        {
            // Counts over the same join, so the totals agree with the pages.
            return Count(SelectReported, strSqlWhere);
        }

        public WorkReportLeadModel GetModelById(string id)
        {
            // Loads the bare acceptor row, without the message title or date.
            return ToModel<WorkReportLeadModel>(Query("SELECT * FROM ZYOA.OA.WORK_REPORT_ACCEPT_PERSON WHERE id = @p0", id));
        }

        public bool Add(WorkReportLeadModel model)
        {
            // A fresh row gets status "0", an empty opinion and an empty process date, so
            // GetReportOpinions, which needs status '1', does not return it.
            return Execute("INSERT INTO ZYOA.OA.WORK_REPORT_ACCEPT_PERSON (work_report_msg_id, report_object_name, accept_status, report_object_opinion,"
                + " process_date, user_id, user_sys_id, hospital_id) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                model.WorkReportMsgId, model.ReportObjectName, model.AcceptStatus ?? "0", model.ReportObjectOpinion ?? "", model.ProcessDate ?? "",
                model.UserId, model.UserGYMSysId, model.HospitalId) > 0;
        }

        public bool Update(WorkReportLeadModel model)
        {
            // Writes every column as given, with no defaults; the id is @p8.
            Execute("UPDATE ZYOA.OA.WORK_REPORT_ACCEPT_PERSON SET work_report_msg_id = @p0, report_object_name = @p1, accept_status = @p2,"
                + " report_object_opinion = @p3, process_date = @p4, user_id = @p5, user_sys_id = @p6, hospital_id = @p7 WHERE id = @p8",
                model.WorkReportMsgId, model.ReportObjectName, model.AcceptStatus, model.ReportObjectOpinion, model.ProcessDate,
                model.UserId, model.UserGYMSysId, model.HospitalId, model.Id);
            return true;
        }

        public bool Del(string id)
        {
            List<object> values = new List<object>();
            // Arguments are evaluated left to right, so the parameters InIds puts in values are in
            // the array passed to Execute.
            Execute("DELETE FROM ZYOA.OA.WORK_REPORT_ACCEPT_PERSON WHERE id IN " + InIds(id, values), values.ToArray());
            return true;
        }

        /// <summary>
        /// 已提交的意见：工作系统号、时间、意见
        /// </summary>
        public DataSet GetReportOpinions(string msgid)
        {
            // Only rows with accept_status '1' count as submitted; rows still at the "0" set by
            // Add are left out.
            return Query("SELECT user_sys_id, process_date, report_object_opinion FROM ZYOA.OA.WORK_REPORT_ACCEPT_PERSON WHERE work_report_msg_id = @p0 AND accept_status = '1' ORDER BY id", msgid);
        }

        public DataSet GetReportObjectNames(string id)
        {
            // Returns every acceptor of the message with its user_sys_id, in id order, whatever
            // the status.
            return Query("SELECT user_sys_id, report_object_name FROM ZYOA.OA.WORK_REPORT_ACCEPT_PERSON WHERE work_report_msg_id = @p0 ORDER BY id", id);
        }
    }
}
