/*
 * Handles a user's work plans over XML Ajax. The constructor reads para and runs one handler,
 * which reads the request through ZYXmlAjaxGet, calls WorkPlanBLL and WorkPlanManageBLL and
 * replies through ZYXmlAjaxSend. A plan is a work_plan_msg row plus one accept-person row per
 * receiver. Add, update and delete change both tables under one Transfer, finished with ExecuteAll
 * or undone with RollbackTran, and reply with state true or false. Listing filters by the
 * logged-in user and hospital and returns ready-made table rows, while the alert handlers count
 * plans whose end date has not passed.
 */
using ZYHISBLLComm;
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Web;
using ZYUtilTools;
using ZYHISModel.ZYOA.WorkPlan;
using ZYHISBLLComm;
using ZYHISModel;

namespace IXLETIX.WorkPlan
{
    public class BWorkPlan : AbstractBound
    {
        private HttpRequest request = null;
        private HttpResponse response = null;
        /// <summary>
        /// Kept so GetModel can build a BWorkPlanManage on the same page.
        /// </summary>
        AbstractReSubWeb page = null;
        public BWorkPlan(AbstractReSubWeb page):base(page)
        {
            try
            {
                this.request = page.Request;
                this.response = page.Response;
                this.page = page;
                // An unmatched para runs nothing. ReAlertInfo goes to QueryData, which checks para
                // again to swap its filter.
                switch (request.Params["para"].ToString())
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
                    case "IsAccept":
                        IsAccept();
                        break;
                    case "ReAlertInfo":
                        QueryData();
                        break;
                    case "GetAlertInfo":
                        GetAlertInfo();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing para, is logged with the class name and
                // replaced by a generic exception, so the cause's details appear only in the error
                // log.
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                throw new Exception("出现错误");
            }
        }

        /// <summary>
        /// 数据查询
        /// </summary>
        public void QueryData()
        {
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();
            string BeginTime = reader.GetTextValue("BeginTime");
            string EndTime = reader.GetTextValue("EndTime");
            string PlanTypeName = reader.GetTextValue("PlanTypeName");
            string PlanWriter = reader.GetTextValue("PlanWriter");
            string DeptName = reader.GetTextValue("DeptName");
            // Convert.ToInt32 gives 0 for a null value but throws for non-numeric text, which then
            // reaches the constructor's handler.
            int PageSize = Convert.ToInt32(reader.GetTextValue("PageSize"));
            int PageIndex = Convert.ToInt32(reader.GetTextValue("PageIndex"));
            StringBuilder queryBuilder = new StringBuilder();
            //根据工号取得用户的姓名，

            ISystemUserBL sysBLL = new SystemUserBL(hisDataObj);
            // The user is looked up by the session's UserGYMSysId. If none is found, userId stays
            // empty and the filter below matches user_id=''.
            ZYHISModel.User user = sysBLL.GetSystemUserById(hisDataObj.UserGYMSysId);
            string userId = "";
            string userName = "";
            if (user != null)
            {
                userId = user.UserId;
                userName = user.UserName;
            }
            //登陆人员只能查看自己的工作计划,通过用户ID查找
            queryBuilder.Append("user_id='" + userId + "' and hospital_id='" + hisDataObj.HospitalId + "' ");

            // Dates are compared as the first ten characters of SQL Server style 120, yyyy-mm-dd,
            // so BeginTime and EndTime must use that form. Both bounds are inclusive because they
            // use >= and <=.
            if (!String.IsNullOrEmpty(BeginTime))
                queryBuilder.Append(" And convert(varchar(10),plan_write_date,120) >='" + BeginTime.Replace("'", "''") + "'");
            if (!String.IsNullOrEmpty(EndTime))
                queryBuilder.Append(" And convert(varchar(10),plan_write_date,120)<='" + EndTime.Replace("'", "''") + "' ");
            // Plan type matches exactly on plan_type_id, while writer and department match as
            // substrings. Each value is trimmed and has its single quotes doubled to stay inside
            // the SQL literal.
            if (PlanTypeName != "")
                queryBuilder.Append(" And plan_type_id = '" + PlanTypeName.Trim().Replace("'", "''") + "'");
            if (PlanWriter != "")
                queryBuilder.Append(" And plan_writer like '%" + PlanWriter.Trim().Replace("'", "''") + "%'");
            if (DeptName != "")
                queryBuilder.Append("And dept_name like '%" + DeptName.Trim().Replace("'", "''") + "%'");
            // For ReAlertInfo every filter above is discarded and replaced by the GetAlertInfo
            // condition: plans for this user's sys id and hospital whose end date, as yyyy-mm-dd,
            // is today or later. Paging still comes from PageSize and PageIndex.
            if (request.Params["para"].ToString() == "ReAlertInfo")
            {
                queryBuilder.Clear();
                queryBuilder.Append(" convert(char(10),[plan_end_date],120) >= convert(char(10),getdate(),120) And user_sys_id='" + hisDataObj.UserGYMSysId + "' and hospital_id='" + hisDataObj.HospitalId + "' ");
            }
            IWorkPlanBLL wps = new WorkPlanBLL(hisDataObj);

            // The count uses the full condition and the page uses the same condition with PageSize
            // and PageIndex, so RecordCount is the total across all pages.
            int counts = wps.GetQueryDataCounts(queryBuilder.ToString());
            DataSet ds = wps.GetQueryData(queryBuilder.ToString(), PageSize, PageIndex);
            // A null or empty page replies with a zero count and no list.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                sender.AddTextParam("recordCounts", "0");
                sender.Send(response);
                return;
            }
            sender.AddTextParam("RecordCount", counts.ToString());
            // The list goes out as HTML row markup built by CreateHtml rather than as data.
            sender.AddTextParam("WorkPlanList", CreateHtml(ds.Tables[0]));
            sender.Send(response);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        public void GetModel()
        {
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();
            string id = reader.GetTextValue("id");
            IWorkPlanBLL bll = new WorkPlanBLL(hisDataObj);
            // When no plan is found, nothing is written through the sender.
            WorkPlanMsgModel model = bll.GetModelById(id);
            BWorkPlanManage workPlanManage = new BWorkPlanManage(page);
            if (model != null)
            {
                sender.AddTextParam("PlanTypeName", model.PlanTypeName);
                sender.AddTextParam("PlanBeginDate", model.PlanBeginDate);
                sender.AddTextParam("PlanTypeId", model.PlanTypeId.ToString());
                sender.AddTextParam("PlanEndDate", model.PlanEndDate);
                sender.AddTextParam("PlanSimpleIntroduction", model.PlanSimpleIntroduction);
                sender.AddTextParam("PlanContent", model.PlanContent);
                // AcceptOptions comes from BWorkPlanManage. hidUserSysIds is the comma-separated
                // receiver sys id list, in the same form AddRecord and UpdateRecord read from
                // userSysIds.
                sender.AddTextParam("AcceptOptions", workPlanManage.GetOpnions(id));
                sender.AddTextParam("hidUserSysIds", GetReportOjbectUserSysIds(id));
                sender.Send(response);
            }
        }

