/*
 * Handles one page request for leader check records, where the constructor immediately runs the
 * action named by the "para" request parameter: Search, Save, GetList or Del. Each action reads
 * its fields from the posted XML through ZYXmlAjaxGet and calls a LeaderCheckRecordBLL built on
 * the inherited hisDataObj. It then writes an XML reply through ZYXmlAjaxSend whose "re" field is
 * "ok" or an error text. Exceptions inside an action's own try block become that "re" text, while
 * exceptions that escape an action are logged and replaced in the constructor.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Web;
using ZYUtilTools;
using ZYHISBLLComm;
using ZYHISModel;
using ZYHISModel.ZYOA;
using IXLETIX.WorkRecord;

namespace IXLETIX
{
    public class BLeaderCheckRecord:AbstractBound
    {
        //页面请求
        private HttpRequest request;
        //页面返回
        private HttpResponse response;

        public BLeaderCheckRecord(AbstractSubPage page)
            : base(page)
        {
            // The request and response are stored before dispatch because every action method
            // reads these fields rather than the page.
            this.request = page.Request;
            this.response = page.Response;

            try
            {
                // A missing or unmatched value runs no action, so this class then writes no reply
                // at all.
                string type = page.Request.Params["para"];

                switch (type)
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
                }
            }
            catch (Exception ex)
            {
                // Exceptions reach here only when they are thrown outside an action's own try
                // block, for example while building its helpers; the details go only to the error
                // log, and the caller sees the generic message.
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                throw new Exception("出现错误");
            }
        }

        //生成html代码
        private string CreateHtml(DataTable dt)
        {
            // Each row becomes one table row whose id attribute and DisplayDialog argument carry
            // the raw ID, followed by a checkbox cell and five HTML-encoded text cells; an empty
            // table yields an empty string.
            StringBuilder strHtml = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                strHtml.Append("<tr id = '" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "')>");

                strHtml.Append("<td><input type='checkbox' /></td>");
                strHtml.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr["check_time"])) + "</td>");
                strHtml.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr["check_content"])) + "</td>");
                strHtml.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr["check_person"])) + "</td>");
                strHtml.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr["hospital_sign_name"])) + "</td>");
                strHtml.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr["depart_sign_name"])) + "</td>");
                strHtml.Append("</tr>");
            }

            return strHtml.ToString();
        }

        public void Search()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            ILeaderCheckRecordBLL blLeaderCheckRecord = new LeaderCheckRecordBLL(hisDataObj);
            // Collects " AND ..." fragments that the BLL appends to its own query, so each filter
            // refers to that query's aliases A, B and C.
            StringBuilder strWhere = new StringBuilder();
            string re = "";
            string pageCount = "1";
            string htmlCode = "";
            string maxSalePrice = "";
            string rowCount = "0";

            try
            {
                string pageIndex = ajaxGet.GetTextValue("PageIndex");
                string pageSize = ajaxGet.GetTextValue("PageSize");
                string dtm1 = ajaxGet.GetTextValue("dtm1");
                string dtm2 = ajaxGet.GetTextValue("dtm2");
                string searchText = ajaxGet.GetTextValue("inputstr");
                string dept = ajaxGet.GetTextValue("dept");

                if(!string.IsNullOrEmpty(dept))
                    strWhere.Append(" AND A.dept_name = '"+ dept.Replace("'", "''") +"'");

                if (!string.IsNullOrEmpty(searchText))
                {
                    searchText = searchText.Replace("'", "''");
                    // One search text is matched as a substring against four columns at once, so a
                    // hit in any one of them keeps the row.
                    strWhere.Append(" AND (B.UESR_NAME LIKE '%" + searchText + "%' OR C.UESR_NAME LIKE '%" + searchText + "%'"
                        + " OR A.check_content LIKE '%" + searchText + "%' OR A.check_person LIKE '%" + searchText + "%')");
                }

                // The start value is compared as text after quote doubling and is not parsed,
                // unlike the end value below.
                if (!string.IsNullOrEmpty(dtm1))
                    strWhere.Append(" AND A.check_time >= '" + dtm1.Replace("'", "''") + "'");

                if (!string.IsNullOrEmpty(dtm2))
                    strWhere.Append(" AND A.check_time < '" + Convert.ToDateTime(dtm2).AddDays(1).ToString("yyyy-MM-dd") + "'");

                // Page index and size are passed on as strings, and the empty sort argument leaves
                // ordering to the BLL.
                DataSet ds = blLeaderCheckRecord.GetListByStrWherePaging(strWhere.ToString(), pageIndex, pageSize, "");

                // Expects at least four tables: a total row count, a page count, the page rows and
                // one more scalar. Fewer tables or an empty first row throws, and that message is
                // returned in "re".
                rowCount = Convert.ToString(ds.Tables[0].Rows[0][0]);
                pageCount = Convert.ToString(ds.Tables[1].Rows[0][0]);
                htmlCode = CreateHtml(ds.Tables[2]);
                maxSalePrice = Convert.ToString(ds.Tables[3].Rows[0][0]);

                ajaxSend.AddTextParam("rowCount", rowCount);
                ajaxSend.AddTextParam("pageCount", pageCount);
                ajaxSend.AddTextParam("htmlCode", htmlCode);

                re = "ok";
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }

            // "re" is always sent, but the count and HTML fields exist only when the query
            // succeeded, so the client must check "re" first.
            ajaxSend.AddTextParam("re", re);
            ajaxSend.Send(response);
        }

        public void Save()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            ILeaderCheckRecordBLL blLeaderCheckRecord = new LeaderCheckRecordBLL(hisDataObj);
            LeaderCheckRecordModel leaderCheckRecordModel = new LeaderCheckRecordModel();
            string re = "ok";

            try
            {
                bool flag = false;

                // An Id of -1 selects insert and any other value selects update; a non-numeric Id
                // throws and its message is returned.
                leaderCheckRecordModel.Id = Convert.ToInt32(ajaxGet.GetTextValue("Id"));
                leaderCheckRecordModel.CheckTime = ajaxGet.GetTextValue("CheckTime");
                leaderCheckRecordModel.CheckContent = ajaxGet.GetTextValue("CheckContent");
                leaderCheckRecordModel.CheckPerson = ajaxGet.GetTextValue("CheckPerson");
                leaderCheckRecordModel.HospitalDepartQuestion = ajaxGet.GetTextValue("HospitalDepartQuestion");
                leaderCheckRecordModel.HospitalSign = ajaxGet.GetTextValue("HospitalSign");
                leaderCheckRecordModel.HospitalSignDate = ajaxGet.GetTextValue("HospitalSignDate");
                leaderCheckRecordModel.DepartHospitalQuestion = ajaxGet.GetTextValue("DepartHospitalQuestion");
                leaderCheckRecordModel.DepartSign = ajaxGet.GetTextValue("DepartSign");
                leaderCheckRecordModel.DepartSignDate = ajaxGet.GetTextValue("DepartSignDate");
                leaderCheckRecordModel.CheckPersonId = ajaxGet.GetTextValue("CheckPersonId");

                if (leaderCheckRecordModel.Id == -1)//添加
                {
                    // Only the insert path stamps the department and hospital from the current
                    // session; an update leaves these model fields unset.
                    leaderCheckRecordModel.DeptId = hisDataObj.DeptId;
                    IDepartmentBL departmentBL = new DepartmentBL(hisDataObj);
                    // If GetDepartmentById returns null, the dereference throws and the save is
                    // reported as failed through "re".
                    leaderCheckRecordModel.DeptName = departmentBL.GetDepartmentById(leaderCheckRecordModel.DeptId).DeptName;
                    leaderCheckRecordModel.HospitalId = hisDataObj.HospitalId;

                    flag = blLeaderCheckRecord.Add(leaderCheckRecordModel);
                }
                else//修改
                    flag = blLeaderCheckRecord.Update(leaderCheckRecordModel);

                // A false result from Add or Update is reported with a fixed message, separate
                // from exception text.
                if (!flag)
                    re = "保存失败！";
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }

            ajaxSend.AddTextParam("re", re);
            ajaxSend.Send(response);
        }

        public void Del()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            ILeaderCheckRecordBLL blLeaderCheckRecord = new LeaderCheckRecordBLL(hisDataObj);
            string re = "ok";

            try
            {
                string ids = ajaxGet.GetTextValue("ids");
                List<string> safeIds = new List<string>();
                // Entries are split on commas with blanks dropped, then each is trimmed and parsed
                // as an integer and re-rendered. For example, "3, 7,,12" becomes "ID IN (3,7,12)".
                // Any non-integer entry throws before Del runs, so nothing is deleted.
                foreach (string item in (ids ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    safeIds.Add(Convert.ToInt32(item.Trim()).ToString());
                string strWhere = " ID IN (" + string.Join(",", safeIds.ToArray()) + ")";

                if (!blLeaderCheckRecord.Del(strWhere))
                    re = "删除失败！";
            }
            catch (Exception ex)
            {
                re = ex.Message;
            }

            ajaxSend.AddTextParam("re", re);
            ajaxSend.Send(response);
        }


        public void GetList()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            ILeaderCheckRecordBLL blLeaderCheckRecord = new LeaderCheckRecordBLL(hisDataObj);
            string re = "ok";

            try
            {
                string id = ajaxGet.GetTextValue("ID");
                // Convert.ToInt32 turns a missing ID into 0 and throws on non-numeric text, so
                // only an integer ever reaches the condition.
                string strWhere = " A.ID= " + Convert.ToInt32(id);
                DataSet ds = blLeaderCheckRecord.GetList(strWhere);

                // An empty first table still counts as success; only a null result or one with no
                // tables gives the failure text.
                if (ds != null && ds.Tables.Count > 0)
                {
                    ajaxSend.AddCollectParam("model", ds.Tables[0]);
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

            ajaxSend.AddTextParam("re", re);
            ajaxSend.Send(response);
        }


    }
}
