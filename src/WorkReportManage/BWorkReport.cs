/*
 * Handles AJAX actions on the current user's work reports, dispatching on "para" to six actions. A
 * report is a work_report_msg row plus one work_report_accept_person row per recipient. Add,
 * update and delete change both through one shared ITransfer and call ExecuteAll only after every
 * step succeeds. On an exception they call RollbackTran and Close and reply state "false". Update
 * deletes and reinserts, so a saved report gets a new id, and QueryData builds its HTML through
 * CreateHtml, which runs one recipient-name lookup per row.
 */
using System;
using System.Linq;
using System.Text;
using ZYHISBLLComm;
using ZYUtilTools;
using ZYHISModel.ZYOA.WorkReportManage;
using System.Data;
using System.Web;

namespace IXLETIX.WorkReportManage
{
    public class BWorkReport : AbstractBound
    {      
        private HttpRequest request = null;
        private HttpResponse response = null;
        public BWorkReport(AbstractReSubWeb page) : base(page) 
        {
            try
            {
                this.request = page.Request;
                this.response = page.Response;
                // If para is missing, ToString throws. Errors from any action are logged and
                // rethrown with a fixed message.
                switch (request.Params["para"].ToString())
                {
                    case "QueryData":     //查询
                        QueryData();
                        break;                   
                    case "AddRecord":  //添加
                        AddRecord();
                        break;
                    case "UpdateRecord":  //修改
                        UpdateRecord();
                        break;
                    case "DeleteRecord":  //删除
                        DeleteRecord();
                        break;
                    case "GetModel":      //根据ID获取实体类
                        GetModel();
                        break;
                    case "IsAccept":
                        IsAccept();
                        break;
                }
            }
            catch (Exception ex)
            {
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                throw new Exception("出现错误");
            }
        }
        
        /// <summary>
        /// 根据查询字段，查询所有
        /// </summary>
        public void QueryData()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            string beginTime = xmlGet.GetTextValue("BeginTime");
            string endTime = xmlGet.GetTextValue("EndTime");
            string reportTitle = xmlGet.GetTextValue("ReportTitle");
            string writeReportPerson = xmlGet.GetTextValue("WriteReportPerson");
            string reportFlag = xmlGet.GetTextValue("ReportFlag");        
            int pageSize = Convert.ToInt32(xmlGet.GetTextValue("PageSize")); //行数
            int pageIndex = Convert.ToInt32(xmlGet.GetTextValue("PageIndex"));//页数
            StringBuilder strDefaultWhere = new StringBuilder();
           
            ISystemUserBL systemUserBL = new SystemUserBL(hisDataObj);
            ZYHISModel.User systemUser = systemUserBL.GetSystemUserById(hisDataObj.UserGYMSysId);
            string userId="";
            string userName = "";
            if (systemUser != null)
            {
                userId = systemUser.UserId;
                userName = systemUser.UserName;
            }
            // Every query is limited to the current user's id and the session's hospital. If the
            // user is not found, userId stays empty and the filter asks for user_id=''.
            strDefaultWhere.Append("user_id='" + userId + "' and hospital_id='" + hisDataObj.HospitalId + "' ");

            if (!string.IsNullOrEmpty(beginTime))
            {
                // Style 120 cut to ten characters turns report_date into a year-month-day string,
                // so BeginTime and EndTime compare as text and must use the same form. Both bounds
                // are inclusive.
                strDefaultWhere.Append(" And convert(varchar(10),report_date,120) >='" + beginTime.Replace("'", "''") + "'");
            }
            if (!string.IsNullOrEmpty(endTime))
            {
                strDefaultWhere.Append(" And convert(varchar(10),report_date,120)<='" + endTime.Replace("'", "''") + "' ");
            }
            // Unlike the dates, these three values are tested only against "", so a null value
            // passes the test and throws at Trim.
            if (reportTitle != "")
            {
                strDefaultWhere.Append(" And report_title like '%" + reportTitle.Trim().Replace("'", "''") + "%'");
            }
            if (writeReportPerson != "")
            {
                strDefaultWhere.Append(" And write_report_person like '%" + writeReportPerson.Trim().Replace("'", "''") + "%'");
            }
            if (reportFlag != "")
            {
                strDefaultWhere.Append("And [report_flag] ='" + reportFlag.Trim().Replace("'", "''") + "'");
            }

            IWorkReportBLL bll = new WorkReportBLL(hisDataObj);
            // The total count runs before the page query on every call. An empty page sends
            // recordCounts "0" with no list, while a non-empty page sends RecordCount and
            // WorkReportList, so the two branches use different parameter names.
            int rowTotalCounts = bll.GetQueryDataCounts(strDefaultWhere.ToString());

