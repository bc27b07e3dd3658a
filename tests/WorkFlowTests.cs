/*
 * Drives the workflow, node, executor and task handlers end to end through Site, and checks both
 * the replies and the rows they leave in the database. Each test first builds its own two-node
 * workflow with TwoNodeFlow and reads the generated ids back by SQL. The tests then cover
 * maintenance of workflows, nodes and executors, a task moving through the per-user lists,
 * refusals to users without rights, a refused return at the root node, and attachments. Task
 * actions all go through Save, whose type, isSubmit and isBack fields select what the handler
 * does.
 */
using System.Net.Http;
using System.Xml.Linq;
using Xunit;

namespace ZYOA.Tests
{
    public class WorkFlowTests
    {
        /// <summary>
        /// Search filter for page 1 with 50 rows: the id and IsBack filters are -1 and every other
        /// criterion is empty, so the lists are not narrowed.
        /// </summary>
        private const string NoFilter = "PageIndex|1|PageSize|50|WorkFlowMsgId|-1|TaskTitle||UserName||IsBack|-1|BTime1||BTime2||FTime1||FTime2|";

        /// <summary>
        /// Turns "a|b|c|d" into alternating names and values for Site.Call; an empty segment such
        /// as "TaskTitle||" sends an empty element.
        /// </summary>
        private static string[] Fields(string pipes) { return pipes.Split('|'); }

        /// <summary>
        /// Throws NullReferenceException when the query returns no row, which fails the test at the
        /// lookup.
        /// </summary>
        private static string Scalar(string sql) { return Site.Scalar(sql).ToString(); }

        /// <summary>
        /// A two-node workflow: the root is started by role 2 (李四, 王五), the next node is approved
        /// by department D01 (张三, 李四). Returns the workflow id.
        /// </summary>
        private static string TwoNodeFlow(string name)
        {
            // Id -1 makes Save insert; the reply does not carry the new id, so it is looked up by
            // name next.
            Assert.Equal("ok", Site.Call("WorkFlowMsg", "Save", "1", Fields("Id|-1|FlowName|" + name + "|CreateDate|2026-12-13|CreatePerson|张三|UserId|1001|UserGYMSysId|1|FlowIntroduction|流程")).Text("re"));
            // MAX(id) takes the highest id among workflows of this name, so older rows with the
            // same name do not interfere as long as ids grow.
            string flow = Scalar("SELECT MAX(id) FROM oa.work_flow_msg WHERE flow_name = '" + name + "'");
            // The root node is the one with ParentNodeId -1; its executor is type 1 with UserId 2,
            // the role the summary describes.
            Assert.Equal("ok", Site.Call("WorkFlowNodeMsg", "Save", "1", Fields("Id|-1|WorkFlowMsgId|" + flow + "|NodeName|发起|ParentNodeId|-1|IsBack|0|FormName|f|ExecutorType|1|ExecutorName|护士|UserGYMSysId||UserId|2")).Text("re"));
            // Scalar takes the first row, so this depends on the workflow having a single root.
            string root = Scalar("SELECT id FROM oa.work_flow_node_msg WHERE work_flow_msg_id = " + flow + " AND parent_node_id = -1");
            // The second node sits under the root, allows return with IsBack 1, and uses executor
            // type 2 with a department id in UserId.
            Assert.Equal("ok", Site.Call("WorkFlowNodeMsg", "Save", "1", Fields("Id|-1|WorkFlowMsgId|" + flow + "|NodeName|审批|ParentNodeId|" + root + "|IsBack|1|FormName|f|ExecutorType|2|ExecutorName|内科|UserGYMSysId||UserId|D01")).Text("re"));
            return flow;
        }

        private static XElement Save(string user, string type, string task, string isSubmit, string isBack, string extra = "")
        {
            // extra must begin with "|" so its pairs continue the list; Id -1 creates a task, and
            // any other id acts on that task.
            return Site.Call("TaskMsg", "Save", user, Fields("type|" + type + "|isSubmit|" + isSubmit + "|isBack|" + isBack + "|Id|" + task + extra));
        }

