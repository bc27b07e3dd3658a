/*
 * Data access for received documents, built as SQL over accept-person rows joined to their
 * send-file messages, with shared fragments such as SelectPerson, SelectAnnex and PersonFields
 * taken from SendFilesDAL. Conditions are appended through Where, and single records are mapped
 * with ToModel.
 */
using System;
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.Files
{
    /// <summary>
    /// 收文：收文人（person）所收的发文（msg）
    /// </summary>
    public class AcceptFilesDAL : AbstractDAL, IAcceptFilesDAL
    {
        /// <summary>
        /// 前六列：发文编号、标题、发文人、日期、签收状态、签收日期
        /// </summary>
        private const string SelectAccepted = "SELECT msg.id, msg.send_file_title, msg.send_person, msg.send_date, person.accept_status, person.process_date,"
            + " person.id AS person_id, person.accept_person_name, person.accept_person_opinion"
            + " FROM ZYOA.OA.SEND_FILE_ACCEPT_PERSON person JOIN ZYOA.OA.SEND_FILES_MSG msg ON person.send_file_msg_id = msg.id WHERE ";

        public DataSet GetList(string strWhere)
        {
            return Query(SelectAccepted + Where(strWhere) + " ORDER BY msg.id DESC");
        }

        /// <summary>
        /// 四个表：记录数、页数、该页的行、页码
        /// </summary>
        public DataSet GetAcceptFilesList(string strWhere, int PageSize, int PageIndex)
        {
            // Paging wraps the select as a derived table, so person.id is aliased person_id to
            // keep column names unique, and id DESC sorts by msg.id. PageIndex goes in as
            // currentPage and PageSize as pageSize.
            return Paging(SelectAccepted + Where(strWhere), "id DESC", PageIndex.ToString(), PageSize.ToString());
        }

        public int GetRecordCount(string strWhere)
        {
            // Repeats the join without ordering, so strWhere uses the same person and msg aliases
            // as in GetList.
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM ZYOA.OA.SEND_FILE_ACCEPT_PERSON person JOIN ZYOA.OA.SEND_FILES_MSG msg ON person.send_file_msg_id = msg.id WHERE "
                + Where(strWhere)));
        }

        public DataSet GetAnnexFilesList(string strWhere)
        {
            return Query(SendFilesDAL.SelectAnnex + Where(strWhere) + " ORDER BY id");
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
            // The id here is a send_file_msg_id; the row with the lowest person id is taken, since
            // ToModel reads only the first row.
            return ToModel<SendFileAcceptPersonModel>(Query(SendFilesDAL.SelectPerson + "send_file_msg_id = @p0 ORDER BY id", id));
        }

        public SendFilesAnnexFilesModel GetFilesModel(int id)
        {
            return ToModel<SendFilesAnnexFilesModel>(Query(SendFilesDAL.SelectAnnex + "id = @p0", id));
        }

        /// <summary>
        /// 更新收文人model.Id那一行（给出条件时须同时符合）
        /// </summary>
        public bool SaveAcceptPerson(SendFileAcceptPersonModel model, string strWhere)
        {
            // The affected row count is discarded; true comes back whenever the update does not
            // throw, even if no row matched.
            UpdateModel("ZYOA.OA.SEND_FILE_ACCEPT_PERSON", model, strWhere, SendFilesDAL.PersonFields);
            return true;
        }

        public DataSet acceptPerson(string strwhere)
        {
            return SendFilesDAL.AcceptedPersons(this, strwhere);
        }

        /// <summary>
        /// 收文人（a）的意见：“姓名：”、意见
        /// </summary>
        public DataSet opinions(string strwhere)
        {
            // CONCAT treats a NULL name as empty, and isnull turns a NULL opinion into ''. The two
            // columns have no names, so read them by position.
            return Query("SELECT CONCAT(a.accept_person_name, '：'), isnull(a.accept_person_opinion, '') FROM ZYOA.OA.SEND_FILE_ACCEPT_PERSON a WHERE "
                + Where(strwhere) + " ORDER BY a.id");
        }

        public DataSet GetAcceptPersonList(string strWhere)
        {
            return Query(SendFilesDAL.SelectPerson + Where(strWhere) + " ORDER BY id");
        }
    }
}
