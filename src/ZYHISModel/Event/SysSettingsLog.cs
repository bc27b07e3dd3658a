/*
 * Carries one settings log entry as plain settable properties with no logic; SystemId is a
 * decimal, and Class and Type are ints.
 */
namespace ZYHISModel.Event
{
    /// <summary>
    /// 系统设置操作日志
    /// </summary>
    public class SysSettingsLog
    {
        public int Class { get; set; }
        public string UserGYMSysId { get; set; }
        public decimal SystemId { get; set; }
        public int Type { get; set; }
        public string Title { get; set; }
    }
}
