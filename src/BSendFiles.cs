/*
 * Serves the AJAX actions for outgoing document records (title, content, recipients and
 * attachments) of the current user. The constructor reads the "para" request value and runs
 * exactly one handler; each handler reads its inputs through ZYXmlAjaxGet, calls SendFilesBLL and
 * related business objects, and writes its reply through ZYXmlAjaxSend, except Upload, which
 * writes plain text. AddSendFiles, Update and Delete pass one Transfer to their writing business
 * objects, call ExecuteAll only once every step has succeeded, and call RollbackTran on failure.
 * Attachments are uploaded first under a client guid, and AddSendFiles later re-keys them to the
 * new record id. Filter strings are built by concatenation, and SqlText and SqlIdList clean the
 * request values that go into them.
 */
using ZYHISBLLComm;
using ZYHISModel;
using ZYUtilTools;
using System;
using System.Linq;
using System.Text;
using System.Data;
using IXLETIX.Files;
using System.Web;
using System.IO;
using IXLETIX.MessageManage;
using IXLETIX.Message;

namespace IXLETIX
{
    /// <summary>
    /// Bound to a sub-page. All the work happens inside the constructor, so building an instance
    /// handles the request and writes the response.
    /// </summary>
    public class BSendFiles : AbstractBound
    {
        /// <summary>
        /// The reply parameter name under which AddSendFiles, Update and Delete report "success" or
        /// "fail".
        /// </summary>
        private const string AjaxResultArgu = "result";
        private const string AjaxResultSucceed = "OK";
        /// <summary>
        /// Copied from the page before dispatch so that the handlers without parameters can reach
        /// the request, response and server utilities.
        /// </summary>
        HttpRequest request;
        HttpResponse response;
        HttpServerUtility server;


