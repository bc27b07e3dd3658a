/*
 * Base page class: its public user, hospital and department fields feed GetHisDataObj, OnInit
 * records whether the request has para, and OnLoad calls the overridable ResponseComm after the
 * base load. AbstractReSubWeb and its two abstract subclasses add no members.
 */
using System;
using System.Configuration;
using ZYHISModel;
using ZYUtilTools;

namespace ZYHISBLLComm
{
    /// <summary>
    /// 子页面基类
    /// </summary>
    public abstract class AbstractSubPage : System.Web.UI.Page
    {
        public string UserGYMSysId = "";
        public string tsCheck = "";
        public string HospitalId = "";
        public string DeptartmentId = "";
        public SystemUser userModel;
        /// <summary>
        /// Ajax请求（带para）不输出公共脚本
        /// </summary>
        protected bool isResponseComm;

        /// <summary>
        /// Copies the field values at call time, so call it after they are set. Unset fields give
        /// empty strings, and a missing SystemID app setting gives null.
        /// </summary>
        public HISDataObj GetHisDataObj()
        {
            HISDataObj hisDataObj = new HISDataObj();
            hisDataObj.UserGYMSysId = UserGYMSysId;
            hisDataObj.HospitalId = HospitalId;
            hisDataObj.DeptId = DeptartmentId;
            hisDataObj.SystemId = ConfigurationManager.AppSettings["SystemID"];
            return hisDataObj;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            isResponseComm = Request.Params["para"] != null;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ResponseComm();
        }

        /// <summary>
        /// 输出公共脚本
        /// </summary>
        protected virtual void ResponseComm()
        {
        }
    }

    public class AbstractReSubWeb : AbstractSubPage
    {
    }

    public abstract class AbstractNormalSubWeb : AbstractReSubWeb
    {
    }

    public abstract class AbstractReadCardSubPage : AbstractReSubWeb
    {
    }
}
