/*
 * Contract for sent documents with their recipients and attachments. Most list, update and delete
 * members take a SQL condition string, and the single-row getters take an integer id.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.Files
{
    public interface ISendFilesDAL
    {
        DataSet GetList(string strWhere);
        DataSet GetPersonList(string strWhere);
        DataSet GetAnnexFilesList(string strWhere);
        DataSet GetSendFilesList(string strWhere, int PageSize, int PageIndex);
        int GetRecordCount(string strWhere);
        SendFilesMsgModel GetMsgModel(int id);
        SendFileAcceptPersonModel GetPersonModel(int id);
        SendFilesAnnexFilesModel GetFilesModel(int id);
        int AddSendFilesMsg(SendFilesMsgModel model);
        bool AddSendFilesPerson(SendFileAcceptPersonModel model);
        bool AddSendFilesAnnexFiles(SendFilesAnnexFilesModel model);
        bool UpdateSendFilesMsg(SendFilesMsgModel model, string strWhere);
        bool UpdateSendFileAcceptPerson(SendFileAcceptPersonModel model, string strWhere);
        bool UpdateSendFilesAnnexFiles(SendFilesAnnexFilesModel model, string strWhere);
        bool DeleteSendFilesMsg(string strWhere);
        bool DeleteSendFileAcceptPerson(string strWhere);
        bool DeleteSendFilesAnnexFiles(string strWhere);
        DataSet acceptPerson(string strwhere);
        DataSet personsUserSysID(string strwhere);
        /// <summary>
        /// This overload is keyed by a form guid rather than a condition. It moves attachments
        /// uploaded before the document existed to the saved document's id.
        /// </summary>
        bool UpdateSendFilesAnnexFiles(string guid, string send_files_msg_id);
    }
}
