/*
 * Handles the AJAX requests of the work summary page. The constructor reads the para request value
 * and runs one action, which reads its inputs through ZYXmlAjaxGet and replies through
 * ZYXmlAjaxSend. Listings are limited to the logged-in user and hospital and come back as HTML
 * table rows. An update is written only to a record addressed to the current user. A delete goes
 * through only if each listed id belongs to that user as recipient or as summary author.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ZYHISBLLComm;
using ZYHISModel;
using ZYHISModel.ZYOA.WorkSummary;
using ZYUtilTools;
using System.Data;

namespace IXLETIX.WorkSummary
{
    public class BWorkSummaryManage : AbstractBound
    {
        /// <summary>
        /// Both are set from the page in the constructor before the action is chosen, and every
        /// action depends on them.
        /// </summary>
        private HttpRequest request = null;
        private HttpResponse response = null;

        public BWorkSummaryManage(AbstractReSubWeb page)
            : base(page)
        {
            try
            {
                request = page.Request;
                response = page.Response;

                // A para value matching no case does nothing and sends no reply. Params returns
                // null for a missing key, so ToString then throws into the catch below.
                string para = request.Params["para"].ToString();
                switch (para)
                {
                    case "QueryData":
                        QueryData();
                        break;
                    case "AddRecord":
                        AddRecord();
                        break;
                    case "UpdateRecord":
                        UpdateRecord();
                        break;
                    case "DeleteRecord":
                        DeleteRecord();
                        break;
                    case "GetModel":
                        GetModel();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Every failure in an action ends here. The original exception is logged under
                // this class's name, and the caller sees only a new exception with a fixed
                // message.
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                throw new Exception("出现错误");
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example
        /// it's becomes it''s. Null is returned as is.
        /// </summary>
        private static string SqlSafe(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        public void QueryData()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            string btime = ajaxGet.GetTextValue("BeginTime");
            string etime = ajaxGet.GetTextValue("EndTime");
            // The PlanTypeName field carries the value compared with summary_type_id below.
            string plantypeid = ajaxGet.GetTextValue("PlanTypeName");

            string planwriter = ajaxGet.GetTextValue("PlanWriter");

            string deptName = ajaxGet.GetTextValue("DeptName");
            // Convert.ToInt32 turns a null into 0 and throws on non-numeric text.
            int PageSize = Convert.ToInt32(ajaxGet.GetTextValue("PageSize"));
            int PageIndex = Convert.ToInt32(ajaxGet.GetTextValue("PageIndex"));

            StringBuilder strWhere = new StringBuilder();
            ISystemUserBL bl = new SystemUserBL(hisDataObj);
            // The current user is looked up by the session's UserGYMSysId. If none is found,
            // userid stays empty and the filter matches only rows with an empty user_id.
            var entity = bl.GetSystemUserById(hisDataObj.UserGYMSysId);
            string userid = "";//当前登录人
            string userName = "";//当前登录人
            if (entity != null)
            {
                userid = entity.UserId;
                userName = entity.UserName;
            }

            // The base condition limits rows to the current user and hospital, and each optional
            // clause below is appended after it.
            strWhere.Append("user_id='" + userid + "' and hospital_id='" + hisDataObj.HospitalId + "' ");
            if (!string.IsNullOrEmpty(btime))
            {
                // Style 120 cut to varchar(10) leaves the yyyy-mm-dd part of summary_date. The
                // bound is therefore compared as text, should use that format, and is inclusive at
                // both ends.
                strWhere.Append(" And convert(varchar(10),summary_date,120) >='" + SqlSafe(btime) + "'");
            }
            if (!string.IsNullOrEmpty(etime))
            {
                strWhere.Append(" And convert(varchar(10),summary_date,120)<='" + SqlSafe(etime) + "' ");
            }
            if (plantypeid != "")
            {
                strWhere.Append(" And summary_type_id = '" + SqlSafe(plantypeid.Trim()) + "'");
            }
            if (planwriter != "")
            {
                strWhere.Append(" And summary_person like '%" + SqlSafe(planwriter.Trim()) + "%'");
            }
            if (deptName != "")
            {
                strWhere.Append("And dept_name like '%" + SqlSafe(deptName.Trim()) + "%'");
            }


            IWorkSummaryManageBLL bll = new WorkSummaryManageBLL(hisDataObj);
            // The count and the page use the same where-string, so RecordCount describes the whole
            // result while the list holds only one page.
            int recordCount = bll.GetQueryDataCounts(strWhere.ToString());
            DataSet DataResult = bll.GetQueryData(strWhere.ToString(), PageSize, PageIndex);
            if (DataResult == null || DataResult.Tables[0].Rows.Count == 0)
            {
                ajaxSend.AddTextParam("recordCounts", "0");
                ajaxSend.Send(response);
            }
            else
            {
                ajaxSend.AddTextParam("RecordCount", recordCount.ToString());
                ajaxSend.AddTextParam("WorkPlanManageList", CreateHtml(DataResult.Tables[0]));
                ajaxSend.Send(response);
            }
        }
        /// <summary>
        /// 创建界面显示
        /// </summary>
        /// <param name="dt">数据源</param>
        /// <returns></returns>
        private string CreateHtml(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            string status = "未处理";
            foreach (DataRow dr in dt.Rows)
            {
                // An accept_status of 1 is shown as handled, and any other value, including empty,
                // as unhandled. Status is set afresh for every row.
                if (dr["accept_status"].ToString() == "1")
                {
                    status = "已处理";
                }
                else
                {
                    status = "未处理";
                }
                // Column 0 serves both as the row id passed to trClickFun and as the first hidden
                // cell. The last hidden cell carries work_summary_msg_id.
                sb.Append("<tr id=" + dr[0].ToString() + " onclick='trClickFun(this)'>");
                sb.Append("<td  style=\"display:none\" >" + HttpUtility.HtmlEncode(dr[0].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["summary_type"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["summary_title"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["summary_person"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["dept_name"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["summary_date"].ToString()) + "</td>");
                sb.Append("<td>" + status + "</td>");
                sb.Append("<td style=\"display:none\" >" + HttpUtility.HtmlEncode(dr["work_summary_msg_id"].ToString()) + "</td>");
            }
            return sb.ToString();
        }

        public void GetModel()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            string id = ajaxGet.GetTextValue("id");//表收件人主键

            string id1 = ajaxGet.GetTextValue("id1");//工作总结信息主键

            // Only id1 is used here. If no summary is found, nothing is sent.
            IWorkSummaryBLL summaryBll = new WorkSummaryBLL(hisDataObj);
            WorkSummaryModel model = summaryBll.GetModelById(id1);

            if (model != null)
            {
                ajaxSend.AddTextParam("SummaryTitle", model.SummaryTitle);
                ajaxSend.AddTextParam("PlanTypeName", model.SummaryType);
                ajaxSend.AddTextParam("SummaryContent", model.SummaryContent);
                ajaxSend.AddTextParam("AcceptPersons", GetNames(id1));
                ajaxSend.AddTextParam("AcceptOptions", GetOpnions(id1));
                ajaxSend.AddTextParam("myOption", GetMyOption(id1));

                ajaxSend.Send(response);
                return;
            }
        }
        /// <summary>
        /// 获取当前登录人意见
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string GetMyOption(string id)
        {
            IWorkSummaryManageBLL bll = new WorkSummaryManageBLL(hisDataObj);
            string strWhere = "work_summary_msg_id='" + SqlSafe(id) + "' and user_sys_id='" + hisDataObj.UserGYMSysId + "'";
            // Page 1 of size 1 returns at most one row; with none, the result is an empty string.
            DataSet result = bll.GetQueryData(strWhere, 1, 1);
            if (result != null && result.Tables[0].Rows.Count > 0)
            {
                // The column is found by name through its ordinal, so its position in the result
                // does not matter.
                return result.Tables[0].Rows[0].ItemArray[result.Tables[0].Columns["accept_person_opinion"].Ordinal].ToString();
            }
            else
                return "";
        }

        /// <summary>
        /// 根据主表ID获取面板上的意见
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetOpnions(string id)
        {
            StringBuilder sb = new StringBuilder();
            IWorkSummaryManageBLL bll = new WorkSummaryManageBLL(hisDataObj);
            ISystemUserBL userbll = new SystemUserBL(hisDataObj);
            // Rows are read by position: column 0 is a user sys id, resolved to that user's
            // UserCode, and columns 1 and 2 go around it. Example: a row (7, A, ok) where user 7
            // has code a1 gives A【a1】:ok followed by CRLF.
            DataTable opinions = bll.GetReportOpinions(id).Tables[0];
            string username = "";
            foreach (DataRow row in opinions.Rows)
            {
                username = userbll.GetSystemUserById(row[0].ToString()).UserCode;//用户名

                sb.Append(row[1] + "【" + username + "】:" + row[2] + "\r\n");
            }
            return sb.ToString();
        }
        /// <summary>
        /// 根据编号获取收件人
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string GetNames(string id)
        {
            StringBuilder sb = new StringBuilder();
            IWorkSummaryManageBLL bll = new WorkSummaryManageBLL(hisDataObj);
            ISystemUserBL userbll = new SystemUserBL(hisDataObj);
            // Same positional read as GetOpnions, with column 1 printed before the resolved
            // UserCode. Each entry ends with a full-width comma, and the last comma is cut off:
            // two rows give A【a1】，B【b1】, and no rows give an empty string.
            DataTable names = bll.GetReportObjectNames(id).Tables[0];
            string username = "";
            foreach (DataRow row in names.Rows)
            {
                username = userbll.GetSystemUserById(row[0].ToString()).UserCode;//用户名

                sb.Append(row[1] + "【" + username + "】，");
            }
            if (sb.Length == 0)
                return "";
            return sb.ToString().Substring(0, sb.Length - 1);
        }

        /// <summary>
        /// 各条记录是否都是发给当前用户的，或是当前用户所写的总结的
        /// </summary>
        private bool IsOwnRecords(string ids)
        {
            IWorkSummaryManageBLL bll = new WorkSummaryManageBLL(hisDataObj);
            IWorkSummaryBLL summaryBll = new WorkSummaryBLL(hisDataObj);
            // Empty pieces are dropped, so null or empty ids check nothing and return true.
            foreach (string id in (ids ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                WorkSummaryManageModel model = bll.GetModelById(id);
                // A record fails only when it exists, is not addressed to the current user, and
                // its summary was not written by that user. An id with no record passes. For a
                // missing summary, ?. yields null, which fails against a non-null current id.
                if (model != null && model.UserGYMSysId != hisDataObj.UserGYMSysId
                    && summaryBll.GetModelById(model.WorkSummaryMsgId.ToString())?.UserGYMSysId != hisDataObj.UserGYMSysId)
                    return false;
            }
            return true;
        }

        public void AddRecord()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IWorkSummaryManageBLL bll = new WorkSummaryManageBLL(hisDataObj);
            WorkSummaryManageModel Model = new WorkSummaryManageModel();
            // The model is filled from the whole posted XML document, and the reply is state true
            // or false from AddNewRecord.
            Model.InitByXML(ajaxGet.XmlDoc);
            if (bll.AddNewRecord(Model))
            {
                ajaxSend.AddTextParam("state", "true");
                ajaxSend.Send(response);
                return;
            }
            else
            {
                ajaxSend.AddTextParam("state", "false");
                ajaxSend.Send(response);
                return;
            }
        }

        public void UpdateRecord()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            string id = ajaxGet.GetTextValue("id");
            string AcceptOptions = ajaxGet.GetTextValue("AcceptOptions");
            string flagSaveSubmit = ajaxGet.GetTextValue("flag_save_submit");
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IWorkSummaryManageBLL bll = new WorkSummaryManageBLL(hisDataObj);
            WorkSummaryManageModel Model = bll.GetModelById(id);
            Model.AcceptPersonOpinion = AcceptOptions;

            // submit marks the record handled (1). Any other flag sets it to 0, even on a record
            // that was submitted before.
            if (flagSaveSubmit == "submit")
            {
                Model.AcceptStatus = "1";//处理状态

            }
            else
            {
                Model.AcceptStatus = "0";
            }
            // Stored as text in server local time. When the record is not addressed to the current
            // user, && skips the save and state false is sent.
            Model.AcceptDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            //只能修改发给自己的记录
            if (Model.UserGYMSysId == hisDataObj.UserGYMSysId && bll.UpdateRecord(Model))
            {
                ajaxSend.AddTextParam("state", "true");
                ajaxSend.Send(response);
                return;
            }
            else
            {
                ajaxSend.AddTextParam("state", "false");
                ajaxSend.Send(response);
                return;
            }
        }

        public void DeleteRecord()
        {
            string id;
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            // ids is a comma-separated list, and the same raw string goes to DeleteRecord once
            // IsOwnRecords has checked each piece.
            id = ajaxGet.GetTextValue("ids");
            IWorkSummaryManageBLL bll = new WorkSummaryManageBLL(hisDataObj);
            // The ownership check runs first, so nothing is deleted when any listed record fails
            // it.
            if (IsOwnRecords(id) && bll.DeleteRecord(id))
            {
                ajaxSend.AddTextParam("state", "true");
                ajaxSend.Send(response);
                return;
            }
            else
            {
                ajaxSend.AddTextParam("state", "false");
                ajaxSend.Send(response);
                return;
            }
        }

    }
}
