/*
 * Stores report messages and reads the acceptor rows tied to them by work_report_msg_id. List,
 * count and load share one column list. Add fills in a blank report date and a null flag, Update
 * overwrites every column as given, and Del removes messages by an id list. GetMaxId reads the
 * connection's last identity after an insert, and the names and ids helpers return a message's
 * acceptor rows in id order.
 */
using System.Collections.Generic;
using System.Data;
using ZYHISModel.ZYOA.WorkReportManage;

namespace ZYHISDAL.ZYOA.WorkReportManage
{
    /// <summary>
    /// 工作汇报：ZYOA.OA.WORK_REPORT_MSG，其汇报对象在ZYOA.OA.WORK_REPORT_ACCEPT_PERSON
    /// </summary>
    public class WorkReportDAL : AbstractDAL, IWorkReportDAL
    {
        /// <summary>
        /// List, count and load all share this column list, so each returns the same columns.
        /// </summary>
        private const string SelectReport = "SELECT id, report_title, report_date, report_content, report_flag, write_report_person,"
            + " dept_id, dept_name, user_id, user_sys_id, hospital_id FROM ZYOA.OA.WORK_REPORT_MSG";

        public DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex)
        {
            // Newest report first.
            return PageQuery(SelectReport, strSqlWhere, "id DESC", PageSize, PageIndex);
        }

        public int GetQueryRecordCounts(string strSqlWhere)
        {
            return Count(SelectReport, strSqlWhere);
        }

        public WorkReportModel GetModelById(string id)
        {
            return ToModel<WorkReportModel>(Query(SelectReport + " WHERE id = @p0", id));
        }

        /// <summary>
        /// 汇报日期未给出时为当前时间
        /// </summary>
        public bool Add(WorkReportModel model)
        {
            // NULLIF turns an empty @p1 into NULL, and coalesce then puts in the server's current
            // time as style 120 text, yyyy-mm-dd hh:mi:ss in 19 characters; a date that is given
            // is kept. A null flag is stored as "0".
            return Execute("INSERT INTO ZYOA.OA.WORK_REPORT_MSG (report_title, report_date, report_content, report_flag, write_report_person,"
                + " dept_id, dept_name, user_id, user_sys_id, hospital_id)"
                + " VALUES (@p0, coalesce(NULLIF(@p1, ''), convert(varchar(19), getdate(), 120)), @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                model.ReportTitle, model.ReportDate, model.ReportContent, model.ReportFlag ?? "0", model.WriteReportPerson,
                model.DeptId, model.DeptName, model.UserId, model.UserGYMSysId, model.HospitalId) > 0;
        }

        public bool Update(WorkReportModel model)
        {
            // Unlike Add, nothing gets a default here: a blank date or null flag is written as
            // given, and every column, department and hospital included, is overwritten. The id is
            // the last parameter, @p10.
            Execute("UPDATE ZYOA.OA.WORK_REPORT_MSG SET report_title = @p0, report_date = @p1, report_content = @p2, report_flag = @p3,"
                + " write_report_person = @p4, dept_id = @p5, dept_name = @p6, user_id = @p7, user_sys_id = @p8, hospital_id = @p9 WHERE id = @p10",
                model.ReportTitle, model.ReportDate, model.ReportContent, model.ReportFlag, model.WriteReportPerson,
                model.DeptId, model.DeptName, model.UserId, model.UserGYMSysId, model.HospitalId, model.Id);
            return true;
        }

        public bool Del(string id)
        {
            List<object> values = new List<object>();
            // InIds is called before values.ToArray() because arguments are evaluated left to
            // right, so the parameters it adds reach Execute.
            Execute("DELETE FROM ZYOA.OA.WORK_REPORT_MSG WHERE id IN " + InIds(id, values), values.ToArray());
            return true;
        }

        public DataSet GetAccept(string id)
        {
            // Returns one accept_status per acceptor of the message, in id order.
            return Query("SELECT accept_status FROM ZYOA.OA.WORK_REPORT_ACCEPT_PERSON WHERE work_report_msg_id = @p0 ORDER BY id", id);
        }

        /// <summary>
        /// 本事务（连接）刚插入的记录的id
        /// </summary>
        public string GetMaxId()
        {
            // @@IDENTITY is the last identity value made on the connection in any scope, triggers
            // included, so it is the new report's id only if Scalar runs on the connection Add
            // used and nothing else inserted in between.
            return Scalar("SELECT @@IDENTITY").ToString();
        }

        public string GetReportOjectNames(string id)
        {
            // Uses the same filter and id order as GetReportOjectIds, so the nth name belongs to
            // the nth id as long as the rows do not change between the two calls.
            return JoinFirstColumn(Query("SELECT report_object_name FROM ZYOA.OA.WORK_REPORT_ACCEPT_PERSON WHERE work_report_msg_id = @p0 ORDER BY id", id));
        }

        public string GetReportOjectIds(string id)
        {
            // Acceptor row ids in the same order as GetReportOjectNames.
            return JoinFirstColumn(Query("SELECT id FROM ZYOA.OA.WORK_REPORT_ACCEPT_PERSON WHERE work_report_msg_id = @p0 ORDER BY id", id));
        }
    }
}
