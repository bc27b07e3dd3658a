/*
 * Serves the ajax actions of the duty-nurse ward-round record page. The constructor dispatches on
 * the "para" parameter to at most one of five handlers: paged search, save, single-record load,
 * delete and in-patient lookup. Each handler builds a record BLL on the inherited hisDataObj,
 * reads request fields through ZYXmlAjaxGet and replies through ZYXmlAjaxSend with a "re" status.
 * The lookup handler instead replies through AjaxSelectSender. Save treats Id -1 as an insert, and
 * the search end date is made exclusive on the following day.
 */
using System;
using System.Text;
using System.Web;
using ZYUtilTools;
using System.Data;

namespace IXLETIX
{
    /// <summary>
    /// 值班护士查房记录
    /// </summary>
    public class BNursingCheckRoomRecord : ZYHISBLLComm.AbstractBound
    {
        /// <summary>
        /// Set before dispatch, because every handler uses these fields for input and output.
        /// </summary>
        private HttpRequest request;
        private HttpResponse response;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="page"></param>
        public BNursingCheckRoomRecord(ZYHISBLLComm.AbstractSubPage page)
            : base(page)
        {
            request = page.Request;
            response = page.Response;

            try
            {
                string para = page.Request.Params["para"];
                switch (para)
                {
                    case "Search":
                        Search();
                        break;
                    case "Save":
                        Save();
                        break;
                    case "GetList":
                        GetList();
                        break;
                    case "Del":
                        Del();
                        break;
                    case "QueryInPatient":
                        QueryInPatient();
                        break;
                }

            }
            catch (Exception ex)
            {
                // Handler exceptions that escape are logged with this class name and rethrown as a
                // generic exception, which hides the original message.
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex,this.GetType().Name);
                throw new Exception("出现错误");
            }
        }

        /// <summary>
        /// Doubles single quotes for use inside a single-quoted SQL literal; null stays null, so
        /// filters are still skipped.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns "'3', 12" into "3,12". Any empty or non-numeric part throws FormatException, and
        /// null or empty input is returned as is.
        /// </summary>
        private static string ToIdList(string ids)
        {
            if (string.IsNullOrEmpty(ids)) return ids;
            string[] parts = ids.Split(',');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = Convert.ToInt32(parts[i].Trim().Trim('\'')).ToString();
            return string.Join(",", parts);
        }

