/*
 * Covers work reports and summaries, both shared between a writer and recipients. The writer adds
 * a message with recipient names and user sys ids, which creates one accept row per recipient.
 * Recipients act through WorkReportLead or WorkSummaryManage using their own accept-row id, which
 * Row finds, and the writer then sees IsAccept and the gathered opinions. An update that names an
 * unknown user fails and leaves the old data in place. A successful update may store the message
 * under a new id, which the tests look up by title, and keeps the original date. Deleting a
 * message also removes its accept rows.
 */
using Xunit;

namespace ZYOA.Tests
{
    public class ReportSummaryTests
    {
        private static string[] Fields(string pipes) { return pipes.Split('|'); }

        /// <summary>
        /// flag "1" marks a sent report and "0" a draft; drafts are left out of both the writer's
        /// sent list and the recipients' lists.
        /// </summary>
        private static string AddReport(string user, string title, string names, string sysIds, string flag = "1")
        {
            Assert.Equal("true", Site.Call("WorkReport", "AddRecord", user, Fields("ReportTitle|" + title + "|ReportContent|内容|ReportFlag|" + flag
                + "|ReportObjectName|" + names + "|userSysIds|" + sysIds)).Text("state"));
            // The new report's id is taken as the largest id with that title.
            return Site.Scalar("SELECT MAX(id) FROM oa.work_report_msg WHERE report_title = '" + title + "'").ToString();
        }

        private static string AddSummary(string user, string title, string names, string sysIds)
        {
            // Every summary is added with type 3 and its matching type name, which the type filter
            // tests depend on.
            Assert.Equal("true", Site.Call("WorkSummary", "AddRecord", user, Fields("SummaryTitle|" + title + "|SummaryTypeId|3|SummaryType|月度总结|SummaryContent|内容"
                + "|AcceptPersons|" + names + "|userSysIds|" + sysIds)).Text("state"));
            return Site.Scalar("SELECT MAX(id) FROM oa.work_summary_msg WHERE summary_title = '" + title + "'").ToString();
        }

        /// <summary>
        /// Finds the accept row of one message for one recipient sys id. Recipients update and read
        /// through this id, not the message id.
        /// </summary>
        private static string Row(string table, string msgColumn, string id, string sysId)
        {
            return Site.Scalar("SELECT id FROM oa." + table + " WHERE " + msgColumn + " = " + id + " AND user_sys_id = '" + sysId + "'").ToString();
        }

        [Fact]
        public void ReportsAreListedForTheirWriterAndReportedOnesForTheirRecipients()
        {
            AddReport("1", "张三报告甲", "李四,王五", "2,3");
            AddReport("1", "张三草稿乙", "王五", "3", "0");
            AddReport("2", "李四报告丙", "张三", "1");
            // As user 1, with a title filter, a writer filter and ReportFlag 1: only user 1's sent
            // report is listed. The report user 2 sent to user 1 is left out, so this list shows a
            // user's own writing only.
            string mine = Site.Call("WorkReport", "QueryData", "1", Fields("BeginTime|2026-01-01|EndTime|2099-01-01|ReportTitle|张三|WriteReportPerson|张|ReportFlag|1|PageSize|50|PageIndex|1")).Text("WorkReportList");
            Assert.Contains("张三报告甲</td><td>张三</td>", mine);
            // Recipients appear as the comma-joined names given at add time, followed by the
            // status text for flag 1.
            Assert.Contains("<td>李四,王五</td><td>已汇报</td>", mine);
            Assert.DoesNotContain("张三草稿乙", mine);
            Assert.DoesNotContain("李四报告丙", mine);
            // A title that matches nothing gives a count of "0".
            Assert.Equal("0", Site.Call("WorkReport", "QueryData", "1", Fields("BeginTime||EndTime||ReportTitle|不存在|WriteReportPerson||ReportFlag||PageSize|50|PageIndex|1")).Text("recordCounts"));
            // Unknown user 99 also gives "0", not an error.
            Assert.Equal("0", Site.Call("WorkReport", "QueryData", "99", Fields("BeginTime||EndTime||ReportTitle||WriteReportPerson||ReportFlag||PageSize|50|PageIndex|1")).Text("recordCounts"));
            // User 3's incoming list with AcceptStatus 0 shows the report sent to them but not the
            // draft also addressed to them.
            var sentToMe = Site.Call("WorkReportLead", "QueryData", "3", Fields("BeginTime||EndTime||ReportTitle||WriteReportPerson||DeptName||AcceptStatus|0|PageSize|50|PageIndex|1"));
            Assert.Contains("<report_title>张三报告甲</report_title>", sentToMe.ToString());
            Assert.DoesNotContain("张三草稿乙", sentToMe.ToString());
        }

