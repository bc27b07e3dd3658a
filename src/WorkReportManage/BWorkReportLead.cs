/*
 * Backs the page where report recipients read and answer work reports. The constructor picks a
 * handler from the "para" request value, and each handler reads posted values through
 * ZYXmlAjaxGet, calls WorkReportLeadBLL and WorkReportBLL, and replies through ZYXmlAjaxSend.
 * Records are tied to the logged-in user: QueryData limits rows to the user and hospital,
 * UpdateRecord changes only records addressed to the user, and DeleteRecord checks each ID with
 * IsOwnRecords first. GetModel builds its detail reply from GetNames, GetOpnions and GetMyOption.
 * None of the handlers has its own try block, so their errors reach the constructor's catch.
 */
using System;
using System.Data;
using System.Web;
using System.Linq;
using System.Text;
using ZYUtilTools;
using ZYHISBLLComm;
using ZYHISDAL;
using ZYHISModel;
using IXLETIX.WorkReportManage;
using ZYHISModel.ZYOA.WorkReportManage;

namespace IXLETIX.WorkReportManage
{
    /// <summary>
    /// 类描述：工作报告领导审批Bound
    /// </summary>
    public class BWorkReportLead : ZYHISBLLComm.AbstractBound
    {
       
        /// <summary>
        /// Stays null when the page has no request, which lets the catch block return quietly
        /// instead of logging.
        /// </summary>
        private HttpRequest request = null;
        private HttpResponse response = null;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="page">子页面</param>
        public BWorkReportLead(AbstractReSubWeb page): base(page)
        {
            try
            {
                this.request = page.Request;
                this.response = page.Response;
                // A missing "para" value makes ToString throw; because request is already set, the
                // error is logged and rethrown. An unknown value runs no handler and writes no
                // reply.
                string function = page.Request.Params["para"].ToString();                
                switch (function)
                {
                    case "QueryData": QueryData(); break;               
                    case "AddRecord": AddRecord(); break;
                    case "UpdateRecord": UpdateRecord(); break;
                    case "DeleteRecord": DeleteRecord(); break;
                    case "GetModel": GetModel(); break;
                    case "IsProcessed": break;
                }
            }
            catch (Exception ex)
            {
                //BWorkReport以不带请求的页面创建本类，只为取汇报意见
                if (request == null) return;
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                throw new Exception("出现错误");
            }
        }        

        /// <summary>
        /// SQL字符串转义
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles single quotes so a value cannot close its SQL literal, e.g. a'b becomes
            // a''b. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 只保留整数ID
        /// </summary>
        private static string ToIdList(string ids)
        {
            if (string.IsNullOrEmpty(ids)) return "";
            // Keeps only trimmed comma-separated pieces that parse as integers, so "7, ,x,9" gives
            // "7,9". Null or empty input gives "".
            return string.Join(",", ids.Split(',').Select(s => s.Trim()).Where(s => { int n; return int.TryParse(s, out n); }).ToArray());
        }

