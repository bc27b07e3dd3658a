/*
 * Serves the ajax actions of the difficult and death case discussion record page. The constructor
 * reads the "para" request parameter and runs at most one matching handler. Handlers read fields
 * through ZYXmlAjaxGet and build either SQL WHERE fragments or a model. They call a record BLL
 * built on the inherited hisDataObj and write the outcome through ZYXmlAjaxSend, with a "re"
 * status that is "ok" or an error text. Search, Save, GetList and Del cover list paging, insert or
 * update, single-record load and delete. The Query* handlers feed select controls, picker tables
 * and option lists.
 */
using System;
using System.Text;
using System.Web;
using ZYUtilTools;
using System.Data;

namespace IXLETIX
{
    /// <summary>
    /// 疑难死亡病例讨论记录
    /// </summary>
    public class BDieDiscussRecord : ZYHISBLLComm.AbstractBound
    {
        /// <summary>
        /// Assigned at the start of the constructor, before the dispatch switch, because every
        /// handler reads from request and writes to response through these fields.
        /// </summary>
        private HttpRequest request;
        private HttpResponse response;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="page"></param>
        public BDieDiscussRecord(ZYHISBLLComm.AbstractSubPage page)
            : base(page)
        {
            request = page.Request;
            response = page.Response;

            // An exception escaping a handler is logged with this class name and replaced by a
            // generic exception, so its original message does not travel further. Most handlers
            // catch their own errors and report them in "re". This block therefore mainly sees
            // failures from QueryUser, QueryPatient and QueryDiagnosis, which have no try block,
            // and from setup lines placed before a handler's try.
            try
            {
                string para = page.Request.Params["para"];
                // A missing or unknown para matches no case, so the request gets no output from
                // this class.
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
                    case "QueryUser":
                        QueryUser();
                        break;
                    case "QueryPatient":
                        QueryPatient();
                        break;
                    case "QueryDiagnosis":
                        QueryDiagnosis();
                        break;
                    case "Del":
                        Del();
                        break;
                    case "QueryUsers":
                        QueryUsers();
                        break;                  
                    case "QueryDept":
                        QueryDept();
                        break;
                    case "QueryRole":
                        QueryRole();
                        break; 
                }

            }
            catch (Exception ex)
            {
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex,this.GetType().Name);
                throw new Exception("出现错误");
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil. Null stays null, so the callers' IsNullOrEmpty checks still skip
        /// that filter.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Normalises a comma-separated id list to plain integers, e.g. "'3', 12" becomes "3,12".
        /// Each part is trimmed of spaces, then of single quotes, and parsed with Convert.ToInt32.
        /// An empty or non-numeric part, as from a trailing comma in "3,", throws FormatException.
        /// Null or empty input is returned unchanged.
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
        /// Emits one table row per record. After a checkbox, the cells are record date, presider
        /// name, participants, patient, in-hospital code and diagnosis name. Cell text is
        /// HTML-encoded. The row id and the DisplayDialog argument both carry the ID column, so the
        /// client click handlers receive the record ID.
        /// </summary>
        private string CreateHtml(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "')>");
                sb.Append("<td><input type='checkbox' /></td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["record_date"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["PRESIDER_NAME"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["join_person"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["patient"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["pat_in_hos_code"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["diagnosis_name"].ToString()) + "</td>");
                sb.Append("</tr>");
            }
            return sb.ToString();
        }
       