        private static string Start(string flow, string title, string guid)
        {
            // User 3 starts the task with isSubmit 0, so it is saved as a draft; guid ties in
            // attachments uploaded beforehand under that key, as the attachment test shows.
            var reply = Save("3", "FQ", "-1", "0", "0", "|TaskTitle|" + title + "|TaskIntroduction|说明|WorkFlowMsgId|" + flow + "|WorkFlowName|流程|guid|" + guid);
            Assert.Equal("ok", reply.Text("re"));
            // Task Save, unlike workflow Save, returns the new id in taskMsgId.
            return reply.Text("taskMsgId");
        }

        private static string List(string user, string type)
        {
            // type selects which list is built for user; the rows come back as HTML in htmlCode,
            // which the tests search for substrings.
            return Site.Call("TaskMsg", "Search", user, Fields("type|" + type + "|" + NoFilter)).Text("htmlCode");
        }

        [Fact]
        public void WorkflowsAreSavedListedDisabledEnabledAndDeletedWithTheirNodes()
        {
            string flow = TwoNodeFlow("流程维护");
            // Saving with the existing id updates the workflow in place and renames it.
            Assert.Equal("ok", Site.Call("WorkFlowMsg", "Save", "1", Fields("Id|" + flow + "|FlowName|流程维护改|CreateDate|2026-12-13|CreatePerson|张三|UserId|1001|UserGYMSysId|1|FlowIntroduction|改")).Text("re"));
            Assert.Contains("<td>流程维护改</td>", Site.Call("WorkFlowMsg", "Search", "1").Text("htmlCode"));
            Assert.Equal("流程维护改", Site.Call("WorkFlowMsg", "GetList", "1", "ID", flow).Element("model").Element("row").Element("flow_name").Value);
            // flagUse 0 disables the workflow: the usability check then gives a reply other than
            // ok and the start list drops it, until flagUse 1 restores both.
            Assert.Equal("ok", Site.Call("WorkFlowMsg", "SetUse", "1", "flagUse", "0", "Ids", flow).Text("re"));
            Assert.Equal("没有数据", Site.Call("TaskMsg", "IsWorkFlowUse", "3", "WorkFlowMsgId", flow).Text("re"));
            Assert.DoesNotContain("流程维护改", Site.Call("TaskMsg", "GetQCWorkFlow", "3").Text("htmlCode"));
            Assert.Equal("ok", Site.Call("WorkFlowMsg", "SetUse", "1", "flagUse", "1", "Ids", flow).Text("re"));
            Assert.Equal("ok", Site.Call("TaskMsg", "IsWorkFlowUse", "3", "WorkFlowMsgId", flow).Text("re"));
            // Deleting the workflow must remove its nodes and executors too; the query joins the
            // three counts and expects 0|0|0.
            Assert.Equal("ok", Site.Call("WorkFlowMsg", "Del", "1", "ids", flow).Text("re"));
            Assert.Equal("0|0|0", Scalar("SELECT (SELECT COUNT(*) FROM oa.work_flow_msg WHERE id = " + flow + ") || '|' || (SELECT COUNT(*) FROM oa.work_flow_node_msg WHERE work_flow_msg_id = "
                + flow + ") || '|' || (SELECT COUNT(*) FROM oa.work_flow_node_executor WHERE work_flow_msg_id = " + flow + ")"));
        }

