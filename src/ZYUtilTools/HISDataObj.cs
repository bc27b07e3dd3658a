/*
 * Carries four string values as settable properties with no logic; nothing here fills or checks
 * them.
 */
namespace ZYUtilTools
{
    /// <summary>
    /// 登录信息：用户工作系统号、医院、科室、系统
    /// </summary>
    public class HISDataObj
    {
        public string UserGYMSysId { get; set; }
        public string HospitalId { get; set; }
        public string DeptId { get; set; }
        public string SystemId { get; set; }
    }
}
