/*
 * Contract for site messages. Paging and counting take the same condition string, and receiver
 * details come back as joined strings rather than rows.
 */
using System.Data;
using ZYHISModel.ZYOA.Message;

namespace ZYHISDAL.ZYOA.Message
{
    public interface IMessageDAL
    {
        DataSet GetQueryResult(string strSqlWhere, int intPageSize, int intPageIndex);
        int GetQueryRecordCounts(string strSqlWhere);
        MessageRecordModel GetModelById(string id);
        bool Add(MessageRecordModel model);
        bool Update(MessageRecordModel model);
        bool Del(string id);
        DataSet IsAccept(string id);
        bool ExportToMessageRecordBak(string id, string msg_status);
        string GetReceiveUserNamesById(MessageRecordModel model);
        string GetReceiveAutoId(MessageRecordModel model);
    }
}
