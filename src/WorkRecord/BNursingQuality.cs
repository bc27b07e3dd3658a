/*
 * Serves the AJAX calls for nursing quality discussion records in the current user's department.
 * The constructor dispatches on "para", logs any exception and replaces it with a generic one.
 * QueryData limits rows to hisDataObj's department and hospital and adds optional filters.
 * AddRecord and UpdateRecord fill the record from the request XML, then set the department from
 * the current user's department lookup. QueryPatient and QueryDiagnosis feed input-code
 * autocompletes through AjaxSelectSender.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using ZYUtilTools;
using ZYHISBLLComm;
using ZYHISModel;
using ZYHISModel.ZYOA;


namespace IXLETIX.WorkRecord
{
    public class BNursingQuality : AbstractBound
    {
        /// <summary>
        /// Filled from the page in the constructor; every handler reads them.
        /// </summary>
        private HttpRequest request = null;
        private HttpResponse response = null;
        public BNursingQuality(AbstractReSubWeb  page)
            : base(page)
        {
            try
            {
                request = page.Request;
                response = page.Response;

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
                    case "QueryPatient":
                        QueryPatient();
                        break;
                    case "QueryDiagnosis":
                        QueryDiagnosis();
                        break;
                }
            }
            catch (Exception ex)
            {
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                // The original exception goes only to the log; the caller sees a fixed generic
                // message.
                throw new Exception("出现错误");
            }

        }

        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public void QueryData()
        {

            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();

            string beginTime = xmlGet.GetTextValue("BeginTime");
            string endTime = xmlGet.GetTextValue("EndTime");
            string checkMonth = xmlGet.GetTextValue("CheckMonth");
            string presider = xmlGet.GetTextValue("Presider");          
            int pageSize = Convert.ToInt32(xmlGet.GetTextValue("PageSize"));
            int pageIndex = Convert.ToInt32(xmlGet.GetTextValue("PageIndex"));
            string deptName = xmlGet.GetTextValue("dept_name");
            StringBuilder sb = new StringBuilder();
            // Department and hospital always come from hisDataObj, so client filters can only
            // narrow rows inside that scope.
            sb.Append("dept_id='" + hisDataObj.DeptId + "' and hospital_id='"+hisDataObj.HospitalId+"' ");
            if (!string.IsNullOrEmpty(beginTime))
            {
                // Style 120 turns discuss_time into yyyy-mm-dd text, so both bounds compare as
                // strings and are inclusive.
                sb.Append(" And convert(varchar(10),discuss_time,120) >='" + SqlEscape(beginTime) + "'");
            }
            if (!string.IsNullOrEmpty(endTime))
            {
                sb.Append(" And convert(varchar(10),discuss_time,120) <='" + SqlEscape(endTime) + "'");
            }
            if (checkMonth != "")
            {
                // Check month is matched exactly; presider and department name are substring
                // matches.
                sb.Append("And check_month='" + SqlEscape(checkMonth) + "' ");
            }
            if (presider != "")
            {
                sb.Append(" And presider like '%" + SqlEscape(presider) + "%'");
            }
            if (deptName != "")
            {
                sb.Append(" And dept_name like '%" + SqlEscape(deptName) + "%'");
            }
            INursingQualityBLL nursingQualityBLL = new NursingQualityBLL(hisDataObj);
            int recordCount = nursingQualityBLL.GetQueryDataCounts(sb.ToString());
            DataSet ds = nursingQualityBLL.GetQueryData(sb.ToString(), pageSize, pageIndex);
            // With no rows, the reply key is "recordCounts" = "0"; otherwise "RecordCount" plus
            // the table as a collection.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                xmlSend.AddTextParam("recordCounts", "0");
                xmlSend.Send(response);
            }
            else
            {
                xmlSend.AddTextParam("RecordCount", recordCount.ToString());
                xmlSend.AddCollectParam("NursingQualityList", ds.Tables[0]);
                xmlSend.Send(response);
            }
        }


        public void GetModel()
        {
            // Returns the record's form fields by "id"; if nothing is found, no reply is written.
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();

            string id = xmlGet.GetTextValue("id");
            INursingQualityBLL nursingQualityBLL = new NursingQualityBLL(hisDataObj);
            NursingQualityModel nursingQualityModel = nursingQualityBLL.GetModelById(id);
            if (nursingQualityModel != null)
            {
                xmlSend.AddTextParam("CheckMonth", nursingQualityModel.CheckMonth);
                xmlSend.AddTextParam("DiscussTime", nursingQualityModel.DiscussTime);
                xmlSend.AddTextParam("Presider", nursingQualityModel.Presider);
                xmlSend.AddTextParam("QuestionDefect", nursingQualityModel.QuestionDefect);
                xmlSend.AddTextParam("QuestionDefectAnalysis", nursingQualityModel.QuestionDefectAnalysis);
                xmlSend.AddTextParam("MakeMeasure", nursingQualityModel.MakeMeasure);
                xmlSend.AddTextParam("EffectEvaluate", nursingQualityModel.EffectEvaluate);
                xmlSend.AddTextParam("JoinPerson", nursingQualityModel.JoinPerson);
                xmlSend.AddTextParam("EvaluateSign", nursingQualityModel.EvaluateSign);
                xmlSend.AddTextParam("EvaluateTime", nursingQualityModel.EvaluateTime);                
                xmlSend.Send(response);
            }

        }



        public void AddRecord()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();
            INursingQualityBLL nursingQualityBLL = new NursingQualityBLL(hisDataObj);
            NursingQualityModel nursingQualityModel = new NursingQualityModel();
            // InitByXML fills the model from the request; the department and hospital values set
            // after it replace whatever the XML held.
            nursingQualityModel.InitByXML(xmlGet.XmlDoc);
            IDepartmentBL departmentBL = new DepartmentBL(hisDataObj);
            Department dept = departmentBL.GetDepartmentBySystemUserID(
                this.hisDataObj.UserGYMSysId);
            string deptName = "";
            string deptId = "";
            // If the current user has no department, empty strings are stored for both department
            // fields.
            if (dept != null)
            {
                deptName = dept.DeptName;
                deptId = dept.DeptId;
            }
            nursingQualityModel.DeptName = deptName;
            nursingQualityModel.DeptId = deptId;
            nursingQualityModel.HospitalId = hisDataObj.HospitalId;
            // The selected participants arrive as "userSysIds" and are stored in JoinPersonId.
            string userSysIds = xmlGet.GetTextValue("userSysIds");
            nursingQualityModel.JoinPersonId = userSysIds;
           
            if (nursingQualityBLL.AddNewRecord(nursingQualityModel))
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
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();
            INursingQualityBLL nursingQualityBLL = new NursingQualityBLL(hisDataObj);
            // Starts from the stored record; a missing ID leaves a null model and the next line
            // throws.
            NursingQualityModel nursingQualityModel = nursingQualityBLL.GetModelById(id);
            // The stored discuss time is saved before InitByXML and put back after it, so an
            // update cannot change it.
            string discussTime = nursingQualityModel.DiscussTime;
            nursingQualityModel.InitByXML(xmlGet.XmlDoc);
            nursingQualityModel.DiscussTime = discussTime;
            IDepartmentBL departmentBL = new DepartmentBL(hisDataObj);
            Department dept = departmentBL.GetDepartmentBySystemUserID(this.hisDataObj.UserGYMSysId);
            string deptName = "";
            string deptId = "";
            if (dept != null)
            {
                deptName = dept.DeptName;
                deptId = dept.DeptId;
            }
            // The department is reset to the current user's department; HospitalId is not
            // reassigned here.
            nursingQualityModel.DeptName = deptName;
            nursingQualityModel.DeptId = deptId;
            string userSysIds = xmlGet.GetTextValue("userSysIds");
            nursingQualityModel.JoinPersonId = userSysIds;
            if (nursingQualityBLL.UpdateRecord(nursingQualityModel))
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
            // The raw "ids" string goes to the BLL as received.
            Ids = xmlGet.GetTextValue("ids");
            INursingQualityBLL nursingQualityBLL = new NursingQualityBLL(hisDataObj);
            if (nursingQualityBLL.DeleteRecord(Ids))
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
        public void QueryPatient()
        {
            // The typed text from GetSelectInputStr is matched against patients, and
            // AjaxSelectSender writes the results as the reply.
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            INursingQualityBLL nursingQualityBLL = new NursingQualityBLL(hisDataObj);
            DataSet ds = nursingQualityBLL.GetPatientByInputCode(xmlGet.GetSelectInputStr());
            AjaxSelectSender ajaxHelper = new AjaxSelectSender(
                ds,
                4,
                true,
                null);
            ajaxHelper.Response(response);

        }
        public void QueryDiagnosis()
        {
            // Same flow as QueryPatient, but it searches diagnoses.
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            INursingQualityBLL nursingQualityBLL = new NursingQualityBLL(hisDataObj);
            DataSet ds = nursingQualityBLL.GetDiagnosisByInputCode(xmlGet.GetSelectInputStr());
            AjaxSelectSender ajaxHelper = new AjaxSelectSender(
                ds,
                4,
                true,
                null);
            ajaxHelper.Response(response);
        }
    }
}
