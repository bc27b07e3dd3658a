/*
 * Extends the normal sub-page so it takes its user from the userGYMSysId query value: OnInit looks
 * that user up and sets the hospital, department and user model from the record, ResponseComm
 * builds a script exposing these values as JavaScript globals, and SystemSettingLog writes a
 * settings log entry for the current user.
 */
using System;
using System.Web;
using ZYUtilTools;
using ZYHISDAL;
using ZYHISModel;
using ZYHISBLLComm.Event;
using ZYHISModel.Event;
using ZYHISBLLComm;

namespace ZYHISBLLOA.SubPageSetting
{
    public class AbstractNormalSubWeb2 : AbstractNormalSubWeb
    {
        protected override void OnInit(EventArgs e)
        {
            // Without an HttpContext nothing runs, not even base.OnInit. A missing tsCheck becomes
            // an empty string; an empty user id skips the lookup, and an unknown id is cleared and
            // returns before HospitalId, DeptartmentId or userModel are changed.
            if (HttpContext.Current != null)
            {
                base.OnInit(e);

                UserGYMSysId = Request.QueryString["userGYMSysId"];
                tsCheck = Request.QueryString["tsCheck"];

                if (tsCheck == null) { tsCheck = ""; }

                if (string.IsNullOrEmpty(UserGYMSysId))
                {
                    UserGYMSysId = "";
                }
                else
                {
                    ZYHISBLLComm.ISystemUserBL UserDao = new ZYHISBLLComm.SystemUserBL(GetHisDataObj());
                    SystemUser SU = UserDao.GetSystemUserById(UserGYMSysId);

                    if (SU == null)
                    {
                        UserGYMSysId = "";
                        return;
                    }

                    HospitalId = SU.HospitalId;
                    DeptartmentId = SU.DeptId;

                    userModel = SU;
                }
            }
        }

        /// <summary>
        /// 系统设置操作日志
        /// </summary>
        /// <param name="title"></param>
        public void SystemSettingLog(string title)
        {
            // Defaults both the type and the class to 1.
            SystemSettingLog(title, 1, 1);
        }

        /// <summary>
        /// 系统设置操作日志
        /// </summary>
        /// <param name="title"></param>
        /// <param name="typeId"></param>
        /// <param name="classId"></param>
        public void SystemSettingLog(string title, int typeId, int classId)
        {
            SysSettingsLogBLL settingLogBLL = new SysSettingsLogBLL(GetHisDataObj());
            SysSettingsLog settingLog = new SysSettingsLog();
            settingLog.Class = classId;
            settingLog.UserGYMSysId = GetHisDataObj().UserGYMSysId;
            // SystemId is converted with Convert.ToDecimal, so a value that is not numeric throws
            // here before the log is added.
            settingLog.SystemId = Convert.ToDecimal(GetHisDataObj().SystemId);
            settingLog.Type = typeId;
            settingLog.Title = title;
            settingLogBLL.AddLog(settingLog);
        }

        //公共脚本字符串
        public String ResponseCommStr = string.Empty;

        protected override void ResponseComm()
        {
            // Once isResponseComm is true nothing is rebuilt, and this method does not set it
            // itself. Otherwise the four values are written as quoted JavaScript strings, only
            // tsCheck going through JavaScriptStringEncode, and the script is kept in
            // ResponseCommStr rather than written to the response.
            if (isResponseComm) { return; }

            System.Text.StringBuilder sbScript = new System.Text.StringBuilder();

            sbScript.Append("<script type=\"text/javascript\">");

            sbScript.Append("var ZYCOMMVALUE_USERSYSID=\"");
            sbScript.Append(UserGYMSysId);
            sbScript.Append("\";");

            sbScript.Append("var ZYCOMMVALUE_DEPTID=\"");
            sbScript.Append(DeptartmentId);
            sbScript.Append("\";");

            sbScript.Append("var ZYCOMMVALUE_HOSPITALID=\"");
            sbScript.Append(HospitalId);
            sbScript.Append("\";");
            sbScript.Append("var ZYCOMMVALUE_TSCHECK=\"");
            sbScript.Append(HttpUtility.JavaScriptStringEncode(tsCheck));
            sbScript.Append("\";");
            sbScript.Append("</script>");
            ResponseCommStr = sbScript.ToString();
        }
    }
}
