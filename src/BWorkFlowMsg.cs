/*
 * Serves AJAX requests for workflow records. The constructor reads the request's para value and
 * dispatches to one handler, which reads XML input through ZYXmlAjaxGet, calls workflow and task
 * business objects, and answers through ZYXmlAjaxSend with an re value of ok or an error message.
 * Search renders every workflow as HTML table rows via CreateHtml, GetList returns one record,
 * Save adds or updates, and SetUse sets the use flag. Del and SetUse route their business objects
 * through one shared Transfer, run it with ExecuteAll, and only then delete attached files from
 * disk. Id lists pass through ToIdList before they are spliced into SQL conditions.
 */
using System;
using System.Linq;
using System.Text;
using ZYHISBLLComm;
using ZYHISDAL;
using System.Web.UI;
using System.Data;
using System.Web;
using ZYUtilTools;
using IXLETIX.WorkFlow;
using ZYHISModel.ZYOA.WorkFlow;
using ZYHISModel;

namespace IXLETIX
{
    public class BWorkFlowMsg : AbstractBound
    {
        /// <summary>
        /// Captured from the page in the constructor so the handlers can read input, write the
        /// reply and map file paths; they are set before the dispatch below runs, which the
        /// handlers rely on.
        /// </summary>
        private HttpRequest request;
        private HttpResponse response;
        private HttpServerUtility server;


        public BWorkFlowMsg(AbstractSubPage page)
            : base(page)
        {
            request = page.Request;
            response = page.Response;
            server = page.Server;

            // Dispatch on the para value; an unknown or missing value matches no case, so no
            // handler runs and this class sends no reply. Handlers catch their own errors inside
            // their try blocks, so this catch sees mainly failures raised outside them, such as
            // building the XML reader; it logs the real exception and rethrows one with a fixed
            // message.
            try
            {
                string param = page.Request.Params["para"]; //按钮操作参数
                switch (param)
                {
                    case "Search"://模糊查询工作流列表
                        Search();
                        break;
                    case "Save"://保存工作流
                        Save();
                        break;
                    case "GetList"://根据id获取工作流列表
                        GetList();
                        break;
                    case "Del":
                        Del();//删除工作流
                        break;
                    case "Upload":
                        Upload();
                        break;
                    case "SetUse":
                        SetUse();
                        break;  
                }
            }
            catch (Exception e)
            {
                ZYHISDAL.ErrorLog.AddErrorLog("1", e, this.GetType().Name);
                throw new Exception("出现错误");
            }
        }

        /// <summary>
        /// 校验以逗号分隔的id列表，只允许整数
        /// </summary>
        /// <param name="ids">id列表</param>
        /// <returns>规范化后的id列表</returns>
        private static string ToIdList(string ids)
        {
            // Null or empty input yields an empty list. Each comma-separated piece is trimmed and
            // parsed, so " 3, 012" becomes "3,12"; a non-integer or empty piece such as the tail
            // of "3," makes int.Parse throw FormatException, and a value beyond Int32 throws
            // OverflowException, which the calling handler turns into its error reply.
            if (string.IsNullOrEmpty(ids)) return "";
            string[] parts = ids.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = int.Parse(parts[i].Trim()).ToString();
            }
            return string.Join(",", parts);
        }

