/*
 * Serves the AJAX actions behind the SMS pages: phone users, outgoing phone messages, and phone
 * groups with their member lists. The constructor reads the "para" request parameter and calls one
 * handler. Each handler reads its inputs through ZYXmlAjaxGet, calls a PhoneUser, PhoneMessage,
 * PhoneGroup or PhoneGroupUser BLL, and writes one reply through ZYXmlAjaxSend. That reply carries
 * the data fields first and then "re", which is "ok" on success and otherwise an error message.
 * Handlers that write several records share one Transfer, commit with ExecuteAll and roll back on
 * failure. User input is placed into WHERE fragments only after passing through SqlText or SqlIds.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using IXLETIX.MessageManage;
using ZYHISModel;
using ZYHISDAL;
using ZYUtilTools;
using ZYHISModel.ZYOA.MssageManage;
using ZYHISBLLComm;

namespace IXLETIX
{
    /// <summary>
    /// 手机消息
    /// </summary>
    public class BPhoneMessage : AbstractBound
    {
        /// <summary>
        /// Both fields are set in the constructor before dispatch, because every handler reads
        /// request parameters and writes its reply through them.
        /// </summary>
        HttpRequest request;
        HttpResponse response;
        /// <summary>
        /// Picks and runs the handler for this request while the object is being built, so creating
        /// the object is the whole request cycle.
        /// </summary>
        public BPhoneMessage(AbstractSubPage page)
            : base(page)
        {
            request = page.Request;
            response = page.Response;
            try
            {
                // A "para" value that matches no case runs nothing, and no reply is written.
                // "GetPhoneUsers", "GetPhoneUsers1" and "GetUsers" all go to GetPhoneUsers, which
                // reads "para" again to choose its output format.
                switch (page.Request.Params["para"])
                {
                    #region 短信群组
                    case "SearchPhoneUsers":
                        SearchPhoneUsers();
                        break;
                    case "SavePhoneUsers":
                        SavePhoneUsers();
                        break;
                    case "DelPhoneUsers":
                        DelPhoneUsers();
                        break;                    
                    case "GetPhoneUsers":
                        GetPhoneUsers();
                        break;
                    case "GetPhoneUsers1":
                        GetPhoneUsers();
                        break;
                    case "GetUsers":
                        GetPhoneUsers();
                        break;
                    case "GetOrderNo":
                        GetOrderNo();
                        break;
                    #endregion
                    #region 消息信息
                    case "SearchPhoneMessages":
                        SearchPhoneMessages();
                        break;
                    case "SavePhoneMessages":
                        SavePhoneMessages();
                        break;
                    case "DelPhoneMessages":
                        DelPhoneMessages();
                        break;
                    #endregion
                    #region 手机群组维护
                    case "SavePhoneGroupUser":
                        SavePhoneGroupUser();
                        break;
                    case "SearchPhoneGroups":
                        SearchPhoneGroups();
                        break;
                    case "SavePhoneGroup":
                        SavePhoneGroup();
                        break;
                    case "DelPhoneGroups":
                        DelPhoneGroups();
                        break;
                    case "GetPhoneGroup":
                        GetPhoneGroup();
                        break;
                    case "GetPhoneGroupDDL":
                        GetPhoneGroupDDL();
                        break;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Only exceptions thrown outside a handler's own try block get here, for example
                // from building ZYXmlAjaxGet or from Send. They are logged under this class name
                // and replaced with a generic error.
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                throw new Exception("出现错误");
            }
        }
        /// <summary>
        /// 获取排序号
        /// </summary>
        private void GetOrderNo()
        {
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneUserBLL pub = new PhoneUserBLL(hisDataObj);
            // Suggests the next display order number for a new phone user. The reply has no "re"
            // field, only "OrderNo".
            string OrderNo = "1";
            try
            {
                // The clause sorts users by ORDER_NO descending. The returned model's OrderNo plus
                // one becomes the proposal, so a top value of 7 yields "8".
                PhoneUserModel pum = pub.GetModel(" 1=1 ORDER BY ORDER_NO DESC");
                if (pum != null)
                    OrderNo = (pum.OrderNo + 1).ToString();
            }
            catch
            {
                // An empty table (null model) or any lookup error falls back to "1", so the client
                // always receives a number.
                OrderNo = "1";
            }
            zas.AddTextParam("OrderNo", OrderNo);
            zas.Send(response);
        }
        /// <summary>
        /// 获取手机用户
        /// </summary>
        private void GetPhoneUsers()
        {
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneUserBLL pub = new PhoneUserBLL(hisDataObj);
            string PhoneGroupId = "";
            string PhoneGroupId1 = "";
            string resultvalue = "ok";
            try
            {
                string StrWhere = "";
                string id = zxa.GetTextValue("id");
                // A non-empty "id" loads that user directly and skips all other filters, including
                // the INVALID_FLAG check.
                if (!string.IsNullOrEmpty(id))
                    StrWhere = " USER_ID = " + SqlIds(id);
                else
                {
                    PhoneGroupId = zxa.GetTextValue("PhoneGroupId");
                    string UserName = zxa.GetTextValue("UserName");
                    // With no id, only users with INVALID_FLAG = 0 are listed. The group and
                    // exact-name filters below are added to that.
                    StrWhere = " INVALID_FLAG = 0";
                    // "-1" means "all groups", so no membership subquery is added.
                    if (PhoneGroupId != "-1")
                        StrWhere += " AND USER_ID IN (SELECT USER_ID FROM ZYOA.OA.PHONE_GROUP_USER WHERE PHONE_GROUP_ID = " + SqlIds(PhoneGroupId) + ")";
                    if (UserName != "")
                        StrWhere += " AND USER_NAME = '" + SqlText(UserName) + "'";
                }
                DataSet ds = pub.GetList(StrWhere);
                if (ds == null || ds.Tables.Count <= 0)
                {
                    resultvalue = "获取数据失败！";
                }
                else
                {
                    // "GetUsers" returns the raw table as a collection. The other two actions
                    // return HTML table rows built by GetPhoneUsersByGroup.
                    if (request.Params["para"] == "GetUsers")
                    {
                        zas.AddCollectParam("PhoneUsers", ds.Tables[0]);
                    }
                    else
                    {
                        //新增手机群组
                        if (request.Params["para"] == "GetPhoneUsers1")
                            zas.AddTextParam("PhoneUsers", GetPhoneUsersByGroup(ds, ""));
                        else
                        {
                            // The rows may be filtered by PhoneGroupId, but the checkboxes are
                            // ticked for membership in PhoneGroupId1, which is a separate
                            // parameter.
                            PhoneGroupId1 = zxa.GetTextValue("PhoneGroupId1");
                            zas.AddTextParam("PhoneUsers", GetPhoneUsersByGroup(ds, PhoneGroupId1));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported through "re" rather than rethrown, so the client still gets
                // a reply.
                resultvalue = ex.Message;
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 按分组获取手机用户数据集
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="PhoneGroupId"></param>
        /// <returns></returns>
        private string GetPhoneUsersByGroup(DataSet ds, string PhoneGroupId)
        {
            StringBuilder strHtmlCode = new StringBuilder();
            string IsChecked = "";
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Checkboxes are pre-ticked only for the "GetPhoneUsers" action. For other actions
                // the && stops before IsInCurrentGroup runs, so the empty group id passed for
                // "GetPhoneUsers1" never reaches a query. When ticking does apply, each row costs
                // one extra database query.
                if (request.Params["para"] == "GetPhoneUsers" && IsInCurrentGroup(dr["user_id"].ToString(), PhoneGroupId))
                    IsChecked = "checked='true'";
                else
                    IsChecked = "";
                // The row's userid attribute carries USER_ID so the client can collect the ticked
                // users. Name and phone number are HTML-encoded; ORDER_NO is written as it is.
                strHtmlCode.Append("<tr userid='" + dr["USER_ID"] + "'>");
                strHtmlCode.Append("<td align='center'><input type='checkbox' " + IsChecked + "/></td>");
                strHtmlCode.Append("<td align='center'>" + dr["ORDER_NO"] + "</td>" +
                                         "<td>" + HttpUtility.HtmlEncode(dr["USER_NAME"].ToString()) + "</td>" +
                                         "<td>" + HttpUtility.HtmlEncode(dr["USER_PHONENUM"].ToString()) + "</td>" + 
                                         "</tr>");
            }
            return strHtmlCode.ToString();
        }
        /// <summary>
        /// 判断用户是否在群组中
        /// </summary>
        /// <param name="id"></param>
        /// <param name="PhoneGroupId"></param>
        /// <returns></returns>
        private bool IsInCurrentGroup(string id, string PhoneGroupId)
        {
            // Matches the one user only if that user also has a row in PHONE_GROUP_USER for the
            // given group. Both values must pass SqlIds.
            string strWhere = " USER_ID = " + SqlIds(id) + " AND USER_ID IN (SELECT USER_ID FROM ZYOA.OA.PHONE_GROUP_USER WHERE PHONE_GROUP_ID = " + SqlIds(PhoneGroupId) + ")";
            IPhoneUserBLL pub = new PhoneUserBLL(hisDataObj);
            DataSet ds = pub.GetList(strWhere);
            // Membership is true when the query returns at least one row. A null DataSet counts as
            // "not a member".
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
              return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 删除手机消息
        /// </summary>
        private void DelPhoneMessages()
        {
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneMessageBLL pmb = new PhoneMessageBLL(hisDataObj);
            string resultvalue = "ok";
            try
            {
                string ids = zxa.GetTextValue("ids");
                // "ids" is a comma-separated list such as "3,5,9". It becomes MESSAGE_ID IN
                // (3,5,9). A false result from Del is reported as a failure without throwing.
                string StrWhere = " MESSAGE_ID IN (" + SqlIds(ids) + ")";
                if (!pmb.Del(StrWhere))
                    resultvalue = "删除失败！";
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 保存手机消息
        /// </summary>
        private void SavePhoneMessages()
        {
            // All message inserts share this Transfer, so either every recipient's record is
            // committed or none is.
            ITransfer tran = new Transfer();
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneMessageBLL pmb = new PhoneMessageBLL(tran, hisDataObj);
            PhoneMessageModel pmm = new PhoneMessageModel();
            string resultvalue = "ok";
            try
            {
                string MessageContent = zxa.GetTextValue("MessageContent");
                string PhoneNumbers = zxa.GetTextValue("PhoneNumbers");
                // Each comma-separated entry becomes one message record with the same content, so
                // "a,b" adds two records. Splitting an empty string yields one empty entry.
                string[] sArray = PhoneNumbers.Split(',');
                foreach (string sNumber in sArray)
                {
                    // The same model instance is refilled for every number. Only SendPhonenum
                    // changes between iterations. SendFlag 0, source "OA信息", and the shared time
                    // for send, expected and create time are the same each time.
                    pmm.MessageContent = MessageContent;
                    pmm.SendPhonenum = sNumber;
                    pmm.SendFlag = 0;
                    pmm.SendTime = DateTime.Now;
                    pmm.Sourse = "OA信息";
                    pmm.ExpectTime = pmm.SendTime;
                    pmm.CreateTime = pmm.SendTime;
                    if (!pmb.Add(pmm))
                        throw new Exception("短信发送失败！");
                }
                // The commit runs only after every Add has returned true. The first false Add
                // throws, which skips the commit.
                tran.ExecuteAll();
            }
            catch (Exception ex)
            {
                // The rollback discards every insert made before the failure, and the exception
                // text becomes "re".
                tran.RollbackTran();
                resultvalue = ex.Message;
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 删除手机用户
        /// </summary>
        private void DelPhoneUsers()
        {
            // User rows and their group-membership rows are deleted in one transaction, so users
            // are not left half-removed from groups.
            ITransfer tran = new Transfer();
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneUserBLL pub = new PhoneUserBLL(tran, hisDataObj);
            IPhoneGroupUserBLL pgu = new PhoneGroupUserBLL(tran, hisDataObj);
            string resultvalue = "ok";
            try
            {
                string ids = zxa.GetTextValue("ids");
                // The same USER_ID IN (...) clause is used for both tables, so the ids apply to
                // the user table and to the group-user table alike.
                string StrWhere = " USER_ID IN (" + SqlIds(ids) + ")";
                if (!pub.Del(StrWhere))
                    throw new Exception("删除失败！");
                // If either delete reports false, the exception skips ExecuteAll and the catch
                // rolls back both.
                if (!pgu.Del(StrWhere))
                    throw new Exception("删除失败！");
                tran.ExecuteAll();
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
                tran.RollbackTran();
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 保存手机用户
        /// </summary>
        private void SavePhoneUsers()
        {
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneUserBLL pub = new PhoneUserBLL(hisDataObj);
            PhoneUserModel pum = new PhoneUserModel();
            string resultvalue = "ok";
            try
            {
                bool flag = false;
                // Convert.ToInt32 throws on non-numeric text. That error message is sent back as
                // "re".
                pum.UserId = Convert.ToInt32(zxa.GetTextValue("ID"));
                pum.UserName = zxa.GetTextValue("UserName");
                pum.UserPhonenum = zxa.GetTextValue("UserPhonenum");
                // Only the exact string "0" marks the user as valid. Any other value, including an
                // empty one, sets InvalidIs to true.
                if (zxa.GetTextValue("InvalidFlag") == "0")
                    pum.InvalidIs = false;
                else
                    pum.InvalidIs = true;
                pum.OrderNo = Convert.ToInt32(zxa.GetTextValue("OrderNo"));
                pum.UserClass = Convert.ToInt32(zxa.GetTextValue("UserClass"));
                // An ID of -1 marks a new user and inserts it; any other ID updates the existing
                // row.
                if (pum.UserId == -1)
                {
                    flag = pub.Add(pum);
                }
                else
                    flag = pub.Update(pum);
                if (!flag)
                    resultvalue = "保存失败！";
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }        

        /// <summary>
        /// 搜索手机用户
        /// </summary>
        public void SearchPhoneUsers()
        {
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneUserBLL pub = new PhoneUserBLL(hisDataObj);
            StringBuilder strWhere = new StringBuilder();
            string resultvalue = "";
            string pageCount = "1";
            string htmlCode = "";
            string totalCount = "";
            string rowCount = "0";
            try
            {
                #region 获取参数
                string pageIndex = zxa.GetTextValue("PageIndex");
                string pageSize = zxa.GetTextValue("PageSize");
                string inputstr = zxa.GetTextValue("inputstr");
                string UserClass = zxa.GetTextValue("UserClass");
                string PhoneGroupId = zxa.GetTextValue("PhoneGroupId");
                // Each filter starts with " AND", so strWhere holds extra conditions rather than a
                // complete clause. It stays empty when no filter is set. The search text is
                // matched as a substring of name or phone number.
                if (!string.IsNullOrEmpty(inputstr))
                    strWhere.Append(" AND (USER_NAME LIKE '%" + SqlText(inputstr) + "%' OR USER_PHONENUM LIKE '%" + SqlText(inputstr) + "%')");
                // "-1" means no class filter and "-1" for the group means all groups. Other values
                // must be numeric because of SqlIds.
                if (UserClass != "-1")
                    strWhere.Append(" AND USER_CLASS = " + SqlIds(UserClass));
                if (PhoneGroupId != "-1")
                    strWhere.Append(" AND USER_ID IN (SELECT USER_ID FROM ZYOA.OA.PHONE_GROUP_USER WHERE PHONE_GROUP_ID = " + SqlIds(PhoneGroupId) + ")");
                #endregion
                // pageIndex and pageSize are passed through as strings without checks. The paging
                // call returns several tables that are read by position below.
                DataSet ds = pub.GetListByStrWherePaging(strWhere.ToString(), pageIndex, pageSize, "");
                #region 给参数赋值
                // Table 0 row 0 holds the row count and table 1 the page count. Table 2 holds the
                // page's rows and table 3 a further count. A missing table or row throws, and that
                // error is reported through "re".
                rowCount = Convert.ToString(ds.Tables[0].Rows[0][0]);
                pageCount = Convert.ToString(ds.Tables[1].Rows[0][0]);
                htmlCode = CreateHtmlPhoneUsers(ds.Tables[2]);
                totalCount = Convert.ToString(ds.Tables[3].Rows[0][0]);
                zas.AddTextParam("rowCount", rowCount);
                zas.AddTextParam("pageCount", pageCount);
                zas.AddTextParam("htmlCode", htmlCode);
                #endregion
                resultvalue = "ok";
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 搜索手机消息
        /// </summary>
        public void SearchPhoneMessages()
        {
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneMessageBLL pmb = new PhoneMessageBLL(hisDataObj);
            StringBuilder strWhere = new StringBuilder();
            string resultvalue = "";
            string pageCount = "1";
            string htmlCode = "";
            string totalCount = "";
            string rowCount = "0";
            try
            {
                #region 获取参数
                string pageIndex = zxa.GetTextValue("PageIndex");
                string pageSize = zxa.GetTextValue("PageSize");
                string dtm1 = zxa.GetTextValue("dtm1");
                string dtm2 = zxa.GetTextValue("dtm2");
                string inputstr = zxa.GetTextValue("inputstr");
                // Searches message content and destination number by substring.
                if (!string.IsNullOrEmpty(inputstr))
                    strWhere.Append(" AND (A.MESSAGE_CONTENT LIKE '%" + SqlText(inputstr) + "%' OR A.SEND_PHONENUM LIKE '%" + SqlText(inputstr) + "%')");
                // The dates are compared as quoted literals with inclusive bounds: dtm1 is the
                // earliest and dtm2 the latest CREATE_TIME. Either bound may be left empty.
                if (!string.IsNullOrEmpty(dtm1))
                    strWhere.Append(" AND A.CREATE_TIME >= '" + SqlText(dtm1) + "'");
                if (!string.IsNullOrEmpty(dtm2))
                    strWhere.Append(" AND A.CREATE_TIME <= '" + SqlText(dtm2) + "'");
                #endregion
                // Reads the same positional table layout as SearchPhoneUsers: counts in tables 0
                // and 1, rows in table 2.
                DataSet ds = pmb.GetListByStrWherePaging(strWhere.ToString(), pageIndex, pageSize, "");
                #region 给参数赋值
                rowCount = Convert.ToString(ds.Tables[0].Rows[0][0]);
                pageCount = Convert.ToString(ds.Tables[1].Rows[0][0]);
                htmlCode = CreateHtmlPhoneMessages(ds.Tables[2]);
                totalCount = Convert.ToString(ds.Tables[3].Rows[0][0]);
                zas.AddTextParam("rowCount", rowCount);
                zas.AddTextParam("pageCount", pageCount);
                zas.AddTextParam("htmlCode", htmlCode);
                #endregion
                resultvalue = "ok";
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 生成手机用户HTML代码
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string CreateHtmlPhoneUsers(DataTable dt)
        {
            StringBuilder strHtmlCode = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                // The row id is USER_ID. A single click calls the page's trClickFun and a double
                // click opens DisplayDialog for that user.
                strHtmlCode.Append("<tr id='" + dr["USER_ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["USER_ID"] + "')>");
                strHtmlCode.Append("<td><input type='checkbox' /></td>");
                strHtmlCode.Append("<td>" + dr["ORDER_NO"] + "</td>" +
                                         "<td>" + HttpUtility.HtmlEncode(dr["USER_NAME"].ToString()) + "</td>" +
                                         "<td>" + HttpUtility.HtmlEncode(dr["USER_PHONENUM"].ToString()) + "</td>" +
                                         "<td>" + (dr["USER_CLASS"].ToString() == "0" ? "否":"是") + "</td>" +
                                         "</tr>");
            }
            return strHtmlCode.ToString();
        }        
        /// <summary>
        /// 生成手机消息HTML代码
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string CreateHtmlPhoneMessages(DataTable dt)
        {
            StringBuilder strHtmlCode = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                // The row id is MESSAGE_ID, so ticked rows can be collected into the "ids" list
                // used by DelPhoneMessages.
                strHtmlCode.Append("<tr id='" + dr["MESSAGE_ID"] + "'>");
                strHtmlCode.Append("<td><input type='checkbox' /></td>");
                strHtmlCode.Append("<td>" + HttpUtility.HtmlEncode(dr["USER_NAME"].ToString()) + "</td>" +
                                         "<td>" + HttpUtility.HtmlEncode(dr["SEND_PHONENUM"].ToString()) + "</td>" +
                                         "<td>" + HttpUtility.HtmlEncode(dr["MESSAGE_CONTENT"].ToString()) + "</td>" +
                                         "<td>" + HttpUtility.HtmlEncode(dr["CREATE_TIME"].ToString()) + "</td>" +
                                         "<td>" + (dr["SEND_FLAG"].ToString() == "1" ? "是" : "否") + "</td>" +
                                         "</tr>");
            }
            return strHtmlCode.ToString();
        }
        /// <summary>
        /// 保存手机群组对应人员记录
        /// </summary>
        public void SavePhoneGroupUser()
        {
            ITransfer tran = new Transfer();
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneGroupUserBLL pgu = new PhoneGroupUserBLL(tran, hisDataObj);
            PhoneGroupUserModel pgum = new PhoneGroupUserModel();
            string resultvalue = "ok";
            try
            {
                pgum.PhoneGroupId = Convert.ToInt32(zxa.GetTextValue("PhoneGroupId"));
                // Membership is replaced, not merged: all rows for the group are deleted first and
                // the ticked users are re-added, all in one transaction.
                if (!pgu.Del(" PHONE_GROUP_ID = " + pgum.PhoneGroupId))
                    throw new Exception("保存失败！");
                // An empty "userids" leaves the group with no members, because only the delete
                // runs before the commit.
                if (!string.IsNullOrEmpty(zxa.GetTextValue("userids")))
                {
                    string[] sArray = zxa.GetTextValue("userids").Split(',');
                    foreach (string sNumber in sArray)
                    {
                        // One model is reused with a fixed group id; only UserId changes per
                        // entry. A non-numeric entry throws and rolls back the whole save,
                        // including the delete.
                        pgum.UserId = Convert.ToInt32(sNumber);
                        if (!pgu.Add(pgum))
                            throw new Exception("保存失败！");
                    }
                }
                // The delete and every insert are committed together here.
                tran.ExecuteAll();
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
                tran.RollbackTran();
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 搜索手机群组记录
        /// </summary>
        public void SearchPhoneGroups()
        {
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneGroupBLL pgb = new PhoneGroupBLL(hisDataObj);
            StringBuilder strWhere = new StringBuilder();
            string resultvalue = "ok";
            string htmlCode = "";
            try
            {
                #region 获取参数
                string inputstr = zxa.GetTextValue("inputstr");
                // The group name is matched as a substring. With no text, the fragment is empty
                // and all groups that GetQueryResult returns are listed.
                if (!string.IsNullOrEmpty(inputstr))
                    strWhere.Append(" AND GROUP_NAME LIKE '%" + SqlText(inputstr) + "%'");
                #endregion
                DataSet ds = pgb.GetQueryResult(strWhere.ToString());
                // A DataSet with no tables yields an empty htmlCode rather than an error.
                if (ds.Tables.Count > 0)
                    htmlCode = CreatePhoneGroupHtmlCode(ds.Tables[0]);
                zas.AddTextParam("htmlCode", htmlCode);
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 生成手机群组HTML代码
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string CreatePhoneGroupHtmlCode(DataTable dt)
        {
            StringBuilder strHtmlCode = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                // Rows carry the group ID so clicking selects the row and double-clicking opens
                // the edit dialog.
                strHtmlCode.Append("<tr id='" + dr["ID"] + "' onclick=trClickFun(this) ondblclick=DisplayDialog('" + dr["ID"] + "')>");
                strHtmlCode.Append("<td align='center'><input type='checkbox'></td>");
                strHtmlCode.Append("<td >" + HttpUtility.HtmlEncode(dr["GROUP_NAME"].ToString()) + "</td>");
                // Both links call SelectUsers with the group id. The mode is "WH" for the
                // maintain-members link (维护群组) and "CK" for the view-members link (查看群组).
                strHtmlCode.Append("<td ><a href='#' onclick=SelectUsers('" + dr["ID"] + "','WH') >维护群组</a>" + 
                    "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + 
                    "<a href='#' onclick=SelectUsers('" + dr["ID"] + "','CK')>查看群组</a></td>");
                strHtmlCode.Append("</tr>");
            }
            return strHtmlCode.ToString();
        }
        /// <summary>
        /// 保存手机群组
        /// </summary>
        public void SavePhoneGroup()
        {
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneGroupBLL pgb = new PhoneGroupBLL(hisDataObj);
            PhoneGroupModel pgm = new PhoneGroupModel();
            string resultvalue = "ok";
            try
            {
                // An ID of -1 creates a new group; any other value updates that group. FlagInvalid
                // is stored as the raw text received.
                pgm.ID = Convert.ToInt32(zxa.GetTextValue("ID"));
                pgm.GroupName = zxa.GetTextValue("GroupName");
                pgm.FlagInvalid = zxa.GetTextValue("FlagInvalid");
                bool saved;
                if (pgm.ID == -1)
                    saved = pgb.Add(pgm); 
                else
                    saved = pgb.Update(pgm);
                if (!saved)
                    throw new Exception("保存失败！");
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 删除手机群组
        /// </summary>
        public void DelPhoneGroups()
        {
            ITransfer tran = new Transfer();
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneGroupUserBLL pgu = new PhoneGroupUserBLL(tran, hisDataObj);
            string resultvalue = "ok";
            try
            {
                // The ids are checked once with SqlIds and the same list is reused in both clauses
                // below, e.g. "4,7" gives IN (4,7).
                string ids = SqlIds(zxa.GetTextValue("ids"));
                // The first step calls ToCancel with the ids. The second removes all membership
                // rows of those groups. Both run inside one Transfer, so a false result from
                // either rolls back both.
                if (!pgu.ToCancel("ID IN (" + ids + ")"))
                    throw new Exception("删除失败！");
                if (!pgu.Del(" PHONE_GROUP_ID IN (" + ids + ")"))
                    throw new Exception("删除失败！");
                tran.ExecuteAll();
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
                tran.RollbackTran();
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 获取手机群组记录信息
        /// </summary>
        public void GetPhoneGroup()
        {
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneGroupBLL pgb = new PhoneGroupBLL(hisDataObj);
            PhoneGroupModel pgm = new PhoneGroupModel();
            string resultvalue = "ok";
            try
            {
                string id = zxa.GetTextValue("id");
                // The id is passed to GetModelById as the raw request value, without SqlIds.
                pgm = pgb.GetModelById(id);
                // A missing group turns into an error in "re", and GroupName and FlagInvalid are
                // not sent.
                if (pgm == null)
                    throw new Exception("获取群组信息失败！");
                zas.AddTextParam("GroupName", pgm.GroupName);
                zas.AddTextParam("FlagInvalid", pgm.FlagInvalid);
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 获取手机群组ddl
        /// </summary>
        public void GetPhoneGroupDDL()
        {
            ZYXmlAjaxGet zxa = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend zas = new ZYXmlAjaxSend();
            IPhoneGroupBLL pgb = new PhoneGroupBLL(hisDataObj);
            string resultvalue = "ok";
            try
            {
                StringBuilder sbHtmlCode = new StringBuilder();
                // Only groups with FLAG_INVALID = '0' are offered, sorted by name. The fragment
                // includes ORDER BY, so it must stay at the end of the query.
                DataSet ds = pgb.GetQueryResult(" AND FLAG_INVALID = '0' ORDER BY GROUP_NAME");               
                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // The option value is attribute-encoded and the visible text is
                        // HTML-encoded.
                        sbHtmlCode.Append("<option value='" + HttpUtility.HtmlAttributeEncode(dr["ID"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["GROUP_NAME"].ToString()) + "</option>");
                    }
                }
                zas.AddTextParam("htmlCode", sbHtmlCode.ToString());
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
            }
            zas.AddTextParam("re", resultvalue);
            zas.Send(response);
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, e.g. it's
            // becomes it''s. Null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 校验以逗号分隔的数字参数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlIds(string value)
        {
            // Accepts only optionally signed integers separated by commas, with spaces allowed
            // around them, e.g. " 1, -2,3 ". Anything else, such as "1;2" or "a", throws "参数错误！".
            // Null and empty values are returned unchanged without a check.
            if (!string.IsNullOrEmpty(value) && !Regex.IsMatch(value, @"^\s*-?\d+(\s*,\s*-?\d+)*\s*$"))
                throw new Exception("参数错误！");
            return value;
        }
    }
}
