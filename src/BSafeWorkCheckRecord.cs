/*
 * Serves the safety work check record page. The constructor reads the "para" request value and
 * runs one handler. Each handler reads posted fields through ZYXmlAjaxGet, calls
 * SafeWorkCheckRecordBLL or DepartmentBL, and replies through ZYXmlAjaxSend or AjaxSelectSender.
 * Search, Save, Del and GetList catch their own exceptions and send the message in the "re" field,
 * so the client gets "ok" or an error text. User text enters SQL filters only after SqlText
 * doubles quotes, ToIdList keeps integer IDs, or a number or date conversion.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using ZYUtilTools;
using ZYHISModel;
using IXLETIX.WorkRecord;
using System.Data;
using ZYHISDAL;
using ZYHISModel.ZYOA;

namespace IXLETIX
{
    /// <summary>
    /// 安全工作检查记录Bound
    /// </summary>
    public class BSafeWorkCheckRecord : ZYHISBLLComm.AbstractBound
    {
        /// <summary>
        /// Set from the page before the switch runs, because every handler reads posted values from
        /// request and writes its reply to response.
        /// </summary>
        private HttpRequest request;
        private HttpResponse response;
        /// <summary>
        /// 构造方法 根据前台不同指令调用方法
        /// </summary>
        /// <param name="page"></param>
        public BSafeWorkCheckRecord(ZYHISBLLComm.AbstractSubPage page)
            : base(page)
        {
            request = page.Request;
            response = page.Response;
            try
            {
                // An absent or unknown value matches no case, so no handler runs and nothing is
                // written to the response.
                string func = page.Request.Params["para"];
                switch (func)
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
                    case "QueryDept":
                        QueryDept();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // QueryDept has no try block, so its failures end up here, along with lines
                // outside the handlers' try blocks. The detail goes to the error log and the
                // caller gets only a fixed message.
                ErrorLog.AddErrorLog("1", e, this.GetType().Name);
                throw new Exception("出现错误");
            }
        }

        /// <summary>
        /// SQL字符串转义
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal, e.g. a'b
            // becomes a''b. A null value passes through as null, which callers skip with
            // IsNullOrEmpty.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 只保留整数ID
        /// </summary>
        private static string ToIdList(string ids)
        {
            if (string.IsNullOrEmpty(ids)) return "";
            // Splits on commas, trims each piece and drops any that int.TryParse rejects, so "3, x
            // ,5" gives "3,5". If no piece parses, the result is an empty string.
            return string.Join(",", ids.Split(',').Select(s => s.Trim()).Where(s => { int n; return int.TryParse(s, out n); }).ToArray());
        }

        /// <summary>
        /// 生成表格
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string CreateHtml(DataTable dt)
        {
            // Builds one table row per record and HTML-encodes each text cell; the row ID is
            // handed to the client click and double-click handlers.
            StringBuilder stb = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                stb.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "')>");
                stb.Append("<td><input type='checkbox' /></td>");
                stb.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr["check_time"])) + "</td>");
                stb.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr["check_depart_name"])) + "</td>");
                // Long text is cut to its first 20 characters plus "...", so a 25-character
                // situation shows as 23 characters. Text of 20 characters or fewer is kept whole.
                string strTemp =Convert.ToString(dr["check_sitation"]);
                if (strTemp != "" && strTemp.Length > 20)
                {
                    strTemp = strTemp.Substring(0, 20) + "...";
                }                
                stb.Append("<td>" + HttpUtility.HtmlEncode(strTemp)+ "</td>");
                // The measure column gets the same 20-character cut as the situation column.
                strTemp = Convert.ToString(dr["make_measure"]);
                if (strTemp != "" && strTemp.Length > 20)
                {
                    strTemp = strTemp.Substring(0, 20) + "...";
                }
                stb.Append("<td>" + HttpUtility.HtmlEncode(strTemp) + "</td>");
                stb.Append("</tr>");
            }
            return stb.ToString();
        }

        /// <summary>
        /// 查询
        /// </summary>
        public void Search()
        {
            ZYXmlAjaxGet ajax = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            ISafeWorkCheckRecordBLL bll = new SafeWorkCheckRecordBLL(hisDataObj);
            StringBuilder stb = new StringBuilder();
            string re = "";
            //表格数据
            string pageCount = "1";
            string htmlCode = "";
            string htmlZWCode = "";
            string rowCount = "0";
            try
            {
                //获取前台选取的分页值
                string pageIndex =ajax.GetTextValue("PageIndex");
                string pageSize = ajax.GetTextValue("PageSize");
                // The end date (d2) is not run through SqlText; it only reaches the SQL after
                // Convert.ToDateTime parses it. Text that does not parse throws, and its message
                // is returned in re.
                string d1 = SqlText(ajax.GetTextValue("dtm1"));
                string d2 =ajax.GetTextValue("dtm2");
                string inputStr =SqlText(ajax.GetTextValue("inputstr"));
                string dept =SqlText(ajax.GetTextValue("dept"));
                // Each filter is added only when its value is non-empty and begins with AND, so
                // the BLL gets an empty fragment when no filter is set. The keyword is matched
                // against department name, situation and measure.
                if (!string.IsNullOrEmpty(dept)) stb.Append(" AND A.dept_name = '" + dept + "'");
                if (!string.IsNullOrEmpty(inputStr)) stb.Append(" AND (B.DEPT_NAME LIKE '%" + inputStr + "%' OR A.check_sitation LIKE '%" + inputStr + "%' OR A.make_measure LIKE '%" + inputStr + "%')");
                if (!string.IsNullOrEmpty(d1)) stb.Append(" AND A.check_time >= '" + d1 + "'");
                // The end date is moved one day later and compared with "<", so records at any
                // time on the end day itself are included.
                if (!string.IsNullOrEmpty(d2)) stb.Append(" AND A.check_time < '" + Convert.ToDateTime(d2).AddDays(1).ToString("yyyy-MM-dd") + "'");
                DataSet ds=bll.GetListByStrWherePaging(stb.ToString(), pageIndex, pageSize, "");
                // Results are read by position: the first table holds the total row count, the
                // second the page count and the third the page rows for CreateHtml. A short result
                // makes the indexing throw, and the message goes to re.
                rowCount = Convert.ToString(ds.Tables[0].Rows[0][0]);
                pageCount = Convert.ToString(ds.Tables[1].Rows[0][0]);
                htmlCode = CreateHtml(ds.Tables[2]);
                htmlZWCode = Convert.ToString(ds.Tables[3].Rows[0][0]);
                send.AddTextParam("rowCount", rowCount);
                send.AddTextParam("pageCount", pageCount);
                send.AddTextParam("htmlCode", htmlCode);
                re = "ok";
            }
            catch (Exception exp)
            {
                re = exp.Message;
            }
            send.AddTextParam("re", re);
            send.Send(response);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            ZYXmlAjaxGet ajax = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            ISafeWorkCheckRecordBLL bll = new SafeWorkCheckRecordBLL(hisDataObj);
            SafeWorkCheckRecordModel model = new SafeWorkCheckRecordModel();
            string re = "ok";
            try
            {
                bool result = false;
                // Convert.ToInt32 throws on non-numeric text, and the message becomes re. An Id of
                // -1 marks a new record; any other value is an update.
                model.Id =Convert.ToInt32(ajax.GetTextValue("Id"));
                model.CheckTime =ajax.GetTextValue("CheckTime");
                model.CheckDepart =ajax.GetTextValue("CheckDepart");
                model.CheckSitation =ajax.GetTextValue("CheckSitation");
                model.MakeMeasure =ajax.GetTextValue("MakeMeasure");

                //保存
                if (model.Id == -1)
                {
                    // For new records, the department, its name and the hospital come from the
                    // logged-in user's session data, not from the request.
                    model.DeptId = hisDataObj.DeptId;
                    ZYHISBLLComm.IDepartmentBL departmentlBLL=new ZYHISBLLComm.DepartmentBL(hisDataObj);
                    // If GetDepartmentById returns null, reading DeptName throws and the message
                    // is returned in re.
                    model.DeptName = departmentlBLL.GetDepartmentById(model.DeptId).DeptName;
                    model.HospitalId = hisDataObj.HospitalId;
                    result = bll.Add(model);
                }
                else
                    result = bll.Update(model);
                // re stays "ok" only when Add or Update returns true.
                if (!result) re = "保存失败！";
            }
            catch (Exception exp)
            {
                re = exp.Message;
            }
            send.AddTextParam("re", re);
            send.Send(response);
        }


        /// <summary>
        /// 删除
        /// </summary>
        public void Del()
        {
            ZYXmlAjaxGet ajax = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            ISafeWorkCheckRecordBLL bll = new SafeWorkCheckRecordBLL(hisDataObj);
            string re = "ok";
            try
            {
                string ids = ajax.GetTextValue("ids");
                // After ToIdList the clause looks like " ID IN (3,5)". When no ID is valid it
                // becomes " ID IN ()" and is still passed to bll.Del.
                string strWhere = " ID IN (" + ToIdList(ids) + ")";
                if (!bll.Del(strWhere)) re = "删除失败！";
            }
            catch (Exception exp)
            {
                re = exp.Message;
            }
            send.AddTextParam("re", re);
            send.Send(response);
        }

        /// <summary>
        /// 查询List
        /// </summary>
        public void GetList()
        {
            ZYXmlAjaxGet ajax = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            ISafeWorkCheckRecordBLL bll = new SafeWorkCheckRecordBLL(hisDataObj);
            string re = "ok";
            try
            {
                string ID = ajax.GetTextValue("ID");
                // Convert.ToInt32 keeps the clause numeric, e.g. " A.ID= 12". Non-numeric text
                // throws, and its message is returned in re.
                string strWhere = " A.ID= " + Convert.ToInt32(ID);
                DataSet ds = bll.GetList(strWhere);
                // Only a null result or one with no tables counts as a failure. A first table with
                // zero rows is still sent as "model".
                if (ds != null && ds.Tables.Count > 0)
                {
                    send.AddCollectParam("model", ds.Tables[0]);
                }
                else
                {
                    re = "获取数据失败！";
                }
            }
            catch (Exception exp)
            {
                re = exp.Message;
            }
            send.AddTextParam("re", re);
            send.Send(response);
        }

        /// <summary>
        /// 查询科室
        /// </summary>
        public void QueryDept()
        {
            ZYXmlAjaxGet ajax = new ZYXmlAjaxGet(request);
            ZYHISBLLComm.IDepartmentBL deptBll = new ZYHISBLLComm.DepartmentBL(hisDataObj);
            ZYUtilTools.AjaxSelectSender senderNew = null;
            // The text typed into the select control is matched against department input codes,
            // and the resulting rows are sent back as select options.
            DataSet ds = deptBll.GetAllDeptByInputCode(ajax.GetSelectInputStr());
            senderNew = new AjaxSelectSender(ds, 4, true, null);
            senderNew.Response(response);
        }
    }
    
}