        [Fact]
        public void ASecondRecipientsSubmittedOpinionReachesTheReportsWriter()
        {
            string id = AddReport("1", "待审报告", "李四,王五", "2,3");
            // Before any recipient submits, IsAccept is "false".
            Assert.Equal("false", Site.Call("WorkReport", "IsAccept", "1", "id", id).Text("state"));
            string row = Row("work_report_accept_person", "work_report_msg_id", id, "3");
            // User 2 cannot submit on user 3's accept row, and the call answers "false".
            Assert.Equal("false", Site.Call("WorkReportLead", "UpdateRecord", "2", "id", row, "ReportObjectOpinion1", "代阅", "flag_save_submit", "submit").Text("state"));
            Assert.Equal("true", Site.Call("WorkReportLead", "UpdateRecord", "3", "id", row, "ReportObjectOpinion1", "已阅", "flag_save_submit", "submit").Text("state"));
            // One of the two recipients submitting is enough to turn IsAccept "true".
            Assert.Equal("true", Site.Call("WorkReport", "IsAccept", "1", "id", id).Text("state"));
            var writer = Site.Call("WorkReport", "GetModel", "1", "id", id);
            // The writer sees each opinion prefixed with the recipient's login in brackets.
            Assert.Contains("【wangwu】:已阅", writer.Text("ReportObjectOpinions"));
            // hidUserSysIds gives the recipients' sys ids in the order they were added.
            Assert.Equal("2,3", writer.Text("hidUserSysIds"));
            // The reader's model needs both the accept-row id and the message id (id1). It lists
            // every recipient as name plus login, joined with a full-width comma, and myOption is
            // the reader's own opinion.
            var reader = Site.Call("WorkReportLead", "GetModel", "3", "id", row, "id1", id);
            Assert.Equal("李四【lisi】，王五【wangwu】|已阅", reader.Text("ReportObjectName") + "|" + reader.Text("myOption"));
            // After submitting, the row moves to AcceptStatus 1.
            Assert.Contains("<accept_status>1</accept_status>", Site.Call("WorkReportLead", "QueryData", "3", Fields("BeginTime||EndTime||ReportTitle|待审|WriteReportPerson||DeptName||AcceptStatus|1|PageSize|50|PageIndex|1")).ToString());
        }

        [Fact]
        public void ReportsAreUpdatedKeepingTheirDateAndDeletedTwoAtOnce()
        {
            string id = AddReport("1", "待改报告", "李四", "2");
            // The report date is captured now so that it can be compared after the update.
            string date = Site.Scalar("SELECT report_date FROM oa.work_report_msg WHERE id = " + id).ToString();
            // Naming unknown user 99 as recipient makes the update fail.
            Assert.Equal("false", Site.Call("WorkReport", "UpdateRecord", "1", Fields("id|" + id + "|ReportTitle|失败报告|ReportContent|新|ReportFlag|1|ReportObjectName|离职者|userSysIds|99")).Text("state"));
            // Both the title and the recipient list are unchanged, so the failed update left
            // nothing half-written.
            Assert.Equal("待改报告|李四", Site.Scalar("SELECT report_title || '|' || (SELECT string_agg(report_object_name, ',') FROM oa.work_report_accept_person WHERE work_report_msg_id = " + id + ") FROM oa.work_report_msg WHERE id = " + id));
            Assert.Equal("true", Site.Call("WorkReport", "UpdateRecord", "1", Fields("id|" + id + "|ReportTitle|已改报告|ReportContent|新|ReportFlag|1|ReportObjectName|王五|userSysIds|3")).Text("state"));
            // The updated report is looked up by its new title, since the test does not assume it
            // keeps its id.
            string newId = Site.Scalar("SELECT id FROM oa.work_report_msg WHERE report_title = '已改报告'").ToString();
            Assert.Equal(date, Site.Scalar("SELECT report_date FROM oa.work_report_msg WHERE id = " + newId));
            // The recipients are replaced, not merged: only the newly named one remains.
            Assert.Equal("王五", Site.Scalar("SELECT string_agg(report_object_name, ',') FROM oa.work_report_accept_person WHERE work_report_msg_id = " + newId));
            string other = AddReport("1", "另一报告", "李四", "2");
            // Two ids in one comma-separated call delete both messages together with their accept
            // rows.
            Assert.Equal("true", Site.Call("WorkReport", "DeleteRecord", "1", "ids", newId + "," + other).Text("state"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.work_report_accept_person WHERE work_report_msg_id IN (" + newId + "," + other + ")"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.work_report_msg WHERE id IN (" + newId + "," + other + ")"));
        }