        /// <summary>
        /// 增加记录
        /// </summary>
        public void AddRecord()
        {
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();
            string useSysIds = "";
            //汇报对象人员工作系统号
            useSysIds = reader.GetTextValue("userSysIds");
            //实现事务性操作
            ITransfer transfer = new Transfer();
            // Both BLL objects share this Transfer, so the plan row and all receiver rows are
            // finished together by ExecuteAll or undone together by RollbackTran.
            IWorkPlanBLL workplanBLL = new WorkPlanBLL(transfer, hisDataObj);
            IWorkPlanManageBLL workplanmanageBLL = new WorkPlanManageBLL(transfer, hisDataObj);
            WorkPlanMsgModel model = new WorkPlanMsgModel();
            //初始化实体
            model.InitByXML(reader.XmlDoc);
            //根据登陆的工作系统部门号查找部门名称 
            IDepartmentBL deptBLL = new DepartmentBL(hisDataObj);
            // Department and writer come from the session's UserGYMSysId and overwrite whatever
            // the XML set; a lookup that finds nothing leaves empty strings.
            ZYHISModel.Department dept = deptBLL.GetDepartmentBySystemUserID(hisDataObj.UserGYMSysId);
            string deptName = "";
            string deptId = "";
            if (dept != null)
            {
                deptName = dept.DeptName;
                deptId = dept.DeptId;
            }
            model.DeptName = deptName;
            model.DeptId = deptId;
            //根据工号查询姓名
            ISystemUserBL userBLL = new SystemUserBL(hisDataObj);
            ZYHISModel.User user = userBLL.GetSystemUserById(hisDataObj.UserGYMSysId);
            string userId = "";
            string userName = "";
            if (user != null)
            {
                userId = user.UserId;
                userName = user.UserName;
            }

            model.PlanWriter = userName;
            model.UserId = userId;
            model.UserGYMSysId = hisDataObj.UserGYMSysId;
            model.HospitalId = hisDataObj.HospitalId;
            try
            {
                if (!workplanBLL.AddNewRecord(model))
                {

                    throw new Exception("向work_plan_msg插入数据失败！");
                }
                // The new plan's id is read back as the current maximum id, so it relies on the
                // row just added holding the highest id.
                string workplan_msg_id = workplanBLL.GetMaxId();
                // AcceptPersons and userSysIds are parallel lists matched by position: names "A,B"
                // with ids "101,102" give rows (A,101) and (B,102). Fewer ids than names makes
                // sysIds[count] throw, which lands in the catch.
                string[] acceptPersons = reader.GetTextValue("AcceptPersons").Split(',');
                string[] sysIds = useSysIds.Split(',');
                int count = 0;
                foreach (string accpetPersonName in acceptPersons)
                {
                    WorkPlanAcceptPersonModel workplanpersonmodel = new WorkPlanAcceptPersonModel();
                    workplanpersonmodel.AcceptPerson = accpetPersonName;
                    workplanpersonmodel.WorkPlanMsgId = Convert.ToInt32(workplan_msg_id);
                    // Every new receiver starts with status "0", and its UserId is looked up from
                    // its sys id.
                    workplanpersonmodel.AcceptStatus = "0";
                    workplanpersonmodel.UserGYMSysId = sysIds[count];
                    workplanpersonmodel.UserId = userBLL.GetSystemUserById(sysIds[count]).UserId;
                    workplanpersonmodel.HospitalId = hisDataObj.HospitalId;
                    if (!workplanmanageBLL.AddNewRecord(workplanpersonmodel))
                    {
                        throw new Exception("向Work_plan_accept_person表插入数据失败！" + workplanpersonmodel.AcceptPerson);
                    }
                    count = count + 1;
                }
                transfer.ExecuteAll();
                sender.AddTextParam("state", "true");
                sender.Send(response);
                return;
            }
            catch
            {
                // Any exception, from a false return or a failed lookup, rolls back the shared
                // Transfer and replies state false; the message itself is not sent.
                transfer.RollbackTran();
                sender.AddTextParam("state", "false");
                sender.Send(response);
                return;
            }
        }
        /// <summary>
        /// 修改记录
        /// </summary>
        public void UpdateRecord()
        {
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            // id is normalised by JoinNumericIds before it is used in lookups and deletes.
            string Id = JoinNumericIds(reader.GetTextValue("id"));
            ITransfer transfer = new Transfer();
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();

            IWorkPlanBLL workplanBLL = new WorkPlanBLL(transfer, hisDataObj);
            IWorkPlanManageBLL workplanmanageBLL = new WorkPlanManageBLL(transfer, hisDataObj);
            // The stored plan is loaded first and then overlaid with fields from the request XML.
            WorkPlanMsgModel model = workplanBLL.GetModelById(Id);
            model.InitByXML(reader.XmlDoc);
            //根据登陆的工作系统部门号查找部门名称 
            IDepartmentBL deptBLL = new DepartmentBL(hisDataObj);
            ZYHISModel.Department dept = deptBLL.GetDepartmentBySystemUserID(hisDataObj.UserGYMSysId);
            string deptName = "";
            string deptId = "";
            if (dept != null)
            {
                deptName = dept.DeptName;
                deptId = dept.DeptId;
            }
            model.DeptName = deptName;
            model.DeptId = deptId;
            //根据工号查询姓名
            ISystemUserBL userBLL = new SystemUserBL(hisDataObj);
            ZYHISModel.User user = userBLL.GetSystemUserById(hisDataObj.UserGYMSysId);
            string userId = "";
            if (user != null)
            {
                userId = user.UserId;
            }
            // Only the sys id is set from the session here. Department comes from the lookup
            // above, and other fields keep what the stored model and the XML hold.
            model.UserGYMSysId = hisDataObj.UserGYMSysId;
            try
            {
                // An update is a delete and re-insert. Receiver rows go first, found by the plan
                // id, then the plan row; the model is then added as a new row whose new id is read
                // by GetMaxId.
                if (!workplanmanageBLL.DeleteRecord(workplanBLL.GetReportOjectIds(Id)))
                {
                    throw new Exception("work_plan_accept_person删除数据失败");
                }
                if (!workplanBLL.DeleteRecord(Id))
                {
                    throw new Exception("work_plan_msg删除数据失败");
                }

                string useSysIds = "";
                //汇报对象人员工作系统号
                useSysIds = reader.GetTextValue("userSysIds");
                string workplan_msg_id = "0";
                string[] acceptPersons = reader.GetTextValue("AcceptPersons").Split(',');
                string[] sysIds = useSysIds.Split(',');
                int count = 0;
                //保存数据
                if (!workplanBLL.AddNewRecord(model))
                {
                    throw new Exception("work_plan_msg添加失败！");
                }
                workplan_msg_id = workplanBLL.GetMaxId();
                //循环添加数据
                foreach (string accpetPersonName in acceptPersons)
                {
                    // Receivers are rebuilt from the request with status "0" and empty opinion and
                    // date, so earlier responses are cleared on every update. Ids pair with names
                    // by position, as in AddRecord.
                    WorkPlanAcceptPersonModel workplanpersonmodel = new WorkPlanAcceptPersonModel();
                    workplanpersonmodel.AcceptPerson = accpetPersonName;
                    workplanpersonmodel.AcceptStatus = "0";
                    workplanpersonmodel.AccpetPersonOpinion = "";
                    workplanpersonmodel.AcceptDate = "";
                    workplanpersonmodel.WorkPlanMsgId = Convert.ToInt32(workplan_msg_id);
                    workplanpersonmodel.UserGYMSysId = sysIds[count];
                    workplanpersonmodel.UserId = userBLL.GetSystemUserById(sysIds[count]).UserId;
                    workplanpersonmodel.HospitalId = hisDataObj.HospitalId;
                    if (!workplanmanageBLL.AddNewRecord(workplanpersonmodel))
                    {
                        throw new Exception("work_plan_accept_person添加失败");
                    }
                    count = count + 1;
                }
                // All deletes and inserts finish together here; any failure before this point
                // rolls them all back in the catch.
                transfer.ExecuteAll();
                sender.AddTextParam("state", "true");
                sender.Send(response);
            }
            catch
            {
                transfer.RollbackTran();
                sender.AddTextParam("state", "false");
                sender.Send(response);
            }
        }