        /// <summary>
        /// Builds the filter from optional department, free text and date range. Each clause is
        /// appended only when its value is non-empty, and each starts with " AND", so a request
        /// with no filters passes an empty string to the paging call.
        /// </summary>
        public void Search()
        {
            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IXLETIX.WorkRecord.IDieDiscussRecordBLL objBll = new IXLETIX.WorkRecord.DieDiscussRecordBLL(hisDataObj);
            StringBuilder sbWhere = new StringBuilder();

            string flag = "";
            string pageCount = "1";
            string htmlCode = "";
            string sqlAllWhere = "";
            string allcounts = "0";


            try
            {
                // Page index and size are passed on as text, without parsing here.
                string index = ajaxget.GetTextValue("PageIndex");
                string count = ajaxget.GetTextValue("PageSize");

                string dtm1 = SqlEscape(ajaxget.GetTextValue("dtm1"));
                string dtm2 = SqlEscape(ajaxget.GetTextValue("dtm2"));
                string input = SqlEscape(ajaxget.GetTextValue("inputstr"));
                string dept = SqlEscape(ajaxget.GetTextValue("dept"));
                // The department filter compares the department name exactly, not a department id.
                if (!string.IsNullOrEmpty(dept))
                    sbWhere.Append(" AND A.dept_name = '"+dept+"'");
                // The text is matched as a substring against B.UESR_NAME, diagnosis code and name,
                // participants, patient and in-hospital code. A row is kept if any one of them
                // matches; for input ab each test is LIKE '%ab%'.
                if (!string.IsNullOrEmpty(input))
                    sbWhere.Append(" AND (B.UESR_NAME LIKE '%" + input + "%' OR A.diagnosis_code LIKE '%" 
                        + input + "%' OR A.diagnosis_name LIKE '%" + input + "%' OR A.join_person LIKE '%" 
                        + input + "%' OR A.patient LIKE '%" + input + "%' OR A.pat_in_hos_code LIKE '%" + input + "%')");
                // Both date bounds are inclusive, and either can be left empty to give an
                // open-ended range.
                if (!string.IsNullOrEmpty(dtm1))
                    sbWhere.Append(" AND A.record_date >= '" + dtm1 + "'");
                if (!string.IsNullOrEmpty(dtm2))
                    sbWhere.Append(" AND A.record_date <= '" + dtm2 + "'");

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

                // Reached only after the DataSet has been read by position. Table 0 holds the
                // total row count, table 1 the page count, table 2 the page rows and table 3 a
                // further value, each from the first cell. A missing table or row throws, so on
                // failure none of these three params is sent.
                ajaxSend.AddTextParam("rowCount", allcounts);
                ajaxSend.AddTextParam("pageCount", pageCount);
                ajaxSend.AddTextParam("htmlCode", htmlCode);

                flag = "ok";
            }
            catch (Exception e)
            {
                flag = e.Message;
            }


            // "re" is added after the try/catch, so the client always gets a status: "ok" on
            // success, or otherwise the exception message.
            ajaxSend.AddTextParam("re", flag);
            ajaxSend.Send(response);
        }

        /// <summary>
        /// ID -1 means a new record; any other number is an update of that record. An empty or
        /// non-numeric ID throws in Convert.ToInt32, and the message is returned in "re".
        /// </summary>
        public void Save()
        {

            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IXLETIX.WorkRecord.IDieDiscussRecordBLL objBll = new IXLETIX.WorkRecord.DieDiscussRecordBLL(hisDataObj);
            ZYHISModel.ZYOA.DieDiscussRecordModel model = new ZYHISModel.ZYOA.DieDiscussRecordModel();

            string flag = "ok";

            try
            {
                bool success = false;
                
                model.Id = Convert.ToInt32(ajaxget.GetTextValue("ID"));
                model.RecordDate = ajaxget.GetTextValue("RecordDate");
                model.Presider = ajaxget.GetTextValue("Presider"); 
                model.JoinPerson = ajaxget.GetTextValue("JoinPerson");
                model.Patient = ajaxget.GetTextValue("Patient");
                model.PatInHosCode = ajaxget.GetTextValue("PatInHosCode");
                model.DiagnosisName = ajaxget.GetTextValue("DiagnosisName");
                model.DiagnosisCode = ajaxget.GetTextValue("DiagnosisCode");
                model.DiscussMainPoint = ajaxget.GetTextValue("DiscussMainPoint");
                model.JoinPersonId = ajaxget.GetTextValue("JoinPersonId");
                
                
                // New records take their department id and hospital id from the current session's
                // hisDataObj, not from the request. The department name is then looked up from
                // that id. The update branch leaves these model fields unset.
                if(model.Id==-1)
                {
                    model.DeptId = hisDataObj.DeptId;
                    ZYHISBLLComm.IDepartmentBL deptbll = new ZYHISBLLComm.DepartmentBL(hisDataObj);
                    // The lookup result is dereferenced directly, so a null result throws here and
                    // is reported through "re".
                    model.DeptName = deptbll.GetDepartmentById(model.DeptId).DeptName;
                    model.HospitalId = hisDataObj.HospitalId;
                    success = objBll.Add(model);
                }
                else
                    success = objBll.Update(model);

                // A false return from Add or Update becomes a fixed failure message, while
                // exceptions report their own message instead.
                if (!success) flag = "保存失败！";
            }
            catch (Exception e)
            {
                flag = e.Message;
            }

            ajaxSend.AddTextParam("re", flag);
            ajaxSend.Send(response);
        }