            DataSet ds = bll.GetQueryData(strDefaultWhere.ToString(), pageSize, pageIndex);
            if (ds == null|| ds.Tables[0].Rows.Count == 0)                     
            {
                xmlEvents.AddTextParam("recordCounts", "0");
                xmlEvents.Send(response);
            }
            else
            {
                xmlEvents.AddTextParam("RecordCount", rowTotalCounts.ToString()); 
                xmlEvents.AddTextParam("WorkReportList", CreateHtml(ds.Tables[0]));
                xmlEvents.Send(response);
            }
        }

        /// <summary>
        /// 根据ID获取实体类
        /// </summary>
        public void GetModel()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            string id = xmlGet.GetTextValue("id");
            IWorkReportBLL bll = new WorkReportBLL(hisDataObj);
            // A separate BWorkReportLead on a new page object is built here only to call
            // GetOpnions for this report.
            ZYHISBLLComm.AbstractReSubWeb page = new ZYHISBLLComm.AbstractReSubWeb();
            BWorkReportLead view = new BWorkReportLead(page);
            WorkReportModel model = bll.GetModelById(id);              
            // When no report matches, nothing is sent. Otherwise the reply also carries the
            // recipients' opinions and their comma-joined user_sys_id values.
            if (model!=null)
            {
                xmlEvents.AddTextParam("ReportTitle", model.ReportTitle);                        
                xmlEvents.AddTextParam("ReportDate", model.ReportDate);
                xmlEvents.AddTextParam("ReportContent", model.ReportContent);
                xmlEvents.AddTextParam("ReportFlag", model.ReportFlag);
                xmlEvents.AddTextParam("ReportObjectOpinions", view.GetOpnions(id));
                xmlEvents.AddTextParam("hidUserSysIds", this.GetReportOjbectUserSysIds(id));
                xmlEvents.Send(response);
            }  
        }

        /// <summary>
        /// 添加
        /// </summary>
        public void AddRecord()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            string userSysIds = xmlGet.GetTextValue("userSysIds");
            // Both BLLs share this transfer, so the report row and its recipient rows go through a
            // single ExecuteAll or a single rollback.
            ITransfer transfer = new Transfer();

            IWorkReportBLL bll = new WorkReportBLL(transfer,hisDataObj);
            IWorkReportLeadBLL leadbll = new WorkReportLeadBLL(transfer, hisDataObj);
            WorkReportModel model = new WorkReportModel();
            // InitByXML fills the model from the request XML first, and the department, user and
            // hospital fields set below overwrite whatever it read.
            model.InitByXML(xmlGet.XmlDoc);
            IDepartmentBL deptbll = new DepartmentBL(hisDataObj);
            ZYHISModel.Department dept = deptbll.GetDepartmentBySystemUserID(hisDataObj.UserGYMSysId);
            string deptName = "";
            string deptId = "";
            if (dept != null)
            {
                deptName = dept.DeptName;
                deptId = dept.DeptId;
            }
            model.DeptName = deptName;
            model.DeptId = deptId;
            ISystemUserBL systemUserBL = new SystemUserBL(hisDataObj);
            ZYHISModel.User systemUser = systemUserBL.GetSystemUserById(hisDataObj.UserGYMSysId);
            string userId = "";
            string userName = "";
            if (systemUser != null)
            {
                userId = systemUser.UserId;
                userName = systemUser.UserName;
            }
            model.UserId = userId;
            // This line reads systemUser without the null check, so an unknown user throws here.
            // That is before the try, so the error reaches the constructor's catch with no
            // rollback call.
            model.WriteReportPerson = systemUser.UserName;
            model.UserGYMSysId = hisDataObj.UserGYMSysId;
            model.HospitalId = hisDataObj.HospitalId;
            try
            {
                //添加work_report_msg表
                if (!bll.AddNewRecord(model))
                {
                    throw new Exception("work_report_msg添加失败");
                }
                // GetMaxId is read right after the insert and used as the report id for every
                // recipient row. A non-numeric value makes Convert throw, which rolls back.
                string id = bll.GetMaxId();
                string names = xmlGet.GetTextValue("ReportObjectName");
                // Names and user ids are paired by position. For ReportObjectName "A,B" and
                // userSysIds "7,9", two rows are added: (A, 7) and (B, 9). Fewer ids than names
                // throws IndexOutOfRange, and extra ids are ignored.
                string[] strNames = names.Split(',');
                string[] strSysIds = userSysIds.Split(',');
                int k = 0;
                //添加work_report_accept_person表
                foreach (string str in strNames)
                {
                    WorkReportLeadModel lmodel = new WorkReportLeadModel();
                    lmodel.ReportObjectName = str;
                    lmodel.WorkReportMsgId =Convert.ToInt32(id);
                    // New recipients start with AcceptStatus "0", and IsAccept looks for rows
                    // holding "1".
                    lmodel.AcceptStatus = "0";
                    lmodel.UserGYMSysId = strSysIds[k];                    
                    // An id with no matching user makes the UserId read throw, and the catch turns
                    // that into a rollback and state "false".
                    lmodel.UserId = systemUserBL.GetSystemUserById(strSysIds[k]).UserId;
                    lmodel.HospitalId = hisDataObj.HospitalId;
                    if (!leadbll.AddNewRecord(lmodel))
                    {
                        throw new Exception("work_report_accept_person添加失败");
                    }
                    k++;
                }

                // This is reached only when every insert returned true. Any exception above goes
                // to the catch instead.
                transfer.ExecuteAll();
                xmlEvents.AddTextParam("state", "true");
                xmlEvents.Send(response);
            }
            catch
            {
                transfer.RollbackTran();
                transfer.Close();
                xmlEvents.AddTextParam("state", "false");
                xmlEvents.Send(response);
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        public void UpdateRecord()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            string id = xmlGet.GetTextValue("id");
            string reportObjectName = xmlGet.GetTextValue("ReportObjectName");
            string reportFlag = xmlGet.GetTextValue("ReportFlag");
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            IWorkReportBLL bll = new WorkReportBLL(hisDataObj);
            // The stored report is loaded first so that its ReportDate can be put back after
            // InitByXML. If no report matches, model is null and the next line throws outside the
            // try.
            WorkReportModel model = bll.GetModelById(id);
            string reportDate = model.ReportDate;
            model.InitByXML(xmlGet.XmlDoc);
            model.ReportDate = reportDate;
            IDepartmentBL deptbll = new DepartmentBL(hisDataObj);
            ZYHISModel.Department dept=deptbll.GetDepartmentBySystemUserID(hisDataObj.UserGYMSysId);
            string deptName="";
            string deptId="";
            if (dept != null)
            {
                deptName = dept.DeptName;
                deptId = dept.DeptId;
            }
            model.DeptName = deptName;
            model.DeptId = deptId;
            ISystemUserBL systemUserBL = new SystemUserBL(hisDataObj);
            ZYHISModel.User systemUser = systemUserBL.GetSystemUserById(hisDataObj.UserGYMSysId);
            string userId="";
            if (systemUser != null)
            {
                userId = systemUser.UserId;
            }
            model.UserId = userId;
            model.UserGYMSysId = hisDataObj.UserGYMSysId;
            model.HospitalId = hisDataObj.HospitalId;
            // ReportFlag is set from the request after InitByXML, so this value is the one saved.
            model.ReportFlag = reportFlag;
            ITransfer transfer = new Transfer();
            try
            {
                IWorkReportLeadBLL leadbll = new WorkReportLeadBLL(transfer, hisDataObj);
                // The BLL is rebuilt on the transfer so the deletes and inserts below go through
                // it. The earlier read used an instance without one.
                bll = new WorkReportBLL(transfer, hisDataObj);
                //删除work_report_accept_person表
                if (!leadbll.DeleteRecord(bll.GetReportOjectIds(id)))
                {
                    throw new Exception("work_report_accept_person删除失败");
                }

                if (!bll.DeleteRecord(id))
                {
                    throw new Exception("work_report_msg删除失败");
                }             
                string userSysIds = xmlGet.GetTextValue("userSysIds");
                //添加work_report_msg表
                if (!bll.AddNewRecord(model))
                {
                    throw new Exception("work_report_msg添加失败");
                }
                string infoId = bll.GetMaxId();
                string names = xmlGet.GetTextValue("ReportObjectName");
                string[] strNames = names.Split(',');
                string[] strSysIds = userSysIds.Split(',');
                int k = 0;
                //添加work_report_accept_person表
                foreach (string str in strNames)
                {
                    WorkReportLeadModel lmodel = new WorkReportLeadModel();
                    lmodel.ReportObjectName = str;
                    lmodel.WorkReportMsgId = Convert.ToInt32(infoId);
                    lmodel.AcceptStatus = "0";
                    lmodel.UserGYMSysId = strSysIds[k];
                    lmodel.UserId = systemUserBL.GetSystemUserById(strSysIds[k]).UserId;
                    lmodel.HospitalId = hisDataObj.HospitalId;
                    if (!leadbll.AddNewRecord(lmodel))
                    {
                        throw new Exception("work_report_accept_person添加失败");
                    }
                    k++;
                }

                transfer.ExecuteAll();
                xmlEvents.AddTextParam("state", "true");
                xmlEvents.Send(response);
            }
            catch
            {
                transfer.RollbackTran();
                transfer.Close();
                xmlEvents.AddTextParam("state", "false");
                xmlEvents.Send(response);
            }
        }

     
        /// <summary>
        /// 删除
        /// </summary>
        public void DeleteRecord()
        {
            string id;
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            // ids is a comma-separated list. For "3,5", the whole string goes to DeleteRecord
            // once, and then the recipients of 3 and of 5 are deleted one id at a time.
            id = xmlGet.GetTextValue("ids");
            ITransfer transfer = new Transfer();
            IWorkReportBLL bll = new WorkReportBLL(transfer,hisDataObj);
            IWorkReportLeadBLL leadbll = new WorkReportLeadBLL(transfer, hisDataObj);
            try
            {
                //删除work_report_msg表
                if (!bll.DeleteRecord(id))
                {
                    throw new Exception("work_report_msg删除失败");
                }
                //删除work_report_accept_person表
                string[] strIds = id.Split(',');
                foreach (string str in strIds)
                {
                    if (!leadbll.DeleteRecord(bll.GetReportOjectIds(str)))
                    {
                        throw new Exception("work_report_accept_person删除失败");
                    }
                }
               
                transfer.ExecuteAll();
                xmlEvents.AddTextParam("state", "true");
                xmlEvents.Send(response);
            }
            catch
            {
                transfer.RollbackTran();
                transfer.Close();
                xmlEvents.AddTextParam("state", "false");
                xmlEvents.Send(response);
            }
        }

        //判断是否有人汇报
        public void IsAccept()
        {
            string msgid = "";
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            msgid = xmlGet.GetTextValue("id");
            // The BLL here is built without a data object or a transfer. The state is "true" when
            // any row's first column, trimmed, equals "1", and a null or empty set gives "false".
            IWorkReportBLL bll = new WorkReportBLL();
            DataSet ds = bll.GetAccept(msgid);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Cast<DataRow>().Any(row => row[0].ToString().Trim() == "1"))
                {
                    xmlEvents.AddTextParam("state", "true");
                    xmlEvents.Send(response);
                }
                else
                {
                    xmlEvents.AddTextParam("state", "false");
                    xmlEvents.Send(response);
                }
            }
            else
            {
                xmlEvents.AddTextParam("state", "false");
                xmlEvents.Send(response);
            }
        }
        /// <summary>
        /// 获取汇报人的ID集合
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string GetReportOjbectUserSysIds(string id)
        {
            // The result of GetReportOjectIds is placed inside "id in (...)", and the recipient
            // rows are fetched as one page of 10000 at index 1. Their user_sys_id values are
            // joined with commas and the trailing comma is cut, so rows 7 and 9 give "7,9". No
            // rows give "".
            IWorkReportBLL bll = new WorkReportBLL(hisDataObj);
            IWorkReportLeadBLL leadbll = new WorkReportLeadBLL(hisDataObj);
            string strSubId = bll.GetReportOjectIds(id);
            string strWhere = string.Format("id in ({0})", strSubId);
            DataSet ds = leadbll.GetQueryData(strWhere, 10000, 1);
            StringBuilder sbUserIds = new StringBuilder();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    sbUserIds.Append(row["user_sys_id"].ToString() +","); 
                }
                return sbUserIds.ToString().Substring(0, sbUserIds.Length - 1);
            }
            return "";
        }

        //获取汇报人
        private string GetReportOjectNames(string id)
        {
            // CreateHtml calls this once per row, so each listed report costs one extra lookup.
            IWorkReportBLL bll = new WorkReportBLL();
            return bll.GetReportOjectNames(id);
        }
        /// <summary>
        /// Builds one closed table row per report, with cells for the hidden id, a checkbox, title,
        /// writer, date, recipient names and a status label. Text cells are HTML-encoded, and the
        /// status shows the reported label only when report_flag is "1".
        /// </summary>
        private string CreateHtml(DataTable dt)
        {
            StringBuilder str = new StringBuilder();
            string report_flag = "未汇报";
            foreach (DataRow item in dt.Rows)
            {
                if (item["report_flag"].ToString() == "1")
                    report_flag = "已汇报";
                else
                    report_flag = "未汇报";
                str.Append("<tr id=" + item[0].ToString() + " onclick='trClickFun(this)'>");
                str.Append("<td  style=\"display:none\" >" + item[0].ToString() + "</td>");
                str.Append("<td><input type='checkbox' /></td>");
                str.Append("<td>" + HttpUtility.HtmlEncode(item["report_title"].ToString()) + "</td>");
                str.Append("<td>" + HttpUtility.HtmlEncode(item["write_report_person"].ToString()) + "</td>");
                str.Append("<td>" + HttpUtility.HtmlEncode(item["report_date"].ToString()) + "</td>");
                str.Append("<td>" + HttpUtility.HtmlEncode(GetReportOjectNames(item[0].ToString())) + "</td>");
                str.Append("<td>" + report_flag + "</td></tr>");
            }
            return str.ToString();
        }
    }
}
