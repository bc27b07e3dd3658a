/*
 * Exercises the plan-type, plan and report-object handlers through Site, reading generated ids
 * back from the database to chain the calls. AddPlan creates plans from a comma list of
 * report-object names and a parallel list of user sys ids, which become rows of the accept-person
 * table. The tests then check which plans each user sees, that an update reinserts a plan under a
 * new id, that deletes remove accept rows too, how a reader's submitted opinion reaches the
 * writer, and what the alerts count. These handlers answer state true or false instead of ok.
 */
using System;
using Xunit;

namespace ZYOA.Tests
{
    public class WorkPlanTests
    {
        /// <summary>
        /// Empty criteria on page 1 with 50 rows, shared by the plan and report-object list
        /// queries.
        /// </summary>
        private const string NoFilter = "BeginTime||EndTime||PlanTypeName||PlanWriter||DeptName||PageSize|50|PageIndex|1";

        private static string[] Fields(string pipes) { return pipes.Split('|'); }

        /// <summary>Adds a plan by user with the given report objects; returns its id.</summary>
        private static string AddPlan(string user, string intro, string names, string sysIds, string endDate = "2099-12-31")
        {
            // The end date defaults far ahead so the plan counts as unfinished; names and sysIds
            // must list the same people in the same order.
            Assert.Equal("true", Site.Call("WorkPlan", "AddRecord", user, Fields("PlanTypeId|1|PlanTypeName|月度计划|PlanBeginDate|2026-12-01|PlanEndDate|" + endDate
                + "|PlanSimpleIntroduction|" + intro + "|PlanContent|内容|AcceptPersons|" + names + "|userSysIds|" + sysIds)).Text("state"));
            // The reply has no id, so the newest plan with this introduction is taken, which is
            // why each test uses its own introduction.
            return Site.Scalar("SELECT MAX(id) FROM oa.work_plan_msg WHERE plan_simple_introduction = '" + intro + "'").ToString();
        }

        private static string AcceptRowId(string planId, string sysId)
        {
            // One accept row per plan and reader; user_sys_id is compared as text.
            return Site.Scalar("SELECT id FROM oa.work_plan_accept_person WHERE work_plan_msg_id = " + planId + " AND user_sys_id = '" + sysId + "'").ToString();
        }

