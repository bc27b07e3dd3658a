/*
 * Serves AJAX requests for rescue records of critically ill patients. The constructor reads the
 * "para" request value and runs one matching handler. Each handler parses the posted XML with
 * ZYXmlAjaxGet, calls a new GraveSickmanRescueRecordBLL bound to the inherited hisDataObj, and
 * answers through ZYXmlAjaxSend or AjaxSelectSender. The request and response fields are set
 * before dispatch and are the only state the handlers share. Queries build a SQL WHERE text
 * limited to hisDataObj's department and hospital, passing request text through EscapeSql. Add and
 * update take department data from the logged-in user before saving.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

using IXLETIX;
using ZYUtilTools;
using ZYHISBLLComm;
using ZYHISModel;
using ZYHISModel.ZYOA;
using ZYHISDAL;

using System.Web;

namespace IXLETIX.WorkRecord
{
    /// <summary>
    /// 濒危病人抢救记录主调度模块
    /// </summary>
    public class BGraveSickmanRescueRecord:AbstractBound
    {
        //成员用来访问页面
        private HttpRequest request = null;
        /// <summary>
        /// Both fields are set from the page in the constructor before dispatch; every handler
        /// reads its input from request and writes its reply to response.
        /// </summary>
        private HttpResponse response = null;

        /// <summary>
        /// 该方法的目的是
        /// 　　解析xml文件，跳转至不同的方法
        /// </summary>
        /// <param name="page">
        ///调用此方法的页面
        ///　　 包含request，response，session，appliaction对象
        ///　　 管理页面跳转关系，和参数传递
        /// </param>
        public BGraveSickmanRescueRecord(AbstractReSubWeb page)
            : base(page)
        {
            // Any exception from dispatch or from a handler is logged with this class's name and
            // replaced by a generic exception, so the caller never sees the original message.
            try
            {
                // The handler is chosen by the para value. An unknown value matches no case, so
                // nothing is sent. A missing para makes ToString throw, which the catch below
                // logs.
                request = page.Request;
                response = page.Response;

                //*************************解析xml文件进入不同的方法*********************
                switch (request.Params["para"].ToString())
                {
                    //查询方法跳转
                    case "QueryData": this.QueryData(); break;

                    //添加方法跳转,
                    case "AddRecord": this.AddRecord(); break;

                    //修改方法跳转
                    case "UpdateRecord": this.UpdateRecord(); break;

                    //删除方法跳转
                    case "DeleteRecord": this.DeleteRecord(); break;

                    //获得单条记录实体跳转
                    case "GetModel": this.GetModel(); break;

                    //查询床号等信息
                    case "QueryPatient": this.QueryPatient(); break;

                    //查询诊断
                    case "QueryDiagnosis": this.QueryDiagnosis(); break;

                }

            }
            catch (Exception ex)
            {
                ZYHISDAL.ErrorLog.AddErrorLog("1", ex, this.GetType().Name);
                // Throwing again after logging keeps the request failing; the original exception
                // is not attached as an inner exception.
                throw new Exception("出现错误");
            }
        }

        #region 查询数据

        /// <summary>
        /// 查询数据
        /// </summary>
        public void QueryData()
        {
            // Builds the WHERE text, asks the BLL first for the total count and then for one page
            // of rows, and replies with the count plus the rows as a collection.
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();  //响应客户端

            string beginTime = msg.GetTextValue("BeginTime");//开始时间
            string endTime = msg.GetTextValue("EndTime"); //结束时间
            string patientName = msg.GetTextValue("name"); //病人姓名
            string patInHosid = msg.GetTextValue("zyh"); //住院号
            string diagnosisCode = msg.GetTextValue("diagnosis_code"); //诊断代码
            // PageSize and PageIndex must be integer text. Convert.ToInt32 returns 0 for null and
            // throws on other non-numeric text, which ends in the constructor's catch.
            int pageSize = Convert.ToInt32(msg.GetTextValue("PageSize"));  //每页记录数
            int pageIndex = Convert.ToInt32(msg.GetTextValue("PageIndex"));//当前页数
            String dept_name = msg.GetTextValue("dept_name");//科室名称

            //创建用于存储where条件的StringBuilder
            StringBuilder _queryStr = new StringBuilder();
            // The base filter always limits rows to hisDataObj's department and hospital; these
            // two values come from hisDataObj rather than from the request.
            _queryStr.Append("dept_id='" + hisDataObj.DeptId + "' and hospital_id='" + hisDataObj.HospitalId + "' ");

            if (!string.IsNullOrEmpty(beginTime))
            {
                // Write_Date is converted with style 120 and cut to 10 characters, giving
                // yyyy-mm-dd. The comparison is therefore by string and by whole day, both bounds
                // are inclusive, and inputs must use that same form.
                _queryStr.Append(" And convert(varchar(10),Write_Date,120) >='" + EscapeSql(beginTime) + "'");
            }

            if (!string.IsNullOrEmpty(endTime))
            {
                _queryStr.Append(" And convert(varchar(10),Write_Date,120) <='" + EscapeSql(endTime) + "'");
            }

            // An empty value skips its filter; otherwise the value is trimmed and its single
            // quotes are doubled before it goes into the literal.
            if (patInHosid != "")
            {
                _queryStr.Append(" And pat_in_hosid='" + EscapeSql(patInHosid.Trim()) + "'");
            }

            if (diagnosisCode != "")
            {
                _queryStr.Append(" And diagnosis_code='" + EscapeSql(diagnosisCode.Trim()) + "'");
            }

            // The name and department filters use LIKE with wildcards on both sides, so any field
            // containing the text matches; the hospital number and diagnosis code must match
            // exactly.
            if (patientName != "")
            {
                _queryStr.Append(" And patient_name like '%" + EscapeSql(patientName.Trim()) + "%'");
            }

            if (dept_name != "")
            {
                _queryStr.Append(" And dept_name like '%" + EscapeSql(dept_name) + "%'");
            }

            IGraveSickmanRescueRecordBLL graveSickmanRescueRecordBLL = new GraveSickmanRescueRecordBLL(hisDataObj);
            // The count uses the same WHERE text as the page query, so RecordCount is the total
            // over all pages, not the size of this page.
            int RecordCount = graveSickmanRescueRecordBLL.GetQueryDataCounts(_queryStr.ToString());  //查询出总记录数
            System.Data.DataSet ds = graveSickmanRescueRecordBLL.GetQueryData(_queryStr.ToString(), pageSize, pageIndex); //查询出结果集

            // An empty page replies only with recordCounts set to 0; the success branch uses the
            // key RecordCount instead, so the client must read both keys.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                sendMsg.AddTextParam("recordCounts", "0");
                sendMsg.Send(response);
            }
            else
            {
                sendMsg.AddTextParam("RecordCount", RecordCount.ToString());
                sendMsg.AddCollectParam("GraveSickmanList", ds.Tables[0]);
                sendMsg.Send(response);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps a value inside its SQL string literal, e.g. it's
            // becomes it''s; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        #region 查询获得单条记录实体

        /// <summary>
        /// Loads one record by the posted id and replies with its fields under the short keys the
        /// form uses; if no record is found, nothing is sent.
        /// </summary>
        public void GetModel()
        {
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();
            string id = msg.GetTextValue("id");
            IGraveSickmanRescueRecordBLL graveSickmanRescueRecordBLL = new GraveSickmanRescueRecordBLL(hisDataObj);
            GraveSickmanRescueRecordModel graveSickmanRescueRecordModel = graveSickmanRescueRecordBLL.GetModelById(id);
            if (graveSickmanRescueRecordModel != null)
            {
                sendMsg.AddTextParam("name", graveSickmanRescueRecordModel.PatientName);
                sendMsg.AddTextParam("gender", graveSickmanRescueRecordModel.Gender);
                sendMsg.AddTextParam("age", graveSickmanRescueRecordModel.Age.ToString());
                sendMsg.AddTextParam("bed_no", graveSickmanRescueRecordModel.BedNo);
                sendMsg.AddTextParam("zyh", graveSickmanRescueRecordModel.PatInHosid);
                sendMsg.AddTextParam("diagnosis", graveSickmanRescueRecordModel.Diagnosis);
                sendMsg.AddTextParam("diagnosis_code", graveSickmanRescueRecordModel.DiagnosisCode);
                sendMsg.AddTextParam("main", graveSickmanRescueRecordModel.MainRescue);
                sendMsg.AddTextParam("outcome", graveSickmanRescueRecordModel.Outcome);
                sendMsg.AddTextParam("rescue_days", graveSickmanRescueRecordModel.RescueDays.ToString());
                sendMsg.AddTextParam("simple", graveSickmanRescueRecordModel.SimpleSickSitation);
                sendMsg.AddTextParam("people", graveSickmanRescueRecordModel.JoinRescuePerson);
                sendMsg.Send(response);
            }
        }
        #endregion

        #region 添加记录

        /// <summary>
        /// 添加记录
        /// </summary>
        public void AddRecord()
        {
            // Builds a new record from the posted XML. The department and hospital are set after
            // InitByXML, so any values the XML gave those fields are replaced.
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();
            IGraveSickmanRescueRecordBLL graveSickmanRescueRecordBll = new GraveSickmanRescueRecordBLL(hisDataObj);
            GraveSickmanRescueRecordModel graveSickmanRescueRecordModel = new GraveSickmanRescueRecordModel();

            graveSickmanRescueRecordModel.InitByXML(msg.XmlDoc);

            IDepartmentBL departmentBL = new DepartmentBL(this.hisDataObj);
            // The department is found from hisDataObj's user system id; if none is found, both the
            // name and the id are saved as empty strings.
            Department department = departmentBL.GetDepartmentBySystemUserID(this.hisDataObj.UserGYMSysId);
            String deptName = "";
            String deptId = "";
            if (department != null)
            {
                deptName = department.DeptName;
                deptId = department.DeptId;
            }

            graveSickmanRescueRecordModel.DeptName = deptName;
            graveSickmanRescueRecordModel.DeptId = deptId;
            graveSickmanRescueRecordModel.HospitalId = hisDataObj.HospitalId;

            //获取参加成员ID字符串
            string userIds = msg.GetTextValue("userSysIds");
            // The participant id string is stored exactly as posted, without splitting.
            graveSickmanRescueRecordModel.JoinPersonId = userIds;

            // The reply is state true or false from the BLL result; an exception goes to the
            // constructor's catch instead.
            if (graveSickmanRescueRecordBll.AddNewRecord(graveSickmanRescueRecordModel))
            {
                sendMsg.AddTextParam("state", "true");
                sendMsg.Send(response);
            }
            else
            {
                sendMsg.AddTextParam("state", "false");
                sendMsg.Send(response);

            }
        }

        #endregion

        #region 修改记录
        /// <summary>
        /// 修改记录
        /// </summary>
        public void UpdateRecord()
        {
            //获取前台传来的XML数据
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            string id = msg.GetTextValue("id");  //修改ID
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();
            IGraveSickmanRescueRecordBLL graveSickmanRescueRecordBLL = new GraveSickmanRescueRecordBLL(hisDataObj);

            // The stored record is loaded first and its WriteDate kept, so that whatever InitByXML
            // assigns, the original write date is put back and stays fixed across edits.
            // HospitalId is not reassigned here, unlike in AddRecord.
            GraveSickmanRescueRecordModel graveSickmanRescueRecordModel = graveSickmanRescueRecordBLL.GetModelById(id);
            string write_date = graveSickmanRescueRecordModel.WriteDate;
            graveSickmanRescueRecordModel.InitByXML(msg.XmlDoc);
            graveSickmanRescueRecordModel.WriteDate = write_date;
            IDepartmentBL departmentBL = new DepartmentBL(this.hisDataObj);
            // As in AddRecord, the department comes from hisDataObj's user, so an edit sets the
            // department to that user's.
            Department department = departmentBL.GetDepartmentBySystemUserID(this.hisDataObj.UserGYMSysId);
            String deptName = "";
            String deptId = "";
            if (department != null)
            {
                deptName = department.DeptName;
                deptId = department.DeptId;
            }

            graveSickmanRescueRecordModel.DeptName = deptName;
            graveSickmanRescueRecordModel.DeptId = deptId;

            //参加成员ID字符串
            string userIds = msg.GetTextValue("userSysIds");
            graveSickmanRescueRecordModel.JoinPersonId = userIds;

            if (graveSickmanRescueRecordBLL.UpdateRecord(graveSickmanRescueRecordModel))
            {
                sendMsg.AddTextParam("state", "true");
                sendMsg.Send(response);
            }
            else
            {
                sendMsg.AddTextParam("state", "false");
                sendMsg.Send(response);

            }
        }

        #endregion

        #region 删除记录
        /// <summary>
        /// 删除记录
        /// </summary>
        public void DeleteRecord()
        {
            string ids;  //删除ID
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();
            // The ids text is passed whole to the BLL, and a single true or false answers for all
            // of the ids.
            ids = msg.GetTextValue("ids");

            IGraveSickmanRescueRecordBLL graveSickmanRescueRecordBLL = new GraveSickmanRescueRecordBLL(hisDataObj);

            //如果删除成功返回true
            //否则返回false
            if (graveSickmanRescueRecordBLL.DeleteRecord(ids))
            {
                sendMsg.AddTextParam("state", "true");
                sendMsg.Send(response);
            }
            else
            {
                sendMsg.AddTextParam("state", "false");
                sendMsg.Send(response);

            }
        }

        #endregion

        #region 通过住院号查询病人信息
        public void QueryPatient()
        {
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend sendMsg = new ZYXmlAjaxSend();
            // Looks up a patient by hospital number and reads the name, sex, age and bed number
            // from the first row by column positions 1 to 4. Column 0 is skipped, so the BLL's
            // column order must stay fixed.
            string zyh = msg.GetTextValue("zyh");

            IGraveSickmanRescueRecordBLL graveSickmanRescueRecordBLL = new GraveSickmanRescueRecordBLL(hisDataObj);
            DataSet ds = graveSickmanRescueRecordBLL.GetPatientInfoById(zyh);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                sendMsg.AddTextParam("name", ds.Tables[0].Rows[0].ItemArray[1].ToString());
                sendMsg.AddTextParam("sex", ds.Tables[0].Rows[0].ItemArray[2].ToString());
                sendMsg.AddTextParam("age", ds.Tables[0].Rows[0].ItemArray[3].ToString());
                sendMsg.AddTextParam("bed_no", ds.Tables[0].Rows[0].ItemArray[4].ToString());
                sendMsg.AddTextParam("state", "true");
                sendMsg.Send(response);
            }
            else
            {
                // On failure, state carries a message text instead of false, so the client must
                // treat any state other than true as a failure.
                sendMsg.AddTextParam("state", "病号已经出院或信息有误！");
                sendMsg.Send(response);
            }
        }
        #endregion

        #region 异步方法查询诊断
        /// <summary>
        /// 异步方法查询诊断
        /// </summary>
        public void QueryDiagnosis()
        {
            ZYXmlAjaxGet msg = new ZYXmlAjaxGet(request);
            IGraveSickmanRescueRecordBLL bll = new GraveSickmanRescueRecordBLL(hisDataObj);
            // The text typed into the select box, from GetSelectInputStr, goes to the BLL, and the
            // matching diagnoses are written straight to the response by AjaxSelectSender.
            DataSet ds = bll.GetDiagnosisByInputCode(msg.GetSelectInputStr());
            AjaxSelectSender sender = new AjaxSelectSender(ds, 4, true, null);
            sender.Response(this.response);
        }
        #endregion

    }
}