        /// <summary>
        /// 各条记录是否都是汇报给当前用户的，或是当前用户所写的汇报的
        /// </summary>
        private bool IsOwnRecords(string ids)
        {
            IWorkReportLeadBLL workReportLeadBLL = new WorkReportLeadBLL(hisDataObj);
            IWorkReportBLL workReportBLL = new WorkReportBLL(hisDataObj);
            // Checks each ID and stops at the first failure. A record fails when it exists and the
            // user is neither its recipient nor the author of its linked report. A record that
            // cannot be found passes, and an empty ID list returns true.
            foreach (string id in ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                WorkReportLeadModel model = workReportLeadBLL.GetModelById(id);
                if (model != null && model.UserGYMSysId != hisDataObj.UserGYMSysId
                    && workReportBLL.GetModelById(model.WorkReportMsgId.ToString())?.UserGYMSysId != hisDataObj.UserGYMSysId)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 查询信息
        /// </summary>
        public void QueryData()
        {
            ZYXmlAjaxGet ajax = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();

            string BeginTime = SqlText(ajax.GetTextValue("BeginTime"));
            string EndTime = SqlText(ajax.GetTextValue("EndTime"));
            string WriteReportPerson = SqlText(ajax.GetTextValue("WriteReportPerson"));
            string ReportTitle = SqlText(ajax.GetTextValue("ReportTitle"));
            string DeptName = SqlText(ajax.GetTextValue("DeptName"));
            string AcceptStatus = SqlText(ajax.GetTextValue("AcceptStatus"));
            // Non-numeric paging text makes Convert.ToInt32 throw, and the error reaches the
            // constructor's catch.
            int pageSize = Convert.ToInt32(ajax.GetTextValue("PageSize"));
            int pageIndex = Convert.ToInt32(ajax.GetTextValue("PageIndex"));
            StringBuilder strWhere = new StringBuilder();
            //获取系统用户                
            
            ZYHISBLLComm.ISystemUserBL userBL = new ZYHISBLLComm.SystemUserBL(hisDataObj);
            ZYHISModel.User currUser = userBL.GetSystemUserById(hisDataObj.UserGYMSysId);
            string UserId = "";
            string UserName = "";
            // When the user is not found, UserId stays empty and the filter compares user_id with
            // an empty string.
            if (currUser != null)
            {
                UserId = currUser.UserId;
                UserName = currUser.UserName;
            }
            // The base condition always limits rows to the current user, the session hospital and
            // report_flag=1. Each optional filter is appended after it with " And".
            strWhere.Append("user_id='" + SqlText(UserId) + "' and hospital_id='" + hisDataObj.HospitalId + "' and report_flag=1 ");
            if (!string.IsNullOrEmpty(BeginTime))
            {
                // Both bounds compare the date as yyyy-mm-dd text (style 120), so the start and
                // end days are included in full, whatever the time of day.
                strWhere.Append(" And convert(varchar(10),report_date,120) >='" + BeginTime + "'");
            }
            if (!string.IsNullOrEmpty(EndTime))
            {
                strWhere.Append(" And convert(varchar(10),report_date,120)<='" + EndTime + "' ");
            }
            if (WriteReportPerson != "")
            {
                strWhere.Append(" And write_report_person like '%" + WriteReportPerson.Trim() + "%'");
            }
            if (ReportTitle != "")
            {
                strWhere.Append(" And report_title like '%" + ReportTitle.Trim() + "%'");
            }
            if (DeptName != "")
            {
                strWhere.Append(" And dept_name like '%" + DeptName.Trim() + "%'");
            }
            if (AcceptStatus != "")
            {
                strWhere.Append(" And accept_status='" + AcceptStatus.Trim() + "'");
            }
            IWorkReportLeadBLL bll = new WorkReportLeadBLL(hisDataObj);
            // The count and the page come from two calls with the same condition, so the total
            // covers all matching rows, not just this page.
            int recordCount =bll.GetQueryDataCounts(strWhere.ToString());
            DataSet ds = bll.GetQueryData(strWhere.ToString(), pageSize, pageIndex);
            // An empty page sends only recordCounts as "0", with no list. Otherwise the total goes
            // out as RecordCount and the rows as WorkReportLeadList.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                send.AddTextParam("recordCounts", "0");
                send.Send(response);
            }
            else
            {
                send.AddTextParam("RecordCount", recordCount.ToString());
                send.AddCollectParam("WorkReportLeadList", ds.Tables[0]);
                send.Send(response);
            }
        }

        private string CreateHtml(DataTable dt)
        {
            StringBuilder stb = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                stb.Append("<tr id = '" + dr ["id1"]+ "' onclick=trClickFun(this) >");
                stb.Append("<td><input type='checkbox' /></td>");
                stb.Append("<td>" + dr["record_date"]+ "</td>");
                stb.Append("<td>" + dr["PRESIDER_NAME"]+ "</td>");
                stb.Append("<td>" + dr["join_person"]+ "</td>");
                stb.Append("<td>" + dr["patient"]+ "</td>");
                stb.Append("<td>" + dr["pat_in_hos_code"]+ "</td>");
                stb.Append("<td>" + dr["diagnosis_name"]+ "</td>");
                stb.Append("</tr>");
            }
            return stb.ToString();
        }


        /// <summary>
        /// 获取信息
        /// </summary>
        public void GetModel()
        {
            ZYXmlAjaxGet ajax = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            string id = ajax.GetTextValue("id");
            string id1 =ajax.GetTextValue("id1");
            // id1 is the report ID, and the report fields, recipient names, opinions and the
            // user's own opinion are all looked up by it.
            IWorkReportBLL workReportBLL = new WorkReportBLL(hisDataObj);
            WorkReportModel reportModel = workReportBLL.GetModelById(id1);
            IWorkReportLeadBLL workReportLeadBLL =new WorkReportLeadBLL(hisDataObj);
            WorkReportLeadModel model = workReportLeadBLL.GetModelById(id);
            // If no report is found, nothing is written to the response.
            if (reportModel != null)
            {
                send.AddTextParam("ReportTitle", reportModel.ReportTitle);
                send.AddTextParam("WriteReportPerson", reportModel.WriteReportPerson);
                send.AddTextParam("ReportDate", reportModel.ReportDate);
                send.AddTextParam("ReportContent", reportModel.ReportContent);
                send.AddTextParam("ReportObjectName", GetNames(id1));
                send.AddTextParam("ReportObjectOpinion", GetOpnions(id1));
                send.AddTextParam("myOption", GetMyOption(id1));
                send.Send(response);
            }
        }

        private string GetMyOption(string id)
        {            
            IWorkReportLeadBLL workReportLeadBLL = new WorkReportLeadBLL(hisDataObj);
            // Requests page 1 with page size 1 of the user's recipient rows for this report. The
            // opinion is then read from the first row by the report_object_opinion column
            // position, and the result is empty when no row exists.
            System.Data.DataSet ds = workReportLeadBLL.GetQueryData("work_report_msg_id='" + SqlText(id) + "' and user_sys_id='" + hisDataObj.UserGYMSysId + "'", 1, 1);
            if (ds!=null && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0].ItemArray[ds.Tables[0].Columns["report_object_opinion"].Ordinal].ToString();
            }
            else
                return "";
        }

