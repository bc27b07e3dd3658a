/*
 * Serves AJAX actions for work plan and summary types. The constructor dispatches on the "para"
 * request value to one of six methods. Each method reads its inputs with ZYXmlAjaxGet, calls
 * WorkPlanTypeBLL and answers through ZYXmlAjaxSend. QueryItem returns a page of HTML table rows
 * with a total count, GetQueryResult returns option elements and GetModel returns one type's
 * fields. The add, update and delete methods reply with state "true" or "false" from the BLL's
 * result, and exceptions are logged and rethrown with a fixed message.
 */
using System;
using System.Linq;
using System.Text;
using ZYHISBLLComm;
using ZYUtilTools;
using ZYHISModel.ZYOA.WorkPlan;
using System.Data;
using System.Web;

namespace IXLETIX.WorkPlan
{
    public class BWorkPlanType : AbstractBound
    {      
        private HttpRequest request = null;
        private HttpResponse response = null;
        public BWorkPlanType(AbstractReSubWeb page)
            : base(page) 
        {
            try
            {
                this.request = page.Request;
                this.response = page.Response;
                // If para is missing, ToString throws and the error is logged and rethrown like
                // any other. An unknown value matches no case, and nothing is sent.
                switch(request.Params["para"].ToString())
                {
                    case "QueryItem":     //查询
                        QueryItem();
                        break;
                    case "QueryData":     //添加查询
                        GetQueryResult();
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
                }
            }
            catch (Exception ex)
            {
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                throw new Exception("出现错误");
            }
        }


        /// <summary>
        /// 查询
        /// </summary>
        public void QueryItem()
        {
            ZYXmlAjaxGet xmlGet =new ZYXmlAjaxGet(request);
            string name = xmlGet.GetTextValue("TypeName");
            string TypeClass = xmlGet.GetTextValue("TypeClass");
            // A non-numeric PageSize or PageIndex makes Convert throw, and the error ends in the
            // constructor's catch.
            int pageSize = Convert.ToInt32(xmlGet.GetTextValue("PageSize")); //行数
            int pageIndex = Convert.ToInt32(xmlGet.GetTextValue("PageIndex"));//页数
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            IWorkPlanTypeBLL bll = new WorkPlanTypeBLL(hisDataObj);
            // Starting with "1=1 " lets each optional condition begin with "and". With only
            // TypeClass "计划", the filter becomes "1=1 and type_flag=1". Any other non-empty
            // TypeClass except "全部" gives type_flag=2.
            string strSqlWhere = "1=1 ";//添加查询条件
            if (!string.IsNullOrEmpty(name))
            {
                // Single quotes are doubled so that the typed name stays inside the SQL string
                // literal.
                strSqlWhere = strSqlWhere + "and plan_summary_name like '%" + name.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(TypeClass) && TypeClass != "全部")
            {
                if (TypeClass == "计划")
                {
                    strSqlWhere += "and type_flag=1";
                }
                else
                {
                    strSqlWhere += "and type_flag=2";
                }
            }
            int rowTotalCounts = 0;
            DataSet ds = bll.GetQueryItem(strSqlWhere, pageSize, pageIndex);
            // The count query runs only when the page has rows. An empty page sends QueryType
            // instead of TypeName and RecordCount, so the client tells the two cases apart by
            // which parameter is present.
            if (ds!=null&& ds.Tables[0].Rows.Count >0)
            {
                rowTotalCounts = bll.GetQueryItemCounts(strSqlWhere);
                StringBuilder str = new StringBuilder();
                string type;
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    type = "";
                    // Column 0 is the id, column 1 the name and column 2 the type flag. A flag of
                    // "1" shows the plan label, and any other value shows the summary label.
                    if (item[2].ToString() == "1")
                    {
                        type = "计划类型";
                    }
                    else
                    {
                        type = "总结类型";
                    }
                    // The row's id attribute and its hidden first cell both hold column 0, so the
                    // click handlers named here receive the record id with the row.
                    str.Append("<tr id=" + item[0].ToString() + " onclick=trClickFun(this) ondblclick=show(this)>");
                    str.Append("<td  style=\"display:none\" >" + item[0].ToString() + "</td>");
                    str.Append("<td><input type='checkbox' /></td>");
                    str.Append("<td>" + HttpUtility.HtmlEncode(item[1].ToString()) + "</td>");
                    str.Append("<td>" + type + "</td>");
                }
                xmlEvents.AddTextParam("TypeName", str.ToString());
                xmlEvents.AddTextParam("RecordCount", rowTotalCounts.ToString());
                xmlEvents.Send(response);
            }
            else
            {
                xmlEvents.AddTextParam("QueryType", "");
                xmlEvents.Send(response);
            }
        }

