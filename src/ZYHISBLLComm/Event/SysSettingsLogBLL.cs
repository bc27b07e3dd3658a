/*
 * Inserts one settings log row with the database server's current time as log_date and returns
 * true when a row was written; it uses its own connection, not the stored transfer.
 */
using ZYHISDAL;
using ZYHISModel.Event;
using ZYUtilTools;

namespace ZYHISBLLComm.Event
{
    /// <summary>
    /// 系统设置操作日志
    /// </summary>
    public class SysSettingsLogBLL : AbstractBLL
    {
        public SysSettingsLogBLL(HISDataObj hisDataObj) : base(hisDataObj) { }

        public bool AddLog(SysSettingsLog log)
        {
            return new DbHelper().Execute("INSERT INTO ZYOA.OA.SYS_SETTINGS_LOG (user_sys_id, system_id, type, class, title, log_date) VALUES (@p0, @p1, @p2, @p3, @p4, getdate())",
                log.UserGYMSysId, log.SystemId, log.Type, log.Class, log.Title) > 0;
        }
    }
}