        [Fact]
        public void NodesAndExecutorsAreSavedEditedListedAndDeleted()
        {
            string flow = TwoNodeFlow("节点维护");
            // The non-root node is found by its parent_node_id rather than by name.
            string node = Scalar("SELECT id FROM oa.work_flow_node_msg WHERE work_flow_msg_id = " + flow + " AND parent_node_id <> -1");
            string root = Scalar("SELECT id FROM oa.work_flow_node_msg WHERE work_flow_msg_id = " + flow + " AND parent_node_id = -1");
            // Resaving the node with executor type 0 and a single user replaces its executor; the
            // check below finds hospital_id filled although the request sends none.
            Assert.Equal("ok", Site.Call("WorkFlowNodeMsg", "Save", "1", Fields("Id|" + node + "|WorkFlowMsgId|" + flow + "|NodeName|科室审批|ParentNodeId|" + root + "|IsBack|1|FormName|f|ExecutorType|0|ExecutorName|张三|UserGYMSysId|1|UserId|1001")).Text("re"));
            Assert.Equal("张三|0|0001", Scalar("SELECT executor_name || '|' || executor_type || '|' || hospital_id FROM oa.work_flow_node_executor WHERE work_flow_node_id = " + node));
            Assert.Contains("<td>科室审批</td><td>发起</td><td>是</td><td>节点维护</td>", Site.Call("WorkFlowNodeMsg", "Search", "1", "workFlowMsgId", flow).Text("htmlCode"));
            Assert.Equal("发起", Site.Call("WorkFlowNodeMsg", "GetList", "1", "ID", node).Element("model").Element("row").Element("parent_node_name").Value);
            // Parent choices list every node of the workflow as option tags, root first.
            Assert.Equal("<option value='" + root + "'>发起</option><option value='" + node + "'>科室审批</option>", Site.Call("WorkFlowNodeMsg", "QueryParentNode", "1", "workFlowMsgId", flow).Text("htmlCode"));

            // A second executor saved by user 2; the next check shows hospital_id is set for it as
            // well.
            Assert.Equal("ok", Site.Call("WorkFlowNodeExecutor", "Save", "2", Fields("Id|-1|WorkFlowMsgId|" + flow + "|WorkFlowNodeId|" + node + "|ExecutorType|0|ExecutorName|李四|UserId|1002|UserGYMSysId|2")).Text("re"));
            string executor = Scalar("SELECT id FROM oa.work_flow_node_executor WHERE work_flow_node_id = " + node + " AND executor_name = '李四'");
            Assert.Equal("0001", Scalar("SELECT hospital_id FROM oa.work_flow_node_executor WHERE id = " + executor));
            Assert.Equal("ok", Site.Call("WorkFlowNodeExecutor", "Save", "1", Fields("Id|" + executor + "|WorkFlowMsgId|" + flow + "|WorkFlowNodeId|" + node + "|ExecutorType|1|ExecutorName|护士|UserId|2|UserGYMSysId|")).Text("re"));
            Assert.Equal("护士", Site.Call("WorkFlowNodeExecutor", "GetList", "1", "ID", executor).Element("model").Element("row").Element("executor_name").Value);
            // The executor goes first, then the node; the final query expects neither the node nor
            // any executor under it.
            Assert.Equal("ok", Site.Call("WorkFlowNodeExecutor", "Del", "1", "ids", executor).Text("re"));
            Assert.Equal("ok", Site.Call("WorkFlowNodeMsg", "Del", "1", "ids", node).Text("re"));
            Assert.Equal("0|0", Scalar("SELECT (SELECT COUNT(*) FROM oa.work_flow_node_msg WHERE id = " + node + ") || '|' || (SELECT COUNT(*) FROM oa.work_flow_node_executor WHERE work_flow_node_id = " + node + ")"));
        }