        /// <summary>
        /// 添加查询
        /// </summary>
        public void GetQueryResult()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            string type = xmlGet.GetTextValue("type");
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            IWorkPlanTypeBLL bll = new WorkPlanTypeBLL(hisDataObj);
            // Rows are filtered by the requested type and by the session's hospital. Each row
            // becomes an option, with column 0 as the value and column 1 as the text, both
            // HTML-encoded. A non-null set with no rows sends an empty TypeName, and only a null
            // set sends QueryType.
            DataSet ds = bll.GetQueryResult(type, hisDataObj.HospitalId);
            if (ds != null)
            {
                StringBuilder str = new StringBuilder();
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    str.Append("<option value='" + HttpUtility.HtmlEncode(item[0].ToString()) + "'>" + HttpUtility.HtmlEncode(item[1].ToString()) + "</option>");
                }
                xmlEvents.AddTextParam("TypeName", str.ToString());
                xmlEvents.Send(response);
            }
            else
            {
                xmlEvents.AddTextParam("QueryType", "");
                xmlEvents.Send(response);
            }          
       }

        /// <summary>
        /// 根据类型ID查询计划类别
        /// </summary>
        public void GetModel()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            string id = xmlGet.GetTextValue("id");
            IWorkPlanTypeBLL bll = new WorkPlanTypeBLL(hisDataObj);
            // When no model is found, nothing is sent back.
            WorkPlanTypeModel model = bll.GetModelById(id);                  
            if (model != null)
            {
                xmlEvents.AddTextParam("PlanSummaryName", model.PlanSummaryName);
                xmlEvents.AddTextParam("TypeFlag", model.TypeFlag);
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
            IWorkPlanTypeBLL bll = new WorkPlanTypeBLL(hisDataObj);
            WorkPlanTypeModel model = new WorkPlanTypeModel();    
            // The hospital is taken from the session's data object rather than from the request,
            // while the name and flag come from the client as text.
            model.HospitalId = hisDataObj.HospitalId;
            model.PlanSummaryName = xmlGet.GetTextValue("PlanSummaryName");
            model.TypeFlag = xmlGet.GetTextValue("TypeFlag");

            if (bll.AddNewRecord(model))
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

        /// <summary>
        /// 修改
        /// </summary>
        public void UpdateRecord()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            string id = xmlGet.GetTextValue("id");

            string name = xmlGet.GetTextValue("PlanSummaryName");
            string type = xmlGet.GetTextValue("TypeFlag");
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            IWorkPlanTypeBLL bll = new WorkPlanTypeBLL(hisDataObj);
            WorkPlanTypeModel model = new WorkPlanTypeModel();

            // The id is trimmed and parsed, so a missing or non-numeric id throws before the BLL
            // is called.
            model.Id =Convert.ToInt32(id.Trim());
            model.PlanSummaryName = name;
            model.TypeFlag = type;
            model.HospitalId = hisDataObj.HospitalId;
            if (bll.UpdateRecord(model))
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

        /// <summary>
        /// 删除
        /// </summary>
        public void DeleteRecord()
        {
            string id;
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            id = xmlGet.GetTextValue("id");
            IWorkPlanTypeBLL bll = new WorkPlanTypeBLL(hisDataObj);
            // The id text goes to the BLL unparsed, and the reply only reflects the BLL's boolean
            // result.
            if (bll.DeleteRecord(id))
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
    }
}
