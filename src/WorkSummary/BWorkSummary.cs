/*
 * Serves AJAX requests for work summaries and for the people each summary is reported to. The
 * constructor stores request, response and page, then runs the handler named by the "para" value.
 * Summaries are handled by one BLL and their recipient rows by a second. Add, update and delete
 * pass a single ITransfer to both, calling ExecuteAll once every step succeeds and RollbackTran on
 * any exception. An update deletes the old summary and its recipients and inserts them again, so
 * the summary receives a new id, which is read back through GetMaxId. Query results return as
 * prebuilt HTML table rows from CreateHtml.
 */
using System;
using System.Linq;
using System.Text;


using System.Data;
using IXLETIX;
using ZYUtilTools;
using ZYHISBLLComm;
using ZYHISModel;
using System.Web;
using ZYHISDAL;
using ZYHISModel.ZYOA;
using ZYHISModel.ZYOA.WorkSummary;


namespace IXLETIX.WorkSummary
{
    public class BWorkSummary : AbstractBound
    {
        //成员用来访问页面
        private HttpRequest request = null;
        private HttpResponse response = null;

        /// <summary>
        /// page is kept so that GetModel can build a BWorkSummaryManage on the same page to read
        /// the acceptance opinions.
        /// </summary>
        private AbstractReSubWeb page = null;

        /// <summary>
        /// 该方法的目的是
        /// 　　解析xml文件，跳转至不同的方法
        /// </summary>
        /// <param name="page">
        ///调用此方法的页面
        ///　　 包含request，response，session，appliaction对象
        ///　　 管理页面跳转关系，和参数传递
        /// </param>
        public BWorkSummary(AbstractReSubWeb page)
            : base(page)
        {
            // Failures are logged under this class's name and turned into a generic exception, so
            // the caller never sees the original message.
            try
            {
                request = page.Request;
                response = page.Response;
                // page must be stored before dispatch, because the GetModel handler reads it.
                this.page = page;

                //*************************解析xml文件进入不同的方法*********************
                switch (request.Params["para"].ToString())
                {
                    //查询方法跳转
                    case "QueryData": this.QueryData(); break;

                    //添加方法跳转,
                    case "AddRecord": this.AddRecord(); break;

                    //修改方法跳转
                    case "UpdateRecord": this.UpdateRecord(); break;

                    //删除方法跳转
                    case "DeleteRecord": this.DeleteRecord(); break;

                    //获得单条记录实体跳转
                    case "GetModel": this.GetModel(); break;

                    //是否签收
                    case "IsAccept": this.IsAccept(); break;
                }
            }
            catch (Exception ex)
            {
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                throw new Exception("出现错误");
            }

        }