        /// <summary>
        /// 获取工作汇报意见集合
        /// </summary>
        /// <param name="id">报告Id</param>
        /// <returns></returns>
        public string GetOpnions(string id)
        {
            StringBuilder stb = new StringBuilder();
            IWorkReportLeadBLL workReportLeadBLL = new WorkReportLeadBLL(hisDataObj);
            ZYHISBLLComm.ISystemUserBL userBL = new ZYHISBLLComm.SystemUserBL(hisDataObj);
            // Each row gives a user ID in column 0 and two values in columns 1 and 2, and becomes
            // the line "col1【user code】:col2" ending in CRLF. If the user lookup returns null,
            // reading UserCode throws.
            System.Data.DataTable dt = workReportLeadBLL.GetReportOpinions(id).Tables[0];
            string name = "";
            foreach (System.Data.DataRow row in dt.Rows)
            {
                name = userBL.GetSystemUserById(row[0].ToString()).UserCode;//用户名
                stb.Append(row[1] + "【" + name + "】:" + row[2]+"\r\n");//fromReport,time,opinion
            }
            return stb.ToString();
        }

        /// <summary>
        /// 获取工作汇报对象用户名集合
        /// </summary>
        /// <param name="id">报告Id</param>
        /// <returns></returns>
        private string GetNames(string id)
        {
            StringBuilder stb = new StringBuilder();
            IWorkReportLeadBLL workReportLeadBLL = new WorkReportLeadBLL(hisDataObj);
            ZYHISBLLComm.ISystemUserBL userBL = new ZYHISBLLComm.SystemUserBL(hisDataObj);
            // Each row adds "col1【user code】，", and the trailing full-width comma is cut at the
            // end. Two rows give "A【a】，B【b】"; no rows give "".
            System.Data.DataTable dt = workReportLeadBLL.GetReportObjectNames(id).Tables[0];
            string name = "";
            foreach (System.Data.DataRow row in dt.Rows)
            {
                name = userBL.GetSystemUserById(row[0].ToString()).UserCode;//用户名
                stb.Append(row[1] + "【" + name + "】，");
            }
            if (stb.Length == 0) return "";
            return stb.ToString().Substring(0, stb.Length-1);
        }


        /// <summary>
        /// 保存信息
        /// </summary>
        public void AddRecord()
        {
            ZYXmlAjaxGet ajax = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            IWorkReportLeadBLL workReportLeadBLL = new WorkReportLeadBLL(hisDataObj);
            WorkReportLeadModel model = new WorkReportLeadModel();
            // Every field of the new record comes from the posted XML document. The reply's state
            // is "true" or "false" from AddNewRecord.
            model.InitByXML(ajax.XmlDoc);
            if (workReportLeadBLL.AddNewRecord(model))
            {
                send.AddTextParam("state", "true");
                send.Send(response);
            }
            else
            {
                send.AddTextParam("state", "false");
                send.Send(response);
            }
        }

        /// <summary>
        /// 更新信息
        /// </summary>
        public void UpdateRecord()
        {
            ZYXmlAjaxGet ajax = new ZYXmlAjaxGet(request);
            string id =ajax.GetTextValue("id");
            string aopinion = ajax.GetTextValue("ReportObjectOpinion1");
            string flag_save_submit = ajax.GetTextValue("flag_save_submit");
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            IWorkReportLeadBLL workReportLeadBLL = new WorkReportLeadBLL(hisDataObj);
            // If the record is not found, the next line throws and the error reaches the
            // constructor's catch.
            WorkReportLeadModel model = workReportLeadBLL.GetModelById(id);
            model.ReportObjectOpinion = aopinion;
            // Each save records the local current time as the processing time. A flag of "submit"
            // sets AcceptStatus to "1"; any other value, including none, sets "0".
            model.ProcessDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            if (flag_save_submit== "submit")
            {
                model.AcceptStatus = "1";
            }
            else
            {
                model.AcceptStatus = "0";
            }          
            //只能修改汇报给自己的记录
            if (model.UserGYMSysId == hisDataObj.UserGYMSysId && workReportLeadBLL.UpdateRecord(model))
            {
                send.AddTextParam("state", "true");
                send.Send(response);
            }
            else
            {
                send.AddTextParam("state", "false");
                send.Send(response);
            }
        }

        /// <summary>
        /// 删除信息
        /// </summary>
        public void DeleteRecord()
        {
            string ids;
            ZYXmlAjaxGet ajax = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            // IDs are reduced to integers before both the ownership check and the delete, and the
            // delete runs only when every ID passes. An empty list passes the check and is sent to
            // DeleteRecord as "".
            ids = ToIdList(ajax.GetTextValue("ids"));
            IWorkReportLeadBLL workReportLeadBLL = new WorkReportLeadBLL(hisDataObj);
            if (IsOwnRecords(ids) && workReportLeadBLL.DeleteRecord(ids))
            {
                send.AddTextParam("state", "true");
                send.Send(response);
            }
            else
            {
                send.AddTextParam("state", "false");
                send.Send(response);
            }
        }      

    }
}
