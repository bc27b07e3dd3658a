/*
 * Serves AJAX requests about files sent to the signed-in user. It lists received files with paging
 * and filters, returns one file's details with its attachments and the other recipients' opinions,
 * and saves the user's opinion. The constructor looks up the current user from
 * hisDataObj.UserGYMSysId and stores that user's id and name. It then runs one handler chosen by
 * the "para" request value, so all the work happens during construction. Each handler reads its
 * inputs through ZYXmlAjaxGet, queries AcceptFilesBLL or SendFilesBLL, and writes its answer with
 * ZYXmlAjaxSend. The stored user id is concatenated into the where clauses so that queries reach
 * only that user's recipient rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZYHISBLLComm;
using ZYUtilTools;
using IXLETIX.Files;
using ZYHISModel.ZYOA;
using System.Text;
using ZYHISModel;
using ZYHISDAL;


namespace IXLETIX
{
    public class BAcceptFiles : AbstractBound
    {
        /// <summary>
        /// Copied from the page in the constructor so the handlers can use them without holding the
        /// page.
        /// </summary>
        private HttpRequest request = null;
        private HttpResponse response = null;
        private HttpServerUtility server = null;
        /// <summary>
        /// Name of the outcome field in the response: GetModel sets it to "fail" when auto-signing
        /// fails, and Save sets it to "success" when saving succeeds.
        /// </summary>
        private const string AjaxResultArgu = "result";
        private const string AjaxResultSucceed = "OK";
        /// <summary>
        /// Set from the current system user in the constructor; they stay empty strings when no
        /// user is found for UserGYMSysId.
        /// </summary>
        private string usrid = "";
        private string usrname = "";

        // 构造类
        public BAcceptFiles(AbstractSubPage page)
            : base(page)
        {
            request = page.Request;
            response = page.Response;
            server = page.Server;

            // The user is resolved before dispatching because the handlers build their where
            // clauses from usrid.
            ZYHISBLLComm.SystemUserBL sysUser = new ZYHISBLLComm.SystemUserBL(base.hisDataObj);
            ZYHISModel.User curSysUser = sysUser.GetSystemUserById(base.hisDataObj.UserGYMSysId);
            if (curSysUser != null)
            {
                usrid = curSysUser.UserId;
                usrname = curSysUser.UserName;
            }

            try
            {
                // Params returns null when "para" is absent, and ToString then throws; the catch
                // below rethrows it. A value that matches no case writes no response at all.
                string para = request.Params["para"].ToString();

                switch (para)
                {
                    case "getList":
                        GetAcceptList(request, response);
                        break;

                    case "GetModel":
                        GetModel();//获取文件详情
                        break;

                    case "Save":
                        Save();//保存签收意见
                        break;

                    case "GetAnnexFilesModel":
                        GetAnnexFilesModel();//获取上传的文件信息
                        break;

                    case "GetList5":
                        GetListByAcceptStatus();
                        break;

                }
            }
            catch (Exception err)
            {
                throw err;
            }

        }

        /// <summary>
        /// 获取接收文件列表
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        public void GetAcceptList(HttpRequest request, HttpResponse response)
        {
            ZYXmlAjaxGet content = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();

            string SendTimeBegin = content.GetTextValue("SendTimeBegin");
            string SendTimeEnd = content.GetTextValue("SendTimeEnd");
            string SendTitle = content.GetTextValue("SendTitle");
            string AcceptStatus = content.GetTextValue("AcceptStatus");
            string status = "";//签收状态
            // Maps the display label to the stored code: "未签收" gives "0" and "已签收" gives "1"; any
            // other label leaves status empty, so no status filter is added.
            if (AcceptStatus == "未签收")
            {
                status = "0";
            }
            if (AcceptStatus == "已签收")
            {
                status = "1";
            }
            // int.Parse throws if PageSize or PageIndex is missing or not numeric; nothing here
            // catches it, so it reaches the constructor's catch.
            int PageSize = int.Parse(content.GetTextValue("PageSize").ToString());
            int PageIndex = int.Parse(content.GetTextValue("PageIndex").ToString());


            // Base filter that limits rows to the current user's recipient records; the optional
            // filters below are appended with AND.
            string strWhere = " person.user_id=" + usrid + ""; //查询该用户接收的文件
           
            if (!string.IsNullOrEmpty(SendTimeBegin))
            {
                strWhere = strWhere + " AND msg.send_date>= '" + SendTimeBegin.Replace("'", "''") + "'";
            }
            if (!string.IsNullOrEmpty(SendTimeEnd))
            {
                strWhere = strWhere + " AND msg.send_date<='" + SendTimeEnd.Replace("'", "''") + "86400'";
            }
            if (!string.IsNullOrEmpty(SendTitle))
            {
                // Quotes are doubled inside the literal: a title of a'b becomes like '%a''b%',
                // which matches any title containing that text.
                strWhere = strWhere + " AND  msg.send_file_title like '%" + SendTitle.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(status))
            {
                strWhere = strWhere + " AND  person.accept_status='" + status + "'"; 
            }

            AcceptFilesBLL acceptFilesBll = new AcceptFilesBLL(hisDataObj);
            // The same strWhere drives the page query, the total row count and the page count, so
            // all three reflect the same filters.
            DataSet ds = acceptFilesBll.GetAcceptFilesList(strWhere, PageSize, PageIndex);
            int rowCount = acceptFilesBll.GetCount(strWhere);
            int pageCount = acceptFilesBll.GetPages(strWhere, PageSize);

            // Rows are read from the third table of the DataSet, and its first six columns are
            // renamed by position to the names the client reads. Reordering those columns in the
            // query would change which value the client sees under each name.
            ds.Tables[2].Columns[0].ColumnName = "ID";
            ds.Tables[2].Columns[1].ColumnName = "SEND_FILE_TITLE";
            ds.Tables[2].Columns[2].ColumnName = "SEND_PERSON";
            ds.Tables[2].Columns[3].ColumnName = "SEND_DATE";

            ds.Tables[2].Columns[4].ColumnName = "ACCEPT_STATUS";
            ds.Tables[2].Columns[5].ColumnName = "ACCEPT_DATE"; 
            // The TYPE column is added with no values set here.
            ds.Tables[2].Columns.Add("TYPE",typeof(string));

            // With no rows, only zero counts are sent and the AcceptFilesList collection is left
            // out; otherwise the counts from GetCount and GetPages are sent with the table.
            if (ds == null || ds.Tables[2].Rows.Count == 0)
            {
                send.AddTextParam("rowCount", "0");
                send.AddTextParam("pageCount", "0");
                send.Send(response);
            }
            else
            {
                send.AddTextParam("rowCount", rowCount.ToString());
                send.AddTextParam("pageCount", pageCount.ToString());
                send.AddCollectParam("AcceptFilesList", ds.Tables[2]);
                send.Send(response);
            }
        }

        /// <summary>
        /// 获取未签收文件
        /// </summary>
        private void GetListByAcceptStatus()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            string re = "ok";
            try
            {
                // Unlike GetAcceptList, this value is compared to accept_status as given rather
                // than mapped from a label, so the client must send the stored code, such as "0".
                string AcceptStatus = ajaxGet.GetTextValue("AcceptStatus");

                string strWhere = " person.user_id=" + usrid + ""; //查询该用户接收的文件
                if (!string.IsNullOrEmpty(AcceptStatus))
                {
                    strWhere = strWhere + " AND  person.accept_status='" + AcceptStatus.Replace("'", "''") + "'";
                }

                AcceptFilesBLL acceptFilesBll = new AcceptFilesBLL(this.hisDataObj);
                DataSet ds = acceptFilesBll.GetList(strWhere);
                ajaxSend.AddCollectParam("AcceptFilesList", ds.Tables[0]);
            }
            catch (Exception ex)
            {
                // Failures are reported through the "re" field rather than thrown, and the list
                // collection is only added when the query succeeds.
                re = ex.Message;
            }
            ajaxSend.AddTextParam("re", re);
            ajaxSend.Send(response);

        }

        /// <summary>
        /// 获取上传的附件
        /// </summary>
        public void GetAnnexFilesModel()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            AcceptFilesBLL acceptFilesBll = new AcceptFilesBLL(hisDataObj);

            string id = ajaxGet.GetTextValue("ID");

            // A null id is concatenated as empty text and yields send_file_msg_id=''; an id of 12
            // yields send_file_msg_id='12'.
            DataTable UploadFiles = acceptFilesBll.GetAnnexFilesList("send_file_msg_id='" + (id == null ? null : id.Replace("'", "''")) + "'").Tables[0];

            ajaxSend.AddCollectParam("UploadFileNames", UploadFiles);

            ajaxSend.Send(response);

        }

        /// <summary>
        /// 获取文件详情
        /// </summary>
        public void GetModel()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();

            // ID is the sent-file message id; Int32.Parse throws on a missing or non-numeric
            // value.
            int SendFilesId = Int32.Parse(ajaxGet.GetTextValue("ID"));

            SendFilesBLL sendFilesBll = new SendFilesBLL(hisDataObj);
            AcceptFilesBLL acceptFilesBll = new AcceptFilesBLL(hisDataObj);

            SendFilesMsgModel sendFilesModel = sendFilesBll.GetSendFilesMsgModel(SendFilesId);
            SendFileAcceptPersonModel sendFilesPersonModel = new SendFileAcceptPersonModel();

            // Confirms that the current user is a recipient of this message; with no matching row
            // it throws "您不是接收人" before anything is sent.
            DataSet ds = acceptFilesBll.GetAcceptPersonList(" send_file_msg_id = " + SendFilesId + " AND user_id = " + usrid);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) throw new Exception("您不是接收人");
            // Copies the user's recipient row into the model, which is reused below for
            // auto-signing.
            sendFilesPersonModel.Id = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
            sendFilesPersonModel.SendFileMsgId = Convert.ToInt32(ds.Tables[0].Rows[0]["send_file_msg_id"]);
            sendFilesPersonModel.AcceptPersonName = Convert.ToString(ds.Tables[0].Rows[0]["accept_person_name"]);
            sendFilesPersonModel.UserId = Convert.ToString(ds.Tables[0].Rows[0]["user_id"]);
            sendFilesPersonModel.UserGYMSysId = Convert.ToString(ds.Tables[0].Rows[0]["user_sys_id"]);
            sendFilesPersonModel.AcceptPersonOpinion = Convert.ToString(ds.Tables[0].Rows[0]["accept_person_opinion"]);
            sendFilesPersonModel.AcceptStatus = Convert.ToString(ds.Tables[0].Rows[0]["accept_status"]);
            sendFilesPersonModel.ProcessDate = Convert.ToString(ds.Tables[0].Rows[0]["process_date"]);
            sendFilesPersonModel.HospitalId = Convert.ToString(ds.Tables[0].Rows[0]["hospital_id"]);

            SendFilesAnnexFilesModel uploadFiles = sendFilesBll.GetSendFilesAnnexFilesModel(SendFilesId);

            ajaxSend.AddTextParam("UserSysID", sendFilesModel.UserGYMSysId);
            ajaxSend.AddTextParam("UserID", sendFilesModel.UserId);
            ajaxSend.AddTextParam("SendPerson", sendFilesModel.SendPerson);
            ajaxSend.AddTextParam("SendFileTitle", sendFilesModel.SendFileTitle);
            ajaxSend.AddTextParam("SendFileContent", sendFilesModel.SendFileContent);
            ajaxSend.AddTextParam("SendDate", sendFilesModel.SendDate);
            ajaxSend.AddTextParam("IsShortMsg", sendFilesModel.IsShortMsg);
            ajaxSend.AddTextParam("IsMsg", sendFilesModel.IsMsg);

            ajaxSend.AddTextParam("AcceptPersonName", sendFilesPersonModel.AcceptPersonName);
            ajaxSend.AddTextParam("ProcessDate", sendFilesPersonModel.ProcessDate);
            ajaxSend.AddTextParam("AcceptPersonOpinion", sendFilesPersonModel.AcceptPersonOpinion);
            // AcceptStatus is added before the auto-signing step below, so on first open this
            // response still reports "0" even though the record is then saved as "1".
            ajaxSend.AddTextParam("AcceptStatus", sendFilesPersonModel.AcceptStatus);
            ajaxSend.AddTextParam("FileName", uploadFiles.FileName);

            string strWhere = " send_file_msg_id=" + SendFilesId + "";
            // Excludes the current user so that Opinions lists only other recipients' opinions.
            string strWhere2 = "a.send_file_msg_id=" + SendFilesId + "  and  a.user_id!=" + usrid + "";
            StringBuilder sbDocReceive = new StringBuilder();
            StringBuilder sbUploadFile = new StringBuilder();
            StringBuilder sbAccept = new StringBuilder();
            StringBuilder sbOption = new StringBuilder();
            DataTable dt = sendFilesBll.GetPersonList(strWhere).Tables[0];
            DataTable dt0 = sendFilesBll.GetAnnexFilesList("send_file_msg_id='" + SendFilesId + "'").Tables[0];
            DataTable dt1 = acceptFilesBll.acceptPerson(strWhere).Tables[0];
            DataTable dt2 = acceptFilesBll.opinions(strWhere2).Tables[0];
            int rcount = dt.Rows.Count;
            int rcount1 = 0;
            // Joins column 2 of each recipient row with commas and no trailing comma: rows A, B, C
            // give "A,B,C", and no rows give "".
            foreach (DataRow dr in dt.Rows)
            {
                if (rcount1 == rcount - 1)
                {
                    sbDocReceive.Append(dr[2]);
                }
                else
                {
                    sbDocReceive.Append(dr[2] + ",");
                }

                rcount1++;
            }

            // Every file name from column 2 gets a comma after it, including the last: f1 and f2
            // give "f1,f2,".
            foreach (DataRow drFile in dt0.Rows)
            {
                sbUploadFile.Append(drFile[2] + ",");
            }

            int rcount2 = dt1.Rows.Count;
            int rcount3 = 0;
            // Joins column 0 of the accepted-person rows in the same way as the recipient names.
            foreach (DataRow drAccept in dt1.Rows)
            {
                if (rcount3 == rcount2 - 1)
                {
                    sbAccept.Append(drAccept[0]);
                }
                else
                {
                    sbAccept.Append(drAccept[0] + ",");
                }

                rcount3++;
            }

            int rcount4 = dt2.Rows.Count;
            int rcount5 = 0;
            // Each entry is column 0 followed directly by column 1, and entries are separated by
            // newlines. Rows whose column 1 equals "" are skipped, so a skipped last row leaves a
            // trailing newline from the entry before it. A database NULL does not equal "", so
            // such a row still adds its column 0.
            foreach (DataRow drOp in dt2.Rows)
            {
                if (rcount5 == rcount4 - 1)
                {
                    if (!"".Equals(drOp[1]))
                    {
                        sbOption.Append(drOp[0]);
                        sbOption.Append(drOp[1]);
                    }
                }
                else
                {
                    if (!"".Equals(drOp[1]))
                    {
                        sbOption.Append(drOp[0]);
                        sbOption.Append(drOp[1] + "\n");
                    }
                }

                rcount5++;
            }

            ajaxSend.AddTextParam("AcceptPersonNames", sbDocReceive.ToString());
            ajaxSend.AddTextParam("UploadFileNames", sbUploadFile.ToString());
            ajaxSend.AddTextParam("AcceptedPerson", sbAccept.ToString());
            ajaxSend.AddTextParam("Opinions", sbOption.ToString());
            ajaxSend.AddCollectParam("UploadFileList", dt0);

            //打开文件后自动签收
            if (sendFilesPersonModel.AcceptStatus == "0")
            {
                sendFilesPersonModel.ProcessDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                sendFilesPersonModel.AcceptStatus = "1";
                bool result = acceptFilesBll.SaveAcceptPerson(sendFilesPersonModel, strWhere);
                if (result == false)
                {
                    ajaxSend.AddTextParam(AjaxResultArgu, "fail");
                }
            }
            ajaxSend.Send(response);
        }

        /// <summary>
        /// 保存签收意见
        /// </summary>
        public void Save()
        {
            ZYXmlAjaxGet ajaxGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            AcceptFilesBLL acceptFilesBll = new AcceptFilesBLL(hisDataObj);

            int id = Int32.Parse(ajaxGet.GetTextValue("ID"));

            // The same ID value is used as the key for GetSendFilesPersonModel and as
            // send_file_msg_id in the recipient query.
            SendFileAcceptPersonModel sendFilesPersonModel = acceptFilesBll.GetSendFilesPersonModel(id);
            DataSet ds = acceptFilesBll.GetAcceptPersonList(" send_file_msg_id = " + id + " AND user_id = " + usrid);

            // The thrown exception reaches the constructor's catch and is rethrown, so no AJAX
            // response is written.
            if (sendFilesPersonModel == null || ds.Tables[0].Rows.Count == 0)
            {
                throw new Exception("没有该信息！");
            }

            // Every field is overwritten from the current user's own recipient row, whatever
            // GetSendFilesPersonModel returned.
            sendFilesPersonModel.Id = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]);
            sendFilesPersonModel.SendFileMsgId = Convert.ToInt32(ds.Tables[0].Rows[0]["send_file_msg_id"]);
            sendFilesPersonModel.AcceptPersonName = Convert.ToString(ds.Tables[0].Rows[0]["accept_person_name"]);
            sendFilesPersonModel.UserId = Convert.ToString(ds.Tables[0].Rows[0]["user_id"]);
            sendFilesPersonModel.UserGYMSysId = Convert.ToString(ds.Tables[0].Rows[0]["user_sys_id"]);
            sendFilesPersonModel.AcceptPersonOpinion = Convert.ToString(ds.Tables[0].Rows[0]["accept_person_opinion"]);
            sendFilesPersonModel.AcceptStatus = Convert.ToString(ds.Tables[0].Rows[0]["accept_status"]);
            sendFilesPersonModel.ProcessDate = Convert.ToString(ds.Tables[0].Rows[0]["process_date"]);
            sendFilesPersonModel.HospitalId = Convert.ToString(ds.Tables[0].Rows[0]["hospital_id"]);

            string strWhere = "";

            // Only the opinion comes from the request; status and process date keep their stored
            // values, so saving an opinion does not change the signing state.
            sendFilesPersonModel.AcceptPersonOpinion = ajaxGet.GetTextValue("AcceptPersonOpinion");


            // Unlike the auto-signing in GetModel, this call passes an empty where string.
            bool result = acceptFilesBll.SaveAcceptPerson(sendFilesPersonModel, strWhere);

            // A failed save sends no result field, so the client sees only that "success" is
            // absent.
            if (result)
            {
                ajaxSend.AddTextParam(AjaxResultArgu, "success");
            }
            ajaxSend.Send(response);
        }


    }
}
