/*
 * Stores sent documents, their recipients and their attachments in three tables, and lists them.
 * Inserts and updates go through the shared base helpers with a fixed list of model property names
 * for each table. Attachments uploaded before a document is saved carry the form guid as their
 * parent id. After AddSendFilesMsg returns the new id, UpdateSendFilesAnnexFiles(guid, id) moves
 * them under it. The paged list, the count and the recipient-id query alias the document table as
 * a, so their conditions refer to document columns through a.
 */
using System;
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.Files
{
    /// <summary>
    /// 发文：ZYOA.OA.SEND_FILES_MSG，收文人ZYOA.OA.SEND_FILE_ACCEPT_PERSON，附件ZYOA.OA.SEND_FILES_ANNEX_FILES
    /// （附件在发文保存前以表单的guid为send_file_msg_id）
    /// </summary>
    public class SendFilesDAL : AbstractDAL, ISendFilesDAL
    {
        /// <summary>
        /// Model property names handed to InsertModel and UpdateModel for a document. id has no
        /// entry here, and AddSendFilesMsg takes the new id from InsertModel's result.
        /// </summary>
        internal static readonly string[] MsgFields = { "SendFileTitle", "SendFileContent", "SendPerson", "SendDate", "IsMsg", "IsShortMsg", "UserId", "UserGYMSysId", "HospitalId" };
        /// <summary>
        /// Recipient properties. SendFileMsgId links a row to its document, and AcceptStatus is the
        /// column AcceptedPersons tests against '1'. Internal, so other classes in the assembly can
        /// read it.
        /// </summary>
        internal static readonly string[] PersonFields = { "SendFileMsgId", "AcceptPersonName", "AcceptStatus", "UserGYMSysId", "UserId", "ProcessDate", "AcceptPersonOpinion", "HospitalId" };
        /// <summary>
        /// Attachment properties. SendFileMsgId holds either a saved document id or, before saving,
        /// the form guid, which is why GetFilesModel binds its id as a string.
        /// </summary>
        internal static readonly string[] AnnexFields = { "SendFileMsgId", "FileName", "AnnexPerson", "UploadTime", "UserId", "UserGYMSysId", "HospitalId" };

        /// <summary>
        /// 收文人的列：第3列为姓名，第5列为工作系统号
        /// </summary>
        internal const string SelectPerson = "SELECT id, send_file_msg_id, accept_person_name, accept_status, user_sys_id, user_id, process_date,"
            + " accept_person_opinion, hospital_id FROM ZYOA.OA.SEND_FILE_ACCEPT_PERSON WHERE ";

        /// <summary>
        /// 附件的列：第3列为文件名
        /// </summary>
        internal const string SelectAnnex = "SELECT id, send_file_msg_id, file_name, annex_person, upload_time, user_id, user_sys_id, hospital_id"
            + " FROM ZYOA.OA.SEND_FILES_ANNEX_FILES WHERE ";

        /// <summary>
        /// 发文列表（a）：编号、标题、发文人、日期、收文人（每个姓名后跟","）
        /// </summary>
        private const string SelectSent = "SELECT a.id, a.send_file_title, a.send_person, a.send_date,"
            + " (SELECT STRING_AGG(CONCAT(p.accept_person_name, ','), '') FROM ZYOA.OA.SEND_FILE_ACCEPT_PERSON p WHERE p.send_file_msg_id = a.id) AS accept_person,"
            + " a.send_file_content, a.is_msg, a.is_short_msg, a.user_id, a.user_sys_id, a.hospital_id FROM ZYOA.OA.SEND_FILES_MSG a WHERE ";

        public DataSet GetList(string strWhere)
        {
            // Selects every column with no table alias, so the condition names SEND_FILES_MSG
            // columns directly, unlike the paged list below.
            return Query("SELECT * FROM ZYOA.OA.SEND_FILES_MSG WHERE " + Where(strWhere) + " ORDER BY id");
        }

        public DataSet GetPersonList(string strWhere)
        {
            // SelectPerson already ends in WHERE, so the wrapped condition follows it directly.
            return Query(SelectPerson + Where(strWhere) + " ORDER BY id");
        }

        public DataSet GetAnnexFilesList(string strWhere)
        {
            return Query(SelectAnnex + Where(strWhere) + " ORDER BY id");
        }

        /// <summary>
        /// 四个表：记录数、页数、该页的行、页码
        /// </summary>
        public DataSet GetSendFilesList(string strWhere, int PageSize, int PageIndex)
        {
            // Paging takes the page index before the page size, the reverse of this method's
            // parameters, so keep the argument order when editing. Rows come newest id first.
            return Paging(SelectSent + Where(strWhere), "id DESC", PageIndex.ToString(), PageSize.ToString());
        }

        public int GetRecordCount(string strWhere)
        {
            // Uses the same alias a as SelectSent, so one condition string serves both this count
            // and GetSendFilesList.
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM ZYOA.OA.SEND_FILES_MSG a WHERE " + Where(strWhere)));
        }

        public SendFilesMsgModel GetMsgModel(int id)
        {
            return ToModel<SendFilesMsgModel>(Query("SELECT * FROM ZYOA.OA.SEND_FILES_MSG WHERE id = @p0", id));
        }

        /// <summary>
        /// 发文的第一个收文人
        /// </summary>
        public SendFileAcceptPersonModel GetPersonModel(int id)
        {
            // The id is the document id, matched against send_file_msg_id, not a recipient row id.
            return ToModel<SendFileAcceptPersonModel>(Query(SelectPerson + "send_file_msg_id = @p0 ORDER BY id", id));
        }

        /// <summary>
        /// 发文的第一个附件；没有附件时为空的实体
        /// </summary>
        public SendFilesAnnexFilesModel GetFilesModel(int id)
        {
            // The id is bound as a string because send_file_msg_id also holds form guids. If
            // ToModel yields null, ?? supplies an empty model, so callers need no null check.
            return ToModel<SendFilesAnnexFilesModel>(Query(SelectAnnex + "send_file_msg_id = @p0 ORDER BY id", id.ToString())) ?? new SendFilesAnnexFilesModel();
        }

        /// <summary>
        /// 新发文的编号，失败时为-1
        /// </summary>
        public int AddSendFilesMsg(SendFilesMsgModel model)
        {
            // Any insert exception is logged with the user's system id and class name, then
            // reported as -1, so callers test the result instead of catching.
            try
            {
                return InsertModel("ZYOA.OA.SEND_FILES_MSG", model, MsgFields);
            }
            catch (Exception ex)
            {
                ErrorLog.AddErrorLog(model.UserGYMSysId, ex, GetType().Name);
                return -1;
            }
        }

        public bool AddSendFilesPerson(SendFileAcceptPersonModel model)
        {
            // Counts as success only when InsertModel returns a positive value. Unlike
            // AddSendFilesMsg, exceptions are not caught here.
            return InsertModel("ZYOA.OA.SEND_FILE_ACCEPT_PERSON", model, PersonFields) > 0;
        }

        public bool AddSendFilesAnnexFiles(SendFilesAnnexFilesModel model)
        {
            return InsertModel("ZYOA.OA.SEND_FILES_ANNEX_FILES", model, AnnexFields) > 0;
        }

        public bool UpdateSendFilesMsg(SendFilesMsgModel model, string strWhere)
        {
            // The result is always true and does not reflect how many rows the condition matched.
            UpdateModel("ZYOA.OA.SEND_FILES_MSG", model, strWhere, MsgFields);
            return true;
        }

        public bool UpdateSendFileAcceptPerson(SendFileAcceptPersonModel model, string strWhere)
        {
            UpdateModel("ZYOA.OA.SEND_FILE_ACCEPT_PERSON", model, strWhere, PersonFields);
            return true;
        }

        public bool UpdateSendFilesAnnexFiles(SendFilesAnnexFilesModel model, string strWhere)
        {
            UpdateModel("ZYOA.OA.SEND_FILES_ANNEX_FILES", model, strWhere, AnnexFields);
            return true;
        }

        public bool DeleteSendFilesMsg(string strWhere)
        {
            // strWhere is appended without Where(), so the caller must pass a complete condition.
            Execute("DELETE FROM ZYOA.OA.SEND_FILES_MSG WHERE " + strWhere);
            return true;
        }

        public bool DeleteSendFileAcceptPerson(string strWhere)
        {
            Execute("DELETE FROM ZYOA.OA.SEND_FILE_ACCEPT_PERSON WHERE " + strWhere);
            return true;
        }

        public bool DeleteSendFilesAnnexFiles(string strWhere)
        {
            Execute("DELETE FROM ZYOA.OA.SEND_FILES_ANNEX_FILES WHERE " + strWhere);
            return true;
        }

        /// <summary>
        /// 已签收的收文人：姓名
        /// </summary>
        public DataSet acceptPerson(string strwhere)
        {
            // Delegates to the static AcceptedPersons, passing this instance as the DAL that runs
            // the query.
            return AcceptedPersons(this, strwhere);
        }

        /// <summary>
        /// 发文（a）的收文人工作系统号，以","连接，在一行一列中
        /// </summary>
        public DataSet personsUserSysID(string strwhere)
        {
            // Joins each recipient to its document so the condition can filter on document columns
            // through a. ORDER BY p.id fixes the order of the ids in the joined string.
            DataSet ids = Query("SELECT p.user_sys_id FROM ZYOA.OA.SEND_FILES_MSG a JOIN ZYOA.OA.SEND_FILE_ACCEPT_PERSON p ON p.send_file_msg_id = a.id WHERE "
                + Where(strwhere) + " ORDER BY p.id");
            // Builds a one-table DataSet with the single column user_sys_ids. The row is added
            // even when no recipient matches.
            DataSet result = new DataSet();
            result.Tables.Add().Columns.Add("user_sys_ids");
            result.Tables[0].Rows.Add(JoinFirstColumn(ids));
            return result;
        }

        /// <summary>
        /// 把以表单guid上传的附件移到新发文下；没有附件也成功
        /// </summary>
        public bool UpdateSendFilesAnnexFiles(string guid, string send_files_msg_id)
        {
            // @p0 is the new document id and @p1 the guid. A null guid is replaced before binding
            // so the parameter is never null.
            Execute("UPDATE ZYOA.OA.SEND_FILES_ANNEX_FILES SET send_file_msg_id = @p0 WHERE send_file_msg_id = @p1", send_files_msg_id, guid ?? "");
            return true;
        }

        internal static DataSet AcceptedPersons(AbstractDAL dal, string strwhere)
        {
            // The caller's condition is wrapped in parentheses so an OR inside it cannot bypass
            // the accept_status = '1' filter.
            return dal.Query("SELECT accept_person_name FROM ZYOA.OA.SEND_FILE_ACCEPT_PERSON WHERE accept_status = '1' AND (" + Where(strwhere) + ") ORDER BY id");
        }
    }
}