        /// <summary>
        /// 获取计划提醒信息
        /// </summary>
        public void GetAlertInfo()
        {
            IWorkPlanBLL wps = new WorkPlanBLL(hisDataObj);
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();
            // Counts plans for the session's sys id and hospital whose end date, cut to
            // yyyy-mm-dd, is today or later. QueryData uses the same condition for ReAlertInfo.
            int count = wps.GetQueryDataCounts(" convert(char(10),[plan_end_date],120) >= convert(char(10),getdate(),120) And user_sys_id='" + hisDataObj.UserGYMSysId + "' and hospital_id='" + hisDataObj.HospitalId + "' ");
            StringBuilder sb = new StringBuilder();

            sb.Append("<br /><div text-align:center style=\"margin:0 auto;\">工作计划提醒</div><br />");
            // The link calls the client function ToPlanAlerInfo; with 3 plans the text reads
            // 您还有<span>3</span>个未完成工作计划.
            sb.Append("<a href='#' onclick='ToPlanAlerInfo()'>您还有<span>" + count + "</span>个未完成工作计划</a>");
            // With no open plans, only state false is sent and the built markup is dropped.
            if (count == 0)
            {
                sender.AddTextParam("state", "false");
                sender.Send(response);
                return;
            }
            sender.AddTextParam("state", "true");
            sender.AddTextParam("Message", sb.ToString());
            sender.Send(response);
        }

