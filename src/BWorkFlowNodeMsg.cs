/*
 * Serves AJAX requests for maintaining workflow nodes and each node's executor. It lists a flow's
 * nodes as HTML table rows, loads one node, saves or deletes nodes together with their executors,
 * and builds option tags for a parent-node picker. The constructor dispatches on the "para"
 * request value, so the chosen handler runs during construction. Save and Del pass one ITransfer
 * to both the node BLL and the executor BLL. They call ExecuteAll only after both steps report
 * success and call RollbackTran on any exception. Each handler reports its outcome in a "re" field
 * that holds "ok" or an error message.
 */
using System;
using System.Linq;
using System.Web;
using ZYHISDAL;
using ZYHISModel.ZYOA.WorkFlow;
using System.Data;
using IXLETIX.WorkFlow;
using System.Text;
using ZYHISBLLComm;
using ZYUtilTools;


namespace IXLETIX
{
    public class BWorkFlowNodeMsg : ZYHISBLLComm.AbstractBound
    {
        private System.Web.HttpRequest request = null;
        private System.Web.HttpResponse response = null;

        /// <summary>
        /// 类初始化
        /// </summary>
        /// <param name="page">页面的抽象类实例</param>
        public BWorkFlowNodeMsg(ZYHISBLLComm.AbstractSubPage page)
            : base(page)
        {
            this.request = page.Request;
            this.response = page.Response;
            try
            {
                // A missing para gives null, which matches no case, so no response is written.
                string action = page.Request.Params["para"];
                switch (action)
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
                    case "QueryParentNode":
                        this.GetParentNodeList();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions that escape a handler are logged with ErrorLog and replaced by the
                // generic "出现错误" message, so the detail survives only in the log.
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, base.GetType().Name);
                throw new Exception("出现错误");
            }
        }