        [Fact]
        public void PlanTypesAreAddedListedByClassChangedAndDeleted()
        {
            // TypeFlag 2 puts the type in the summary class, which the two queries below rely on.
            Assert.Equal("true", Site.Call("WorkPlanType", "AddRecord", "1", "PlanSummaryName", "季度总结X", "TypeFlag", "2").Text("state"));
            string id = Site.Scalar("SELECT id FROM oa.work_plan_type WHERE plan_summary_name = '季度总结X'").ToString();
            // A name substring plus a class filter; the HTML comes back in the TypeName element.
            string summaries = Site.Call("WorkPlanType", "QueryItem", "1", Fields("TypeName|季度|TypeClass|总结|PageSize|10|PageIndex|1")).Text("TypeName");
            Assert.Contains("季度总结X</td><td>总结类型", summaries);
            // Filtering by the other class finds nothing, and the element is then missing, so Text
            // gives null.
            Assert.Null(Site.Call("WorkPlanType", "QueryItem", "1", Fields("TypeName|季度|TypeClass|计划|PageSize|10|PageIndex|1")).Text("TypeName"));
            // With PageSize 1, RecordCount still gives the total, which must equal the row count
            // of the whole table.
            Assert.Equal(Site.Scalar("SELECT COUNT(*) FROM oa.work_plan_type").ToString(), Site.Call("WorkPlanType", "QueryItem", "1", Fields("TypeName||TypeClass|全部|PageSize|1|PageIndex|1")).Text("RecordCount"));
            // QueryData with type 2 returns options for that flag only.
            Assert.Contains("<option value='" + id + "'>季度总结X</option>", Site.Call("WorkPlanType", "QueryData", "1", "type", "2").Text("TypeName"));
            Assert.Equal("true", Site.Call("WorkPlanType", "UpdateRecord", "1", "id", id, "PlanSummaryName", "季度计划X", "TypeFlag", "1").Text("state"));
            var model = Site.Call("WorkPlanType", "GetModel", "1", "id", id);
            Assert.Equal("季度计划X|1", model.Text("PlanSummaryName") + "|" + model.Text("TypeFlag"));
            Assert.Equal("true", Site.Call("WorkPlanType", "DeleteRecord", "1", "id", id).Text("state"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.work_plan_type WHERE id = " + id));
        }

        [Fact]
        public void WritersSeeOnlyTheirOwnPlansWithFiltersAndReportObjects()
        {
            string mine = AddPlan("1", "张三查询计划", "李四,王五", "2,3");
            AddPlan("2", "李四查询计划", "张三", "1");
            // The & in this introduction must come back HTML-encoded in the list.
            AddPlan("1", "门诊&病房计划", "王五", "3");
            string list = Site.Call("WorkPlan", "QueryData", "1", Fields(NoFilter)).Text("WorkPlanList");
            Assert.Contains("<td>门诊&amp;病房计划</td>", list);
            // Each row carries the plan id in its tr id attribute.
            Assert.Contains("<tr id=" + mine + " ", list);
            // The date after the introduction is today's, the day the plan was written, not its
            // begin date.
            Assert.Contains("张三查询计划</td><td>" + DateTime.Now.ToString("yyyy-MM-dd"), list);
            Assert.Contains("<td>李四,王五</td>", list);
            // User 1 does not see user 2's plan, although user 1 is its report object.
            Assert.DoesNotContain("李四查询计划", list);
            // All filters at once still find the plan: today's range, type id 1, a writer
            // substring and a department substring.
            Assert.Contains("张三查询计划", Site.Call("WorkPlan", "QueryData", "1", Fields("BeginTime|" + DateTime.Now.ToString("yyyy-MM-dd")
                + "|EndTime|" + DateTime.Now.ToString("yyyy-MM-dd") + "|PlanTypeName|1|PlanWriter|张|DeptName|内|PageSize|50|PageIndex|1")).Text("WorkPlanList"));
            // An end date before any write date matches nothing, so recordCounts is 0.
            Assert.Equal("0", Site.Call("WorkPlan", "QueryData", "1", Fields("BeginTime||EndTime|2000-01-01|PlanTypeName||PlanWriter||DeptName||PageSize|50|PageIndex|1")).Text("recordCounts"));
            // A user id with no plans gets 0 as well.
            Assert.Equal("0", Site.Call("WorkPlan", "QueryData", "99", Fields(NoFilter)).Text("recordCounts"));
        }

        [Fact]
        public void UpdatingAPlanReplacesItAndItsReportObjects()
        {
            string id = AddPlan("1", "待修改计划", "李四,王五", "2,3");
            // Update sends the old id; the checks below show the old row and its accept rows are
            // gone and the plan is reinserted under a new id with only the new accept list.
            Assert.Equal("true", Site.Call("WorkPlan", "UpdateRecord", "1", Fields("id|" + id + "|PlanTypeId|2|PlanTypeName|年度计划|PlanBeginDate|2026-12-02|PlanEndDate|2099-01-01"
                + "|PlanSimpleIntroduction|已修改计划|PlanContent|新|AcceptPersons|王五|userSysIds|3")).Text("state"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.work_plan_msg WHERE id = " + id));
            string newId = Site.Scalar("SELECT id FROM oa.work_plan_msg WHERE plan_simple_introduction = '已修改计划'").ToString();
            var model = Site.Call("WorkPlan", "GetModel", "1", "id", newId);
            // hidUserSysIds holds the sys ids of the report objects.
            Assert.Equal("年度计划|2099-01-01|3", model.Text("PlanTypeName") + "|" + model.Text("PlanEndDate") + "|" + model.Text("hidUserSysIds"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.work_plan_accept_person WHERE work_plan_msg_id = " + id));
        }

        [Fact]
        public void DeletingTwoPlansRemovesThemAndTheirReportObjects()
        {
            string first = AddPlan("1", "删除计划一", "李四", "2");
            string second = AddPlan("1", "删除计划二", "王五", "3");
            // ids takes a comma list, and the accept rows of both plans are removed with them.
            Assert.Equal("true", Site.Call("WorkPlan", "DeleteRecord", "1", "ids", first + "," + second).Text("state"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.work_plan_msg WHERE id IN (" + first + "," + second + ")"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.work_plan_accept_person WHERE work_plan_msg_id IN (" + first + "," + second + ")"));
            // An empty id list is answered with false.
            Assert.Equal("false", Site.Call("WorkPlan", "DeleteRecord", "1", "ids", "").Text("state"));
        }

        [Fact]
        public void ASubmittedOpinionReachesTheWriter()
        {
            string id = AddPlan("1", "审阅计划", "李四,王五", "2,3");
            // IsAccept turns true once a report object has submitted, here after one of the two.
            Assert.Equal("false", Site.Call("WorkPlan", "IsAccept", "1", "id", id).Text("state"));
            string row = AcceptRowId(id, "2");
            // User 3 cannot write on user 2's accept row, even with submit.
            Assert.Equal("false", Site.Call("WorkPlanManage", "UpdateRecord", "3", "id", row, "AcceptOptions", "代填", "flag_save_submit", "submit").Text("state"));
            Assert.Contains("审阅计划", Site.Call("WorkPlanManage", "QueryData", "2", Fields(NoFilter)).Text("WorkPlanManageList"));
            // save stores the opinion but leaves IsAccept false; only submit turns it true.
            Assert.Equal("true", Site.Call("WorkPlanManage", "UpdateRecord", "2", "id", row, "AcceptOptions", "先存", "flag_save_submit", "save").Text("state"));
            Assert.Equal("false", Site.Call("WorkPlan", "IsAccept", "1", "id", id).Text("state"));
            Assert.Equal("true", Site.Call("WorkPlanManage", "UpdateRecord", "2", "id", row, "AcceptOptions", "同意", "flag_save_submit", "submit").Text("state"));
            Assert.Equal("true", Site.Call("WorkPlan", "IsAccept", "1", "id", id).Text("state"));
            var writer = Site.Call("WorkPlan", "GetModel", "1", "id", id);
            // The writer's view shows the opinion prefixed by the reader's login in brackets.
            Assert.Contains("【lisi】:同意", writer.Text("AcceptOptions"));
            Assert.Equal("2,3", writer.Text("hidUserSysIds"));
            // The reader's model needs both the accept row id and the plan id.
            var reader = Site.Call("WorkPlanManage", "GetModel", "2", "id", row, "id1", id);
            Assert.Equal("李四【lisi】，王五【wangwu】|同意", reader.Text("AcceptPersons") + "|" + reader.Text("myOption"));
            // After submitting, the reader's list shows the plan with its handled status.
            Assert.Contains("已处理", Site.Call("WorkPlanManage", "QueryData", "2", Fields(NoFilter)).Text("WorkPlanManageList"));
            Assert.Equal("0", Site.Call("WorkPlanManage", "QueryData", "99", Fields(NoFilter)).Text("recordCounts"));
        }

        [Fact]
        public void ReportObjectsAreAddedAndDeletedDirectly()
        {
            string id = AddPlan("2", "直接增删对象", "张三", "1");
            // The writer, user 2, adds user 3 directly as a report object, after which user 3 sees
            // the plan.
            Assert.Equal("true", Site.Call("WorkPlanManage", "AddRecord", "2", Fields("WorkPlanMsgId|" + id + "|AcceptPerson|王五|AcceptStatus|0|UserGYMSysId|3|UserId|1003|HospitalId|0001")).Text("state"));
            Assert.Contains("直接增删对象", Site.Call("WorkPlanManage", "QueryData", "3", Fields(NoFilter)).Text("WorkPlanManageList"));
            // User 3 may not delete another reader's accept row; the writer then deletes user 3's
            // row, leaving only the first.
            Assert.Equal("false", Site.Call("WorkPlanManage", "DeleteRecord", "3", "ids", AcceptRowId(id, "1")).Text("state"));
            Assert.Equal("true", Site.Call("WorkPlanManage", "DeleteRecord", "2", "ids", AcceptRowId(id, "3")).Text("state"));
            Assert.Equal("张三", Site.Scalar("SELECT string_agg(accept_person, ',') FROM oa.work_plan_accept_person WHERE work_plan_msg_id = " + id));
        }

        [Fact]
        public void AlertsCountAndListOnlyTheUsersUnfinishedPlans()
        {
            // Of user 3's two plans only the one whose end date has not passed should be counted
            // and listed, and user 2's plan not at all.
            AddPlan("3", "王五未完成计划", "张三", "1");
            AddPlan("3", "王五已过期计划", "张三", "1", "2000-01-01");
            AddPlan("2", "李四未完成计划", "张三", "1");
            Assert.Contains("您还有<span>1</span>个未完成工作计划", Site.Call("WorkPlan", "GetAlertInfo", "3").Text("Message"));
            string list = Site.Call("WorkPlan", "ReAlertInfo", "3", Fields(NoFilter)).Text("WorkPlanList");
            Assert.Contains("王五未完成计划", list);
            Assert.DoesNotContain("王五已过期计划", list);
            Assert.DoesNotContain("李四未完成计划", list);
        }
    }
}