        [Fact]
        public void ATaskMovesThroughTheListsFromDraftToFinished()
        {
            string flow = TwoNodeFlow("请假流程");
            // Only a user the root node allows, user 3 here, gets the workflow in the start list;
            // user 1 does not, yet sees it in the full list.
            Assert.Contains("<option value='" + flow + "'>请假流程</option>", Site.Call("TaskMsg", "GetQCWorkFlow", "3").Text("htmlCode"));
            Assert.DoesNotContain("请假流程", Site.Call("TaskMsg", "GetQCWorkFlow", "1").Text("htmlCode"));
            Assert.Contains("请假流程", Site.Call("TaskMsg", "GetAllWorkFlowList", "1").Text("htmlCode"));
            string task = Start(flow, "请假三天", "none");
            Assert.Contains("请假三天</td><td>王五</td>", List("3", "FQ"));
            // A draft shows in the starter's FQ list with its unsubmitted status and is in no
            // one's DB list yet.
            Assert.Contains("未提交", List("3", "FQ"));
            Assert.DoesNotContain("请假三天", List("1", "DB"));

            // Submitting with isSubmit 1 moves the task to the approval node: users 1 and 2, the
            // department's members, see it in DB and the starter does not.
            Assert.Equal("ok", Save("3", "FQ", task, "1", "0", "|TaskTitle|请假三天|TaskIntroduction|说明|WorkFlowMsgId|" + flow + "|WorkFlowName|请假流程|guid|none").Text("re"));
            Assert.Contains("请假三天", List("1", "DB"));
            Assert.Contains("请假三天", List("2", "DB"));
            Assert.DoesNotContain("请假三天", List("3", "DB"));
            // The JK row shows the current node and its executor, followed by two empty cells.
            Assert.Contains("请假三天</td><td>审批</td><td>内科</td><td></td><td></td>", List("1", "JK"));

            // isSubmit 0 with isBack 1 returns the task to the root: it reaches the starter's DB
            // list and the returning user's YB list, and JK then shows both nodes with their
            // executors.
            Assert.Equal("ok", Save("1", "DB", task, "0", "1", "|ApprovalOpinion|请补充").Text("re"));
            Assert.Contains("请假三天", List("3", "DB"));
            Assert.Contains("请假三天</td><td>王五</td>", List("1", "YB"));
            Assert.Contains("请假三天</td><td>发起</td><td>护士</td><td>审批</td><td>内科</td>", List("1", "JK"));

            // Resubmitting from the root and approving at the last node finishes the task, so the
            // status becomes 2 and finish_time gets today's date.
            Assert.Equal("ok", Save("3", "DB", task, "1", "0", "|ApprovalOpinion|已补充").Text("re"));
            Assert.Equal("ok", Save("1", "DB", task, "1", "0", "|ApprovalOpinion|同意").Text("re"));
            Assert.Equal("2|" + System.DateTime.Now.ToString("yyyy-MM-dd"), Scalar("SELECT task_status || '|' || left(finish_time, 10) FROM oa.task_msg WHERE id = " + task));
            Assert.Contains("请假三天", List("3", "GD"));
            Assert.Contains("请假三天", List("1", "GD"));
            // GD shows the finished task to the starter and to user 1, who acted on it, but not to
            // user 2, who never did.
            Assert.DoesNotContain("请假三天", List("2", "GD"));
            Assert.DoesNotContain("请假三天", List("3", "FQ"));
            var model = Site.Call("TaskMsg", "GetList", "1", "ID", task);
            // model2 is expected to hold three rows, matching the three Save calls above that
            // carried an ApprovalOpinion.
            Assert.Equal(3, new System.Collections.Generic.List<XElement>(model.Element("model2").Elements("row")).Count);
        }

        [Fact]
        public void OnlyTheStarterEditsOrDeletesATaskAndOnlyItsCurrentExecutorsApproveIt()
        {
            string flow = TwoNodeFlow("权限流程");
            string task = Start(flow, "加班&调休", "none");
            // The & in the title comes back encoded as &amp; in the list, while the database keeps
            // the raw text, as the last check shows.
            Assert.Contains("<td>加班&amp;调休</td>", List("3", "FQ"));
            // Each attempt comes from a user without the right: user 2 did not start the task, and
            // user 1 is not an executor while the draft is still at the root.
            Assert.NotEqual("ok", Save("2", "FQ", task, "1", "0", "|TaskTitle|改名|TaskIntroduction|说明|WorkFlowMsgId|" + flow + "|WorkFlowName|权限流程|guid|none").Text("re"));
            Assert.NotEqual("ok", Save("1", "DB", task, "1", "0", "|ApprovalOpinion|同意").Text("re"));
            Assert.NotEqual("ok", Site.Call("TaskMsg", "Del", "2", "ids", task).Text("re"));
            // Nothing may change: title as saved, status 0 and no opinion rows.
            Assert.Equal("加班&调休|0|0", Scalar("SELECT task_title || '|' || task_status || '|' || (SELECT COUNT(*) FROM oa.task_approval_opinion WHERE task_msg_id = " + task + ") FROM oa.task_msg WHERE id = " + task));
        }