        /// <summary>
        /// 查询数据
        /// </summary>
        public void QueryData()
        {
            // Unlike the rescue record query, rows here are limited to the current system user's
            // user_id and hospital, so a user sees only the summaries stored under their own user
            // id.
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();  //响应客户端

            string beginTime = msg.GetTextValue("BeginTime");//开始时间
            string endTime = msg.GetTextValue("EndTime"); //结束时间
            string summaryTitle = msg.GetTextValue("SummaryTitle");  //汇报标题
            string summaryTypeName = msg.GetTextValue("PlanTypeName");  //类型名称
            int pageSize = Convert.ToInt32(msg.GetTextValue("PageSize"));//每页记录数
            int pageIndex = Convert.ToInt32(msg.GetTextValue("PageIndex")); //当前页数
            //创建用于存储where条件的StringBuilder
            StringBuilder _queryStr = new StringBuilder();

            ISystemUserBL userBll = new SystemUserBL(hisDataObj);
            // The user is looked up by hisDataObj.UserGYMSysId. If none exists, userId stays empty
            // and the filter user_id='' matches only rows whose user id is empty.
            User user = userBll.GetSystemUserById(hisDataObj.UserGYMSysId);
            string userId = "";
            string userName = "";
            if (user != null)
            {
                userId = user.UserId;
                userName = user.UserName;
            }
            _queryStr.Append("user_id='" + userId + "' and hospital_id='" + hisDataObj.HospitalId + "' ");

            // The value posted as PlanTypeName is matched against summary_type_id.
            if (!string.IsNullOrEmpty(summaryTypeName))
            {
                _queryStr.Append(" And summary_type_id='" + EscapeSql(summaryTypeName) + "'");
            }

            if (!string.IsNullOrEmpty(beginTime))
            {
                _queryStr.Append(" And convert(varchar(10),summary_date,120) >='" + EscapeSql(beginTime) + "'");
            }
            if (!string.IsNullOrEmpty(endTime))
            {
                _queryStr.Append(" And convert(varchar(10),summary_date,120)<='" + EscapeSql(endTime) + "' ");
            }
            // The title must match exactly after trimming; there is no LIKE search here.
            if (summaryTitle != "")
            {
                _queryStr.Append(" And summary_title = '" + EscapeSql(summaryTitle.Trim()) + "'");
            }

            IWorkSummaryBLL workSummaryBLL = new WorkSummaryBLL(hisDataObj);
            // The count and the page share the same WHERE text, so RecordCounts is the total over
            // all pages.
            int RecordCounts = workSummaryBLL.GetQueryDataCounts(_queryStr.ToString());  //查询出总记录数
            System.Data.DataSet ds = workSummaryBLL.GetQueryData(_queryStr.ToString(), pageSize, pageIndex); //查询出结果集

            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                sendMsg.AddTextParam("recordCounts", "0");
                sendMsg.Send(response);
            }
            else
            {
                sendMsg.AddTextParam("RecordCount", RecordCounts.ToString());
                // The list goes out as one text parameter holding HTML rows, not as a collection.
                sendMsg.AddTextParam("WorkSummaryList", CreateHtml(ds.Tables[0]));
                sendMsg.Send(response);
            }
        }


        /// <summary>
        /// 查询获得单条记录实体
        /// </summary>
        public void GetModel()
        {
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();
            string id = msg.GetTextValue("id");
            IWorkSummaryBLL workSummaryBLL = new WorkSummaryBLL(hisDataObj);
            // Besides the summary fields, the reply carries the acceptance opinions from
            // BWorkSummaryManage.GetOpnions and the recipients' system ids joined by commas.
            // Nothing is sent if the id matches no summary.
            WorkSummaryModel workSummaryModel = workSummaryBLL.GetModelById(id);

            BWorkSummaryManage bWorkSummaryManage = new BWorkSummaryManage(page);

            if (workSummaryModel != null)
            {
                sendMsg.AddTextParam("SummaryTitle", workSummaryModel.SummaryTitle);
                sendMsg.AddTextParam("SummaryTypeId", workSummaryModel.SummaryTypeId.ToString());
                sendMsg.AddTextParam("SummaryType", workSummaryModel.SummaryType);
                sendMsg.AddTextParam("SummaryDate", workSummaryModel.SummaryDate);
                sendMsg.AddTextParam("SummaryContent", workSummaryModel.SummaryContent);
                sendMsg.AddTextParam("AcceptOptions", bWorkSummaryManage.GetOpnions(id));
                sendMsg.AddTextParam("hidUserSysIds", GetReportOjbectUserSysIds(id));
                sendMsg.Send(response);
            }
        }