        /// <summary>
        /// 生成HTML代码，显示数据集记录
        /// </summary>
        /// <param name="dt">结果集表</param>
        /// <returns>显示代码</returns>
        private string CreateHtml(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            string flagUse = "";//启动标志
            // Each row becomes one table row: flag_use "0" paints it red and offers an enable link
            // calling SetUse('1', id), while any other value paints it green and offers a disable
            // link calling SetUse('0', id). For ID 5 with flag_use 0 the row gets id '5', red text
            // and SetUse('1','5'). The name, date and person cells are HTML-encoded, and the flag
            // is also passed to MaintanceNode.
            foreach (DataRow dr in dt.Rows)
            {
                flagUse = dr["flag_use"].ToString();
                if (flagUse == "0")
                {
                    sb.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "') style='color:Red;' >");
                }
                else
                {
                    sb.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "') style='color:Green;' >");
                }
                sb.Append("<td><input type='checkbox' /></td>");
                sb.Append("<td>" + dr["ID"] + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["flow_name"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["create_date"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["create_person"].ToString()) + "</td>");
                sb.Append("<td><a onclick=MaintanceNode('" + dr["ID"] + "','" + flagUse + "') href='#'>维护节点</a>   ");
                if (flagUse == "0")
                    sb.Append("<a onclick=SetUse('1','" + dr["ID"] + "') href='#' title='点击后启用'>启用</a>");//改变状态标志
                else
                    sb.Append("<a onclick=SetUse('0','" + dr["ID"] + "') href='#' title='点击后禁用'>禁用</a>");//改变状态标志
                sb.Append("</td>");
                sb.Append("</tr>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// 保存工作流
        /// </summary>
        public void Save()
        {
            ZYXmlAjaxGet getXmlString = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendXmlString = new ZYXmlAjaxSend();

            IWorkFlowMsgBLL bll = new WorkFlowMsgBLL(hisDataObj);
            WorkFlowMsgModel model = new WorkFlowMsgModel();


            string msg = "ok";
            try
            {
                Boolean flag = false;
                model.Id = Convert.ToInt32(getXmlString.GetTextValue("Id"));
                model.FlowName = getXmlString.GetTextValue("FlowName");
                model.CreateDate = getXmlString.GetTextValue("CreateDate");
                model.CreatePerson = getXmlString.GetTextValue("CreatePerson");
                model.UserId = getXmlString.GetTextValue("UserId");
                model.UserGYMSysId = getXmlString.GetTextValue("UserGYMSysId");
                model.FlowIntroduction = getXmlString.GetTextValue("FlowIntroduction");
                // An Id of -1 marks a new record: only then is the hospital id taken from
                // hisDataObj and Add called; any other Id goes to Update. A false return from
                // either becomes the failure message, and any exception's message is sent in its
                // place.
                if (model.Id == -1)
                {
                    model.HospitalId = hisDataObj.HospitalId;
                    flag = bll.Add(model);
                }
                else
                    flag = bll.Update(model);
                if (!flag) msg = "保存失败！";
            }
            catch (Exception e)
            {
                msg = e.Message;
            }
            sendXmlString.AddTextParam("re", msg);
            sendXmlString.Send(response);
        }

        /// <summary>
        /// 删除工作流及其相关下属节点
        /// </summary>
        public void Del()
        {
            ZYXmlAjaxGet getXmlString = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendXmlString = new ZYXmlAjaxSend();
            // One Transfer is handed to every business object here so that their deletes are run
            // together by ExecuteAll and undone together by RollbackTran in the catch.
            ITransfer trans = new Transfer();
            IWorkFlowMsgBLL bll = new WorkFlowMsgBLL(trans, hisDataObj);
            IWorkFlowNodeMsgBLL NodeBLL = new WorkFlowNodeMsgBLL(trans, hisDataObj);
            IWorkFlowNodeExecutorBLL ExecutorBLL = new WorkFlowNodeExecutorBLL(trans, hisDataObj);
            ITaskMsgBLL taskMsgBLL = new TaskMsgBLL(trans, hisDataObj);
            ITaskMsgAnnexFilesBLL fileBLL = new TaskMsgAnnexFilesBLL(trans, hisDataObj);
            ITaskApprovalOpinionBLL opinionBLL = new TaskApprovalOpinionBLL(trans, hisDataObj);
            string msg = "ok";
            try
            {
                string id = ToIdList(getXmlString.GetTextValue("ids"));
                string strWhere = " work_flow_msg_id IN (" + id + ")";
                // Executors and nodes are removed before the workflow rows they belong to, each
                // step throwing on a false result so the rollback path is taken.
                if (!ExecutorBLL.Del(strWhere)) throw new Exception("删除工作流节点执行人失败！");
                if (!NodeBLL.Del(strWhere)) throw new Exception("删除工作流节点失败！");
                strWhere = " ID IN (" + id + ")";
                if (!bll.Del(strWhere)) throw new Exception("删除工作流主表失败！");

                // The file and opinion conditions select task ids from TASK_MSG, so they must run
                // before the tasks themselves are deleted; only tasks with task_status '1' are
                // touched. The file rows are read first so their file_name values are still
                // available after the delete.
                strWhere = " task_msg_id IN (SELECT ID FROM ZYOA.OA.TASK_MSG WHERE work_flow_msg_id IN (" + id + ") AND task_status = '1')";
                DataSet fileSet = fileBLL.GetList(strWhere);
                if (!fileBLL.Del(strWhere)) throw new Exception("删除附件信息失败！");
                if (!opinionBLL.Del(strWhere)) throw new Exception("删除审批意见失败！");
                strWhere = " work_flow_msg_id IN (" + id + ") AND task_status = '1'";
                if (!taskMsgBLL.Del(strWhere)) throw new Exception("删除任务信息失败！");
                trans.ExecuteAll();
                // Files on disk are removed only after ExecuteAll has run, each file_name resolved
                // under the application root, so a name uploads/a.doc maps to ~/uploads/a.doc.
                if (fileSet != null && fileSet.Tables.Count > 0 && fileSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in fileSet.Tables[0].Rows)
                    {
                        System.IO.File.Delete(server.MapPath("~/" + dr["file_name"]));
                    }
                }
            }
            catch (Exception e)
            {
                trans.RollbackTran();
                msg = e.Message;
            }
            sendXmlString.AddTextParam("re", msg);
            sendXmlString.Send(response);
        }

        /// <summary>
        /// 模糊查询工作流
        /// </summary>
        public void Search()
        {
            ZYXmlAjaxGet getXmlString = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendXmlString = new ZYXmlAjaxSend();
            IWorkFlowMsgBLL bll = new WorkFlowMsgBLL(hisDataObj);
            string msg = "ok";
            try
            {
                // The always-true condition returns every workflow; a result with no table becomes
                // the failure message, while an empty table still succeeds with empty htmlCode.
                string strWhere = " 1=1 ";
                DataSet ds = bll.GetList(strWhere);
                if (ds != null && ds.Tables.Count > 0)
                {
                    string htmlCode = CreateHtml(ds.Tables[0]);
                    sendXmlString.AddTextParam("htmlCode", htmlCode);
                }
                else
                {
                    msg = "获取数据失败！";
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
            }
            sendXmlString.AddTextParam("re", msg);
            sendXmlString.Send(response);
        }

        /// <summary>
        /// 根据id获取工作流列表
        /// </summary>
        public void GetList()
        {
            ZYXmlAjaxGet getXmlString = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendXmlString = new ZYXmlAjaxSend();
            IWorkFlowMsgBLL bll = new WorkFlowMsgBLL(hisDataObj);
            string msg = "ok";
            try
            {
                // The ID is normalised before it is put into the condition, and the first result
                // table is sent back as the model collection.
                string id = ToIdList(getXmlString.GetTextValue("ID"));
                string strWhere = " ID= " + id;
                DataSet ds = bll.GetList(strWhere);
                if (ds != null && ds.Tables.Count > 0)
                {
                    sendXmlString.AddCollectParam("model", ds.Tables[0]);
                }
                else
                {
                    msg = "获取数据失败！";
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
            }
            sendXmlString.AddTextParam("re", msg);
            sendXmlString.Send(response);
        }

        public void Upload()
        { }

        /// <summary>
        /// 启用，禁用工作流
        /// </summary>
        public void SetUse()
        {
            ITransfer trans = new Transfer();
            ZYXmlAjaxGet getXmlString = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendXmlString = new ZYXmlAjaxSend();
            IWorkFlowMsgBLL bll = new WorkFlowMsgBLL(trans, hisDataObj);
            ITaskMsgBLL taskMsgBLL = new TaskMsgBLL(trans, hisDataObj);
            ITaskMsgAnnexFilesBLL fileBLL = new TaskMsgAnnexFilesBLL(trans, hisDataObj);
            ITaskApprovalOpinionBLL opinionBLL = new TaskApprovalOpinionBLL(trans, hisDataObj);
            string msg = "ok";
            try
            {
                // The flagUse value from the client is written as given to every workflow in Ids.
                // Whether enabling or disabling, the same cleanup as the end of Del follows: files
                // and opinions of status '1' tasks, then those tasks, all on the shared Transfer.
                string flag = getXmlString.GetTextValue("flagUse");
                string ids = ToIdList(getXmlString.GetTextValue("Ids"));
                string strWhere = " ID IN (" + ids + ")";
                if (!bll.SetUse(flag, strWhere)) throw new Exception("设置失败！");

                strWhere = " task_msg_id IN (SELECT ID FROM ZYOA.OA.TASK_MSG WHERE work_flow_msg_id IN (" + ids + ") AND task_status = '1')";
                DataSet fileSet = fileBLL.GetList(strWhere);
                if (!fileBLL.Del(strWhere)) throw new Exception("删除附件信息失败！");
                if (!opinionBLL.Del(strWhere)) throw new Exception("删除审批意见失败！");
                strWhere = " work_flow_msg_id IN (" + ids + ") AND task_status = '1'";
                if (!taskMsgBLL.Del(strWhere)) throw new Exception("删除任务信息失败！");

                trans.ExecuteAll();
                // As in Del, disk files are deleted only after ExecuteAll, using the file names
                // read before their rows were removed.
                if (fileSet != null && fileSet.Tables.Count > 0 && fileSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in fileSet.Tables[0].Rows)
                    {
                        System.IO.File.Delete(server.MapPath("~/" + dr["file_name"]));
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                trans.RollbackTran();
            }
            sendXmlString.AddTextParam("re", msg);
            sendXmlString.Send(response);
        }
    }
}