        [Fact]
        public void ReportRecipientsAreAddedAndDeletedDirectly()
        {
            string id = AddReport("2", "直接增删领导", "张三", "1");
            // AddRecord inserts a recipient row directly, with the message id and the recipient's
            // user fields given explicitly.
            Assert.Equal("true", Site.Call("WorkReportLead", "AddRecord", "2", Fields("WorkReportMsgId|" + id + "|ReportObjectName|王五|AcceptStatus|0|UserGYMSysId|3|UserId|1003|HospitalId|0001")).Text("state"));
            // User 3, now a recipient, may not delete the message's accept row for user 1; user 2,
            // the writer, may.
            Assert.Equal("false", Site.Call("WorkReportLead", "DeleteRecord", "3", "ids", Row("work_report_accept_person", "work_report_msg_id", id, "1")).Text("state"));
            Assert.Equal("true", Site.Call("WorkReportLead", "DeleteRecord", "2", "ids", Row("work_report_accept_person", "work_report_msg_id", id, "1")).Text("state"));
            // Only the directly added recipient remains.
            Assert.Equal("王五", Site.Scalar("SELECT string_agg(report_object_name, ',') FROM oa.work_report_accept_person WHERE work_report_msg_id = " + id));
        }

        [Fact]
        public void SummariesAreListedByTypeAndTheirOpinionsReachTheWriter()
        {
            string id = AddSummary("1", "张三十二月总结", "李四,王五", "2,3");
            // The PlanTypeName filter takes the type id, and 3 matches the type every summary is
            // added with. The list shows the type name, the title and the writer.
            string list = Site.Call("WorkSummary", "QueryData", "1", Fields("BeginTime|2026-01-01|EndTime|2099-01-01|SummaryTitle|张三十二月总结|PlanTypeName|3|PageSize|50|PageIndex|1")).Text("WorkSummaryList");
            Assert.Contains("<td>月度总结</td><td>张三十二月总结</td><td>张三</td>", list);
            Assert.Contains("<td>李四,王五</td>", list);
            // Filtering by another type, 1, finds nothing.
            Assert.Equal("0", Site.Call("WorkSummary", "QueryData", "1", Fields("BeginTime||EndTime||SummaryTitle|张三十二月总结|PlanTypeName|1|PageSize|50|PageIndex|1")).Text("recordCounts"));
            Assert.Equal("0", Site.Call("WorkSummary", "QueryData", "99", Fields("BeginTime||EndTime||SummaryTitle||PlanTypeName||PageSize|50|PageIndex|1")).Text("recordCounts"));
            Assert.Equal("false", Site.Call("WorkSummary", "IsAccept", "1", "id", id).Text("state"));
            string row = Row("work_summary_accept_person", "work_summary_msg_id", id, "2");
            // User 3 cannot submit on user 2's accept row.
            Assert.Equal("false", Site.Call("WorkSummaryManage", "UpdateRecord", "3", "id", row, "AcceptOptions", "代填", "flag_save_submit", "submit").Text("state"));
            // This recipient list is returned under WorkPlanManageList, not under a summary-named
            // key.
            Assert.Contains("张三十二月总结", Site.Call("WorkSummaryManage", "QueryData", "2", Fields("BeginTime||EndTime||PlanTypeName|3|PlanWriter|张|DeptName|内|PageSize|50|PageIndex|1")).Text("WorkPlanManageList"));
            Assert.Equal("true", Site.Call("WorkSummaryManage", "UpdateRecord", "2", "id", row, "AcceptOptions", "很好", "flag_save_submit", "submit").Text("state"));
            Assert.Equal("true", Site.Call("WorkSummary", "IsAccept", "1", "id", id).Text("state"));
            var writer = Site.Call("WorkSummary", "GetModel", "1", "id", id);
            // As with reports, the writer sees each opinion prefixed with the recipient's login.
            Assert.Contains("【lisi】:很好", writer.Text("AcceptOptions"));
            Assert.Equal("2,3", writer.Text("hidUserSysIds"));
            var reader = Site.Call("WorkSummaryManage", "GetModel", "2", "id", row, "id1", id);
            // The reader's model shows the type name and all recipients as name plus login, with
            // myOption holding the reader's own opinion.
            Assert.Equal("月度总结|李四【lisi】，王五【wangwu】|很好", reader.Text("PlanTypeName") + "|" + reader.Text("AcceptPersons") + "|" + reader.Text("myOption"));
        }

