/*
 * Read-card page base that identifies the calling user during OnInit, from the userGYMSysId query
 * parameter, and loads that user's hospital and department. ResponseComm then turns the user id,
 * department, hospital and tsCheck into JavaScript globals and stores the script in
 * ResponseCommStr rather than writing it out. SystemSettingLog writes a settings log entry from
 * the current HisDataObj.
 */
using System;
using System.Text;
using ZYHISBLLComm;


namespace ZYHISBLLSBK.SubPageSetting
{
    /// <summary>
    /// 读卡Page
    /// </summary>
    public class AbstractReadCardSubPage2 : AbstractReadCardSubPage
    {
        #region 变量
        /// <summary>
        /// Holds the script built by ResponseComm; it stays empty until ResponseComm runs with
        /// isResponseComm false.
        /// </summary>
        public string ResponseCommStr = string.Empty;
        #endregion

        #region 事件
        /// <summary>
        /// Outside an HTTP request, even base.OnInit is skipped, so none of the fields below are
        /// set.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //判断是否是在HttpContext.Current中
            if (System.Web.HttpContext.Current != null)
            {
                base.OnInit(e);

                UserGYMSysId = Request.QueryString["userGYMSysId"];
                tsCheck = Request.QueryString["tsCheck"];
                // A missing tsCheck becomes "" so later code always sees a string.
                if (tsCheck == null)
                {
                    tsCheck = "";
                }
                // Without a user id, no lookup is done and the page continues with an empty id.
                if (string.IsNullOrEmpty(UserGYMSysId))//外部地址访问
                {
                    UserGYMSysId = "";
                }
                else
                {
                    ISystemUserBL systemUserBL = new SystemUserBL(GetHisDataObj());
                    ZYHISModel.SystemUser user = systemUserBL.GetSystemUserById(UserGYMSysId);

                    // An unknown user clears UserGYMSysId and returns early. HospitalId,
                    // DeptartmentId and userModel then keep whatever values they held before.
                    if (user == null)
                    {
                        UserGYMSysId = "";
                        return;
                    }
                    HospitalId = user.HospitalId;
                    DeptartmentId = user.DeptId;
                    userModel = user;
                }


            }
        }
        #endregion

        #region 方法

        #region 过程日志记录
        /// <summary>
        /// Logs with typeId 1 and classId 1, which the overload's parameter notes describe as a
        /// modification and a personal setting.
        /// </summary>
        public void SystemSettingLog(string title)
        {
            SystemSettingLog(title, 1, 1);
        }
        /// <summary>
        /// 过程日志记录
        /// </summary>
        /// <param name="title"></param>
        /// <param name="typeId">种类1表示修改2表示读取  如何你不知道传入1</param>
        /// <param name="classId">分类1表示个人设置,2表示全院设置</param>
        public void SystemSettingLog(string title, int typeId, int classId)
        {
            ZYHISBLLComm.Event.SysSettingsLogBLL sysSettingsLogBLL = new ZYHISBLLComm.Event.SysSettingsLogBLL(GetHisDataObj());
            ZYHISModel.Event.SysSettingsLog sysSettingsLogModel = new ZYHISModel.Event.SysSettingsLog();

            sysSettingsLogModel.Class = classId;
            // The user and system ids come from GetHisDataObj(), not from the UserGYMSysId field
            // set in OnInit.
            sysSettingsLogModel.UserGYMSysId = GetHisDataObj().UserGYMSysId;
            // Convert.ToDecimal throws if SystemId is not numeric.
            sysSettingsLogModel.SystemId = Convert.ToDecimal( GetHisDataObj().SystemId);
            sysSettingsLogModel.Type = typeId;
            sysSettingsLogModel.Title = title;


            sysSettingsLogBLL.AddLog(sysSettingsLogModel);
        }
        #endregion 过程日志记录

        /// <summary>
        /// Does nothing once isResponseComm is set. The user id and tsCheck are JavaScript-string
        /// encoded so that quotes cannot end the literal. The department and hospital values are
        /// appended as they are.
        /// </summary>
        protected override void ResponseComm()
        {
            if (this.isResponseComm)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("<script type=\"text/javascript\">");            
            sb.Append("var ZYCOMMVALUE_USERSYSID=\"");
            sb.Append(System.Web.HttpUtility.JavaScriptStringEncode(UserGYMSysId));
            sb.Append("\";");
            sb.Append("var ZYCOMMVALUE_DEPTID=\"");
            sb.Append(DeptartmentId);
            sb.Append("\";");
            sb.Append("var ZYCOMMVALUE_HOSPITALID=\"");
            sb.Append(HospitalId);
            sb.Append("\";");
            sb.Append("var ZYCOMMVALUE_TSCHECK=\"");
            sb.Append(System.Web.HttpUtility.JavaScriptStringEncode(tsCheck));
            sb.Append("\";");
            sb.Append("</script>");

            ResponseCommStr = sb.ToString();
        }
        #endregion
    }
}
