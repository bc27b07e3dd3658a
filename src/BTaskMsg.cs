/*
 * Serves the AJAX requests of a workflow task page. The constructor reads the "para" request
 * parameter and runs one handler. Most handlers read XML-AJAX input, build SQL WHERE fragments,
 * call the task, attachment, approval-opinion, workflow-node, workflow and user business objects,
 * and reply in XML with a "re" field of "ok" or an error message. Search lists tasks in five views
 * (FQ, DB, YB, GD, JK) and renders them with CreateHtml, and Save creates, submits, approves or
 * sends back a task by moving it along its workflow node chain inside one transaction. Del,
 * Upload, DelFJ, GetFJList and DownLoad manage task records and their files under uploadFiles, and
 * Upload and DownLoad write raw responses instead of XML. SqlText and SqlIdList escape or check
 * values before they are joined into SQL, and IsToDo applies the DB-view filter to a single task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using IXLETIX.WorkFlow;
using ZYHISModel;
using ZYHISDAL;
using ZYHISModel.ZYOA.WorkFlow;
using ZYUtilTools;
using System.Data;
using ZYHISBLLComm;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
namespace IXLETIX
{
    /// <summary>
    /// 工作流任务信息
    /// </summary>
    public class BTaskMsg : AbstractBound
    {
        /// <summary>
        /// Request, response and server utility of the hosting page. They are copied from the page
        /// in the constructor before dispatch, because every handler runs inside the constructor
        /// and uses these fields.
        /// </summary>
        private HttpRequest request = null;
        private HttpResponse response = null;
        private HttpServerUtility server = null;
        public BTaskMsg(AbstractSubPage page)
            : base(page)
        {
            this.request = page.Request;
            this.response = page.Response;
            this.server = page.Server;
            try
            {
                // A missing or unrecognised para value matches no case, so nothing is written to
                // the response.
                switch (page.Request.Params["para"])
                {
                    case "Search":
                        this.Search();
                        break;
                    case "Save":
                        this.Save();
                        break;
                    case "GetList":
                        this.GetList();
                        break;
                    case "Del":
                        this.Del();
                        break;
                    case "Upload":
                        this.Upload();
                        break;
                    case "DelFJ":
                        this.DelFJ();
                        break;
                    // The request name GetQCWorkFlow is served by GetWorkFlow.
                    case "GetQCWorkFlow":
                        this.GetWorkFlow();
                        break;
                    case "GetFJList":
                        this.GetFJList();
                        break;
                    case "GetAllWorkFlowList":
                        this.GetAllWorkFlowList();
                        break;
                    case "DownLoad":
                        this.DownLoad();
                        break;
                    case "IsWorkFlowUse":
                        this.IsWorkFlowUse();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only exceptions a handler does not catch itself reach this point, for example
                // from DownLoad or from the user lookup GetWorkFlow does before its try block. The
                // details go to the error log and are replaced by a generic message.
                ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                throw new Exception("出现错误");//为了安全不向前端直接显示错误原因
            }
        }

        #region 私有方法

        /// <summary>
        /// 生成HTML
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private string CreateHtml(DataTable dt, string type)
        {
            // Builds the grid's table rows, one tr per DataRow, with the column set chosen by the
            // view code. The row id and the DisplayDialog argument carry the task ID so the page
            // script can open that task. Text columns are HTML-encoded. An unknown view code or an
            // empty table yields an empty string.
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            switch (type)
            {
                case "FQ":
                    foreach (DataRow dr in dt.Rows)
                    {
                        str.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "') style='cursor:hand;'>");
                        str.Append("<td><input type='checkbox' /></td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["work_flow_name"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["task_title"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["user_name"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["write_time"].ToString()) + "</td>");
                        // task_status '1' is shown as submitted, and any other value, such as
                        // draft '0', as not submitted. Archived '2' rows never reach this view
                        // because Search excludes them for FQ.
                        str.Append("<td>" + (dr["task_status"].ToString() == "1" ? "已提交" : "未提交") + "</td>");
                        str.Append("</tr>");
                    }
                    break;
                case "DB":
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Pending rows also pass the task's is_back value as a second
                        // DisplayDialog argument, so the dialog gets it together with the ID.
                        str.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "','" + dr["is_back"] + "') style='cursor:hand;'>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["work_flow_name"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["task_title"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["user_name"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["begin_time"].ToString()) + "</td>");
                        // The DB filter in Search only returns tasks waiting on the current user,
                        // so the status column is fixed text.
                        str.Append("<td>未处理</td>");
                        str.Append("</tr>");
                    }
                    break;
                case "YB":
                    foreach (DataRow dr in dt.Rows)
                    {
                        str.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "') style='cursor:hand;'>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["work_flow_name"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["task_title"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["user_name"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["begin_time"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["approval_person"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["approval_time"].ToString()) + "</td>");
                        // approval_flag '1' is the value Save writes for a send-back, shown as
                        // yes; any other value is shown as no.
                        str.Append("<td>" + (dr["approval_flag"].ToString() == "1" ? "是" : "否") + "</td>");
                        str.Append("</tr>");
                    }
                    break;
                // Archived rows show only the workflow, title and finish time.
                case "GD":
                    foreach (DataRow dr in dt.Rows)
                    {
                        str.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "') style='cursor:hand;'>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["work_flow_name"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["task_title"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["finish_time"].ToString()) + "</td>");
                        str.Append("</tr>");
                    }
                    break;
                // Monitoring rows show the current node with its executor and the next node with
                // its executor.
                case "JK":
                    foreach (DataRow dr in dt.Rows)
                    {
                        str.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "') style='cursor:hand;'>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["work_flow_name"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["task_title"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["current_node_name"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["db_executor_name"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["next_node_name"].ToString()) + "</td>");
                        str.Append("<td>" + HttpUtility.HtmlEncode(dr["executor_name"].ToString()) + "</td>");
                        str.Append("</tr>");
                    }
                    break;
            }
            return str.ToString();
        }

        /// <summary>
        /// 任务是否为当前用户的待办：流转中，且当前节点的执行人是该用户、其角色或其科室
        /// </summary>
        private bool IsToDo(ITaskMsgBLL bll, ISystemUserBL UserBLL, int taskId)
        {
            // Collects the role and department IDs from every SystemUser row that shares the
            // user's UserId. Both lists start with '' so the IN lists are never empty. For
            // example, two rows with roles R1 and R2 give "'','R1','R2'".
            SystemUser user = UserBLL.GetSystemUserById(hisDataObj.UserGYMSysId);
            string roleStr = "''";
            string deptStr = "''";
            foreach (SystemUser sysuser in UserBLL.GetSystemUserByUserId(user.UserId))
            {
                roleStr = roleStr + ",'" + sysuser.RoleId + "'";
                deptStr = deptStr + ",'" + sysuser.DeptId + "'";
            }
            // Runs the DB-view query restricted to this task ID, with page index and page size
            // "1". As in Search, the first table's first cell is the row count, so a count above
            // zero means the task is submitted and its current node's executor is the user (type
            // 0), one of the user's roles (type 1) or one of the user's departments (type 2).
            DataSet ds = bll.GetListByStrWherePaging("DB", " AND A.ID = " + taskId + " AND A.task_status = '1' AND ((F.executor_type = 0 AND F.user_id = '" + user.UserId
                + "') OR (F.executor_type=1 AND F.user_id IN (" + roleStr + ")) OR (F.executor_type=2 AND F.user_id IN (" + deptStr + ")))", "1", "1", "");
            return Convert.ToInt32(ds.Tables[0].Rows[0][0]) > 0;
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubling each quote keeps the value inside a single-quoted SQL literal, e.g. it's
            // becomes it''s. Null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 校验SQL中使用的数字或以逗号分隔的数字列表
        /// </summary>
        private static string SqlIdList(string value)
        {
            // Accepts one integer or a comma list of integers, each optionally negative, with
            // whitespace allowed around the commas and ends, e.g. "3", "-1" or " 4, 7 ". Null,
            // empty and any other text throw, and callers return that message in re.
            if (value == null || !Regex.IsMatch(value, @"^\s*-?\d+(\s*,\s*-?\d+)*\s*$"))
                throw new Exception("参数错误！");
            return value;
        }
        #endregion

        /// <summary>
        /// 查询
        /// </summary>
        public void Search()
        {
            // Reads the view code and paging values, builds a WHERE fragment from the view filter
            // plus optional search filters, and replies with the row count, page count and
            // rendered rows.
            ZYXmlAjaxGet m_xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend m_xmlSend = new ZYXmlAjaxSend();
            ITaskMsgBLL bll = new TaskMsgBLL(hisDataObj);
            ISystemUserBL UserBLL = new SystemUserBL(hisDataObj);
            System.Text.StringBuilder strWhere = new System.Text.StringBuilder();
            string re = "";
            // Defaults used in the reply setup; on failure none of these are sent and only re
            // carries the error message.
            string pageCount = "1";
            string html = "";
            string totalCount = "";
            string rowCount = "0";
            try
            {
                string type = m_xmlGet.GetTextValue("type"); //类型
                string PageIndex = m_xmlGet.GetTextValue("PageIndex"); //PageIndex
                string PageSize = m_xmlGet.GetTextValue("PageSize"); //PageSize

                // Role and department lists are built the same way as in IsToDo, so the DB view
                // here and the permission check in Save agree.
                SystemUser user = UserBLL.GetSystemUserById(hisDataObj.UserGYMSysId);
                IList<SystemUser> userList = UserBLL.GetSystemUserByUserId(user.UserId);
                string roleStr = "''"; //当前用户角色列表
                string deptStr = "''"; //当前用户科室列表
                foreach (SystemUser sysuser in userList)
                {
                    roleStr = roleStr + ",'" + sysuser.RoleId + "'";
                    deptStr = deptStr + ",'" + sysuser.DeptId + "'";
                }
                // FQ lists the user's own tasks that are not archived. DB lists submitted tasks
                // waiting on the user, the user's roles or the user's departments. YB lists
                // submitted tasks with an approval row (alias B) by the user. GD lists archived
                // tasks the user started or approved. JK lists every submitted task. An unknown
                // view code adds no view filter.
                switch (type)
                {
                    case "FQ":
                        strWhere.Append(" AND A.task_status != '2' AND A.user_id = " + user.UserId);
                        break;
                    case "DB":
                        strWhere.Append(" AND A.task_status = '1' AND ((F.executor_type = 0 AND F.user_id = '" + user.UserId + "') OR (F.executor_type=1 AND F.user_id IN (" + roleStr + ")) OR (F.executor_type=2 AND F.user_id IN (" + deptStr + ")))");
                        break;
                    case "YB":
                        strWhere.Append(" AND A.task_status = '1' AND B.user_id = '" + user.UserId + "'");
                        break;
                    case "GD":
                        strWhere.Append(" AND A.task_status = '2' AND (A.user_id = '" + user.UserId + "' OR B.user_id = '" + user.UserId + "')");
                        break;
                    case "JK":
                        strWhere.Append(" AND A.task_status = '1'");
                        break;
                }

                string workFlowMsgId = m_xmlGet.GetTextValue("WorkFlowMsgId"); //工作流id
                string taskTitle = m_xmlGet.GetTextValue("TaskTitle"); //任务名称
                string userName = m_xmlGet.GetTextValue("UserName"); //发起人
                string isBack = m_xmlGet.GetTextValue("IsBack"); //是否退回
                string beginTime1 = m_xmlGet.GetTextValue("BTime1"); //开始时间1
                string beginTime2 = m_xmlGet.GetTextValue("BTime2"); //开始时间2
                string finishTime1 = m_xmlGet.GetTextValue("FTime1"); //完成时间1
                string finishTime2 = m_xmlGet.GetTextValue("FTime2"); //完成时间2
                // "-1" means all workflows. Any other value must pass SqlIdList, so an empty value
                // throws and the reply carries that message.
                if (workFlowMsgId != "-1")
                    strWhere.Append(" AND A.work_flow_msg_id = " + SqlIdList(workFlowMsgId));
                if (!string.IsNullOrEmpty(taskTitle))
                    strWhere.Append(" AND A.task_title like '%" + SqlText(taskTitle) + "%'");
                if (!string.IsNullOrEmpty(userName))
                    strWhere.Append(" AND A.user_name like '%" + SqlText(userName) + "%'");
                // "-1" means no filter on the send-back flag; any other value is matched as quoted
                // text.
                if (isBack != "-1")
                    strWhere.Append(" AND B.approval_flag = '" + SqlText(isBack) + "'");
                // Time bounds are compared as quoted text, so they only filter correctly if the
                // page sends the same format the columns hold; each bound is applied only when
                // non-empty.
                if (!string.IsNullOrEmpty(beginTime1))
                    strWhere.Append(" AND A.begin_time >= '" + SqlText(beginTime1) + "'");
                if (!string.IsNullOrEmpty(beginTime2))
                    strWhere.Append(" AND A.begin_time <= '" + SqlText(beginTime2) + "'");
                if (!string.IsNullOrEmpty(finishTime1))
                    strWhere.Append(" AND A.finish_time >= '" + SqlText(finishTime1) + "'");
                if (!string.IsNullOrEmpty(finishTime2))
                    strWhere.Append(" AND A.finish_time <= '" + SqlText(finishTime2) + "'");

                // The result tables are read by position: 0 holds the row count, 1 the page count,
                // 2 the page's rows and 3 a total count.
                DataSet ds = bll.GetListByStrWherePaging(type, strWhere.ToString(), PageIndex, PageSize, "");
                rowCount = Convert.ToString(ds.Tables[0].Rows[0][0]);
                pageCount = Convert.ToString(ds.Tables[1].Rows[0][0]);
                html = CreateHtml(ds.Tables[2], type);
                totalCount = Convert.ToString(ds.Tables[3].Rows[0][0]);

                //返回值
                m_xmlSend.AddTextParam("rowCount", rowCount);
                m_xmlSend.AddTextParam("pageCount", pageCount);
                m_xmlSend.AddTextParam("htmlCode", html);
                re = "ok";
            }
            catch (Exception ex)
            {
                // Any failure, including a null or short result set, is reported as the exception
                // message in re.
                re = ex.Message;
            }
            m_xmlSend.AddTextParam("re", re);
            m_xmlSend.Send(response);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // All business objects here share one ITransfer. trans.ExecuteAll at the end applies
            // their writes, and RollbackTran is called on any exception, so a task update, its
            // approval opinion and its attachment links succeed or fail together.
            ITransfer trans = new Transfer();
            ZYXmlAjaxGet m_xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend m_xmlSend = new ZYXmlAjaxSend();
            ITaskMsgBLL TaskBLL = new TaskMsgBLL(trans, hisDataObj);
            ITaskMsgAnnexFilesBLL TaskMsgAnnexFilesBLL = new TaskMsgAnnexFilesBLL(trans, hisDataObj);
            ITaskApprovalOpinionBLL TaskApprovalOpinionBLL = new TaskApprovalOpinionBLL(trans, hisDataObj);
            ISystemUserBL UserBLL = new SystemUserBL(trans, hisDataObj);
            IWorkFlowNodeMsgBLL NodeMsgBLL = new WorkFlowNodeMsgBLL(trans, hisDataObj);
            TaskMsgModel model = new TaskMsgModel();
            TaskMsgAnnexFilesModel fileModel = new TaskMsgAnnexFilesModel();
            TaskApprovalOpinionModel ApprovalModel = new TaskApprovalOpinionModel();
            string re = "ok";
            try
            {
                string type = m_xmlGet.GetTextValue("type"); //保存类型
                string isSubmit = m_xmlGet.GetTextValue("isSubmit"); //是否提交
                string isBack = m_xmlGet.GetTextValue("isBack"); //是否退回

                // Id -1 means a new task: it starts as draft status '0', owned by the current
                // user, with empty begin and finish times. Any other Id loads the stored task. A
                // non-numeric Id makes Convert throw, and the message is returned.
                model.Id = Convert.ToInt32(m_xmlGet.GetTextValue("Id")); //Id
                if (model.Id == -1)
                {
                    model.UserGYMSysId = hisDataObj.UserGYMSysId;
                    SystemUser user = UserBLL.GetSystemUserById(model.UserGYMSysId);
                    if (user == null)
                        throw new Exception("系统用户不存在！");
                    model.UserId = user.UserId;
                    model.UserName = user.UserName;
                    model.HospitalId = hisDataObj.HospitalId;
                    model.TaskStatus = "0";
                    model.WriteTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    model.BeginTime = "";
                    model.FinishTime = "";
                }
                else
                {
                    model = TaskBLL.GetModel(model.Id.ToString());
                    // The node is taken before any move, so the approval opinion records the node
                    // that was approved rather than the one the task moves to.
                    ApprovalModel.WorkFlowNodeId = model.WorkFlowNodeId;
                    //发起人只能修改自己的任务，审批人只能处理自己的待办任务
                    if (!(type == "FQ" ? model.UserId == UserBLL.GetSystemUserById(hisDataObj.UserGYMSysId).UserId : IsToDo(TaskBLL, UserBLL, model.Id)))
                        throw new Exception("无权处理该任务！");
                }

                // Starting or editing a task (FQ) sets it back to the workflow's root node, the
                // node whose parent_node_id is -1, along with that node's IsBack value.
                if (type == "FQ")
                {
                    model.TaskTitle = m_xmlGet.GetTextValue("TaskTitle"); //任务名称
                    model.TaskIntroduction = m_xmlGet.GetTextValue("TaskIntroduction"); //任务简介
                    model.WorkFlowMsgId = Convert.ToInt32(m_xmlGet.GetTextValue("WorkFlowMsgId")); //工作流id
                    model.WorkFlowName = m_xmlGet.GetTextValue("WorkFlowName"); //工作流名称
                    //根节点
                    WorkFlowNodeMsgModel NodeModel = NodeMsgBLL.GetModel("work_flow_msg_id = " + model.WorkFlowMsgId + " AND parent_node_id = -1");
                    if (NodeModel == null)
                        throw new Exception("该工作流没有根节点！");
                    model.WorkFlowNodeId = NodeModel.Id;
                    model.IsBack = NodeModel.IsBack;
                }
                // Submitting moves one step down the chain, to the node whose parent is the
                // current node. If no such node exists, the task is finished (status '2').
                // Example: root 10, then child 11, then child 12; submitting at 12 finds no child,
                // so the task is archived with a finish time. FQ sets status '1' first, so a
                // one-node workflow still ends as '2'.
                if (isSubmit == "1")
                {
                    ApprovalModel.ApprovalFlag = "0";
                    if (type == "FQ")
                    {
                        model.TaskStatus = "1";
                        model.BeginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    //取父节点
                    WorkFlowNodeMsgModel NodeModel = NodeMsgBLL.GetModel("work_flow_msg_id = " + model.WorkFlowMsgId + " AND parent_node_id = " + model.WorkFlowNodeId);
                    if (NodeModel == null) //如果是最后节点
                    {
                        model.TaskStatus = "2";
                        model.FinishTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    else
                    {
                        model.WorkFlowNodeId = NodeModel.Id;
                        model.IsBack = NodeModel.IsBack;
                    }
                }
                // Sending back moves the task to the parent of its current node, and ApprovalFlag
                // '1' marks the opinion as a send-back. If isSubmit is also '1', the forward move
                // happens first and the send-back then goes to the parent of the new node.
                if (isBack == "1")
                {
                    //取子节点
                    WorkFlowNodeMsgModel NodeModel = NodeMsgBLL.GetModel("work_flow_msg_id = " + model.WorkFlowMsgId + " AND ID = (SELECT parent_node_id FROM ZYOA.OA.WORK_FLOW_NODE_MSG WHERE ID = " + model.WorkFlowNodeId + ")");
                    model.WorkFlowNodeId = NodeModel.Id;
                    model.IsBack = NodeModel.IsBack;
                    ApprovalModel.ApprovalFlag = "1";
                }

                if (model.Id == -1)
                {
                    // Add returns the new task ID, and 0 is treated as failure. This ID is needed
                    // below to link the attachments.
                    model.Id = TaskBLL.Add(model);
                    if (model.Id == 0)
                        throw new Exception("任务信息添加失败！");
                }
                else
                {
                    if (!TaskBLL.Update(model))
                        throw new Exception("任务信息修改失败！");
                    //添加审批意见
                    if (type == "DB")
                    {
                        ApprovalModel.WorkFlowMsgId = model.WorkFlowMsgId;
                        ApprovalModel.TaskMsgId = model.Id;
                        ApprovalModel.ApprovalOpinion = m_xmlGet.GetTextValue("ApprovalOpinion"); //审批意见
                        ApprovalModel.UserGYMSysId = hisDataObj.UserGYMSysId;
                        SystemUser user = UserBLL.GetSystemUserById(ApprovalModel.UserGYMSysId);
                        if (user == null)
                            throw new Exception("系统用户不存在！");
                        ApprovalModel.UserId = user.UserId;
                        ApprovalModel.ApprovalPerson = user.UserName;
                        ApprovalModel.HospitalId = hisDataObj.HospitalId;
                        ApprovalModel.ApprovalTime = DateTime.Now.ToString("yyyy-MM-dd");
                        if (!TaskApprovalOpinionBLL.Add(ApprovalModel))
                            throw new Exception("审批意见添加失败！");
                    }
                }
                // Attachment rows matched by the page's guid are rewritten to this task's ID and
                // workflow ID. Upload stores whatever TaskMsgId the page sent.
                if (type == "FQ")
                {
                    string guid = m_xmlGet.GetTextValue("guid"); //GUID
                    if (!TaskMsgAnnexFilesBLL.UpdateTaskMsgId(guid, model.Id.ToString(), model.WorkFlowMsgId.ToString()))
                        throw new Exception("附件信息修改失败！");
                }

                // The task ID is added before ExecuteAll, so it stays in the reply even when the
                // commit fails and re carries an error.
                m_xmlSend.AddTextParam("taskMsgId", model.Id.ToString());
                //执行操作
                trans.ExecuteAll();
            }
            catch (Exception ex)
            {
                trans.RollbackTran();
                re = ex.Message;
            }
            m_xmlSend.AddTextParam("re", re);
            m_xmlSend.Send(response);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void Del()
        {
            // Deletes the attachment records, approval opinions and tasks for a comma list of IDs
            // in one transaction. Files are removed from disk only after ExecuteAll returns, so a
            // failure before that leaves them in place.
            ITransfer trans = new Transfer();
            ZYXmlAjaxGet m_xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend m_xmlSend = new ZYXmlAjaxSend();
            ITaskMsgBLL TaskBLL = new TaskMsgBLL(trans, hisDataObj);
            ITaskMsgAnnexFilesBLL TaskMsgAnnexFilesBLL = new TaskMsgAnnexFilesBLL(trans, hisDataObj);
            ITaskApprovalOpinionBLL TaskApprovalOpinionBLL = new TaskApprovalOpinionBLL(trans, hisDataObj);
            string re = "ok";
            try
            {
                // The IDs must pass SqlIdList because they are put into the IN lists below
                // unquoted.
                string ids = SqlIdList(m_xmlGet.GetTextValue("ids")); //ids
                //只能删除自己发起的任务
                SystemUser user = new SystemUserBL(hisDataObj).GetSystemUserById(hisDataObj.UserGYMSysId);
                // If any listed task belongs to another user, nothing is deleted.
                if (TaskBLL.GetList(" ID IN (" + ids + ") AND user_id <> '" + SqlText(user.UserId) + "'").Tables[0].Rows.Count > 0)
                    throw new Exception("无权删除其他人的任务！");
                //附件
                string condition = " task_msg_id IN (" + ids + ")";
                // The attachment rows are read before they are deleted so their file paths are
                // still known after the commit.
                DataSet ds = TaskMsgAnnexFilesBLL.GetList(condition);
                if (!TaskMsgAnnexFilesBLL.Del(condition))
                    throw new Exception("删除附件信息失败！");
                //审批意见
                if (!TaskApprovalOpinionBLL.Del(condition))
                    throw new Exception("删除审批意见失败！");
                //任务
                condition = " ID IN (" + ids + ")";
                if (!TaskBLL.Del(condition))
                    throw new Exception("删除任务信息失败！");
                //执行操作
                trans.ExecuteAll();
                //删除文件
                if (ds != null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        File.Delete(server.MapPath("~/" + dr["file_name"]));
                    }
                }
            }
            catch (Exception ex)
            {
                trans.RollbackTran();
                re = ex.Message;
            }
            m_xmlSend.AddTextParam("re", re);
            m_xmlSend.Send(response);
        }

        /// <summary>
        /// 获取工作流信息
        /// </summary>
        public void GetList()
        {
            // Returns one task with its attachments and approval opinions as model, model1 and
            // model2. The ID must be a number or number list accepted by SqlIdList.
            ZYXmlAjaxGet m_xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend m_xmlSend = new ZYXmlAjaxSend();
            ITaskMsgBLL TaskBLL = new TaskMsgBLL(hisDataObj);
            ITaskMsgAnnexFilesBLL TaskMsgAnnexFilesBLL = new TaskMsgAnnexFilesBLL(hisDataObj);
            ITaskApprovalOpinionBLL TaskApprovalOpinionBLL = new TaskApprovalOpinionBLL(hisDataObj);
            string re = "ok";
            try
            {
                string id = SqlIdList(m_xmlGet.GetTextValue("ID")); //ID
                //任务
                string condition = " ID= " + id;
                DataSet ds = TaskBLL.GetList(condition);
                if (ds != null && ds.Tables.Count > 0)
                    m_xmlSend.AddCollectParam("model", ds.Tables[0]);
                else
                    throw new Exception("获取任务信息数据失败！");
                //附件
                condition = " task_msg_id = '" + id + "'";
                ds = TaskMsgAnnexFilesBLL.GetList(condition);
                if (ds != null && ds.Tables.Count > 0)
                    m_xmlSend.AddCollectParam("model1", ds.Tables[0]);
                else
                    throw new Exception("获取附件信息数据失败！");
                //审批意见
                condition = " task_msg_id = " + id;
                ds = TaskApprovalOpinionBLL.GetList(condition);
                if (ds != null && ds.Tables.Count > 0)
                    m_xmlSend.AddCollectParam("model2", ds.Tables[0]);
                else
                    throw new Exception("获取审批意见数据失败！");
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }
            m_xmlSend.AddTextParam("re", re);
            m_xmlSend.Send(response);
        }

        /// <summary>
        /// 上传
        /// </summary>
        public void Upload()
        {
            // Receives a form post rather than XML and writes plain "1" or "0". Each file goes
            // into its own uploadFiles/<new guid>/ folder, so files with the same name never
            // overwrite each other. The stored FileName is that relative path, which DownLoad and
            // DelFJ map back to disk.
            string newfile = "";
            try
            {
                HttpPostedFile file = request.Files["Filedata"];
                string fileName = file.FileName;
                //获取文件名
                if (fileName.IndexOf('\\') > -1)
                {//路径中含有\
                    fileName = fileName.Substring(fileName.LastIndexOf('\\') + 1);
                }
                else if (fileName.IndexOf('/') > -1)
                {//路径中含有/
                    fileName = fileName.Substring(fileName.LastIndexOf('/') + 1);
                }
                // The name check happens before any folder or file is created.
                if (IsServerScript(fileName))
                    throw new Exception("不允许上传该类型的文件！");
                //获取文件夹
                string fileGuid = Guid.NewGuid().ToString();
                string path="uploadFiles/" + fileGuid + "/";
                string dir = server.MapPath("~/" + path);
                //物理服务器文件夹不存在则创建
                if (!System.IO.Directory.Exists(dir))
                    System.IO.Directory.CreateDirectory(dir);
                //文件路径
                newfile = dir + fileName;
                //保存文件
                file.SaveAs(newfile);

                ISystemUserBL UserBLL = new SystemUserBL(hisDataObj);
                ITaskMsgAnnexFilesBLL TaskMsgAnnexFilesBLL = new TaskMsgAnnexFilesBLL(hisDataObj);
                TaskMsgAnnexFilesModel model = new TaskMsgAnnexFilesModel();
                model.TaskMsgId = request.Params["TaskMsgId"];
                model.WorkFlowMsgId = Convert.ToInt32(request.Params["WorkFlowMsgId"]);
                model.FileName = path + fileName;
                model.UserGYMSysId = request.Params["userGYMSysId"];
                SystemUser user = UserBLL.GetSystemUserById(model.UserGYMSysId);
                model.AnnexPerson = user.UserName;
                model.UserId = user.UserId;
                model.HospitalId = user.HospitalId;
                model.UploadTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // If the record cannot be added, the saved file is deleted so it is not left on
                // disk without a record. The catch block does the same for any exception raised
                // after the path is set.
                if (TaskMsgAnnexFilesBLL.Add(model))
                {
                    response.Write("1");
                }
                else
                {
                    File.Delete(newfile);
                    response.Write("0");
                }
            }
            catch
            {
                if (!string.IsNullOrEmpty(newfile))
                    File.Delete(newfile);
                response.Write("0");
            }
        }

        /// <summary>
        /// 获取发起工作流
        /// </summary>
        public void GetWorkFlow()
        {
            ZYXmlAjaxGet m_xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend m_xmlSend = new ZYXmlAjaxSend();
            ISystemUserBL UserBLL = new SystemUserBL(hisDataObj);
            // This lookup runs outside the try block, so a failure here is not returned in re; it
            // reaches the constructor's handler instead.
            SystemUser user = UserBLL.GetSystemUserById(hisDataObj.UserGYMSysId);
            IWorkFlowMsgBLL WorkFlowMsgBLL = new WorkFlowMsgBLL(hisDataObj);
            string re = "ok";
            try
            {
                // Builds option elements for the workflows returned for this user: the value is
                // the ID and the text is the HTML-encoded flow_name. An empty table gives an empty
                // htmlCode with re "ok".
                DataSet ds = WorkFlowMsgBLL.GetListByQCPrivate(user);
                if (ds != null && ds.Tables.Count > 0)
                {
                    StringBuilder htmlCode = new StringBuilder();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        htmlCode.Append("<option value='" + dr["ID"] + "'>" + HttpUtility.HtmlEncode(dr["flow_name"].ToString()) + "</option>");
                    }
                    m_xmlSend.AddTextParam("htmlCode", htmlCode.ToString());
                }
                else
                    re = "获取数据失败！";
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }
            m_xmlSend.AddTextParam("re", re);
            m_xmlSend.Send(response);
        }

        /// <summary>
        /// 删除附件
        /// </summary>
        public void DelFJ()
        {
            // Looks up the attachment first to learn its path, deletes the row, and removes the
            // file only if the row deletion reports success. An unknown ID leaves re as "ok" and
            // changes nothing.
            ZYXmlAjaxGet m_xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend m_xmlSend = new ZYXmlAjaxSend();
            ITaskMsgAnnexFilesBLL fileBLL = new TaskMsgAnnexFilesBLL(hisDataObj);
            string re = "ok";
            try
            {
                string id = m_xmlGet.GetTextValue("FJId");
                TaskMsgAnnexFilesModel model = fileBLL.GetModel(id);
                if (model != null)
                {
                    // SqlIdList applies only to the delete condition; GetModel receives the raw
                    // value.
                    if (fileBLL.Del(" ID = " + SqlIdList(id)))
                        File.Delete(server.MapPath("~/" + model.FileName));
                    else
                        re = "删除失败！";
                }
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }
            m_xmlSend.AddTextParam("re", re);
            m_xmlSend.Send(response);
        }

        /// <summary>
        /// 获取附件信息
        /// </summary>
        public void GetFJList()
        {
            ZYXmlAjaxGet m_xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend m_xmlSend = new ZYXmlAjaxSend();
            ITaskMsgAnnexFilesBLL fileBLL = new TaskMsgAnnexFilesBLL(hisDataObj);
            string re = "ok";
            try
            {
                // task_msg_id is compared as quoted text, so any string the page sends can be
                // looked up.
                string taskMsgId = m_xmlGet.GetTextValue("TaskMsgId");
                //获取附件
                string condition = " task_msg_id = '" + SqlText(taskMsgId) + "'";
                DataSet ds = fileBLL.GetList(condition);
                if (ds != null && ds.Tables.Count > 0)
                    m_xmlSend.AddCollectParam("model", ds.Tables[0]);
                else
                    throw new Exception("获取任务信息数据失败！");
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }
            m_xmlSend.AddTextParam("re", re);
            m_xmlSend.Send(response);
        }

        /// <summary>
        /// 获取全部工作流
        /// </summary>
        public void GetAllWorkFlowList()
        {
            ZYXmlAjaxGet m_xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend m_xmlSend = new ZYXmlAjaxSend();
            IWorkFlowMsgBLL WorkFlowMsgBLL = new WorkFlowMsgBLL(hisDataObj);
            string re = "ok";
            try
            {
                // The always-true condition " 1=1" selects every workflow row, whatever its
                // flag_use value.
                DataSet ds = WorkFlowMsgBLL.GetList(" 1=1");
                if (ds != null && ds.Tables.Count > 0)
                {
                    StringBuilder htmlCode = new StringBuilder();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        htmlCode.Append("<option value='" + dr["ID"] + "'>" + HttpUtility.HtmlEncode(dr["flow_name"].ToString()) + "</option>");
                    }
                    m_xmlSend.AddTextParam("htmlCode", htmlCode.ToString());
                }
                else
                    re = "获取数据失败！";
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }
            m_xmlSend.AddTextParam("re", re);
            m_xmlSend.Send(response);
        }

        /// <summary>
        /// 下载附件
        /// </summary>
        public void DownLoad()
        {
            // The path from the request is resolved to a full path and must lie inside the
            // uploadFiles folder. Otherwise the reply is only a script that shows the not-found
            // alert. For example, uploadFiles/../x.txt resolves outside that folder and is
            // refused.
            string path = request.Params["path"];
            string fileName = Path.GetFullPath(server.MapPath("~/" + path));
            string baseDir = Path.GetFullPath(server.MapPath("~/uploadFiles/"));
            // The trailing separator makes the prefix test match whole folder names, so a sibling
            // folder such as uploadFilesX does not pass as being inside uploadFiles.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            // The comparison ignores case, in line with how Windows treats file paths.
            bool inUploadDir = fileName.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            //判断下载的文件是否存在
            if (!inUploadDir || !System.IO.File.Exists(fileName))
            {
                response.Write("<script   language='javascript'>alert('对不起，文件不存在！');</script>");
            }
            else
            {
                //读取这个文件
                FileInfo file = new FileInfo(fileName);
                //设置响应头(清除所有头，并定义一个头)
                response.Clear();
                // Existing output and headers are cleared so the file bytes are the whole response
                // body.
                response.ClearHeaders();
                response.ContentType = "application/octet-stream";
                // The name is URL-encoded so non-ASCII file names survive inside the header.
                response.AddHeader("Content-Disposition", "attachment;filename="
                 + HttpUtility.UrlEncode(file.Name));
                //定义文件大小，此处是文件length 
                response.AddHeader("Content-Length", file.Length.ToString());
                //允许二进制 
                response.AddHeader("Content-Transfer-Encoding", "binary");
                // Sets the response encoding to GB2312.
                response.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
                //响应内容 这一句一定要 
                response.WriteFile(file.FullName);

                response.Flush();
                // Ends the request after the flush, skipping the remaining pipeline steps so
                // nothing else is added after the file.
                HttpContext.Current.ApplicationInstance.CompleteRequest();
            }
        }

        /// <summary>
        /// 工作流是否可用
        /// </summary>
        public void IsWorkFlowUse()
        {
            ZYXmlAjaxGet m_xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend m_xmlSend = new ZYXmlAjaxSend();
            IWorkFlowMsgBLL WorkFlowMsgBLL = new WorkFlowMsgBLL(hisDataObj);
            string re = "ok";
            try
            {
                string workFlowMsgId = m_xmlGet.GetTextValue("WorkFlowMsgId");
                // re stays "ok" only when a workflow with this ID has flag_use = 1. Otherwise re
                // is set to 没有数据 (no data). A non-numeric ID fails SqlIdList and its message is
                // returned instead.
                DataSet ds = WorkFlowMsgBLL.GetList(" ID = " + SqlIdList(workFlowMsgId) + " AND flag_use = 1");
                if (ds.Tables[0].Rows.Count <= 0)
                    re = "没有数据";
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }
            m_xmlSend.AddTextParam("re", re);
            m_xmlSend.Send(response);
        }

    }
}
