/*
 * Covers four record handlers, each in the same cycle: add records as users in different
 * departments, find their keys with Id, list them with filters that must keep one record and drop
 * the other, update, read the model back, search the lookup lists, and delete. The listing checks
 * rely on the seeded departments: users 1 and 2 see each other's records, while records added by
 * user 3, who is in D02, are left out. Some updates are expected to keep fields the caller sends,
 * such as a write date or a discussion time, unchanged.
 */
using Xunit;

namespace ZYOA.Tests
{
    /// <summary>
    /// Teaching staff, quality checks, critical-patient rescues and nursing quality.
    /// </summary>
    public class RecordListTests
    {
        /// <summary>
        /// Splits a pipe-joined name|value list into alternating arguments, and empty values stay
        /// as empty strings.
        /// </summary>
        private static string[] Fields(string pipes) { return pipes.Split('|'); }

        /// <summary>
        /// Returns the largest id in an oa table that matches a raw SQL condition, as a string
        /// ready to be passed back to the handlers.
        /// </summary>
        private static string Id(string table, string where)
        {
            return Site.Scalar("SELECT MAX(id) FROM oa." + table + " WHERE " + where).ToString();
        }

        [Fact]
        public void TeachingStaffAreAddedFilteredRenamedUpdatedAndDeleted()
        {
            // The teacher's name is prepended on each call, so both adds share the remaining
            // fields.
            const string form = "TeacherSex|女|TeacherEducation|本科|Age|40|TeacherAge|15|Titles|主管护师|TeacherPaper|论文|TeacherReward|奖|TeacherSituation|良好";
            // User 1 and user 3 each add a teacher whose name contains the same search text.
            // Because of the department filter, user 1's list must still hold only one row.
            Assert.Equal("success", Site.Call("NursingTeacherInfo", "AddTeacherInfo", "1", Fields("TeacherName|周带教|" + form)).Text("result"));
            Assert.Equal("success", Site.Call("NursingTeacherInfo", "AddTeacherInfo", "3", Fields("TeacherName|吴带教|" + form)).Text("result"));
            string first = Id("nursing_teacher_info", "teacher_name = '周带教'"), second = Id("nursing_teacher_info", "teacher_name = '吴带教'");
            var list = Site.Call("NursingTeacherInfo", "getList", "1", Fields("Dept|内科|TeacherName|带教|TeacherSex|女|TeacherEducation|本科|PageSize|50|PageIndex|1"));
            Assert.Equal("1", list.Text("rowCount"));
            var row = list.Element("NursingTeacherInfoList").Element("row");
            // The list uses hyphenated column names: TEACHER-YEARS carries TeacherAge (15) and
            // TEACHING-SITUATION carries TeacherSituation.
            Assert.Equal(first + "|周带教|15|良好", row.Element("ID").Value + "|" + row.Element("TEACHER_NAME").Value + "|" + row.Element("TEACHER-YEARS").Value + "|" + row.Element("TEACHING-SITUATION").Value);
            // Update sends every field, and empty paper, reward and situation values are accepted.
            Assert.Equal("success", Site.Call("NursingTeacherInfo", "Update", "1", Fields("ID|" + first + "|TeacherName|周带教|TeacherSex|女|TeacherEducation|硕士|Age|41|TeacherAge|16|Titles|副主任护师|TeacherPaper||TeacherReward||TeacherSituation|")).Text("result"));
            var model = Site.Call("NursingTeacherInfo", "GetModel", "1", "ID", first);
            Assert.Equal("硕士|41|16", model.Text("TeacherEducation") + "|" + model.Text("Age") + "|" + model.Text("TeacherAge"));
            // QueryUser searches users by the typed text, and each row's key is the user's sys id,
            // here 2.
            Assert.Equal("2", Site.Call("NursingTeacherInfo", "QueryUser", "1", "SelectInputStr", "lisi").Element("rows").Element("row").Element("key").Value);
            // Delete takes a comma-separated id list, so both teachers go in one call.
            Assert.Equal("success", Site.Call("NursingTeacherInfo", "Delete", "1", "ID", first + "," + second).Text("result"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.nursing_teacher_info WHERE id IN (" + first + "," + second + ")"));
        }

        [Fact]
        public void QualityChecksAreAddedFilteredRenamedUpdatedAndDeleted()
        {
            // Added by user 3, the record takes user 3's department, and CheckName is stored in
            // check_person.
            Assert.Equal("success", Site.Call("WorkCheckRecord", "AddWorkCheck", "3", Fields("CheckTime|2026-11-20|CheckName|质检员甲|CheckMethod|抽查|CheckContent|病历|CheckSituation|合格")).Text("result"));
            string id = Id("work_check_record", "check_person = '质检员甲'");
            // User 1 lists with user 3's department, a partial checker name and a partial method,
            // and the row must still come back with all six columns.
            var list = Site.Call("WorkCheckRecord", "getList", "1", Fields("Dept|外科|CheckName|质检员|CheckTime|2026-11-20|CheckMethod|抽|PageSize|50|PageIndex|1"));
            var row = list.Element("WorkCheckRecordList").Element("row");
            Assert.Equal(id + "|2026-11-20|抽查|质检员甲|病历|合格", string.Join("|", row.Element("ID").Value, row.Element("CHECK_TIME").Value,
                row.Element("CHECK_METHOD").Value, row.Element("CHECK_PERSON").Value, row.Element("CHECK_CONTENT").Value, row.Element("CHECK_SITUATION").Value));
            // The same checker under another department gives 0 rows, so the department filter
            // applies; empty time and method add no filter.
            Assert.Equal("0", Site.Call("WorkCheckRecord", "getList", "1", Fields("Dept|内科|CheckName|质检员甲|CheckTime||CheckMethod||PageSize|50|PageIndex|1")).Text("rowCount"));
            Assert.Equal("success", Site.Call("WorkCheckRecord", "Update", "1", Fields("ID|" + id + "|CheckTime|2026-11-21|CheckName|质检员甲|CheckMethod|普查|CheckContent|病历|CheckSituation|不合格")).Text("result"));
            var model = Site.Call("WorkCheckRecord", "GetModel", "1", "ID", id);
            // Although user 1 performs the update, the department stays D02 from the user who
            // added the record.
            Assert.Equal("D02|外科|普查|不合格", model.Text("DeptId") + "|" + model.Text("DeptName") + "|" + model.Text("CheckMethod") + "|" + model.Text("CheckSituation"));
            // The key is again a user sys id, here 3.
            Assert.Equal("3", Site.Call("WorkCheckRecord", "QueryUser", "1", "SelectInputStr", "WW").Element("rows").Element("row").Element("key").Value);
            Assert.Equal("success", Site.Call("WorkCheckRecord", "Delete", "1", "ID", id).Text("result"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.work_check_record WHERE id = " + id));
        }

        [Fact]
        public void RescuesAreListedForTheUsersDepartmentAndKeepTheirWriteDate()
        {
            // PatientName is last, so each add only appends the patient's name; userSysIds 2 names
            // the joined rescuer by id.
            const string form = "Gender|男|Age|65|BedNo|12|PatInHosid|ZY0001|Diagnosis|急性心肌梗死|DiagnosisCode|I21.9|MainRescue|除颤|Outcome|好转|RescueDays|2|JoinRescuePerson|李四|userSysIds|2|PatientName|";
            Assert.Equal("true", Site.Call("GraveSickmanRescueRecord", "AddRecord", "1", Fields(form + "抢救甲")).Text("state"));
            // User 3's record is the one the department-scoped list below must leave out.
            Assert.Equal("true", Site.Call("GraveSickmanRescueRecord", "AddRecord", "3", Fields(form + "抢救乙")).Text("state"));
            string id = Id("grave_sickman_rescue_record", "patient_name = '抢救甲'");
            // The write date is set directly so that a single-day BeginTime/EndTime range matches,
            // and so that the update below can be shown to keep it.
            Site.Rows("UPDATE oa.grave_sickman_rescue_record SET write_date = '2026-01-02 08:00:00' WHERE id = " + id);
            // Listed as user 2, who shares a department with user 1, all filters are partial or
            // exact matches on user 1's record.
            string list = Site.Call("GraveSickmanRescueRecord", "QueryData", "2", Fields("BeginTime|2026-01-02|EndTime|2026-01-02|name|抢救|zyh|ZY0001|diagnosis_code|I21.9|dept_name|内|PageSize|50|PageIndex|1")).ToString();
            Assert.Contains("<patient_name>抢救甲</patient_name>", list);
            Assert.DoesNotContain("抢救乙", list);
            // The update sends only id, outcome and rescuer ids, and the next check shows the
            // outcome and join_person_id changed while write_date did not.
            Assert.Equal("true", Site.Call("GraveSickmanRescueRecord", "UpdateRecord", "1", "id", id, "Outcome", "痊愈", "userSysIds", "2,3").Text("state"));
            Assert.Equal("痊愈|2,3|2026-01-02 08:00:00", Site.Scalar("SELECT outcome || '|' || join_person_id || '|' || write_date FROM oa.grave_sickman_rescue_record WHERE id = " + id));
            var model = Site.Call("GraveSickmanRescueRecord", "GetModel", "1", "id", id);
            // people still shows the rescuer name given at add time, even though the ids are now
            // 2,3.
            Assert.Equal("抢救甲|ZY0001|痊愈|李四", model.Text("name") + "|" + model.Text("zyh") + "|" + model.Text("outcome") + "|" + model.Text("people"));
            Assert.Equal("true", Site.Call("GraveSickmanRescueRecord", "DeleteRecord", "1", "ids", id).Text("state"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.grave_sickman_rescue_record WHERE id = " + id));
        }

        [Fact]
        public void RescuesLookUpInpatientsAndDiagnoses()
        {
            var known = Site.Call("GraveSickmanRescueRecord", "QueryPatient", "1", "zyh", "ZY0002");
            // A known inpatient number returns the patient's details with state "true".
            Assert.Equal("钱七|女|48|03|true", known.Text("name") + "|" + known.Text("sex") + "|" + known.Text("age") + "|" + known.Text("bed_no") + "|" + known.Text("state"));
            // An unknown number returns a message in state instead of "true".
            Assert.Equal("病号已经出院或信息有误！", Site.Call("GraveSickmanRescueRecord", "QueryPatient", "1", "zyh", "ZY9999").Text("state"));
            // QueryDiagnosis searches by text, and each row's key is the diagnosis code.
            Assert.Equal("J18.9", Site.Call("GraveSickmanRescueRecord", "QueryDiagnosis", "1", "SelectInputStr", "肺").Element("rows").Element("row").Element("key").Value);
        }

        [Fact]
        public void NursingQualityIsListedByMonthKeepsItsDiscussTimeAndLooksUpPatients()
        {
            Assert.Equal("true", Site.Call("NursingQuality", "AddRecord", "1", Fields("CheckMonth|2026-10|DiscussTime|2026-10-05|Presider|质控主持|MakeMeasure|措施|userSysIds|2")).Text("state"));
            string id = Id("nursing_quality", "presider = '质控主持'");
            string list = Site.Call("NursingQuality", "QueryData", "2", Fields("BeginTime|2026-10-05|EndTime|2026-10-05|CheckMonth|2026-10|Presider|质控|dept_name|内|PageSize|50|PageIndex|1")).ToString();
            Assert.Contains("<presider>质控主持</presider>", list);
            // User 3 in the other department gets a count of 0 for the same month. This handler
            // reports the count under recordCounts rather than rowCount.
            Assert.Equal("0", Site.Call("NursingQuality", "QueryData", "3", Fields("BeginTime||EndTime||CheckMonth|2026-10|Presider||dept_name||PageSize|50|PageIndex|1")).Text("recordCounts"));
            // A different DiscussTime is sent, but the model read back keeps the original date, so
            // the update does not change the discussion time.
            Assert.Equal("true", Site.Call("NursingQuality", "UpdateRecord", "1", "id", id, "DiscussTime", "2000-01-01", "MakeMeasure", "新措施", "userSysIds", "2,3").Text("state"));
            var model = Site.Call("NursingQuality", "GetModel", "1", "id", id);
            Assert.Equal("2026-10-05|新措施", model.Text("DiscussTime") + "|" + model.Text("MakeMeasure"));
            // Unlike the rescue handler, this QueryPatient is a select search whose key is the
            // inpatient number.
            Assert.Equal("ZY0001", Site.Call("NursingQuality", "QueryPatient", "1", "SelectInputStr", "赵").Element("rows").Element("row").Element("key").Value);
            Assert.Equal("I21.9", Site.Call("NursingQuality", "QueryDiagnosis", "1", "SelectInputStr", "心肌").Element("rows").Element("row").Element("key").Value);
            Assert.Equal("true", Site.Call("NursingQuality", "DeleteRecord", "1", "ids", id).Text("state"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.nursing_quality WHERE id = " + id));
        }
    }
}
