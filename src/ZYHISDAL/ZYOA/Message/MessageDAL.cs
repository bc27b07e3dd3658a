/*
 * Reads and writes site messages, each addressed to a receiver through user_sys_id. Add takes
 * send_time from the database clock. ExportToMessageRecordBak copies a message into the backup
 * table with a new status and then deletes the live row. Reads and paging share the SelectMessage
 * column set, and Update goes through UpdateModel with the Fields list.
 */
using System.Collections.Generic;
using System.Data;
using ZYHISModel.ZYOA.Message;

namespace ZYHISDAL.ZYOA.Message
{
    /// <summary>
    /// 站内消息：ZYOA.OA.MESSAGE_RECORD（user_sys_id为接收人），已接收的移到ZYOA.OA.MESSAGE_RECORD_BAK
    /// </summary>
    public class MessageDAL : AbstractDAL, IMessageDAL
    {
        /// <summary>
        /// Model properties for UpdateModel, in the same order as Columns without send_time.
        /// </summary>
        private static readonly string[] Fields = { "MessageClassId", "MessageTitle", "MessageContent", "SourceUser", "UserGYMSysId", "MessageToType", "MessageStatus" };

        /// <summary>
        /// Shared by SelectMessage, the INSERT in Add and the backup INSERT. The eight names must
        /// keep this order to line up with those VALUES and SELECT lists.
        /// </summary>
        private const string Columns = "message_class_id, message_title, message_content, source_user, user_sys_id, message_to_type, message_status, send_time";

        private const string SelectMessage = "SELECT id, " + Columns + " FROM ZYOA.OA.MESSAGE_RECORD";

        public DataSet GetQueryResult(string strSqlWhere, int intPageSize, int intPageIndex)
        {
            // PageQuery receives the base SELECT and the condition separately, and orders newest
            // id first.
            return PageQuery(SelectMessage, strSqlWhere, "id DESC", intPageSize, intPageIndex);
        }

        public int GetQueryRecordCounts(string strSqlWhere)
        {
            return Count(SelectMessage, strSqlWhere);
        }

        public MessageRecordModel GetModelById(string id)
        {
            return ToModel<MessageRecordModel>(Query(SelectMessage + " WHERE id = @p0", id));
        }

        /// <summary>
        /// 发送时间为添加的时间
        /// </summary>
        public bool Add(MessageRecordModel model)
        {
            // Style 120 stores send_time as 19-character text such as yyyy-mm-dd hh:mi:ss. The
            // time comes from the database server, not from the model.
            return Execute("INSERT INTO ZYOA.OA.MESSAGE_RECORD (" + Columns + ") VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, convert(varchar(19), getdate(), 120))",
                model.MessageClassId, model.MessageTitle, model.MessageContent, model.SourceUser, model.UserGYMSysId, model.MessageToType, model.MessageStatus) > 0;
        }

        public bool Update(MessageRecordModel model)
        {
            UpdateModel("ZYOA.OA.MESSAGE_RECORD", model, null, Fields);
            return true;
        }

        public bool Del(string id)
        {
            List<object> values = new List<object>();
            // InIds builds the parenthesised IN list and fills values with its parameters, which
            // Execute then binds.
            Execute("DELETE FROM ZYOA.OA.MESSAGE_RECORD WHERE id IN " + InIds(id, values), values.ToArray());
            return true;
        }

        /// <summary>
        /// 消息的状态（第一列）
        /// </summary>
        public DataSet IsAccept(string id)
        {
            return Query("SELECT message_status FROM ZYOA.OA.MESSAGE_RECORD WHERE id = @p0", id);
        }

        /// <summary>
        /// 把消息以给定的状态移到备份表
        /// </summary>
        public bool ExportToMessageRecordBak(string id, string msg_status)
        {
            // Runs as one batch. The copy puts @p1 in place of message_status, then the live row
            // is deleted. Both statements reuse @p0 for the id, and the result is true even if no
            // row matched.
            Execute("INSERT INTO ZYOA.OA.MESSAGE_RECORD_BAK (id, " + Columns + ") SELECT id, message_class_id, message_title, message_content, source_user,"
                + " user_sys_id, message_to_type, @p1, send_time FROM ZYOA.OA.MESSAGE_RECORD WHERE id = @p0;"
                + " DELETE FROM ZYOA.OA.MESSAGE_RECORD WHERE id = @p0", id, msg_status);
            return true;
        }

        /// <summary>
        /// 消息接收人的姓名，以","连接
        /// </summary>
        public string GetReceiveUserNamesById(MessageRecordModel model)
        {
            // The receiver key user_sys_id is matched against SYSTEM_USER.user_id, and the names
            // are ordered by U.user_sys_id before joining.
            return JoinFirstColumn(Query("SELECT U.uesr_name FROM ZYOA.OA.MESSAGE_RECORD A JOIN ZYOA.OA.SYSTEM_USER U ON A.user_sys_id = U.user_id"
                + " WHERE A.id = @p0 ORDER BY U.user_sys_id", model.Id));
        }

        /// <summary>
        /// 消息接收人的编号，以","连接
        /// </summary>
        public string GetReceiveAutoId(MessageRecordModel model)
        {
            // Reads only the message row itself, without the user table, so it returns the stored
            // receiver key rather than a name.
            return JoinFirstColumn(Query("SELECT user_sys_id FROM ZYOA.OA.MESSAGE_RECORD WHERE id = @p0", model.Id));
        }
    }
}