        /// <summary>
        /// 创建HTML
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string CreateHtml(DataTable dt)
        {
            // Builds one tr per row. ID goes unencoded into the id attribute, the first cell and
            // the DisplayDialog argument, while the four text columns are HTML-encoded. An empty
            // table yields "".
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "')>");
                sb.Append("<td><input type='checkbox' /></td>");
                sb.Append("<td>" + dr["ID"] + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr["node_name"])) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr["parent_node_name"])) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr["is_back_name"])) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr["flow_name"])) + "</td>");
                sb.Append("</tr>");
            }
            return sb.ToString();
        }



        /// <summary>
        /// 保存节点及执行人信息
        /// </summary>
        public void Save()
        {
            ZYUtilTools.ITransfer transfer = new ZYUtilTools.Transfer();
            ZYUtilTools.ZYXmlAjaxGet content = new ZYXmlAjaxGet(request);
            ZYUtilTools.ZYXmlAjaxSend send = new ZYXmlAjaxSend();

            IWorkFlowNodeMsgBLL bllMsg = new WorkFlowNodeMsgBLL(transfer, hisDataObj);
            IWorkFlowNodeExecutorBLL bllExecutor = new WorkFlowNodeExecutorBLL(transfer, hisDataObj);

            WorkFlowNodeMsgModel msgModel = new WorkFlowNodeMsgModel();
            WorkFlowNodeExecutorModel executorModel = new WorkFlowNodeExecutorModel();

            string re = "ok";
            try
            {
                bool reVal = false;

                // Convert.ToInt32 turns null into 0 and throws FormatException on non-numeric
                // text; the catch below puts that message into re.
                msgModel.Id = Convert.ToInt32(content.GetTextValue("Id"));
                msgModel.WorkFlowMsgId = Convert.ToInt32(content.GetTextValue("WorkFlowMsgId"));
                msgModel.NodeName = content.GetTextValue("NodeName");
                msgModel.ParentNodeId = Convert.ToInt32(content.GetTextValue("ParentNodeId"));
                msgModel.IsBack = content.GetTextValue("IsBack");
                msgModel.FormName = content.GetTextValue("FormName");

                executorModel.WorkFlowMsgId = msgModel.WorkFlowMsgId;
                executorModel.ExecutorType = content.GetTextValue("ExecutorType");
                executorModel.ExecutorName = content.GetTextValue("ExecutorName");
                executorModel.UserGYMSysId = content.GetTextValue("UserGYMSysId");
                executorModel.UserId = content.GetTextValue("UserId");

                // An Id of -1 means a new node. The node is inserted first because Add returns the
                // new node id, which the executor needs as WorkFlowNodeId; a return of 0 counts as
                // failure. HospitalId is set only on this path.
                if (msgModel.Id == -1)
                {
                    msgModel.HospitalId = hisDataObj.HospitalId;
                    executorModel.HospitalId = hisDataObj.HospitalId;
                    int val = bllMsg.Add(msgModel);
                    if (val == 0)
                        throw new Exception("保存节点信息失败！");
                    executorModel.WorkFlowNodeId = val;
                    if (!bllExecutor.Add(executorModel))
                        throw new Exception("保存执行人信息失败！");
                }
                else
                {
                    reVal = bllMsg.Update(msgModel);
                    if (!reVal)
                        throw new Exception("保存节点信息失败！");
                    // An existing node's executor is updated with the node's own Id as its
                    // WorkFlowNodeId.
                    executorModel.WorkFlowNodeId = msgModel.Id;
                    reVal = bllExecutor.Update(executorModel);
                    if (!reVal)
                        throw new Exception("保存执行人信息失败！");
                }

                // Runs only after both saves succeed; otherwise the catch rolls back, so a node is
                // not kept without its executor.
                transfer.ExecuteAll();
            }
            catch (Exception ex)
            {
                transfer.RollbackTran();
                re = ex.Message;
            }

            send.AddTextParam("re", re);
            send.Send(response);
        }


        /// <summary>
        /// 删除记录集
        /// </summary>
        public void Del()
        {
            ZYUtilTools.ITransfer transfer = new ZYUtilTools.Transfer();
            ZYUtilTools.ZYXmlAjaxGet content = new ZYXmlAjaxGet(request);
            ZYUtilTools.ZYXmlAjaxSend send = new ZYXmlAjaxSend();

            IWorkFlowNodeMsgBLL bllMsg = new WorkFlowNodeMsgBLL(transfer, hisDataObj);
            IWorkFlowNodeExecutorBLL bllExecutor = new WorkFlowNodeExecutorBLL(transfer, hisDataObj);
            string re = "ok";
            try
            {
                string ids = content.GetTextValue("ids");
                // Each comma-separated part must parse as an integer. "3, 5" passes because parts
                // are trimmed, while null, "" or "3,x" fail. The string is then inserted unchanged
                // into both IN lists, so "3,5" gives " ID IN (3,5)".
                foreach (string idPart in (ids ?? "").Split(','))
                {
                    int idValue;
                    if (!int.TryParse(idPart.Trim(), out idValue))
                        throw new Exception("删除节点信息失败！");
                }

                string strWhere = " ID IN (" + ids + ")";
                // Nodes are deleted first, then executors by work_flow_node_id, both under the
                // same transfer.
                if (!bllMsg.Del(strWhere))
                    throw new Exception("删除节点信息失败！");
                if (!bllExecutor.Del("work_flow_node_id IN (" + ids + ")"))
                    throw new Exception("删除执行人信息失败！");

                transfer.ExecuteAll();
            }
            catch (Exception ex)
            {
                transfer.RollbackTran();
                re = ex.Message;
            }

            send.AddTextParam("re", re);
            send.Send(response);

        }



        /// <summary>
        /// 获取记录集 
        /// </summary>
        public void Search()
        {
            ZYUtilTools.ZYXmlAjaxGet content = new ZYXmlAjaxGet(request);
            ZYUtilTools.ZYXmlAjaxSend send = new ZYXmlAjaxSend();

            IWorkFlowNodeMsgBLL bllMsg = new WorkFlowNodeMsgBLL(hisDataObj);

            string re = "ok";
            try
            {
                string workFlowMsgId = content.GetTextValue("workFlowMsgId");

                // A null workFlowMsgId converts to 0, giving the filter " A.work_flow_msg_id = 0";
                // non-numeric text throws, and the message goes into re.
                string strWhere = " A.work_flow_msg_id = " + Convert.ToInt32(workFlowMsgId);
                DataSet ds = bllMsg.GetList(strWhere);
                // A null DataSet or one with no tables is reported as an error; an empty table
                // still succeeds with an empty htmlCode.
                if (ds != null && ds.Tables.Count > 0)
                {
                    string htmlCode = this.CreateHtml(ds.Tables[0]);
                    send.AddTextParam("htmlCode", htmlCode);
                }
                else
                {
                    re = "获取数据失败！";
                }
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }

            send.AddTextParam("re", re);
            send.Send(response);
        }


        /// <summary>
        /// 获取记录集 
        /// </summary>
        public void GetList()
        {
            ZYUtilTools.ZYXmlAjaxGet content = new ZYXmlAjaxGet(request);
            ZYUtilTools.ZYXmlAjaxSend send = new ZYXmlAjaxSend();

            IWorkFlowNodeMsgBLL bllMsg = new WorkFlowNodeMsgBLL(hisDataObj);

            string re = "ok";
            try
            {
                string id = content.GetTextValue("ID");

                string strWhere = " A.ID= " + Convert.ToInt32(id);
                DataSet ds = bllMsg.GetList(strWhere);
                if (ds != null && ds.Tables.Count > 0)
                {
                    // The node's rows are returned whole as the "model" collection for the edit
                    // dialog.
                    send.AddCollectParam("model", ds.Tables[0]);
                }
                else
                {
                    re = "获取数据失败！";
                }
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }

            send.AddTextParam("re", re);
            send.Send(response);
        }


        /// <summary>
        /// 获取父节点列表
        /// </summary>
        public void GetParentNodeList()
        {
            ZYUtilTools.ZYXmlAjaxGet content = new ZYXmlAjaxGet(request);
            ZYUtilTools.ZYXmlAjaxSend send = new ZYXmlAjaxSend();

            IWorkFlowNodeMsgBLL bllMsg = new WorkFlowNodeMsgBLL(hisDataObj);

            string re = "ok";
            try
            {
                string workFlowMsgId = content.GetTextValue("workFlowMsgId");
                // The flow id is passed on as the received string, without converting it to a
                // number.
                DataSet ds = bllMsg.GetParentNodeList(workFlowMsgId);
                StringBuilder sb = new StringBuilder();
                if (ds != null && ds.Tables.Count > 0)
                { 
                    foreach(DataRow dr in ds.Tables[0].Rows)
                    {
                        // Each row becomes one option, with ID attribute-encoded and the node name
                        // HTML-encoded.
                        sb.Append("<option value='" + HttpUtility.HtmlAttributeEncode(Convert.ToString(dr["ID"])) + "'>" + HttpUtility.HtmlEncode(Convert.ToString(dr["node_name"])) + "</option>");
                    }
                    // With no rows, a single blank option valued -1 is sent so the picker always
                    // has one entry.
                    send.AddTextParam("htmlCode", sb.ToString() == "" ? "<option value='-1'></option>" : sb.ToString());
                }
                else
                {
                    re = "获取数据失败！";
                }
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }

            send.AddTextParam("re", re);
            send.Send(response);
        }
    }
}