        /// <summary>
        /// One table row per record, after a checkbox: bed number, patient name, diagnosis,
        /// checking person, check time and participant count. Cell text is HTML-encoded, and ID is
        /// carried on the row and in the double-click call.
        /// </summary>
        private string CreateHtml(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "')>");
                sb.Append("<td><input type='checkbox' /></td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["bed_no"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["patient_name"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["diagnosis"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["check_person_name"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["check_time"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["join_count"].ToString()) + "</td>");
                sb.Append("</tr>");
            }
            return sb.ToString();
        }
       
        /// <summary>
        /// Filters are appended only when non-empty, and each begins with " AND". The result
        /// DataSet is read by table position: total rows, page count, page rows, then a further
        /// value.
        /// </summary>
        public void Search()
        {
            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IXLETIX.WorkRecord.INursingCheckRoomRecordBLL objBll = new IXLETIX.WorkRecord.NursingCheckRoomRecordBLL(hisDataObj);
            StringBuilder sbWhere = new StringBuilder();

            string flag = "";
            string pageCount = "1";
            string htmlCode = "";
            string sqlAllWhere = "";
            string allcounts = "0";


            try
            {
                string index = ajaxget.GetTextValue("PageIndex");
                string count = ajaxget.GetTextValue("PageSize");

                string dtm1 = SqlEscape(ajaxget.GetTextValue("dtm1"));
                // dtm2 is not quote-escaped because it is parsed with Convert.ToDateTime and
                // reformatted before use. Text that is not a date throws, and the message is
                // returned in "re".
                string dtm2 = ajaxget.GetTextValue("dtm2");
                string input = SqlEscape(ajaxget.GetTextValue("inputstr"));
                string dept = SqlEscape(ajaxget.GetTextValue("dept"));
                if (!string.IsNullOrEmpty(dept))
                    sbWhere.Append(" AND A.dept_name = '"+dept+"'");

                // Substring match on bed number, patient name, diagnosis or B.UESR_NAME; a row is
                // kept if any one matches.
                if (!string.IsNullOrEmpty(input))
                    sbWhere.Append(" AND (A.bed_no LIKE '%" + input + "%' OR A.patient_name LIKE '%" + input + "%' OR A.diagnosis LIKE '%" + input + "%' OR B.UESR_NAME LIKE '%" + input + "%')");
                // The start bound is inclusive.
                if (!string.IsNullOrEmpty(dtm1))
                    sbWhere.Append(" AND A.check_time >= '" + dtm1 + "'");
                // The end date is pushed one day forward and compared with "<". For an end day D
                // this keeps every check_time before midnight at the start of D+1, so records
                // later on day D are included.
                if (!string.IsNullOrEmpty(dtm2))
                    sbWhere.Append(" AND A.check_time < '" + Convert.ToDateTime(dtm2).AddDays(1).ToString("yyyy-MM-dd") + "'");

                //分页查询
                DataSet ds = objBll.GetListByStrWherePaging(sbWhere.ToString(), index, count, sqlAllWhere);


                //总行数
                allcounts = Convert.ToString(ds.Tables[0].Rows[0][0]);

                //共有页数
                pageCount = Convert.ToString(ds.Tables[1].Rows[0][0]);

                //查询数据集
                htmlCode = CreateHtml(ds.Tables[2]);
                //全部页面符合条件的数据加合计
                sqlAllWhere = Convert.ToString(ds.Tables[3].Rows[0][0]);

                // Only reached when all four tables held a first row; otherwise only "re" carries
                // the exception message.
                ajaxSend.AddTextParam("rowCount", allcounts);
                ajaxSend.AddTextParam("pageCount", pageCount);
                ajaxSend.AddTextParam("htmlCode", htmlCode);

                flag = "ok";
            }
            catch (Exception e)
            {
                flag = e.Message;
            }


            ajaxSend.AddTextParam("re", flag);
            ajaxSend.Send(response);
        }

        public void Save()
        {

            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IXLETIX.WorkRecord.INursingCheckRoomRecordBLL objBll = new IXLETIX.WorkRecord.NursingCheckRoomRecordBLL(hisDataObj);
            // Created on every save, though only the insert branch uses it.
            ZYHISBLLComm.IDepartmentBL deptBll = new ZYHISBLLComm.DepartmentBL(hisDataObj);
            ZYHISModel.ZYOA.NursingCheckRoomRecordModel model = new ZYHISModel.ZYOA.NursingCheckRoomRecordModel();

            string flag = "ok";

            try
            {
                bool success = false;
                
                // This page posts the key "Id", while GetList reads "ID". An Id of -1 selects the
                // insert branch.
                model.Id = Convert.ToInt32(ajaxget.GetTextValue("Id"));
                model.CheckTime = ajaxget.GetTextValue("CheckTime");
                model.BedNo = ajaxget.GetTextValue("BedNo");
                model.PatientName = ajaxget.GetTextValue("PatientName");
                model.Diagnosis = ajaxget.GetTextValue("Diagnosis");
                model.DiagnosisCode = ajaxget.GetTextValue("DiagnosisCode");
                model.CheckPerson = ajaxget.GetTextValue("CheckPerson");
                // JoinCount must be numeric; an empty or non-numeric value throws, and the message
                // is reported in "re".
                model.JoinCount = Convert.ToInt32(ajaxget.GetTextValue("JoinCount"));
                model.CheckRoomRecord = ajaxget.GetTextValue("CheckRoomRecord");
                model.JoinPersonSign = ajaxget.GetTextValue("JoinPersonSign");
                model.JoinPersonSignId = ajaxget.GetTextValue("JoinPersonSignId");

                // Inserts take their department and hospital from the session's hisDataObj, and
                // the department name is looked up by id. A null lookup result throws and is
                // reported.
                if(model.Id==-1)
                {
                    model.DeptId = hisDataObj.DeptId;
                    model.DeptName = deptBll.GetDepartmentById(model.DeptId).DeptName;
                    model.HospitalId = hisDataObj.HospitalId;
                    success = objBll.Add(model);
                }
                else
                    success = objBll.Update(model);

                // A false return from the BLL becomes a fixed failure message.
                if (!success) flag = "保存失败！";
            }
            catch (Exception e)
            {
                flag = e.Message;
            }

            ajaxSend.AddTextParam("re", flag);
            ajaxSend.Send(response);
        }

        public void Del()
        {

            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IXLETIX.WorkRecord.INursingCheckRoomRecordBLL objBll = new IXLETIX.WorkRecord.NursingCheckRoomRecordBLL(hisDataObj);

            string flag = "ok";

            try
            {
                // Ids are reduced to integers before entering the IN clause. Empty input is passed
                // through, giving " ID IN ()".
                string ids = ToIdList(ajaxget.GetTextValue("ids"));
                string sqlWhere = " ID IN (" + ids + ")";
          

                if (!objBll.Del(sqlWhere)) flag = "删除失败！";
            }
            catch (Exception e)
            {
                flag = e.Message;
            }

            ajaxSend.AddTextParam("re", flag);
            ajaxSend.Send(response);
        }

        public void GetList()
        {
            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IXLETIX.WorkRecord.INursingCheckRoomRecordBLL objBll = new IXLETIX.WorkRecord.NursingCheckRoomRecordBLL(hisDataObj);
            string flag = "ok";

            try
            {
                string id = ajaxget.GetTextValue("ID");
                // The ID is parsed to an integer first, so a non-numeric value throws and is
                // reported in "re".
                string strWhere = " A.ID= "+Convert.ToInt32(id);

                DataSet dsRecord = objBll.GetList(strWhere);
                if (dsRecord != null && dsRecord.Tables.Count > 0)
                {
                    // The client reads the record from the collection named "model". A table with
                    // zero rows is still sent, with "re" set to "ok".
                    ajaxSend.AddCollectParam("model", dsRecord.Tables[0]);

                }
                else
                {
                    flag = "获取数据失败！";
                }
            }
            catch (Exception e)
            {
                flag = e.Message;
            }

            ajaxSend.AddTextParam("re", flag);
            ajaxSend.Send(response);
        }

        /// <summary>
        /// Answers a select control directly from the BLL's in-patient lookup. It has no "re"
        /// status and no try block, so errors go to the constructor's catch.
        /// </summary>
        public void QueryInPatient()
        {
            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);

            IXLETIX.WorkRecord.INursingCheckRoomRecordBLL objBLL = new IXLETIX.WorkRecord.NursingCheckRoomRecordBLL(hisDataObj);
          
            DataSet ds = objBLL.GetPatientByInputCode(ajaxget.GetSelectInputStr());
            AjaxSelectSender ajaxSelSend = new AjaxSelectSender(ds, 4, true, null);
            ajaxSelSend.Response(response);        
        }

    }
}
