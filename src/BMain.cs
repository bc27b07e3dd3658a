/*
 * Answers menu-permission requests for the signed-in user. The constructor reads the "para"
 * request value and, for two known codes, calls SearchMenu with a system ID taken from app
 * settings. Any other value does nothing. SearchMenu finds the user's role, loads that role's
 * popedom rows for the system, and passes them to GetMenuTreeJson. GetMenuTreeJson builds a nested
 * text tree, recursing through GetChildMenuTreeJson, and every level appends to one shared
 * StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZYHISBLLComm;
using System.Web;
using ZYUtilTools;
using System.Configuration;
using System.Data;

namespace IXLETIX
{
    public class BMain : AbstractBound
    {
        /// <summary>
        /// These are set from the page before the switch runs, because SearchMenu reads the request
        /// and writes the reply through these fields.
        /// </summary>
        private HttpRequest request;
        private HttpResponse response;
        public BMain(AbstractSubPage page)
            : base(page)
        {
            request = page.Request;
            response = page.Response;
            try
            {
                string code = page.Request.Params["para"];
                switch (code)
                {
                    case "SearchOAMenu":
                        SearchMenu(ConfigurationManager.AppSettings["SystemID"]);
                        break;
                    case "SearchLeaderMenu":
                        SearchMenu(ConfigurationManager.AppSettings["LeaderSystemID"]);
                        break;
                }
            }
            catch (Exception ex)
            {
                // After logging, the error is replaced by one with a fixed message and no inner
                // exception, so callers see only that text.
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                throw new Exception("出现错误");
            }
        }

        // 获取系统菜单权限
        public void SearchMenu(string systemId)
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlEvents = new ZYXmlAjaxSend();
            string userGYMSysId = this.hisDataObj.UserGYMSysId;
            SystemUserBL systemUserBL = new SystemUserBL(this.hisDataObj);
            ZYHISModel.SystemUser systemUser = systemUserBL.GetSystemUserById(userGYMSysId);
            PopedomBL popedomBl = new PopedomBL(this.hisDataObj);
            // If GetSystemUserById returns null, reading RoleId throws and the constructor's catch
            // logs it.
            DataSet ds = popedomBl.SelectPopedomDS(systemUser.RoleId, systemId);
            string OAMenuTreeJson = GetMenuTreeJson(ds);
            xmlEvents.AddTextParam("MenuTreeJson", OAMenuTreeJson);
            xmlEvents.Send(response);
        }

        /// <summary>
        /// Builds a list of objects from table 0, each with text, id, an optional url and optional
        /// children. Rows with PARENT_ID 0 are the roots. Each object is closed with "}," and the
        /// last comma is cut before "]". For two childless roots the result is
        /// [{text:'A',id:'1'},{text:'B',id:'2'}]. A null or empty set leaves only "[", and an
        /// exception clears the builder, so both cases return an empty string.
        /// </summary>
        public string GetMenuTreeJson(DataSet ds)
        {
            StringBuilder OAMenuTree = new StringBuilder("[");
            try
            {
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow[] parentDataRows = ds.Tables[0].Select("PARENT_ID = 0");
                    foreach (DataRow parentRow in parentDataRows)
                    {
                        OAMenuTree.Append("{text:'" + parentRow["POPEDOM_NAME"] + "',id:'" + parentRow["POPEDOM_ITEM_ID"] + "'");
                        // A DBNull URL becomes an empty string through ToString, so missing URLs
                        // are left out just like blank ones.
                        if (parentRow["POPEDOM_URL"].ToString() != "")
                            OAMenuTree.Append(",url:'" + parentRow["POPEDOM_URL"] + "'");
                        //得到子菜单
                        DataRow[] childDataRows = ds.Tables[0].Select("PARENT_ID = " + parentRow["POPEDOM_ITEM_ID"]);
                        OAMenuTree = GetChildMenuTreeJson(ds, childDataRows, OAMenuTree);
                        OAMenuTree.Append("},");
                    }
                }
            }
            catch (Exception ex)
            {
                OAMenuTree.Clear();
                ZYHISDAL.ErrorLog.AddErrorLog("", ex, this.GetType().FullName);
            }
            if (OAMenuTree.Length > 1)
            {
                OAMenuTree = OAMenuTree.Remove(OAMenuTree.Length - 1, 1);
                OAMenuTree.Append("]");
            }
            else
            {
                OAMenuTree.Clear();
            }
            return OAMenuTree.ToString();
        }

        /// <summary>
        /// Appends ",children:[...]" only when drs has rows, so leaf items get no children key.
        /// Each child recurses with its own child rows and the same builder, and the trailing comma
        /// is cut before "]". Errors are logged and the builder is returned with whatever was
        /// already appended, so the caller keeps going.
        /// </summary>
        public StringBuilder GetChildMenuTreeJson(DataSet ds, DataRow[] drs, StringBuilder OAMenuTree)
        {
            try
            {
                if (drs.Length > 0)
                {                    
                    OAMenuTree.Append(",children:[");
                    foreach (DataRow dr in drs)
                    {
                        OAMenuTree.Append("{text:'" + dr["POPEDOM_NAME"] + "',id:'" + dr["POPEDOM_ITEM_ID"] + "'");
                        if (dr["POPEDOM_URL"].ToString() != "")
                            OAMenuTree.Append(",url:'" + dr["POPEDOM_URL"] + "'");
                        //得到子菜单
                        DataRow[] drList = ds.Tables[0].Select("PARENT_ID = '" + dr["POPEDOM_ITEM_ID"] + "'");
                        OAMenuTree = GetChildMenuTreeJson(ds, drList, OAMenuTree);
                        OAMenuTree.Append("},");
                    }
                    OAMenuTree.Length = OAMenuTree.Length - 1;
                    OAMenuTree.Append("]");
                }
            }
            catch (Exception ex)
            {
                ZYHISDAL.ErrorLog.AddErrorLog("", ex, this.GetType().FullName);
            }
            return OAMenuTree;
        }
    }
}