        /// <summary>
        /// 删除记录（支持批量删除）
        /// </summary>
        public void DeleteRecord()
        {
            string id;
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();
            // ids may list several plans; for example, "5, 9,abc" becomes "5,9" for a batch
            // delete.
            id = JoinNumericIds(reader.GetTextValue("ids"));
            //实现事务性操作
            ITransfer transfer = new Transfer();
            IWorkPlanBLL workplanBLL = new WorkPlanBLL(transfer, hisDataObj);
            IWorkPlanManageBLL workplanmanageBLL = new WorkPlanManageBLL(transfer, hisDataObj);
            try
            {
                // All listed plan rows are deleted in one call, then each id's receiver rows are
                // looked up and deleted. A false result at any step throws, so the catch rolls
                // everything back and also closes the Transfer.
                if (!workplanBLL.DeleteRecord(id))
                {
                    throw new Exception("work_plan_msg 删除失败");
                }
                string[] s = id.Split(',');
                foreach (string Id in s)
                {
                    if (!workplanmanageBLL.DeleteRecord(workplanBLL.GetReportOjectIds(Id)))
                    {
                        throw new Exception("work_plan_accept_person删除失败");
                    }
                }
                transfer.ExecuteAll();
                sender.AddTextParam("state", "true");
                sender.Send(response);
            }
            catch
            {
                transfer.RollbackTran();
                transfer.Close();
                sender.AddTextParam("state", "false");
                sender.Send(response);
            }
        }