        /// <summary>
        /// 添加记录
        /// </summary>
        public void AddRecord()
        {
            // Saves the summary and one recipient row per accepted person through one ITransfer.
            // Department, person name, user ids and hospital come from the logged-in user and are
            // assigned after InitByXML, replacing any XML values.
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();
            string userSysIds = msg.GetTextValue("userSysIds");

            ITransfer transfer = new Transfer();

            IWorkSummaryBLL workSummaryBLL = new WorkSummaryBLL(transfer, hisDataObj);
            IWorkSummaryManageBLL workSummaryManageBLL = new WorkSummaryManageBLL(transfer, hisDataObj);

            
            WorkSummaryModel workSummaryModel = new WorkSummaryModel();
            workSummaryModel.InitByXML(msg.XmlDoc);

            IDepartmentBL departmentBL = new DepartmentBL(this.hisDataObj);
            Department department = departmentBL.GetDepartmentBySystemUserID(this.hisDataObj.UserGYMSysId);
            String deptName = "";
            String deptId = "";
            if (department != null)
            {
                deptName = department.DeptName;
                deptId = department.DeptId;
            }

            workSummaryModel.DeptName = deptName;
            workSummaryModel.DeptId = deptId;

            ISystemUserBL userBll = new SystemUserBL(hisDataObj);
            User user = userBll.GetSystemUserById(hisDataObj.UserGYMSysId);
            string userId = "";
            string userName = "";
            if (user != null)
            {
                userId = user.UserId;
                userName = user.UserName;
            }

            workSummaryModel.SummaryPerson = userName;
            workSummaryModel.UserId = userId;
            workSummaryModel.UserGYMSysId = hisDataObj.UserGYMSysId;
            workSummaryModel.HospitalId = hisDataObj.HospitalId;

            try
            {
                // The "0" start value is replaced by GetMaxId right after the insert, and the
                // result is used as the new summary's id in every recipient row.
                string maxId = "0";
                if (!workSummaryBLL.AddNewRecord(workSummaryModel))
                {
                    throw new Exception("工作总结添加失败");
                }
                maxId = workSummaryBLL.GetMaxId();

               
                string str = msg.GetTextValue("AcceptPersons");
                // AcceptPersons and userSysIds are parallel comma-separated lists, paired by the
                // shared count index. For example, "a,b" with "7,9" gives the rows (a,7) and
                // (b,9). If userSysIds has fewer entries, the index throws and the whole add is
                // rolled back.
                string[] personIds = str.Split(',');
                string[] userSysId = userSysIds.Split(',');

                int count = 0;
                foreach (string id in personIds)
                {
                    WorkSummaryManageModel workSummaryManageModel = new WorkSummaryManageModel();
                    workSummaryManageModel.AcceptPerson = id;
                    workSummaryManageModel.WorkSummaryMsgId = Convert.ToInt32(maxId);
                    workSummaryManageModel.AcceptStatus = "0";
                    workSummaryManageModel.UserGYMSysId = userSysId[count];
                    // Each recipient's UserId needs a further lookup by system id; a missing user
                    // makes this throw, which the catch turns into state false.
                    workSummaryManageModel.UserId = userBll.GetSystemUserById(userSysId[count]).UserId;
                    workSummaryManageModel.HospitalId = hisDataObj.HospitalId;
                    if (!workSummaryManageBLL.AddNewRecord(workSummaryManageModel))
                    {
                        throw new Exception("向work_summary_accept_person添加数据失败!");
                    }
                    count++;
                }

                // ExecuteAll runs only after every insert has succeeded. Any exception, including
                // those thrown above for a false result, reaches the catch, which rolls back and
                // replies state false.
                transfer.ExecuteAll();
                sendMsg.AddTextParam("state", "true");
                sendMsg.Send(response);
                
            }
            catch
            {
                transfer.RollbackTran();
                sendMsg.AddTextParam("state", "false");
                sendMsg.Send(response);
            }

        }