        [Fact]
        public void ReturningATaskAtTheRootIsRefusedAndChangesNothing()
        {
            string flow = TwoNodeFlow("退回流程");
            string task = Start(flow, "根节点退回", "none");
            // This reply is not asserted; the return below only succeeds if the submission moved
            // the task to the approval node.
            Save("3", "FQ", task, "1", "0", "|TaskTitle|根节点退回|TaskIntroduction|说明|WorkFlowMsgId|" + flow + "|WorkFlowName|退回流程|guid|none");
            // User 2 returns the task, so the root is current again and user 3 holds it.
            Assert.Equal("ok", Save("2", "DB", task, "0", "1", "|ApprovalOpinion|退回").Text("re"));
            string before = Scalar("SELECT work_flow_node_id || '|' || (SELECT COUNT(*) FROM oa.task_approval_opinion WHERE task_msg_id = " + task + ") FROM oa.task_msg WHERE id = " + task);
            // A further return from the root has no parent to go to; it must be refused and leave
            // the node and opinion count as captured before.
            Assert.NotEqual("ok", Save("3", "DB", task, "0", "1", "|ApprovalOpinion|再退").Text("re"));
            Assert.Equal(before, Scalar("SELECT work_flow_node_id || '|' || (SELECT COUNT(*) FROM oa.task_approval_opinion WHERE task_msg_id = " + task + ") FROM oa.task_msg WHERE id = " + task));
        }

        [Fact]
        public void TaskAttachmentsAreUploadedMovedDownloadedAndDeleted()
        {
            string flow = TwoNodeFlow("附件流程");
            MultipartFormDataContent form = new MultipartFormDataContent();
            form.Add(new StringContent("任务附件内容"), "Filedata", "task.txt");
            // The upload comes before the task exists and is keyed by a guid appended to para; the
            // reply is the bare text 1, not XML.
            Assert.Equal("1", Site.Post("TaskMsg", "Upload&TaskMsgId=guid-task-1&WorkFlowMsgId=" + flow, "3", form));
            Assert.Contains("task.txt", Site.Call("TaskMsg", "GetFJList", "3", "TaskMsgId", "guid-task-1").ToString());
            // Starting the task with the same guid moves the upload to the new task id, which the
            // lookup by task_msg_id then finds.
            string task = Start(flow, "带附件任务", "guid-task-1");
            string file = Scalar("SELECT file_name FROM oa.task_msg_annex_files WHERE task_msg_id = '" + task + "'");
            // path is the stored file_name, and the download returns the uploaded text.
            Assert.Equal("任务附件内容", Site.Get("Default.aspx?bound=TaskMsg&para=DownLoad&userGYMSysId=3&path=" + file).Content.ReadAsStringAsync().Result);
            // A name that is not a stored attachment, here a file of the site, gets the not-found
            // text instead of its content.
            Assert.Contains("文件不存在", Site.Get("Default.aspx?bound=TaskMsg&para=DownLoad&userGYMSysId=3&path=Web.config").Content.ReadAsStringAsync().Result);
            Assert.Equal(file, Site.Call("TaskMsg", "GetList", "3", "ID", task).Element("model1").Element("row").Element("file_name").Value);
            string annex = Scalar("SELECT id FROM oa.task_msg_annex_files WHERE task_msg_id = '" + task + "'");
            Assert.Equal("ok", Site.Call("TaskMsg", "DelFJ", "3", "FJId", annex).Text("re"));
            // COUNT(*) comes back as a long, so it is compared with 0L.
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.task_msg_annex_files WHERE id = " + annex));
            Assert.Equal("ok", Site.Call("TaskMsg", "Del", "3", "ids", task).Text("re"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.task_msg WHERE id = " + task));
        }
    }
}