        [Fact]
        public void SummariesAndTheirRecipientsAreUpdatedAddedAndDeleted()
        {
            string id = AddSummary("1", "待改总结", "李四", "2");
            // An unknown user in userSysIds makes the update fail, and the next check shows the
            // title and the recipient unchanged.
            Assert.Equal("false", Site.Call("WorkSummary", "UpdateRecord", "1", Fields("id|" + id + "|SummaryTitle|失败总结|SummaryTypeId|3|SummaryType|月度总结|SummaryContent|新|AcceptPersons|离职者|userSysIds|99")).Text("state"));
            Assert.Equal("待改总结|李四", Site.Scalar("SELECT summary_title || '|' || (SELECT string_agg(accept_person, ',') FROM oa.work_summary_accept_person WHERE work_summary_msg_id = " + id + ") FROM oa.work_summary_msg WHERE id = " + id));
            Assert.Equal("true", Site.Call("WorkSummary", "UpdateRecord", "1", Fields("id|" + id + "|SummaryTitle|已改总结|SummaryTypeId|3|SummaryType|月度总结|SummaryContent|新|AcceptPersons|王五|userSysIds|3")).Text("state"));
            // The updated summary is looked up by its new title rather than by the old id.
            string newId = Site.Scalar("SELECT id FROM oa.work_summary_msg WHERE summary_title = '已改总结'").ToString();
            // Adds user 2 back as an extra recipient. Ordered by id, the new accept row follows
            // the one the update created.
            Assert.Equal("true", Site.Call("WorkSummaryManage", "AddRecord", "1", Fields("WorkSummaryMsgId|" + newId + "|AcceptPerson|李四|AcceptStatus|0|UserGYMSysId|2|UserId|1002|HospitalId|0001")).Text("state"));
            Assert.Equal("王五,李四", Site.Scalar("SELECT string_agg(accept_person, ',' ORDER BY id) FROM oa.work_summary_accept_person WHERE work_summary_msg_id = " + newId));
            // Removing the recipient first and then the summary leaves no accept rows.
            Assert.Equal("true", Site.Call("WorkSummaryManage", "DeleteRecord", "1", "ids", Row("work_summary_accept_person", "work_summary_msg_id", newId, "2")).Text("state"));
            Assert.Equal("true", Site.Call("WorkSummary", "DeleteRecord", "1", "ids", newId).Text("state"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.work_summary_accept_person WHERE work_summary_msg_id = " + newId));
            // Neither the original id nor the updated one has a row any more.
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.work_summary_msg WHERE id IN (" + id + "," + newId + ")"));
        }
    }
}
