/*
 * Answers the AJAX calls behind a work check record page. The constructor reads the "para" request
 * parameter and runs one handler before it returns, so building the object is what serves the
 * request. Each handler reads input through ZYXmlAjaxGet, calls WorkCheckRecordBLL or a user or
 * department lookup, and writes an XML reply through ZYXmlAjaxSend. The list and delete handlers
 * build their SQL condition text here: free text has its quotes doubled, and ID lists keep only
 * integer parts. Add, update and delete report "success" or "fail" under the "result" parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using ZYUtilTools;
using ZYHISBLLComm;
using ZYHISModel;
using ZYHISModel.ZYOA;
using IXLETIX.WorkRecord;

namespace  IXLETIX
{
    public class BWorkCheckRecord: AbstractBound
    {
        /// <summary>
        /// Reply parameter name shared by AddWorkCheck, Update and Delete, so the client reads
        /// every write outcome from the same key.
        /// </summary>
        private const string AjaxResultArgu="result";
        private const string AjaxResultSucceed="OK";

        /// <summary>
        /// Set from the page in the constructor before the switch runs; GetModel, QueryUser, Update
        /// and Delete take no arguments and read these fields.
        /// </summary>
        HttpRequest request;
        HttpResponse response;

        public BWorkCheckRecord(AbstractSubPage page)
            :base(page)
        {
            request = page.Request;
            response = page.Response;
            try
            {
                // An unknown "para" value matches no case, so no reply is written; a missing one
                // makes Params return null, and the ToString call then throws.
                switch (request.Params["para"].ToString())
                {
                    case "getList":
                        GetWorkCheckList(request,response);
                        break;
                    case "AddWorkCheck":
                         AddWorkCheck(request, response);
                        break;
                    case "GetModel":
                         GetModel();
                        break;
                    case "QueryUser":
                        QueryUser();
                        break;
                    case "Update":
                        Update();
                        break;
                    case "Delete":
                        Delete();
                        break;
                }
            }
            catch(Exception er)
            {
                throw er;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
        /// "O'Brien" becomes "O''Brien"; null is returned as null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Splits on commas, trims each part and keeps only the parts that parse as int,
        /// re-rendered from the parsed number; " 3, x,12" gives "3,12", and null or all-invalid
        /// input gives "".
        /// </summary>
        private static string SqlIdList(string ids)
        {
            List<string> idList = new List<string>();
            if (ids != null)
            {
                foreach (string part in ids.Split(','))
                {
                    int id;
                    if (int.TryParse(part.Trim(), out id))
                    {
                        idList.Add(id.ToString());
                    }
                }
            }
            return string.Join(",", idList.ToArray());
        }

         public void GetWorkCheckList(HttpRequest request,HttpResponse response)
        {
            // Reads the optional filters and the paging values, builds one condition string, and
            // runs the list, count and page-count queries on that same string so the totals match
            // the rows.
            ZYUtilTools.ZYXmlAjaxGet getXml = new ZYXmlAjaxGet(request);
            ZYUtilTools.ZYXmlAjaxSend sendXml = new ZYXmlAjaxSend();

            string deptName = getXml.GetTextValue("Dept");
            string checkName = getXml.GetTextValue("CheckName");
            string checkTime = getXml.GetTextValue("CheckTime");
            string checkMethod = getXml.GetTextValue("CheckMethod");

            // int.Parse throws if PageSize or PageIndex is missing or not a number, and the
            // constructor's catch passes the exception on.
            int pageSize = int.Parse(getXml.GetTextValue("PageSize").ToString());
            int pageIndex = int.Parse(getXml.GetTextValue("PageIndex").ToString());

            // Starting with " 1=1" lets every optional condition be appended with " AND", whatever
            // subset is given; CheckName "abc" alone gives " 1=1 AND check_person LIKE '%abc%'".
            string filter=" 1=1";
            if (!string.IsNullOrEmpty(deptName))
            {
                filter = filter + " AND dept_name LIKE '%" + SqlEscape(deptName) + "%'";
            }
            if (!string.IsNullOrEmpty(checkName))
            {
                filter = filter + " AND check_person LIKE '%" + SqlEscape(checkName) + "%'";
            }
            if (!string.IsNullOrEmpty(checkTime))
            {
                // Check time is matched exactly, while the other three filters are substring
                // matches.
                filter = filter + " AND check_time='" + SqlEscape(checkTime) + "'";
            }
            if (!string.IsNullOrEmpty(checkMethod))
            {
                filter = filter + " AND check_method LIKE '%" + SqlEscape(checkMethod) + "%'";
            }

            WorkRecord.WorkCheckRecordBLL workCheckRecordBLL=new WorkRecord.WorkCheckRecordBLL(hisDataObj);
            DataSet dataSet = workCheckRecordBLL.GetWorkCheckRecordList(filter,pageSize,pageIndex);
            int rowCount = workCheckRecordBLL.GetWorkCheckRecordCount(filter);
            int pageCount = workCheckRecordBLL.GetWorkCheckRecordPages(filter, pageSize);
            // The rows are in table index 2, and its first six columns are renamed by position, so
            // these names depend on the column order the BLL returns.
            dataSet.Tables[2].Columns[0].ColumnName = "ID";
            dataSet.Tables[2].Columns[1].ColumnName = "CHECK_TIME";
            dataSet.Tables[2].Columns[2].ColumnName = "CHECK_METHOD";
            dataSet.Tables[2].Columns[3].ColumnName = "CHECK_PERSON";
            dataSet.Tables[2].Columns[4].ColumnName = "CHECK_CONTENT";
            dataSet.Tables[2].Columns[5].ColumnName = "CHECK_SITUATION";
            // Adds an empty string column; nothing in this method fills it.
            dataSet.Tables[2].Columns.Add("TYPE",typeof(string));

            // With no rows, only zero counts are sent and no WorkCheckRecordList collection, so
            // the client must handle the list being absent.
            if (dataSet == null || dataSet.Tables[2].Rows.Count == 0)
            {
                sendXml.AddTextParam("rowCount", "0");
                sendXml.AddTextParam("pageCount", "0");
                sendXml.Send(response);
            }
            else
            {
                sendXml.AddTextParam("rowCount", rowCount.ToString());
                sendXml.AddTextParam("pageCount", pageCount.ToString());
                sendXml.AddCollectParam("WorkCheckRecordList", dataSet.Tables[2]);
                sendXml.Send(response);
            }
        }
         public void QueryUser()
         {
             // Feeds an input-code autocomplete: the typed text from GetSelectInputStr and an
             // empty department ID go to the user lookup, and AjaxSelectSender writes the matching
             // users as the reply.
             ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
             SystemUserBL systemUserBL = new SystemUserBL(hisDataObj);
             string deptId = "";
             DataSet dataSet = systemUserBL.GetSystemUserByInputCodeAndDeptId(xmlGet.GetSelectInputStr(), deptId);
             AjaxSelectSender ajaxHelper = new AjaxSelectSender(
                 dataSet,
                 4,
                 true,
                 null);

            ajaxHelper.Response(response);
         }
        /// <summary>
        /// 添加一条质量检查纪录
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
         public void AddWorkCheck(HttpRequest request,HttpResponse response)
         {
             // Five text fields come from the request; department and hospital come from
             // hisDataObj rather than from the client.
             ZYUtilTools.ZYXmlAjaxGet getXml = new ZYXmlAjaxGet(request);
             ZYUtilTools.ZYXmlAjaxSend sendXml = new ZYXmlAjaxSend();

             WorkCheckRecordBLL workCheckRecordBLL=new WorkCheckRecordBLL(hisDataObj);
             WorkCheckRecordModel workCheckRecordModel = new WorkCheckRecordModel();
             workCheckRecordModel.CheckTime = getXml.GetTextValue("CheckTime");
             workCheckRecordModel.CheckPerson = getXml.GetTextValue("CheckName");
             workCheckRecordModel.CheckMethod = getXml.GetTextValue("CheckMethod");
             workCheckRecordModel.CheckContent = getXml.GetTextValue("CheckContent");
             workCheckRecordModel.CheckSituation = getXml.GetTextValue("CheckSituation");
             workCheckRecordModel.DeptId = hisDataObj.DeptId;
             IDepartmentBL departmentBL = new DepartmentBL(hisDataObj);
             // The department name is looked up from the department ID so the stored record
             // carries both.
             workCheckRecordModel.DeptName = departmentBL.GetDepartmentById(workCheckRecordModel.DeptId).DeptName;
             workCheckRecordModel.HospitalId = hisDataObj.HospitalId;
             // The BLL's boolean becomes "success" or "fail" under the result key; an exception
             // goes to the constructor instead.
             bool addResult = workCheckRecordBLL.AddWorkCheckRecord(workCheckRecordModel);
             if (addResult)
             {
                 sendXml.AddTextParam(AjaxResultArgu, "success");
             }
             else
             {
                 sendXml.AddTextParam(AjaxResultArgu, "fail");
             }
             sendXml.Send(response);
         }

         /// <summary>
         /// Returns one record by numeric ID, using the same parameter names AddWorkCheck reads
         /// (CheckPerson goes out as "CheckName") so the client can fill its form and send it back
         /// unchanged.
         /// </summary>
         public void GetModel()
         {
             ZYUtilTools.ZYXmlAjaxGet getXml = new ZYXmlAjaxGet(request);
             ZYUtilTools.ZYXmlAjaxSend sendXml = new ZYXmlAjaxSend();

             // int.Parse throws when ID is missing or not numeric.
             int workCheckRecordID = int.Parse(getXml.GetTextValue("ID"));
             
             WorkCheckRecordBLL workCheckRecordBLL=new WorkCheckRecordBLL(hisDataObj);

             WorkCheckRecordModel workCheckRecordModel = workCheckRecordBLL.GetWorkCheckModel(workCheckRecordID);

             sendXml.AddTextParam("DeptId", workCheckRecordModel.DeptId.ToString());
             sendXml.AddTextParam("DeptName", workCheckRecordModel.DeptName);
             sendXml.AddTextParam("CheckTime", workCheckRecordModel.CheckTime);
             sendXml.AddTextParam("CheckName", workCheckRecordModel.CheckPerson);
             sendXml.AddTextParam("CheckMethod", workCheckRecordModel.CheckMethod);
             sendXml.AddTextParam("CheckContent", workCheckRecordModel.CheckContent);
             sendXml.AddTextParam("CheckSituation", workCheckRecordModel.CheckSituation);
             sendXml.Send(response);
         }

         /// <summary>
         /// Builds a new model with only the ID and the five editable text fields; department and
         /// hospital are not set here, so what happens to them depends on UpdateWorkCheckRecord.
         /// </summary>
         public void Update()
         {
             ZYUtilTools.ZYXmlAjaxGet getXml = new ZYXmlAjaxGet(request);
             ZYUtilTools.ZYXmlAjaxSend sendXml = new ZYXmlAjaxSend();

             bool updateResult = false;

             WorkCheckRecordBLL workCheckRecordBLL=new WorkCheckRecordBLL(hisDataObj);

             WorkCheckRecordModel workCheckRecordModel = new WorkCheckRecordModel();

             workCheckRecordModel.Id = int.Parse(getXml.GetTextValue("ID"));
             workCheckRecordModel.CheckTime = getXml.GetTextValue("CheckTime");
             workCheckRecordModel.CheckPerson = getXml.GetTextValue("CheckName");
             workCheckRecordModel.CheckMethod = getXml.GetTextValue("CheckMethod");
             workCheckRecordModel.CheckContent = getXml.GetTextValue("CheckContent");
             workCheckRecordModel.CheckSituation = getXml.GetTextValue("CheckSituation");

             updateResult = workCheckRecordBLL.UpdateWorkCheckRecord(workCheckRecordModel);

             if (updateResult)
             {
                 sendXml.AddTextParam(AjaxResultArgu, "success");
             }
             else
             {
                 sendXml.AddTextParam(AjaxResultArgu, "fail");
             }

             sendXml.Send(response);
         }
         /// <summary>
         /// Deletes one or more records given as a comma-separated "ID" value.
         /// </summary>
         public void Delete()
         {
             ZYUtilTools.ZYXmlAjaxGet getXml = new ZYXmlAjaxGet(request);
             ZYUtilTools.ZYXmlAjaxSend sendXml = new ZYXmlAjaxSend();
             bool deleteResult = false;
             Transfer tf = new Transfer();
             string workCheckRecordID = getXml.GetTextValue("ID");

             WorkCheckRecordBLL workCheckRecordBLL=new WorkCheckRecordBLL(hisDataObj);
             WorkCheckRecordModel workCheckRecordModel = new WorkCheckRecordModel();

             // SqlIdList keeps only integer parts, so "3, 12" gives " Id IN (3,12)".
             string filter = " Id IN (" + SqlIdList(workCheckRecordID) + ")";

             deleteResult = workCheckRecordBLL.DeleteWorkCheckRecord(filter);

             if (deleteResult)
             {
                 sendXml.AddTextParam(AjaxResultArgu, "success");
             }
             else
             {
                 sendXml.AddTextParam(AjaxResultArgu, "fail");
             }
             
             sendXml.Send(response);
         }
    }
}
