/*
 * Serves the nursing teaching department's teacher records over XML Ajax. The constructor reads
 * the request parameter para and runs one handler, which reads fields through ZYXmlAjaxGet, calls
 * NursingTeacherInfoBLL and replies with a ZYXmlAjaxSend or AjaxSelectSender. Handlers share the
 * request and response captured in the constructor, so they can only run after it has set them.
 * Listing builds a SQL filter from optional search fields and returns a page of rows with totals.
 * Add, update and delete report success or fail under one result key, and GetModel returns one
 * record under the same field names that add and update read.
 */
using System;
using System.Collections.Generic;
using ZYHISBLLComm;
using System.Web;
using ZYUtilTools;
using ZYHISDAL;
using System.Data;
using ZYHISModel;
using ZYHISModel.ZYOA;
using IXLETIX.WorkRecord;
using ZYHISBLLComm;

namespace IXLETIX
{
    /// <summary>
    /// 护理教学部业务逻辑处理类
    /// </summary>
    public class BNursingTeacherInfo : AbstractBound
    {
        /// <summary>
        /// Key under which AddTeacherInfo, Update and Delete write "success" or "fail".
        /// </summary>
        private const string AjaxResultArgu = "result";//用于仅传递操作执行状态的参数名。备参
        private const string AjaxResultSucceed = "OK";//执行成功操作的参数值。备参
        /// <summary>
        /// Set in the constructor before dispatch; QueryUser, GetModel, Update and Delete read
        /// these fields because they take no parameters.
        /// </summary>
        private HttpRequest request;
        private HttpResponse response;

