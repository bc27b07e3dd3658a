/*
 * Stores work summary messages, each with a type id and a type text, and reads the acceptor rows
 * tied to them by work_summary_msg_id. List, count and load share one column list. Add fills in a
 * blank summary date, Update overwrites every column as given, and Del removes summaries by an id
 * list. GetMaxId reads the connection's last identity after an insert, and the names and ids
 * helpers return acceptor rows in id order.
 */
using System.Collections.Generic;
using System.Data;
using ZYHISModel.ZYOA.WorkSummary;

namespace ZYHISDAL.ZYOA.WorkSummary
{
    /// <summary>
    /// 工作总结：ZYOA.OA.WORK_SUMMARY_MSG，其汇报对象在ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON
    /// </summary>
    public class WorkSummaryDAL : AbstractDAL, IWorkSummaryDAL
    {
        /// <summary>
        /// List, count and load share this column list, so they return the same columns.
        /// </summary>
        private const string SelectSummary = "SELECT id, summary_title, summary_type_id, summary_type, summary_date, summary_content, summary_person,"
            + " dept_id, dept_name, user_id, user_sys_id, hospital_id FROM ZYOA.OA.WORK_SUMMARY_MSG";

        public DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex)
        {
            // Newest summary first.
            return PageQuery(SelectSummary, strSqlWhere, "id DESC", PageSize, PageIndex);
        }

        public int GetQueryRecordCounts(string strSqlWhere)
        {
            return Count(SelectSummary, strSqlWhere);
        }

        public WorkSummaryModel GetModelById(string id)
        {
            return ToModel<WorkSummaryModel>(Query(SelectSummary + " WHERE id = @p0", id));
        }

        /// <summary>
        /// 总结日期未给出时为当前时间
        /// </summary>
        public bool Add(WorkSummaryModel model)
        {
            // NULLIF makes an empty @p3 NULL, and coalesce then stores the server's current time
            // as style 120 text, yyyy-mm-dd hh:mi:ss; a date that is given is kept. No other field
            // gets a default.
            return Execute("INSERT INTO ZYOA.OA.WORK_SUMMARY_MSG (summary_title, summary_type_id, summary_type, summary_date, summary_content, summary_person,"
                + " dept_id, dept_name, user_id, user_sys_id, hospital_id)"
                + " VALUES (@p0, @p1, @p2, coalesce(NULLIF(@p3, ''), convert(varchar(19), getdate(), 120)), @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                model.SummaryTitle, model.SummaryTypeId, model.SummaryType, model.SummaryDate, model.SummaryContent, model.SummaryPerson,
                model.DeptId, model.DeptName, model.UserId, model.UserGYMSysId, model.HospitalId) > 0;
        }

        public bool Update(WorkSummaryModel model)
        {
            // Every column is overwritten with the model's values, including a blank date,
            // department and hospital; the id is @p11.
            Execute("UPDATE ZYOA.OA.WORK_SUMMARY_MSG SET summary_title = @p0, summary_type_id = @p1, summary_type = @p2, summary_date = @p3,"
                + " summary_content = @p4, summary_person = @p5, dept_id = @p6, dept_name = @p7, user_id = @p8, user_sys_id = @p9, hospital_id = @p10 WHERE id = @p11",
                model.SummaryTitle, model.SummaryTypeId, model.SummaryType, model.SummaryDate, model.SummaryContent, model.SummaryPerson,
                model.DeptId, model.DeptName, model.UserId, model.UserGYMSysId, model.HospitalId, model.Id);
            return true;
        }

        public bool Del(string id)
        {
            List<object> values = new List<object>();
            // Arguments are evaluated left to right, so InIds fills values before ToArray copies
            // it for Execute.
            Execute("DELETE FROM ZYOA.OA.WORK_SUMMARY_MSG WHERE id IN " + InIds(id, values), values.ToArray());
            return true;
        }

        public DataSet GetAccept(string id)
        {
            // Returns one accept_status per acceptor of the summary, in id order.
            return Query("SELECT accept_status FROM ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON WHERE work_summary_msg_id = @p0 ORDER BY id", id);
        }

        /// <summary>
        /// 本事务（连接）刚插入的记录的id
        /// </summary>
        public string GetMaxId()
        {
            // @@IDENTITY covers any scope on the connection, triggers included, so it gives the
            // new summary's id only when Scalar shares the connection Add used and nothing else
            // inserted in between.
            return Scalar("SELECT @@IDENTITY").ToString();
        }

        public string GetReportOjectNames(string id)
        {
            // Reads accept_person with the same filter and id order as GetReportOjectIds, so names
            // and ids line up position by position while the rows stay unchanged.
            return JoinFirstColumn(Query("SELECT accept_person FROM ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON WHERE work_summary_msg_id = @p0 ORDER BY id", id));
        }

        public string GetReportOjectIds(string id)
        {
            // Acceptor ids in the same order as GetReportOjectNames.
            return JoinFirstColumn(Query("SELECT id FROM ZYOA.OA.WORK_SUMMARY_ACCEPT_PERSON WHERE work_summary_msg_id = @p0 ORDER BY id", id));
        }
    }
}