        /// <summary>
        /// 判断计划记录是否被操作过
        /// </summary>
        public void IsAccept()
        {
            string Id = "";
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();
            Id = reader.GetTextValue("id");
            // Uses the parameterless WorkPlanBLL constructor, unlike the other handlers.
            IWorkPlanBLL bll = new WorkPlanBLL();

            DataSet dsAccept = bll.GetAccept(Id);
            // Replies true as soon as any row's first column, trimmed, equals "1". No rows, a null
            // result or no such row give false.
            if (dsAccept != null && dsAccept.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsAccept.Tables[0].Rows)
                {
                    if (dr[0].ToString().Trim() == "1")
                    {
                        sender.AddTextParam("state", "true");
                        sender.Send(response);
                        return;
                    }
                }
                sender.AddTextParam("state", "false");
                sender.Send(response);
            }
            else
            {
                sender.AddTextParam("state", "false");
                sender.Send(response);
            }

        }

        /// <summary>
        /// 根据工作计划ID，获取汇报对象人员工作系统号
        /// </summary>
        /// <param name="id">工作计划ID</param>
        /// <returns>对象人员工作系统号，以','隔开</returns>
        private string GetReportOjbectUserSysIds(string id)
        {
            IWorkPlanBLL workplanBLL = new WorkPlanBLL(hisDataObj);
            IWorkPlanManageBLL confirmBLL = new WorkPlanManageBLL(hisDataObj);
            // Receiver row ids for the plan are placed in an id IN condition and fetched as a
            // single page of up to 10000 rows.
            string personIds = workplanBLL.GetReportOjectIds(id);
            string queryw = string.Format("id in ({0})", personIds);
            DataSet ds = confirmBLL.GetQueryData(queryw, 10000, 1);
            StringBuilder sb = new StringBuilder();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    sb.Append(dr["user_sys_id"].ToString() + ",");
                }
                // Each user_sys_id is followed by a comma and the last comma is cut: rows 101 and
                // 102 give "101,102,", returned as "101,102". No rows give an empty string.
                return sb.ToString().Substring(0, sb.Length - 1);
            }
            else return "";

        }

        /// <summary>
        /// 将以','隔开的记录Id整理为数字Id列表
        /// </summary>
        /// <param name="ids">以','隔开的记录Id</param>
        /// <returns>以','隔开的数字Id</returns>
        private static string JoinNumericIds(string ids)
        {
            // Null becomes an empty list. Each piece is trimmed and kept only if int.TryParse
            // accepts it, then rewritten from the number: " 4,x, 07" gives "4,7". A value beyond
            // int range is dropped.
            List<string> idList = new List<string>();
            foreach (string idText in (ids ?? "").Split(','))
            {
                int idValue;
                if (int.TryParse(idText.Trim(), out idValue))
                {
                    idList.Add(idValue.ToString());
                }
            }
            return string.Join(",", idList.ToArray());
        }

        /// <summary>
        /// 根据工作计划记录Id，获取汇报对象人员姓名
        /// </summary>
        /// <param name="id">工作计划记录Id</param>
        /// <returns>汇报对象人员姓名</returns>
        private string GetReportOjectNames(string id)
        {
            IWorkPlanBLL workplanBLL = new WorkPlanBLL();


            // CreateHtml calls this once per listed row, so each plan on a page costs a separate
            // name lookup.
            return workplanBLL.GetReportOjectNames(id);

        }

        /// <summary>
        ///创建表格 
        /// </summary>
        /// <param name="dt"></param>
        /// <returns>返回表格html代码</returns>
        private string CreateHtml(DataTable dt)
        {
            // Builds only tr and td markup for the client to place in its table. Each row's id is
            // row[0], repeated in a hidden first cell, and a click calls the client function
            // trClickFun. The text cells are HTML-encoded, including the receiver names fetched
            // per row.
            StringBuilder sb = new StringBuilder();
            foreach (DataRow row in dt.Rows)
            {
                sb.Append("<tr id=" + row[0].ToString() + " onclick='trClickFun(this)'>");
                sb.Append("<td  style=\"display:none\" >" + row[0].ToString() + "</td>");
                sb.Append("<td><input type='checkbox' /></td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_type_name"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_writer"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["dept_name"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_begin_date"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_end_date"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_simple_introduction"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["plan_write_date"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(GetReportOjectNames(row[0].ToString())) + "</td>");

            }
            return sb.ToString();
        }

    }
}
