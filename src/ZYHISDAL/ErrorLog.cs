/*
 * Records an exception's message and full ToString text with the server time, on its own
 * connection because the new instance has no Transfer.
 */
using System;

namespace ZYHISDAL
{
    /// <summary>
    /// 错误日志：写入ZYOA.OA.ERROR_LOG
    /// </summary>
    public class ErrorLog : AbstractDAL
    {
        public static void AddErrorLog(string userGYMSysId, Exception ex, string source)
        {
            new ErrorLog().Execute("INSERT INTO ZYOA.OA.ERROR_LOG (user_sys_id, source, message, detail, log_date) VALUES (@p0, @p1, @p2, @p3, getdate())",
                userGYMSysId, source, ex.Message, ex.ToString());
        }
    }
}