        public BSendFiles(AbstractSubPage page)
            : base(page)
        {
            this.request = page.Request;
            this.response = page.Response;
            this.server = page.Server;
            try
            {
                // Exactly one handler runs for each request. An unknown "para" value matches no
                // case, so nothing is written. A request without "para" throws before any handler
                // runs, because the indexer yields null and ToString is then called on it.
                switch (request.Params["para"].ToString())
                {
                    case "getList":
                        GetSendList(request,response);
                        break;
                    case "AddSendFiles":
                        AddSendFiles(request, response);
                        break;
                    case "GetModel":
                        GetModel();
                        break;
                    case "acceptPerson":
                        acceptPerson();
                        break;
                    case "Update":
                        Update();
                        break;
                    case "Delete":
                        Delete();
                        break;
                    case "Upload":
                        Upload();
                        break;
                    case "DelFJ":
                        DelFJ();
                        break;
                    case "GetAnnexFilesModel":
                        GetAnnexFilesModel();
                        break;
                }
            }
            catch (Exception e)
            {

                throw e;
            }

        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles every single quote so the value can sit inside a '...' SQL literal. For
            // example, O'Neil becomes O''Neil. A null value is returned unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// 只保留ID列表中的数字和逗号
        /// </summary>
        private static string SqlIdList(string value)
        {
            // A null value passes through unchanged. Any other input keeps only its digits and
            // commas, so "12, 7a" becomes "12,7" and "abc" becomes an empty string.
            if (value == null)
                return value;
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if ((c >= '0' && c <= '9') || c == ',')
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        public void GetSendList(HttpRequest request, HttpResponse response)
        {
            // Returns one page of the current user's records, together with the total row count
            // and the page count.
            ZYXmlAjaxGet get = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();

            string sendTimeBegin = get.GetTextValue("SendTimeBegin");
            string sendTimeEnd = get.GetTextValue("SendTimeEnd");
            string sendTitle = get.GetTextValue("SendTitle");
            // Both values must parse as integers, or int.Parse throws and the exception leaves the
            // constructor.
            int pageSize = int.Parse(get.GetTextValue("PageSize").ToString());
            int pageIndex = int.Parse(get.GetTextValue("PageIndex").ToString());

            // Every query is limited to rows whose a.user_sys_id matches the logged-in user,
            // whatever other filters the client sends.
            string condition = " a.user_sys_id=" + this.hisDataObj.UserGYMSysId;

            if (!string.IsNullOrEmpty(sendTimeBegin))
            {
                condition += " AND a.send_date>= '" + SqlText(sendTimeBegin) + "'";
            }
            if (!string.IsNullOrEmpty(sendTimeEnd))
            {
                condition += " AND a.send_date<='" + SqlText(sendTimeEnd) + "86400'";
            }
            if (!string.IsNullOrEmpty(sendTitle))
            {
                // The title filter is a substring match, because the escaped title is wrapped in %
                // on both sides.
                condition += " AND  a.send_file_title LIKE '%" + SqlText(sendTitle) + "%'";
            }
            ISendFilesBLL sendFiles = new SendFilesBLL(hisDataObj);
            // All three calls share the same condition. The DataSet holds the requested page,
            // GetCount gives the total number of matching rows, and GetPages gives the page count
            // for pageSize.
            DataSet ds = sendFiles.GetSendFilesList(condition, pageSize, pageIndex);
            int count = sendFiles.GetCount(condition);
            int pageCount = sendFiles.GetPages(condition, pageSize);
            // Only the third table of the result is used. Its first five columns are renamed by
            // position, so the query must return them in this order for the client-side names to
            // line up. TYPE is added as an empty string column.
            ds.Tables[2].Columns[0].ColumnName = "ID";
            ds.Tables[2].Columns[1].ColumnName = "SEND_FILE_TITLE";
            ds.Tables[2].Columns[2].ColumnName = "SEND_PERSON";
            ds.Tables[2].Columns[3].ColumnName = "SEND_DATE";
            ds.Tables[2].Columns[4].ColumnName = "ACCEPT_PERSON";
            ds.Tables[2].Columns.Add("TYPE", typeof(string));
            foreach (DataRow dr in ds.Tables[2].Rows)
            {
                // Drops the final character of every non-empty recipient text, so "Li,Wang," is
                // sent as "Li,Wang". Empty values are left untouched so Substring never gets a
                // negative length.
                if (!string.IsNullOrEmpty(dr["ACCEPT_PERSON"].ToString()))
                {
                    dr["ACCEPT_PERSON"] = dr["ACCEPT_PERSON"].ToString().Substring(0, dr["ACCEPT_PERSON"].ToString().Length - 1);
                }
            }
            // A page with no rows reports zero for both counts and sends no list.
            if (null == ds || ds.Tables[2].Rows.Count == 0)
            {
                send.AddTextParam("rowCount", "0");
                send.AddTextParam("pageCount", "0");
                send.Send(response);
                return;
            }
            // rowCount is the total over all pages, not the number of rows on this page.
            send.AddTextParam("rowCount", count.ToString());
            send.AddTextParam("pageCount", pageCount.ToString());
            send.AddCollectParam("SendFilesList", ds.Tables[2]);
            send.Send(response);


        }

        /// <summary>
        /// 新增发文
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        public void AddSendFiles(HttpRequest request, HttpResponse response)
        {
            // The send-file, phone-message and message business objects share this Transfer, so
            // their inserts are committed or rolled back together. The phone-user and system-user
            // objects are used here only for lookups and are built without it.
            ITransfer transfer = new Transfer();
            ZYXmlAjaxGet get = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            ISendFilesBLL sendfilesbll = new SendFilesBLL(transfer, hisDataObj);
            IPhoneMessageBLL phonemessagebll = new PhoneMessageBLL(transfer, hisDataObj);
            IPhoneUserBLL phoneuserbll = new PhoneUserBLL(hisDataObj);
            IMessageBLL messagebll = new MessageBLL(transfer, hisDataObj);
            ZYHISModel.ZYOA.SendFilesMsgModel SendFilesMsgModel = new ZYHISModel.ZYOA.SendFilesMsgModel();
            ZYHISModel.ZYOA.SendFileAcceptPersonModel SendFileAcceptPersonModel = new ZYHISModel.ZYOA.SendFileAcceptPersonModel();
            ZYHISModel.ZYOA.SendFilesAnnexFilesModel SendFilesAnnexFilesModel = new ZYHISModel.ZYOA.SendFilesAnnexFilesModel();
            ZYHISModel.ZYOA.MssageManage.PhoneMessageModel phonemessagemodel = new ZYHISModel.ZYOA.MssageManage.PhoneMessageModel();
            ZYHISModel.ZYOA.Message.MessageRecordModel messageModel = new ZYHISModel.ZYOA.Message.MessageRecordModel();


            // Matches the guid that Upload stored as SendFileMsgId on each attachment uploaded
            // before this submit.
            string guid = get.GetTextValue("guid");
            try
            {
                #region /*TB_SEND_FILES_MSG发文消息表*/
                SendFilesMsgModel.SendFileTitle = get.GetTextValue("FileTitle");
                SendFilesMsgModel.SendFileContent = get.GetTextValue("FileContent");
                ISystemUserBL systemuserbll = new SystemUserBL(this.hisDataObj);
                // The sender's id, user id and name come from the logged-in user's record, not
                // from the request.
                SystemUser systemusermode = systemuserbll.GetSystemUserById(this.hisDataObj.UserGYMSysId);
                SendFilesMsgModel.UserGYMSysId = systemusermode.UserGYMSysId;
                SendFilesMsgModel.UserId = systemusermode.UserId;
                SendFilesMsgModel.SendPerson = systemusermode.UserName;
                SendFilesMsgModel.SendDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                SendFilesMsgModel.IsMsg = get.GetTextValue("IsMsg");
                SendFilesMsgModel.IsShortMsg = get.GetTextValue("IsShortMsg");
                SendFilesMsgModel.HospitalId = this.hisDataObj.HospitalId;
                // AddSendMsg returns the new record id, and -1 means failure. Throwing here sends
                // control to the catch, which rolls back and replies "fail".
                int sendfileid = sendfilesbll.AddSendMsg(SendFilesMsgModel);
                if (sendfileid == -1)
                {
                    throw new Exception("添加发文信息失败！");

                }
                #endregion

                #region 添加发文接收人信息
                bool InsertSendPersonOK = false;
                // Names and system ids are parallel comma-separated lists matched by position. The
                // id list needs at least as many entries as the name list, or the indexing below
                // throws and the whole send fails.
                string[] AcceptPersonName = get.GetTextValue("AcceptPersonName").Split(',');
                string[] UserGYMSysId = get.GetTextValue("UserGYMSysId").Split(',');
                int AcceptPersoncount = AcceptPersonName.Length;
                for (int i = 0; i < AcceptPersoncount; i++)
                {
                    // One model instance is reused and overwritten on each pass. Each recipient
                    // starts with status "0" and an empty process date and opinion.
                    SendFileAcceptPersonModel.SendFileMsgId = sendfileid;
                    SendFileAcceptPersonModel.AcceptStatus = "0";
                    SendFileAcceptPersonModel.ProcessDate = "";
                    SendFileAcceptPersonModel.AcceptPersonOpinion = "";
                    SendFileAcceptPersonModel.UserId = systemuserbll.GetSystemUserById(UserGYMSysId[i]).UserId;
                    SendFileAcceptPersonModel.AcceptPersonName = AcceptPersonName[i];
                    SendFileAcceptPersonModel.UserGYMSysId = UserGYMSysId[i];
                    SendFileAcceptPersonModel.HospitalId = this.hisDataObj.HospitalId;
                    InsertSendPersonOK = sendfilesbll.AddSendPerson(SendFileAcceptPersonModel);
                    if (InsertSendPersonOK == false)
                    {
                        throw new Exception("添加接收人失败！");

                    }
                }
                #endregion

                #region 添加发文附件信息
                bool InsertAnnexFileOK = false;
                // Moves the attachments uploaded under the client guid onto the new record id. A
                // false result fails the whole send, so a guid that matches no rows counts as a
                // failure only if the business object reports it that way.
                InsertAnnexFileOK = sendfilesbll.UpdateSendFilesAnnexFiles(guid, Convert.ToString(sendfileid));
                if (InsertAnnexFileOK == false)
                {
                    throw new Exception("添加附件失败！");

                }
                #endregion

                #region /*短信添加*/
                /*获取发文信息人员的电话号码*/
                bool resultPhoneNum = false;
                // Builds a quoted IN list from the recipient names after their quotes are doubled.
                // For example, "Li,O'Neil" becomes 'Li','O''Neil'.
                string PersonName = "'" + SqlText(get.GetTextValue("AcceptPersonName")).Replace(",", "','") + "'";
                String guangzhupersoncondition = " USER_NAME in(" + PersonName + ")";
                // Only the value "1" sends phone text messages. Recipients are matched by name, so
                // a recipient without a matching phone-user row gets no text.
                if (SendFilesMsgModel.IsMsg == "1")
                {
                    DataSet phoneUsers = phoneuserbll.GetList(guangzhupersoncondition);
                    DataTable guangzhuPerson = phoneUsers.Tables[0];
                    string Send = "您好，" + SendFilesMsgModel.SendPerson + "于" + SendFilesMsgModel.SendDate + "给您发送了公文《" + SendFilesMsgModel.SendFileTitle + "》,请查收。";
                    foreach (DataRow row in guangzhuPerson.Rows)
                    {

                        phonemessagemodel.MessageContent = Send;
                        // The phone number is read from column index 5 of the phone-user table.
                        phonemessagemodel.SendPhonenum = row[5].ToString();
                        phonemessagemodel.SendTime = System.DateTime.Now;
                        phonemessagemodel.Sourse = "OA信息";
                        phonemessagemodel.ExpectTime = phonemessagemodel.SendTime;
                        phonemessagemodel.CreateTime = phonemessagemodel.SendTime;
                        resultPhoneNum = phonemessagebll.Add(phonemessagemodel);
                        if (!resultPhoneNum)
                            throw new Exception("短信发送失败！");
                    }
                }
                #endregion
                #region /*短消息表*/
                // Only the value "1" creates internal messages, with one message for each system
                // id in the request.
                bool resultMsgid = false;
                /*获取发文人员信息、业务中心信息*/
                if (SendFilesMsgModel.IsShortMsg == "1")
                {
                    string NotifyContent = "您好，" + SendFilesMsgModel.SendPerson + "于" + SendFilesMsgModel.SendDate + "给您发送了公文《" + SendFilesMsgModel.SendFileTitle + "》,请查收。";
                    foreach (string userSysID in UserGYMSysId)
                    {
                        messageModel.MessageClassId = 50001;
                        messageModel.MessageTitle = SendFilesMsgModel.SendFileTitle;
                        messageModel.MessageContent = NotifyContent;
                        messageModel.SourceUser = this.hisDataObj.UserGYMSysId;
                        messageModel.UserGYMSysId = systemuserbll.GetSystemUserById(userSysID).UserId;
                        messageModel.MessageToType = 5;
                        messageModel.MessageStatus = "1";
                        resultMsgid = messagebll.Add(messageModel);
                        if (!resultMsgid)
                        {
                            throw new Exception("短消息发送失败！");
                        }
                    }
                }
                #endregion

                // The reply text is only queued here. Nothing reaches the database until
                // ExecuteAll runs, and every failure above throws before this point.
                send.AddTextParam(AjaxResultArgu, "success");
                transfer.ExecuteAll();
            }
            catch (Exception e)
            {
                // Any exception, including the explicit ones above, produces the same "fail"
                // reply. The exception text is not sent to the client.
                send.AddTextParam(AjaxResultArgu, "fail");
                transfer.RollbackTran();
            }
            send.Send(response);


        }

        /// <summary>
        /// 获取附件信息
        /// </summary>
        public void GetAnnexFilesModel()
        {
            // Lists the attachment rows of one record as a collection. The ID is escaped and
            // compared as a quoted string.
            ZYXmlAjaxGet get = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            ISendFilesBLL sendfilesbll = new SendFilesBLL(hisDataObj);
            string id = get.GetTextValue("ID");
            DataTable dtUploadFile = sendfilesbll.GetAnnexFilesList("send_file_msg_id='" + SqlText(id) + "'").Tables[0];
            /*文件列表*/
            send.AddCollectParam("UploadFileNames", dtUploadFile);
            send.Send(response);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        public void GetModel()
        {
            ZYXmlAjaxGet get = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            // ID must parse as an integer, so the filters built from it below contain only its
            // digits.
            int id = int.Parse(get.GetTextValue("ID"));
            ISendFilesBLL sendfilesbll = new SendFilesBLL(this.hisDataObj);
            IAcceptFilesBLL acceptfilesbll = new AcceptFilesBLL(this.hisDataObj);

            // Single models for the record, its recipient and its attachment are loaded by the
            // same id and copied into text parameters below.
            ZYHISModel.ZYOA.SendFilesMsgModel SendFilesMsgModel = sendfilesbll.GetSendFilesMsgModel(id);
            ZYHISModel.ZYOA.SendFileAcceptPersonModel SendFileAcceptPersonModel = sendfilesbll.GetSendFilesPersonModel(id);
            ZYHISModel.ZYOA.SendFilesAnnexFilesModel SendFilesAnnexFilesModel = sendfilesbll.GetSendFilesAnnexFilesModel(id);

            send.AddTextParam("UserSysID", SendFilesMsgModel.UserGYMSysId);
            send.AddTextParam("UserID", SendFilesMsgModel.UserId);
            send.AddTextParam("SendPerson", SendFilesMsgModel.SendPerson);
            send.AddTextParam("SendFileTitle", SendFilesMsgModel.SendFileTitle);
            send.AddTextParam("SendFileContent", SendFilesMsgModel.SendFileContent);
            send.AddTextParam("SendDate", SendFilesMsgModel.SendDate);
            send.AddTextParam("IsShortMsg", SendFilesMsgModel.IsShortMsg);
            send.AddTextParam("IsMsg", SendFilesMsgModel.IsMsg);

            send.AddTextParam("AcceptPersonName", SendFileAcceptPersonModel.AcceptPersonName);
            send.AddTextParam("ProcessDate", SendFileAcceptPersonModel.ProcessDate);
            send.AddTextParam("AcceptPersonOpinion", SendFileAcceptPersonModel.AcceptPersonOpinion);
            send.AddTextParam("AcceptStatus", SendFileAcceptPersonModel.AcceptStatus);

            send.AddTextParam("FileName", SendFilesAnnexFilesModel.FileName);
            #region 自定义部分
            // The same filter is written twice: plain for the person query, and with the a. alias
            // for the opinion query.
            string condition = " send_file_msg_id=" + id;
            string _condition = "a." + "send_file_msg_id" + "=" + id;
            StringBuilder sb = new StringBuilder();//收文人
            StringBuilder sb1 = new StringBuilder();//文件列表
            StringBuilder sb2 = new StringBuilder();//修改意见
            DataTable dtPerson = sendfilesbll.GetPersonList(condition).Tables[0];
            DataTable dtUploadFile = sendfilesbll.GetAnnexFilesList("send_file_msg_id='" + id + "'").Tables[0];
            DataTable opinions = acceptfilesbll.opinions(_condition).Tables[0];
            DataSet personsUserSysID = sendfilesbll.personsUserSysID(" a.id='" + id + "'");
            int count = dtPerson.Rows.Count;
            int j = 0;
            // Joins column 2 of the recipient rows with commas and no trailing comma. For example,
            // rows Li and Wang give "Li,Wang".
            foreach (DataRow row in dtPerson.Rows)
            {
                if (j == count - 1)
                    sb.Append(row[2]);
                else
                    sb.Append(row[2] + ",");
                j++;
            }
            // Each attachment name from column 2 is followed by a comma, so the result keeps a
            // trailing comma, as in "a.doc,b.pdf,".
            foreach (DataRow row in dtUploadFile.Rows)
            {
                sb1.Append(row[2] + ",");
            }
            int countOpinion = opinions.Rows.Count, o = 0;
            // Each opinion is column 0 followed by column 1, with a newline after every entry
            // except the last row's. Rows whose column 1 equals the empty string are skipped, but
            // a DBNull value is not equal to "" and is still appended.
            foreach (DataRow row in opinions.Rows)
            {
                if (o == (countOpinion - 1))
                {
                    if (!"".Equals(row[1]))
                    {
                        sb2.Append(row[0]);
                        sb2.Append(row[1]);
                    }
                }
                else
                {
                    if (!"".Equals(row[1]))
                    {
                        sb2.Append(row[0]);
                        sb2.Append(row[1] + "\n");
                    }
                }
                o++;
            }

            #region 发文消息
            send.AddTextParam("AcceptPersonNames", sb.ToString());
            send.AddTextParam("UploadFileNames", sb1.ToString());
            send.AddCollectParam("UploadFileList", dtUploadFile);
            send.AddTextParam("Opinions", sb2.ToString());
            // Takes the first cell of the first row, so the lookup must return at least one row or
            // indexing throws.
            send.AddTextParam("PersonUserSysIDS", personsUserSysID.Tables[0].Rows[0][0].ToString());
            #endregion
            #endregion
            send.Send(response);
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // One Transfer covers the message update, the removal of all recipients and their
            // re-insertion, so a failure in any step can roll back all of them.
            ITransfer transfer = new Transfer();
            ZYXmlAjaxGet get = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            bool response_sendMsg = false;
            bool response_sendPerson = false;
            bool response_inserPerson = false;
            ISendFilesBLL sendfilesbll = new SendFilesBLL(transfer, hisDataObj);

            string id = get.GetTextValue("ID");
            string _condition = " ID=" + SqlIdList(id);
            // SqlIdList keeps only digits and commas from the client ID before it goes into the
            // filter.
            string condition = " send_file_msg_id=" + SqlIdList(id);

            ZYHISModel.ZYOA.SendFilesMsgModel SendFilesMsgModel = new ZYHISModel.ZYOA.SendFilesMsgModel();
            ZYHISModel.ZYOA.SendFileAcceptPersonModel SendFileAcceptPersonModel = new ZYHISModel.ZYOA.SendFileAcceptPersonModel();
            ZYHISModel.ZYOA.SendFilesAnnexFilesModel SendFilesAnnexFilesModel = new ZYHISModel.ZYOA.SendFilesAnnexFilesModel();

            SendFilesMsgModel.SendFileTitle = get.GetTextValue("FileTitle");
            SendFilesMsgModel.SendFileContent = get.GetTextValue("FileContent");
            SendFilesMsgModel.UserGYMSysId = this.hisDataObj.UserGYMSysId;
            ISystemUserBL systemuserbll = new SystemUserBL(this.hisDataObj);
            SystemUser systemusermode = systemuserbll.GetSystemUserById(this.hisDataObj.UserGYMSysId);
            SendFilesMsgModel.UserId = systemusermode.UserId;
            SendFilesMsgModel.SendPerson = systemusermode.UserName;
            SendFilesMsgModel.SendDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            SendFilesMsgModel.IsMsg = get.GetTextValue("IsMsg");
            SendFilesMsgModel.IsShortMsg = get.GetTextValue("IsShortMsg");
            SendFilesMsgModel.HospitalId = this.hisDataObj.HospitalId;
            // The ID is read again and converted to an integer for the model and for the recipient
            // rows.
            SendFilesMsgModel.Id = Convert.ToInt32(get.GetTextValue("ID"));

            #region 原收文人
            // The current recipients' system ids (column 4) are read before the transaction
            // deletes them, so they can be reused when the request carries no new ids.
            DataTable dtPerson = sendfilesbll.GetPersonList(condition).Tables[0];
            string[] person = new string[dtPerson.Rows.Count];
            int index = 0;
            foreach (DataRow row in dtPerson.Rows)
            {
                person[index] = row[4].ToString();//发文人员
                index++;
            }
            #endregion
            try
            {
                // Overwrites the title, content, flags and send date of the record, and sets the
                // sender again to the logged-in user.
                response_sendMsg = sendfilesbll.UpdateSendMsg(SendFilesMsgModel, "");
                if (response_sendMsg == false)
                {
                    transfer.RollbackTran();
                    throw new Exception("修改失败！");
                }

                // Every recipient row of the record is removed and then rebuilt from the request.
                // A false result stops the update before any re-insert.
                response_sendPerson = sendfilesbll.DeleteSendPerson(condition);
                if (response_sendPerson == false)
                {
                    transfer.RollbackTran();
                    throw new Exception("修改失败！");
                }


                #region 修改发文接收人信息
                string[] AcceptPersonName = get.GetTextValue("AcceptPersonName").Split(',');
                string[] UserGYMSysId = get.GetTextValue("UserGYMSysId").Split(',');
                // The raw text is checked instead of the array because Split on an empty string
                // gives one empty element. With no ids, the stored ids are reused in their old
                // order while the names still come from the request. For example, names "Li,Wang"
                // with stored ids [7,9] pair Li with 7 and Wang with 9.
                if (get.GetTextValue("UserGYMSysId").Length < 1)//解决编辑提交时，如果收文人没有改变，删除时把之前的收文人删除了，并没有重新添加新的收文人
                {
                    UserGYMSysId = person;
                }
                int AcceptPersoncount = AcceptPersonName.Length;
                for (int i = 0; i < AcceptPersoncount; i++)
                {
                    // Re-inserted recipients are reset to status "0" with an empty date and
                    // opinion, so earlier processing state is not carried over.
                    SendFileAcceptPersonModel.SendFileMsgId = SendFilesMsgModel.Id;
                    SendFileAcceptPersonModel.AcceptStatus = "0";
                    SendFileAcceptPersonModel.ProcessDate = "";
                    SendFileAcceptPersonModel.AcceptPersonOpinion = "";
                    SendFileAcceptPersonModel.UserId = systemuserbll.GetSystemUserById(UserGYMSysId[i]).UserId;
                    SendFileAcceptPersonModel.AcceptPersonName = AcceptPersonName[i];
                    SendFileAcceptPersonModel.UserGYMSysId = UserGYMSysId[i];
                    SendFileAcceptPersonModel.HospitalId = this.hisDataObj.HospitalId;
                    response_inserPerson = sendfilesbll.AddSendPerson(SendFileAcceptPersonModel);
                    if (response_inserPerson == false)
                    {
                        transfer.RollbackTran();
                        throw new Exception("修改失败！");
                    }
                }

                #endregion

                send.AddTextParam(AjaxResultArgu, "success");
                transfer.ExecuteAll();
            }
            catch (Exception e)
            {
                // Any failure, including the explicit throws above, ends with rollback and a
                // "fail" reply.
                transfer.RollbackTran();
                send.AddTextParam(AjaxResultArgu, "fail");
            }
            send.Send(response);

        }


        /// <summary>
        /// 删除
        /// </summary>
        public void Delete()
        {
            ZYXmlAjaxGet get = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            bool response_sm = false;
            bool response_sp = false;
            bool response_sa = false;
            ITransfer transfer = new Transfer();
            string id = get.GetTextValue("ID");
            // The message table is filtered by unquoted ids, while the recipient and attachment
            // tables get each id quoted. For example, "3,8" becomes '3','8'.
            string condition = " ID IN (" + SqlIdList(id) + ")";
            string condition1 = " send_file_msg_id IN ('" + SqlIdList(id).Replace(",", "','") + "')";
            ISendFilesBLL sendfilesbll = new SendFilesBLL(transfer, hisDataObj);
            ZYHISModel.ZYOA.SendFilesMsgModel SendFilesMsgModel = new ZYHISModel.ZYOA.SendFilesMsgModel();
            ZYHISModel.ZYOA.SendFileAcceptPersonModel SendFileAcceptPersonModel = new ZYHISModel.ZYOA.SendFileAcceptPersonModel();
            ZYHISModel.ZYOA.SendFilesAnnexFilesModel SendFilesAnnexFilesModel = new ZYHISModel.ZYOA.SendFilesAnnexFilesModel();
            try
            {
                #region 删除短消息，收文人，附件信息
                // Deletes in this order: the message, then its recipients, then its attachments.
                // Each false result rolls back, replies "fail" and returns at once, so later steps
                // never run.
                response_sm = sendfilesbll.DeleteSendMsg(condition);
                if (response_sm == false)
                {
                    transfer.RollbackTran();

                    send.AddTextParam(AjaxResultArgu, "fail");
                    send.Send(response);
                    return;
                }
                response_sp = sendfilesbll.DeleteSendPerson(condition1);
                if (response_sp == false)
                {
                    transfer.RollbackTran();

                    send.AddTextParam(AjaxResultArgu, "fail");
                    send.Send(response);
                    return;
                }
                response_sa = sendfilesbll.DeleteSendAnnexFiles(condition1);
                if (response_sa == false)
                {
                    transfer.RollbackTran();

                    send.AddTextParam(AjaxResultArgu, "fail");
                    send.Send(response);
                    return;
                }
                #endregion
                // Commits only after all three deletes have succeeded.
                transfer.ExecuteAll();
                send.AddTextParam(AjaxResultArgu, "success");
            }
            catch (Exception e)
            {
                transfer.RollbackTran();
                send.AddTextParam(AjaxResultArgu, "fail");
            }
            send.Send(response);
        }

        /// <summary>
        /// 判断是否防止可以删除：接收人是否签收、阅知
        /// </summary>
        public void acceptPerson()
        {
            ZYXmlAjaxGet get = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            string id = get.GetTextValue("ID");
            // Any row returned for the given record ids makes the reply "have". No rows gives
            // "no".
            string condition = " send_file_msg_id IN (" + SqlIdList(id) + ")";
            ISendFilesBLL sendfilesbll = new SendFilesBLL(hisDataObj);
            DataSet ds = sendfilesbll.acceptPerson(condition);
            if (ds.Tables[0].Rows.Count != 0)
            {
                send.AddTextParam("count", "have");
            }
            else
            {
                send.AddTextParam("count", "no");
            }
            send.Send(response);
        }

        public void Upload()
        {
            try
            {
                #region 上传发文附件 上传附件信息
                // The file comes from the "Filedata" form field. The guid ties it to a record that
                // does not exist yet.
                HttpPostedFile upfile = request.Files["Filedata"];
                string guid = request.Params["guid"].ToString();
                string fileName = upfile.FileName;
                // Keeps only the part after the last backslash or slash of a client path. For
                // example, "C:\docs\a.doc" becomes "a.doc".
                if (fileName.IndexOf('\\') > -1)
                    fileName = fileName.Substring(fileName.LastIndexOf('\\') + 1);
                else if (fileName.IndexOf('/') > -1)
                    fileName = fileName.Substring(fileName.LastIndexOf('/') + 1);
                // A rejected file name throws, and the catch reports it as "0".
                if (IsServerScript(fileName))
                    throw new Exception("不允许上传该类型的文件！");

                // Each upload gets its own new GUID folder under uploadFiles, so files with the
                // same name from different uploads never overwrite each other.
                string fileguid = Guid.NewGuid().ToString();
                string clientpath = "uploadFiles/" + fileguid + "/";
                string serverpath = server.MapPath("~/" + clientpath);

                if (!Directory.Exists(serverpath))
                    Directory.CreateDirectory(serverpath);
                string filepath = serverpath + fileName;
                upfile.SaveAs(filepath);
                #endregion
                #region 添加附件消息
                ISendFilesBLL sendfilesbll = new SendFilesBLL(hisDataObj);
                ZYHISModel.ZYOA.SendFilesAnnexFilesModel SendFilesAnnexFilesModel = new ZYHISModel.ZYOA.SendFilesAnnexFilesModel();
                ISystemUserBL systemuserbll = new SystemUserBL(this.hisDataObj);
                // The uploader is identified by the userGYMSysId request value, and the hospital,
                // user id and name come from that user's record.
                SendFilesAnnexFilesModel.UserGYMSysId = request.Params["userGYMSysId"];
                SystemUser systemusermode = systemuserbll.GetSystemUserById(SendFilesAnnexFilesModel.UserGYMSysId);
                // The attachment is stored under the client guid until AddSendFiles re-keys it to
                // the real record id.
                SendFilesAnnexFilesModel.SendFileMsgId = guid;
                SendFilesAnnexFilesModel.HospitalId = systemusermode.HospitalId;
                SendFilesAnnexFilesModel.UserId = systemusermode.UserId;
                // Stores the web-relative path, for example "uploadFiles/<folder guid>/a.doc",
                // rather than the mapped server path.
                SendFilesAnnexFilesModel.FileName = clientpath + fileName;
                SendFilesAnnexFilesModel.AnnexPerson = systemusermode.UserName;
                SendFilesAnnexFilesModel.UploadTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                sendfilesbll.AddSendAnnexFiles(SendFilesAnnexFilesModel);
                #endregion
                // The uploader receives plain text: "1" when the whole block ran, and "0" for any
                // exception.
                response.Write("1");
            }
            catch
            {
                response.Write("0");
            }
        }

        /// <summary>
        /// 删除附件信息
        /// </summary>
        public void DelFJ()
        {
            ZYXmlAjaxGet get = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            ISendFilesBLL sendfilesbll = new SendFilesBLL(hisDataObj);
            string id = get.GetTextValue("ID");
            // Removes one attachment row by its cleaned id. The reply key "re" carries "ok" or a
            // failure message.
            bool result = sendfilesbll.DeleteSendAnnexFiles(" ID=" + SqlIdList(id));
            if (result)
            {
                send.AddTextParam("re", "ok");
            }
            else
            {
                send.AddTextParam("re", "删除失败！");
            }
            send.Send(response);
        }
    }
}