        public BNursingTeacherInfo(AbstractSubPage page):base(page)
        {
            request = page.Request;
            response = page.Response;
            try
            {
                // A para value matching no case runs nothing and writes no reply. A missing para
                // makes ToString fail on null, and that exception, like any from a handler, leaves
                // the constructor unchanged through the rethrow below.
                switch (request.Params["para"].ToString())
                {
                    case "getList":
                        GetTeacherInfoList(request, response);
                        break;
                    case "AddTeacherInfo":
                        AddTeacherInfo(request, response);
                        break;
                    case "GetModel":
                        GetModel();
                        break;
                    case "QueryUser":
                        QueryUser();
                        break;
                    case "Update":
                        Update();
                        break;
                    case "Delete":
                        Delete();
                        break;
                }

            }
            catch (Exception e)
            {
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        /// <summary>
        /// 获取护理教师信息列表
        /// </summary>
        /// <param name="request">请求</param>
        /// <param name="response">应答</param>
        public void GetTeacherInfoList(HttpRequest request, HttpResponse response)
        {
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();
            string deptName = reader.GetTextValue("Dept");
            string teacherName = reader.GetTextValue("TeacherName");
            string teacherSex = reader.GetTextValue("TeacherSex");
            string teacherEducation = reader.GetTextValue("TeacherEducation");
            // int.Parse throws for an empty or non-numeric value, so both paging fields must be
            // sent; a failure ends the request before any query runs.
            int pageSize = int.Parse(reader.GetTextValue("PageSize").ToString());
            int pageIndex = int.Parse(reader.GetTextValue("PageIndex").ToString());
            // Starts with an always-true condition so every optional filter can be appended with a
            // leading AND. Example: Dept "Surgery" and TeacherSex "F" give " 1=1 AND dept_name
            // LIKE '%Surgery%' AND gender='F'".
            string where = " 1=1";
            // Department and name match as substrings with LIKE, while sex and education must
            // match exactly; each value has its single quotes doubled so it stays inside the SQL
            // string literal.
            if (!string.IsNullOrEmpty(deptName))
            {
                where = where + " AND dept_name LIKE '%" + deptName.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(teacherName))
            {
                where = where + " AND teacher_name LIKE '%" + teacherName.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(teacherSex))
            {
                where = where + " AND gender='" + teacherSex.Replace("'", "''") + "'";
            }
            if (!string.IsNullOrEmpty(teacherEducation))
            {
                where = where + " AND education='" + teacherEducation.Replace("'", "''") + "'";
            }

            NursingTeacherInfoBLL ntBLL;
            DataSet ds;
            int countNumber;
            int countPage;

            // The same filter drives three calls: the page of rows, the total row count and the
            // page count for pageSize. The totals therefore describe the whole filtered set, not
            // just this page.
            ntBLL = new NursingTeacherInfoBLL(hisDataObj);
            ds = ntBLL.GetTeacherInfoList(where, pageSize, pageIndex);
            countNumber = ntBLL.GetCount(where);
            countPage = ntBLL.GetTeacherInfoPages(where, pageSize);
            // Columns of the third table are renamed by position, so that table must have at least
            // ten columns in this order; the client reads rows by these names. TYPE is appended
            // with no values set here.
            ds.Tables[2].Columns[0].ColumnName = "ID";
            ds.Tables[2].Columns[1].ColumnName = "TEACHER_NAME";
            ds.Tables[2].Columns[2].ColumnName = "TEACHER_SEX";
            ds.Tables[2].Columns[3].ColumnName = "TEACHER_EDUCATION";
            ds.Tables[2].Columns[4].ColumnName = "AGE";
            ds.Tables[2].Columns[5].ColumnName = "TEACHER-YEARS";
            ds.Tables[2].Columns[6].ColumnName = "TITLES";
            ds.Tables[2].Columns[7].ColumnName = "PAPER";
            ds.Tables[2].Columns[8].ColumnName = "REWARD";
            ds.Tables[2].Columns[9].ColumnName = "TEACHING-SITUATION";
            ds.Tables[2].Columns.Add("TYPE", typeof(string));
            //如果没有查询到数据，则返回0
            if (ds == null || ds.Tables[2].Rows.Count == 0)
            {
                // An empty result replies with zero counts and no list.
                sender.AddTextParam("rowCount", "0");
                sender.AddTextParam("pageCount", "0");
                sender.Send(response);
                return;
            }
            //向Ajax应答器写入查询结果
            sender.AddTextParam("rowCount", countNumber.ToString());
            sender.AddTextParam("pageCount", countPage.ToString());
            sender.AddCollectParam("NursingTeacherInfoList", ds.Tables[2]);
            sender.Send(response);
        }

        /// <summary>
        /// 用户打字查询
        /// </summary>
        public void QueryUser()
        {
            // Answers type-ahead lookups: the text typed so far, from GetSelectInputStr, is
            // matched against users' input codes with an empty department id. AjaxSelectSender
            // then writes the matches as the select-list reply.
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            SystemUserBL suBLL = new SystemUserBL(hisDataObj);
            string deptId = "";
            DataSet ds = suBLL.GetSystemUserByInputCodeAndDeptId(reader.GetSelectInputStr(), deptId);
            AjaxSelectSender sender = new AjaxSelectSender(ds, 4, true, null);
            sender.Response(response);
        }

        /// <summary>
        /// 添加护理教师信息
        /// </summary>
        /// <param name="request">请求</param>
        /// <param name="response">应答</param>
        public void AddTeacherInfo(HttpRequest request, HttpResponse response)
        {
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();
            NursingTeacherInfoBLL ntBLL = new NursingTeacherInfoBLL(hisDataObj);
            NursingTeacherInfoModel model = new NursingTeacherInfoModel();
            model.TeacherName = reader.GetTextValue("TeacherName");
            model.Gender = reader.GetTextValue("TeacherSex");
            model.Education = reader.GetTextValue("TeacherEducation");
            // Age and TeacherAge must be integers, or int.Parse throws before anything is stored.
            // The client field TeacherAge fills TeachYears.
            model.Age = int.Parse(reader.GetTextValue("Age"));
            model.TeachYears = int.Parse(reader.GetTextValue("TeacherAge"));
            model.Titles = reader.GetTextValue("Titles");
            model.Paper = reader.GetTextValue("TeacherPaper");
            model.Reward = reader.GetTextValue("TeacherReward");
            model.TeachingSituation = reader.GetTextValue("TeacherSituation");
            // Department and hospital come from the session's hisDataObj, not the request; the
            // department name is copied from the record GetDepartmentById returns for that id.
            model.DeptId = hisDataObj.DeptId;
            IDepartmentBL bll = new DepartmentBL(hisDataObj);
            model.DeptName = bll.GetDepartmentById(model.DeptId).DeptName;
            model.HospitalId = hisDataObj.HospitalId;

            // The BLL's boolean decides the reply: true sends "success", false sends "fail".
            bool flag = ntBLL.AddTeacherInfo(model);
            if (flag)
            {
                sender.AddTextParam(AjaxResultArgu, "success");
            }
            else
            {
                sender.AddTextParam(AjaxResultArgu, "fail");
            }
            sender.Send(response);

        }

        /// <summary>
        /// Loads one teacher by the integer ID field and echoes its fields under the names
        /// AddTeacherInfo and Update read; for example, TeachYears goes out as TeacherAge. An edit
        /// form can thus be filled and posted back with the same names.
        /// </summary>
        public void GetModel()
        {
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();
            int id = int.Parse(reader.GetTextValue("ID"));

            NursingTeacherInfoBLL ntBLL = new NursingTeacherInfoBLL(hisDataObj);
            NursingTeacherInfoModel ntModel = ntBLL.GetTeacherInfoModel(id);
            sender.AddTextParam("TeacherName", ntModel.TeacherName);
            sender.AddTextParam("TeacherSex", ntModel.Gender);
            sender.AddTextParam("TeacherEducation", ntModel.Education);
            sender.AddTextParam("Age", ntModel.Age.ToString());
            sender.AddTextParam("TeacherAge", ntModel.TeachYears.ToString());
            sender.AddTextParam("Titles", ntModel.Titles);
            sender.AddTextParam("TeacherPaper", ntModel.Paper);
            sender.AddTextParam("TeacherReward", ntModel.Reward);
            sender.AddTextParam("TeacherSituation", ntModel.TeachingSituation);
            sender.Send(response);
        }

        /// <summary>
        /// 修改教师信息
        /// </summary>
        public void Update()
        {
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();
            bool flag = false;
            NursingTeacherInfoBLL ntBLL = new NursingTeacherInfoBLL(hisDataObj);
            NursingTeacherInfoModel model = new NursingTeacherInfoModel();
            // ID selects the row to change. The other fields use the same names and parsing as
            // AddTeacherInfo, so a non-numeric ID, Age or TeacherAge throws before the update.
            model.Id = int.Parse(reader.GetTextValue("ID"));
            model.TeacherName = reader.GetTextValue("TeacherName");
            model.Gender = reader.GetTextValue("TeacherSex");
            model.Education = reader.GetTextValue("TeacherEducation");
            model.Age = int.Parse(reader.GetTextValue("Age"));
            model.TeachYears = int.Parse(reader.GetTextValue("TeacherAge"));
            model.Titles = reader.GetTextValue("Titles");
            model.Paper = reader.GetTextValue("TeacherPaper");
            model.Reward = reader.GetTextValue("TeacherReward");
            model.TeachingSituation = reader.GetTextValue("TeacherSituation");

            flag = ntBLL.UpdateTeacherInfo(model);
            if (flag)
            {
                sender.AddTextParam(AjaxResultArgu, "success");
            }
            else
            {
                sender.AddTextParam(AjaxResultArgu, "fail");
            }
            sender.Send(response);
        }

        /// <summary>
        /// 删除教师信息
        /// </summary>
        public void Delete()
        {
            ZYXmlAjaxGet reader = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sender = new ZYXmlAjaxSend();
            bool flag = false;
            ITransfer transfer = new Transfer();
            // ID may hold several comma-separated ids. Each piece is trimmed, kept only if it
            // parses as an int, then rewritten from the parsed value. Example: " 7, x,012" keeps 7
            // and 12 and yields " Id IN (7,12)".
            string ids = reader.GetTextValue("ID");
            NursingTeacherInfoBLL ntBLL = new NursingTeacherInfoBLL(hisDataObj);
            NursingTeacherInfoModel model = new NursingTeacherInfoModel();
            List<string> idList = new List<string>();
            foreach (string idText in (ids ?? "").Split(','))
            {
                int idValue;
                if (int.TryParse(idText.Trim(), out idValue))
                {
                    idList.Add(idValue.ToString());
                }
            }
            string strWhere = " Id IN (" + string.Join(",", idList.ToArray()) + ")";

            // Rows matching the built IN clause are removed in one call, and its boolean becomes
            // "success" or "fail".
            flag = ntBLL.DeleteTeacherInfo(strWhere);
            if (flag)
            {
                sender.AddTextParam(AjaxResultArgu, "success");
            }
            else
            {
                sender.AddTextParam(AjaxResultArgu, "fail");
            }
            sender.Send(response);
        }
    }
}