        /// <summary>
        /// 更新工作总结
        /// </summary>
        public void UpdateRecord()
        {

            

            // Replaces a summary through one ITransfer: its recipient rows and the summary itself
            // are deleted, then the edited summary and a fresh recipient list are inserted. The
            // summary gets a new id, and every recipient's status is reset to 0 with an empty
            // opinion and date.
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            string id = msg.GetTextValue("id");
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();
            IWorkSummaryBLL workSummaryBLL = new WorkSummaryBLL(hisDataObj);
            // The stored summary is loaded first and the posted XML applied over it; SummaryPerson
            // and HospitalId are not reassigned here, unlike in AddRecord.
            WorkSummaryModel workSummaryModel = workSummaryBLL.GetModelById(id);

            workSummaryModel.InitByXML(msg.XmlDoc);

            IDepartmentBL departmentBL = new DepartmentBL(this.hisDataObj);
            Department department = departmentBL.GetDepartmentBySystemUserID(this.hisDataObj.UserGYMSysId);
            String deptName = "";
            String deptId = "";
            if (department != null)
            {
                deptName = department.DeptName;
                deptId = department.DeptId;
            }

            workSummaryModel.DeptName = deptName;
            workSummaryModel.DeptId = deptId;

            ISystemUserBL userBll = new SystemUserBL(hisDataObj);
            User user = userBll.GetSystemUserById(hisDataObj.UserGYMSysId);
            string userId = "";
            if (user != null)
            {
                userId = user.UserId;
            }

            workSummaryModel.UserId = userId;
            workSummaryModel.UserGYMSysId = hisDataObj.UserGYMSysId;
           

            // Failures before this point happen before any write and go to the constructor's catch
            // rather than to the rollback below.
            ITransfer transfer = new Transfer();
            try
            {
                IWorkSummaryManageBLL workSummaryManageBLL = new WorkSummaryManageBLL(transfer, hisDataObj);
                // workSummaryBLL is rebuilt on the transfer so that the deletes and inserts below
                // join the same transfer; the earlier instance was used only to read the record.
                workSummaryBLL = new WorkSummaryBLL(transfer, hisDataObj);

                // Recipient rows are removed first, looked up through GetReportOjectIds with the
                // old summary id.
                if (!workSummaryManageBLL.DeleteRecord(workSummaryBLL.GetReportOjectIds(id)))
                {
                    throw new Exception("work_summary_accept_person删除失败");
                }

                if (!workSummaryBLL.DeleteRecord(id))
                {
                    throw new Exception("work_summary_msg 删除失败");
                }



                //获汇报对象的系统ID字符串
                string userSysIds = msg.GetTextValue("userSysIds");


                if (!workSummaryBLL.AddNewRecord(workSummaryModel))
                {
                    throw new Exception("work_summary_msg添加失败");
                }
                else
                {

                    // GetMaxId is read after the insert and taken as the new summary id for the
                    // recipient rows.
                    string maxId = workSummaryBLL.GetMaxId();

                    string str = msg.GetTextValue("AcceptPersons");
                    string[] personIds = str.Split(',');
                    string[] userSysId = userSysIds.Split(',');

                    int count = 0;
                    foreach (string idd in personIds)
                    {
                        WorkSummaryManageModel workSummaryManageModel = new WorkSummaryManageModel();
                        workSummaryManageModel.AcceptPerson = idd;
                        workSummaryManageModel.AcceptStatus = "0";
                        workSummaryManageModel.AcceptPersonOpinion = "";
                        workSummaryManageModel.AcceptDate = "";
                        workSummaryManageModel.WorkSummaryMsgId = Convert.ToInt32(maxId);
                        workSummaryManageModel.UserGYMSysId = userSysId[count];
                        workSummaryManageModel.UserId = userBll.GetSystemUserById(userSysId[count]).UserId;
                        workSummaryManageModel.HospitalId = hisDataObj.HospitalId;

                        if (!workSummaryManageBLL.AddNewRecord(workSummaryManageModel))
                        {
                            throw new Exception("work_summary_accept_person添加失败");
                        }

                        count++;
                    }

                    transfer.ExecuteAll();
                    sendMsg.AddTextParam("state", "true");
                    sendMsg.Send(response);
                }

            }
            catch
            {
                transfer.RollbackTran();
                // This catch also calls Close after the rollback, before replying state false.
                transfer.Close();
                sendMsg.AddTextParam("state", "false");
                sendMsg.Send(response);
            }
        }

        /// <summary>
        /// 删除记录 此方法删除记录与平常不同 
        /// 第一步先删除总结的记录
        /// 第二步然后再删除 WorkSummaryManage的记录
        /// </summary>
        public void DeleteRecord()
        {
            string ids;  //删除ID
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();
            ids = msg.GetTextValue("ids");

            ITransfer transfer = new Transfer();

            IWorkSummaryBLL workSummaryBLL = new WorkSummaryBLL(transfer, hisDataObj);
            IWorkSummaryManageBLL workSummaryManageBLL = new WorkSummaryManageBLL(transfer, hisDataObj);

            try
            {
                if (!workSummaryBLL.DeleteRecord(ids))
                {
                    throw new Exception("work_summary_msg删除失败");
                }

                // For example, ids "3,5" goes once to the summary delete, then the recipient rows
                // for 3 and then for 5 are looked up and deleted. Any false result throws, and the
                // whole delete is rolled back.
                string[] idList = ids.Split(',');
                foreach (string id in idList)
                {
                    if (!workSummaryManageBLL.DeleteRecord(workSummaryBLL.GetReportOjectIds(id)))
                    {
                        throw new Exception("work_summary_accept_person删除失败");
                    }
                }
                transfer.ExecuteAll();
                sendMsg.AddTextParam("state", "true");
                sendMsg.Send(response);
            }
            catch
            {
                transfer.RollbackTran();
                transfer.Close();
                sendMsg.AddTextParam("state", "false");
                sendMsg.Send(response);
            }
        }

