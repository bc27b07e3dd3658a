/*
 * Serves the AJAX calls for work plan acceptance records, each of which links a work plan message
 * to a user who received it, with that user's status and opinion. The constructor dispatches on
 * "para", logs any exception and replaces it with a generic one. QueryData lists the current
 * user's records page by page and returns them as ready-made HTML table rows. GetModel returns a
 * plan message with its recipient names and opinions. AddRecord, UpdateRecord and DeleteRecord
 * report "state" true or false: updates are limited to records sent to the current user, and
 * deletes need IsOwnRecords to accept every ID.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using ZYUtilTools;
using ZYHISBLLComm;
using ZYHISModel;


namespace IXLETIX.WorkPlan
{
    public class BWorkPlanManage : AbstractBound
    {
        /// <summary>
        /// Filled from the page in the constructor; every handler reads them.
        /// </summary>
        private HttpRequest request = null;
        private HttpResponse response = null;
        public BWorkPlanManage(AbstractReSubWeb page)
            : base(page)
        {
            try
            {
                request = page.Request;
                response = page.Response;

                // ToString on a missing "para" throws inside the try, so that case is logged as
                // well.
                string reqType = request.Params["para"].ToString();
                switch (reqType)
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
                // The original exception is logged under this class's name, and the caller only
                // sees a fixed generic message.
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                throw new Exception("出现错误");
            }

        }

        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public void QueryData()
        {

            // The condition always starts with the current user's user_id and the hospital, so the
            // optional filters can only narrow the rows that user owns.
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();


            string BeginTime = xmlGet.GetTextValue("BeginTime");
            string EndTime = xmlGet.GetTextValue("EndTime");
            string PlanTypeName = xmlGet.GetTextValue("PlanTypeName");
            string PlanWriter = xmlGet.GetTextValue("PlanWriter");
            string PlanDeptName = xmlGet.GetTextValue("DeptName");
            int PageSize = Convert.ToInt32(xmlGet.GetTextValue("PageSize"));
            int PageIndex = Convert.ToInt32(xmlGet.GetTextValue("PageIndex"));
            StringBuilder sb = new StringBuilder();
            ISystemUserBL systemUserBL = new SystemUserBL(hisDataObj);
            User user = systemUserBL.GetSystemUserById(hisDataObj.UserGYMSysId);
            string UserID = "";
            string UserName = "";
            // If the user lookup returns null, UserID stays "" and the condition only matches rows
            // whose user_id is empty.
            if (user != null)
            {
                UserID = user.UserId;
                UserName = user.UserName;
            }
            sb.Append("user_id='" + UserID + "' and hospital_id='" + hisDataObj.HospitalId + "' ");
            if (!string.IsNullOrEmpty(BeginTime))
            {
                // Style 120 turns plan_write_date into yyyy-mm-dd text, so a date in the same form
                // compares correctly as a string and both ends of the range are inclusive.
                sb.Append(" And convert(varchar(10),plan_write_date,120) >='" + SqlEscape(BeginTime) + "'");
            }
            if (!string.IsNullOrEmpty(EndTime))
            {
                sb.Append(" And convert(varchar(10),plan_write_date,120)<='" + SqlEscape(EndTime) + "' ");
            }
            if (PlanTypeName!="")
            {
                // The value sent as PlanTypeName is compared with plan_type_id, so the client must
                // send the type's ID under that key.
                sb.Append(" And plan_type_id = '" + SqlEscape(PlanTypeName.Trim()) + "'");
            }
            if (PlanWriter != "")
            {
                sb.Append(" And plan_writer like '%" + SqlEscape(PlanWriter.Trim()) + "%'");
            }
            if (PlanDeptName != "")
            {
                sb.Append("And dept_name like '%" + SqlEscape(PlanDeptName.Trim()) + "%'");
            }
            IWorkPlanManageBLL workPlanManageBLL = new WorkPlanManageBLL(hisDataObj);
            // Count and page run as separate queries with the same condition; the count is what
            // the client uses for paging.
            int recordCount = workPlanManageBLL.GetQueryDataCounts(sb.ToString());
            DataSet ds = workPlanManageBLL.GetQueryData(sb.ToString(), PageSize, PageIndex);
            // With no rows, the reply key is "recordCounts"; with rows, it is "RecordCount" plus
            // the HTML, and the client reads these names as they are.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                xmlSend.AddTextParam("recordCounts", "0");
                xmlSend.Send(response);
            }
            else
            {
                xmlSend.AddTextParam("RecordCount", recordCount.ToString());
                xmlSend.AddTextParam("WorkPlanManageList", CreateHtml(ds.Tables[0]));
                xmlSend.Send(response);
            }
            

        }


     

        /// <summary>
        /// Renders one table row per record, with the first column as the row id for trClickFun and
        /// as a hidden first cell, then the visible fields, a status label and a hidden
        /// work_plan_msg_id cell.
        /// </summary>
        private string CreateHtml(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            string acceptStatus = "未处理";
            foreach (DataRow row in dt.Rows)
            {
                // Only accept_status "1" shows as handled; any other value, including empty, shows
                // as unhandled.
                if (row["accept_status"].ToString() == "1")
                {
                    acceptStatus = "已处理";
                }
                else
                {
                    acceptStatus = "未处理";
                }
                // Every database value is HTML-encoded before it goes into the markup; the status
                // label is one of two fixed strings and is written as is.
                sb.Append("<tr id=\"" + HttpUtility.HtmlEncode(row[0].ToString()) + "\" onclick='trClickFun(this)'>");
                sb.Append("<td  style=\"display:none\" >" + HttpUtility.HtmlEncode(row[0].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_type_name"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_writer"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["dept_name"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_begin_date"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_end_date"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_simple_introduction"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_write_date"].ToString()) + "</td>");
                sb.Append("<td>" + acceptStatus + "</td>");
                sb.Append("<td style=\"display:none\" >" + HttpUtility.HtmlEncode(row["work_plan_msg_id"].ToString()) + "</td>");
            }

            return sb.ToString();

        }
        public void GetModel()
        {
            // The plan message is looked up by "id1"; if nothing is found, no reply is written.
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();

            string id = xmlGet.GetTextValue("id");
            string id1 = xmlGet.GetTextValue("id1");
            IWorkPlanBLL workPlanBLL = new WorkPlanBLL(hisDataObj);
            ZYHISModel.ZYOA.WorkPlan.WorkPlanMsgModel workPlanMsgModel = workPlanBLL.GetModelById(id1);
            if (workPlanMsgModel != null)
            {
                xmlSend.AddTextParam("PlanTypeName", workPlanMsgModel.PlanTypeName);
                xmlSend.AddTextParam("PlanBeginDate", workPlanMsgModel.PlanBeginDate)                ;
                xmlSend.AddTextParam("PlanTypeId", workPlanMsgModel.PlanTypeId.ToString());
                xmlSend.AddTextParam("PlanEndDate", workPlanMsgModel.PlanEndDate);
                xmlSend.AddTextParam("PlanSimpleIntroduction", workPlanMsgModel.PlanSimpleIntroduction);
                xmlSend.AddTextParam("PlanContent", workPlanMsgModel.PlanContent);
                // Recipient names, all recipients' opinions and the current user's own opinion are
                // each built by a separate helper query on the same message ID.
                xmlSend.AddTextParam("AcceptPersons", GetNames(id1));
                xmlSend.AddTextParam("AcceptOptions", GetOpnions(id1));
                xmlSend.AddTextParam("myOption", GetMyOption(id1));
                xmlSend.Send(response);
            }

        }

        /// <summary>
        /// Queries a single-row page of acceptance records for this message and the current user,
        /// and returns that row's accpet_person_opinion, or "" if there is none.
        /// </summary>
        private string GetMyOption(string id)
        {
            IWorkPlanManageBLL workPlanManageBLL = new WorkPlanManageBLL(hisDataObj);
            DataSet result = workPlanManageBLL.GetQueryData("work_plan_msg_id='"+SqlEscape(id)+"' and user_sys_id='"+hisDataObj.UserGYMSysId+"'", 1, 1);
            if (result != null && result.Tables[0].Rows.Count>0)
            {
                // The column is found by name and then read through its ordinal in ItemArray.
                return result.Tables[0].Rows[0].ItemArray[result.Tables[0].Columns["accpet_person_opinion"].Ordinal].ToString();
            }

            return "";
        }

        /// <summary>
        /// Builds one line per row as row[1], the user's code in 【】 brackets, a colon and row[2],
        /// ending with CRLF; row[0] is the user ID used to look up the code.
        /// </summary>
        public string GetOpnions(string id)
        {
            StringBuilder sb = new StringBuilder();
            IWorkPlanManageBLL workPlanManageBLL = new WorkPlanManageBLL(hisDataObj);
            ISystemUserBL userBL = new SystemUserBL(hisDataObj);
            DataTable result = workPlanManageBLL.GetReportOpinions(id).Tables[0];
            string userCode = "";
            foreach (DataRow row in result.Rows)
            {
                // If no user is found, the null-conditional gives null and the code appears empty
                // inside the brackets.
                userCode = userBL.GetSystemUserById(row[0].ToString())?.UserCode;
                sb.Append(row[1]+"【" +userCode + "】:" + row[2] + "\r\n");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Joins row[1] and each user's code with a full-width comma, e.g. "A【01】，B【02】"; the last
        /// character is cut to drop the trailing comma, and no rows give "".
        /// </summary>
        private string GetNames(string id)
        {
            StringBuilder sb = new StringBuilder();
            IWorkPlanManageBLL workPlanManageBLL = new WorkPlanManageBLL(hisDataObj);
            ISystemUserBL userBL = new SystemUserBL(hisDataObj);
            DataTable result = workPlanManageBLL.GetReportObjectNames(id).Tables[0];
            string userCode = "";
            foreach (DataRow row in result.Rows)
            {
                userCode = userBL.GetSystemUserById(row[0].ToString())?.UserCode;
                sb.Append(row[1] + "【" + userCode + "】，");
            }
            if (sb.Length == 0)
            {
                return "";
            }
            return sb.ToString().Substring(0,sb.Length-1);
        }









        /// <summary>
        /// 各条记录是否都是发给当前用户的，或是当前用户所写的计划的
        /// </summary>
        private bool IsOwnRecords(string ids)
        {
            // Empty entries are dropped, so null or "" means no IDs and the method returns true.
            IWorkPlanManageBLL workPlanManageBLL = new WorkPlanManageBLL(hisDataObj);
            IWorkPlanBLL workPlanBLL = new WorkPlanBLL(hisDataObj);
            foreach (string id in (ids ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // A record that is not found is skipped rather than rejected; one that is found
                // must have the current user either as its recipient or as the UserGYMSysId of its
                // plan message.
                ZYHISModel.ZYOA.WorkPlan.WorkPlanAcceptPersonModel model = workPlanManageBLL.GetModelById(id);
                if (model != null && model.UserGYMSysId != hisDataObj.UserGYMSysId
                    && workPlanBLL.GetModelById(model.WorkPlanMsgId.ToString())?.UserGYMSysId != hisDataObj.UserGYMSysId)
                    return false;
            }
            return true;
        }

        public void AddRecord()
        {
            // The model is filled from the whole request XML by InitByXML; no ownership check is
            // made before the insert.
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();
            IWorkPlanManageBLL workPlanManageBLL = new WorkPlanManageBLL(hisDataObj);
            ZYHISModel.ZYOA.WorkPlan.WorkPlanAcceptPersonModel workPlanManageModel = new ZYHISModel.ZYOA.WorkPlan.WorkPlanAcceptPersonModel();
            workPlanManageModel.InitByXML(xmlGet.XmlDoc);
            if (workPlanManageBLL.AddNewRecord(workPlanManageModel))
            {
                xmlSend.AddTextParam("state", "true");
                xmlSend.Send(response);
            }
            else
            {
                xmlSend.AddTextParam("state", "false");
                xmlSend.Send(response);
            }

        }


        public void UpdateRecord()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            string id = xmlGet.GetTextValue("id");
            string AcceptOptions = xmlGet.GetTextValue("AcceptOptions");
            string flag_save_submit = xmlGet.GetTextValue("flag_save_submit");
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();
            IWorkPlanManageBLL workPlanManageBLL = new WorkPlanManageBLL(hisDataObj);
            // Loads the stored record and changes only the opinion, status and accept date; a
            // missing ID leaves a null model and the next line throws.
            ZYHISModel.ZYOA.WorkPlan.WorkPlanAcceptPersonModel workPlanManageModel = workPlanManageBLL.GetModelById(id);
            workPlanManageModel.AccpetPersonOpinion = AcceptOptions;
            
            // Only "submit" marks the record as handled ("1"); any other value, including empty,
            // saves it as "0".
            if (flag_save_submit == "submit")
            {
                workPlanManageModel.AcceptStatus = "1";
            }
            else
            {
                workPlanManageModel.AcceptStatus = "0";
            }
            
            // The accept date is the server's local time, formatted as text.
            workPlanManageModel.AcceptDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            //只能修改发给自己的记录
            if (workPlanManageModel.UserGYMSysId == hisDataObj.UserGYMSysId && workPlanManageBLL.UpdateRecord(workPlanManageModel))
            {
                
               xmlSend.AddTextParam("state", "true");
               xmlSend.Send(response);
            }
            else
            {
                xmlSend.AddTextParam("state", "false");
                xmlSend.Send(response);
            }
        }

        public void DeleteRecord()
        {
            string Ids;
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();
            Ids = xmlGet.GetTextValue("ids");
            IWorkPlanManageBLL workPlanManageBLL = new WorkPlanManageBLL(hisDataObj);
            // IsOwnRecords runs first and && short-circuits, so DeleteRecord is never called
            // unless every ID passes; the raw "ids" string then goes to the BLL.
            if (IsOwnRecords(Ids) && workPlanManageBLL.DeleteRecord(Ids))
            {
                xmlSend.AddTextParam("state", "true");
                xmlSend.Send(response);
            }
            else
            {
                xmlSend.AddTextParam("state", "false");
                xmlSend.Send(response);
            }
        }
    }
}
