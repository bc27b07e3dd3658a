/*
 * Serves AJAX requests that save, fetch or delete workflow node executor records. The constructor
 * stores the page's request and response, then reads the "para" request parameter and runs Save,
 * GetList or Del. Each handler reads its fields from the posted XML and calls a
 * WorkFlowNodeExecutorBLL built on the shared hisDataObj. It then sends back a "re" text value
 * that is "ok" on success or a message on failure. Errors inside a handler become that message;
 * anything that escapes is logged and rethrown as a generic exception.
 */
using System;
using System.Data;
using System.Text;
using ZYHISBLLComm;
using ZYHISDAL;
using ZYUtilTools;
using IXLETIX.WorkFlow;
using ZYHISModel.ZYOA.WorkFlow;

namespace IXLETIX
{
    /// <summary>
    /// All the work happens during construction, so creating an instance both handles the request
    /// and writes the response.
    /// </summary>
    public class BWorkFlowNodeExecutor : AbstractBound
    {
        private System.Web.HttpRequest request;
        private System.Web.HttpResponse response;

        public BWorkFlowNodeExecutor(AbstractSubPage page)
            : base(page)
        {

            // These fields must be set before the switch below, because every handler reads the
            // request and writes the response through them.
            request = page.Request;
            response = page.Response;

            try
            {
                string type = page.Request.Params["para"];

                // A missing or unknown "para" matches no case, so nothing runs and this class
                // writes no response.
                switch (type)
                {
                    case "Save":
                        Save();
                        break;

                    case "GetList":
                        GetList();
                        break;

                    case "Del":
                        Del();
                        break;

                }

            }
            catch (Exception e)
            {
                // The error is logged under category "1" with this class's name; the new exception
                // carries only a fixed message, not the original one.
                ErrorLog.AddErrorLog("1", e, this.GetType().Name);

                throw new Exception("出现错误");
            }


        }

        #region Save
        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();

            IWorkFlowNodeExecutorBLL bll = new WorkFlowNodeExecutorBLL(hisDataObj);
            WorkFlowNodeExecutorModel model = new WorkFlowNodeExecutorModel();

            string re = "ok";
            try
            {
                bool ok = false;

                // Convert.ToInt32 throws on text that is not a number; the catch below turns that
                // into the "re" message instead of saving.
                model.Id = Convert.ToInt32(xmlGet.GetTextValue("Id")); //唯一主键
                model.WorkFlowMsgId = Convert.ToInt32(xmlGet.GetTextValue("WorkFlowMsgId")); //工作流任务消息表ID
                model.WorkFlowNodeId = Convert.ToInt32(xmlGet.GetTextValue("WorkFlowNodeId")); //节点ID
                model.ExecutorType = xmlGet.GetTextValue("ExecutorType"); //执行者类型
                model.ExecutorName = xmlGet.GetTextValue("ExecutorName"); //执行者名称
                model.UserId = xmlGet.GetTextValue("UserId"); //员工号
                model.UserGYMSysId = xmlGet.GetTextValue("UserGYMSysId"); //卡号


                // An Id of -1 marks a new record and leads to Add; only new records get HospitalId
                // from the session data, while updates send the model without setting it.
                if (model.Id == -1)
                {
                    model.HospitalId = hisDataObj.HospitalId; //医院ID

                    ok = bll.Add(model);
                }
                else
                    ok = bll.Update(model);

                // A false result from the data layer gives a fixed failure text; an exception
                // instead replaces "re" with the exception's message.
                if (!ok)
                    re = "保存失败！";
            }
            catch (Exception e)
            {
                re = e.Message;
            }
            // "re" is sent in every case, so the client must compare it with "ok" to tell success
            // from failure.
            xmlSend.AddTextParam("re", re);

            xmlSend.Send(response);
        }

        #endregion
        #region Del

        /// <summary>
        /// 删除
        /// </summary>
        public void Del()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();

            IWorkFlowNodeExecutorBLL bll = new WorkFlowNodeExecutorBLL(hisDataObj);

            string re = "ok";
            try
            {
                string ids = xmlGet.GetTextValue("ids");
                // The ids are checked as integers before they go into SQL; for example " 3, 7"
                // becomes "3,7", and "3,x" gives null, so nothing is deleted.
                string safeIds = ToSafeIdList(ids);

                if (safeIds == null)
                    re = "删除失败！";
                else
                {
                    // The condition is passed without the WHERE keyword.
                    string strWhere = " ID IN (" + safeIds + ")";

                    if (!bll.Del(strWhere))
                        re = "删除失败！";
                }
            }
            catch (Exception e)
            {
                re = e.Message;
            }
            xmlSend.AddTextParam("re", re);

            xmlSend.Send(response);
        }

        /// <summary>
        /// 将逗号分隔的ID转换为整数列表，含非法值时返回null
        /// </summary>
        private static string ToSafeIdList(string ids)
        {
            // Null or empty input returns null, which Del reports as a delete failure.
            if (string.IsNullOrEmpty(ids))
                return null;

            StringBuilder sb = new StringBuilder();
            // An empty piece, as in "3,,7" or a trailing comma, fails TryParse, so the whole list
            // is rejected.
            foreach (string part in ids.Split(','))
            {
                int id;
                if (!int.TryParse(part.Trim(), out id))
                    return null;

                if (sb.Length > 0)
                    sb.Append(",");
                // The parsed number is appended instead of the original text, so "007" is written
                // as "7" and spaces are dropped.
                sb.Append(id);
            }
            return sb.ToString();
        }

        #endregion
        #region GetList

        /// <summary>
        /// 获取
        /// </summary>
        public void GetList()
        {
            ZYXmlAjaxGet xmlGet = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend xmlSend = new ZYXmlAjaxSend();

            IWorkFlowNodeExecutorBLL bll = new WorkFlowNodeExecutorBLL(hisDataObj);
            string re = "ok";

            try
            {
                string ID = xmlGet.GetTextValue("ID");
                int id;

                // If ID is null, TryParse gets null and returns false, so a missing ID reports
                // failure without querying.
                if (!int.TryParse(ID == null ? null : ID.Trim(), out id))
                {
                    re = "获取数据失败！";
                }
                else
                {
                    string strWhere = " ID= " + id;

                    DataSet ds = bll.GetList(strWhere);
                    // Only the first table is returned as "model"; an empty table still counts as
                    // success with "re" set to "ok".
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        xmlSend.AddCollectParam("model", ds.Tables[0]);
                    }
                    else
                    {
                        re = "获取数据失败！";
                    }
                }
            }
            catch (Exception e)
            {
                re = e.Message;
            }
            xmlSend.AddTextParam("re", re);

            xmlSend.Send(response);
        }


        #endregion

    }
}