        /// <summary>
        /// 验证该工作总结是否有人签收不能修改
        /// </summary>
        public void IsAccept()
        {
            string id = "";
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();
            id = msg.GetTextValue("id");


            // Replies state true as soon as any recipient row has 1 in its first column, which
            // blocks editing; no rows, or no such value, gives false.
            IWorkSummaryBLL workSummaryBLL = new WorkSummaryBLL();
            System.Data.DataSet ds = workSummaryBLL.GetAccept(id);

            //只要有一个人签收了 都不能修改
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    // Only the first column is checked, after trimming; the loop returns at the
                    // first match, so later rows are not read.
                    if (row[0].ToString().Trim() == "1")
                    {
                        sendMsg.AddTextParam("state", "true");
                        sendMsg.Send(response);
                        return;
                    }
                }
                sendMsg.AddTextParam("state", "false");
                sendMsg.Send(response);
            }
            else
            {
                sendMsg.AddTextParam("state", "false");
                sendMsg.Send(response);
                return;
            }
        }

        //..........................一些私有方法

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes so request text stays inside its SQL literal; null passes
            // through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Gets the recipient row ids for a summary, loads up to 10000 of those rows as one page,
        /// and joins their user_sys_id values with commas, cutting the trailing comma. For example,
        /// rows 7 and 9 give "7,9"; no rows gives an empty string.
        /// </summary>
        private string GetReportOjbectUserSysIds(string id)
        {
            IWorkSummaryBLL workSummaryBLL = new WorkSummaryBLL(hisDataObj);
            IWorkSummaryManageBLL workSummaryManageBLL = new WorkSummaryManageBLL(hisDataObj);
            string ids = workSummaryBLL.GetReportOjectIds(id);
            string where = string.Format("id in ({0})", ids);
            DataSet ds = workSummaryManageBLL.GetQueryData(where, 10000, 1);
            StringBuilder str = new StringBuilder();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    str.Append(row["user_sys_id"].ToString() + ",");
                }
                return str.ToString().Substring(0, str.Length - 1);
            }

            return "";
        }

        /// <summary>
        /// Returns the recipient names of one summary as the BLL formats them; CreateHtml calls
        /// this once per row, so each listed row costs one more query.
        /// </summary>
        private string GetReportOjectNames(string id)
        {
            IWorkSummaryBLL workSummaryBLL = new WorkSummaryBLL();

            return workSummaryBLL.GetReportOjectNames(id);
        }

        /// <summary>
        /// 产生数据库数据的HTML
        /// </summary>
        private string CreateHtml(DataTable dt)
        {
            // Each data row becomes a tr whose id is the summary id from column 0, followed by a
            // hidden id cell, a checkbox, and then the type, title, person, date and recipient
            // names. Every value is HTML-encoded before it is inserted.
            StringBuilder trText = new StringBuilder();
            foreach (DataRow row in dt.Rows)
            {

                trText.Append("<tr id=\"" + HttpUtility.HtmlAttributeEncode(row[0].ToString()) + "\" onclick='trClickFun(this)'>");
                trText.Append("<td  style=\"display:none\" >" + HttpUtility.HtmlEncode(row[0].ToString()) + "</td>");
                trText.Append("<td><input type='checkbox' /></td>");
                trText.Append("<td>" + HttpUtility.HtmlEncode(row["summary_type"].ToString()) +"</td>");
                trText.Append("<td>" + HttpUtility.HtmlEncode(row["summary_title"].ToString()) + "</td>");
                trText.Append("<td>" + HttpUtility.HtmlEncode(row["summary_person"].ToString()) + "</td>");
                trText.Append("<td>" + HttpUtility.HtmlEncode(row["summary_date"].ToString()) + "</td>");
                trText.Append("<td>" + HttpUtility.HtmlEncode(GetReportOjectNames(row[0].ToString()))+ "</td>");
            }
            return trText.ToString();
        }
    }
}