        /// <summary>
        /// Deletes every record in the comma-separated "ids" list. Each id passes through ToIdList,
        /// so only integers reach the IN clause. An empty ids value is passed on unchanged, giving
        /// " ID IN ()".
        /// </summary>
        public void Del()
        {

            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IXLETIX.WorkRecord.IDieDiscussRecordBLL objBll = new IXLETIX.WorkRecord.DieDiscussRecordBLL(hisDataObj);

            string flag = "ok";

            try
            {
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

        /// <summary>
        /// Loads one record by ID. The ID is parsed to an integer before being placed in the WHERE
        /// text. Only a null DataSet or one with no tables counts as failure, so a table with zero
        /// rows is still sent with "re" set to "ok".
        /// </summary>
        public void GetList()
        {
            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IXLETIX.WorkRecord.IDieDiscussRecordBLL objBll = new IXLETIX.WorkRecord.DieDiscussRecordBLL(hisDataObj);
            string flag = "ok";

            try
            {
                string id = ajaxget.GetTextValue("ID");
                string strWhere = " A.ID= "+Convert.ToInt32(id);

                DataSet dsRecord = objBll.GetList(strWhere);
                if (dsRecord != null && dsRecord.Tables.Count > 0)
                {
                    // The client reads the record from the collection named "DieDiscussRecord".
                    ajaxSend.AddCollectParam("DieDiscussRecord", dsRecord.Tables[0]);
                    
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
        /// Answers a select control directly through AjaxSelectSender, without a "re" status. The
        /// search text comes from GetSelectInputStr. With no try block, an exception here reaches
        /// the constructor's catch.
        /// </summary>
        public void QueryUser()
        {
            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYHISBLLComm.SystemUserBL UserBLL = new ZYHISBLLComm.SystemUserBL(hisDataObj);
            string hisId = "";
            DataSet ds = UserBLL.GetSystemUserByInputCodeAndDeptId(ajaxget.GetSelectInputStr(), hisId);
            AjaxSelectSender ajaxSelSend = new AjaxSelectSender(ds, 4, true, null);
            ajaxSelSend.Response(response);        
        }

        /// <summary>
        /// Same select-control response as QueryUser, with rows from the record BLL's patient
        /// lookup.
        /// </summary>
        public void QueryPatient()
        {
            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);

            IXLETIX.WorkRecord.IDieDiscussRecordBLL objBLL = new IXLETIX.WorkRecord.DieDiscussRecordBLL(hisDataObj);

            DataSet ds = objBLL.GetPatientByInputCode(ajaxget.GetSelectInputStr());
            AjaxSelectSender ajaxSelSend = new AjaxSelectSender(ds, 4, true, null);
            ajaxSelSend.Response(response);        
        }

        /// <summary>
        /// Same select-control response as QueryUser, with rows from the record BLL's diagnosis
        /// lookup.
        /// </summary>
        public void QueryDiagnosis()
        {
            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);

            IXLETIX.WorkRecord.IDieDiscussRecordBLL objBLL = new IXLETIX.WorkRecord.DieDiscussRecordBLL(hisDataObj);

            DataSet ds = objBLL.GetDiagnosisByInputCode(ajaxget.GetSelectInputStr());
            AjaxSelectSender ajaxSelSend = new AjaxSelectSender(ds, 4, true, null);
            ajaxSelSend.Response(response);         
        }
        /// <summary>
        /// Builds the user picker table. It applies optional text, department and role filters, and
        /// "-1" means that no department or role filter is applied. A parameter that is absent
        /// comes back null, which is not "-1", so its clause is still added with an empty value.
        /// </summary>
        public void QueryUsers()
        {
            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IXLETIX.WorkRecord.IDieDiscussRecordBLL objBLL = new IXLETIX.WorkRecord.DieDiscussRecordBLL(hisDataObj);

            string inputstr = SqlEscape(ajaxget.GetTextValue("inputstr"));
            string deptId = SqlEscape(ajaxget.GetTextValue("deptId"));
            string roleId = SqlEscape(ajaxget.GetTextValue("roleId"));
            // Only rows with FLAG_INVALID 0 are listed. The leading "1=1" lets every added clause
            // start with AND.
            StringBuilder strWhere = new StringBuilder(" 1=1 AND A.FLAG_INVALID = 0");//默认能用

            if (!string.IsNullOrEmpty(inputstr))
            {
                // Substring match on input code, user name or user code; a row is kept if any one
                // matches.
                strWhere.Append(" AND (A.INPUT_CODE LIKE '%" + inputstr + "%' OR A.UESR_NAME LIKE '%" + inputstr + "%' OR A.USER_CODE LIKE '%" + inputstr + "%')");
            }
            //如果有科室过滤
            if (deptId != "-1")
                strWhere.Append(" AND A.DEPT_ID = '" + deptId + "'");
            //如果有角色过滤
            if (roleId != "-1")
                strWhere.Append(" AND A.ROLE_ID = '" + roleId + "'");

            string flag = "ok";
            string oldUserId = "";
            StringBuilder htmlCode = new StringBuilder();
            try
            {
                DataSet empVoList = objBLL.GetUsersByStrWhere(strWhere.ToString());
                if (empVoList != null && empVoList.Tables.Count > 0)
                {
                    foreach (DataRow dr in empVoList.Tables[0].Rows)
                    {
                        // A row is skipped when its USER_ID equals the previous row's. Consecutive
                        // rows for one user therefore give one table row, showing the first row's
                        // department. Duplicates that are not adjacent each get a row, because
                        // only the last id is remembered.
                        if (dr["USER_ID"].ToString() != oldUserId)
                            htmlCode.Append("<tr userGYMSysId='" + dr["USER_ID"] + "' userId='" + dr["USER_ID"] + "'><td><input type='checkbox'></td><td>" + dr["UESR_NAME"] + "</td><td>" + (dr["DEPT_NAME"] == System.DBNull.Value ? "" : dr["DEPT_NAME"]) + "</td></tr>");
                        oldUserId = dr["USER_ID"].ToString();
                    }
                }
                // Sent even when empty, for example when nothing matched or the DataSet was null;
                // "re" then stays "ok".
                ajaxSend.AddTextParam("htmlCode", htmlCode.ToString());

            }
            catch (Exception e)
            {
                flag = e.Message;
            }

            ajaxSend.AddTextParam("re", flag);
            ajaxSend.Send(response);
        }

        /// <summary>
        /// Sends department &lt;option&gt; elements in "htmlCode", with each value being the
        /// DEPT_ID.
        /// </summary>
        public void QueryDept()
        {
            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            IXLETIX.WorkRecord.IDieDiscussRecordBLL objBLL = new IXLETIX.WorkRecord.DieDiscussRecordBLL(hisDataObj);
            string flag = "ok";
            StringBuilder htmlCode = new StringBuilder();
            try
            {
                DataSet empVoList = objBLL.GetDeptsList();
                if (empVoList != null && empVoList.Tables.Count > 0)
                {
                    // Select with an empty filter returns all rows. The sort string orders them by
                    // ORDER_NO descending, so higher order numbers are listed first.
                    DataRow[] dr = empVoList.Tables[0].Select("", "ORDER_NO DESC");
                    foreach (DataRow drTmp in dr)
                    {
                        htmlCode.Append("<option value='" + drTmp["DEPT_ID"] + "'>" + drTmp["DEPT_NAME"] + "</option>");
                    }
                }
                ajaxSend.AddTextParam("htmlCode", htmlCode.ToString());

            }
            catch (Exception e)
            {
                flag = e.Message;
            }

            ajaxSend.AddTextParam("re", flag);
            ajaxSend.Send(response);
        }
        /// <summary>
        /// Sends role &lt;option&gt; elements in "htmlCode", with each value being the ROLE_ID.
        /// </summary>
        public void QueryRole()
        {
            ZYXmlAjaxGet ajaxget = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            ZYHISBLLComm.IRoleBL roleBLL = new ZYHISBLLComm.RoleBL(hisDataObj);
            string flag = "ok";
            StringBuilder htmlCode = new StringBuilder();
            try
            {
                DataSet empVoList = roleBLL.GetRoleInfo();
                if (empVoList != null && empVoList.Tables.Count > 0)
                {
                    // All roles are listed in ascending ROLE_ID order.
                    DataRow[] dr = empVoList.Tables[0].Select("", "ROLE_ID ASC");
                    foreach (DataRow drTmp in dr)
                    {
                        htmlCode.Append("<option value='" + drTmp["ROLE_ID"] + "'>" + drTmp["ROLE_NAME"] + "</option>");
                    }
                }
                ajaxSend.AddTextParam("htmlCode", htmlCode.ToString());

            }
            catch (Exception e)
            {
                flag = e.Message;
            }

            ajaxSend.AddTextParam("re", flag);
            ajaxSend.Send(response);
        }
    }
}
