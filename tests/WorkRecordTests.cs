/*
 * Runs one save, search, update, get and delete round trip over four record handlers, each
 * described by its bound name, the XML collection its GetList reply uses, its table, its id field
 * name and a form whose last field is the free-text column. Records are saved as users 2 and 3,
 * which lets the server set their department, and are then found by SQL on the text column. Other
 * tests cover HTML encoding of patient names, a non-numeric id, the lookup boxes and the user
 * picker.
 */
using System.Linq;
using Xunit;

namespace ZYOA.Tests
{
    public class WorkRecordTests
    {
        private static string[] Fields(string pipes) { return pipes.Split('|'); }

        private static string Search(string bound, string user, string filters)
        {
            // Search must also answer ok; the HTML list comes back in htmlCode.
            var reply = Site.Call(bound, "Search", user, Fields("PageIndex|1|PageSize|50|" + filters));
            Assert.Equal("ok", reply.Text("re"));
            return reply.Text("htmlCode");
        }

        /// <summary>
        /// Each record handler: Save with ID -1 as users of two departments, Search with every filter,
        /// Save again to update, GetList for the form, Del two at once.
        /// </summary>
        [Theory]
        [InlineData("DieDiscussRecord", "DieDiscussRecord", "die_discuss_record", "ID", "RecordDate|2026-11-02|Presider|2|JoinPerson|王五|Patient|赵六|PatInHosCode|ZY0001|DiagnosisName|急性心肌梗死|DiagnosisCode|I21.9|DiscussMainPoint|", "discuss_main_point", "李四")]
        [InlineData("LeaderCheckRecord", "model", "leader_check_record", "Id", "CheckTime|2026-11-02|CheckContent|查房|CheckPerson|院长|CheckPersonId|1|HospitalSign|2|DepartSign|3|HospitalDepartQuestion|", "hospital_depart_question", "李四")]
        [InlineData("NursingCheckRoomRecord", "model", "nursing_check_room_record", "Id", "CheckTime|2026-11-02|BedNo|12|PatientName|赵六|Diagnosis|肺炎|DiagnosisCode|J18.9|CheckPerson|2|JoinCount|3|JoinPersonSign|王五|CheckRoomRecord|", "check_room_record", "李四")]
        [InlineData("SafeWorkCheckRecord", "model", "safe_work_check_record", "Id", "CheckTime|2026-11-02|CheckDepart|D02|MakeMeasure|整改|CheckSitation|", "check_sitation", "外科")]
        public void RecordsAreSavedSearchedByDepartmentAndDateUpdatedAndDeleted(string bound, string collection, string table, string idName, string form, string textColumn, string joinedName)
        {
            // text fills the form's trailing empty field, so the text column is distinct per
            // handler and per saving department.
            string text = "记录" + bound;
            // The request names no department; the check below shows user 2's record gets D01 and
            // the hospital id from the server.
            Assert.Equal("ok", Site.Call(bound, "Save", "2", Fields(idName + "|-1|" + form + text + "内科")).Text("re"));
            Assert.Equal("ok", Site.Call(bound, "Save", "3", Fields(idName + "|-1|" + form + text + "外科")).Text("re"));
            string first = Site.Scalar("SELECT id FROM oa." + table + " WHERE " + textColumn + " = '" + text + "内科'").ToString();
            string second = Site.Scalar("SELECT id FROM oa." + table + " WHERE " + textColumn + " = '" + text + "外科'").ToString();
            Assert.Equal("D01|内科|0001", Site.Scalar("SELECT dept_id || '|' || dept_name || '|' || hospital_id FROM oa." + table + " WHERE id = " + first));

            // A one-day range, the department name and joinedName as inputstr together match the
            // user-2 record but not the user-3 one.
            string found = Search(bound, "1", "dtm1|2026-11-02|dtm2|2026-11-02|dept|内科|inputstr|" + joinedName);
            Assert.Contains("id = '" + first + "'", found);
            Assert.DoesNotContain("id = '" + second + "'", found);
            // A start date after the record's date, with the other filters empty, excludes it.
            Assert.DoesNotContain("id = '" + first + "'", Search(bound, "1", "dtm1|2026-11-03|dtm2||dept||inputstr|"));

            // Saving the existing id as user 1 replaces the form, yet dept_id stays D01, so an
            // update keeps the saving user's department from the insert.
            Assert.Equal("ok", Site.Call(bound, "Save", "1", Fields(idName + "|" + first + "|" + form + "已修改")).Text("re"));
            // The row sits under the handler's collection element: DieDiscussRecord uses its own
            // name, the others use model.
            var model = Site.Call(bound, "GetList", "1", "ID", first);
            Assert.Equal("ok", model.Text("re"));
            Assert.Equal("已修改", model.Element(collection).Element("row").Element(textColumn).Value);
            Assert.Equal("D01", model.Element(collection).Element("row").Element("dept_id").Value);

            // ids takes a comma list, so both records go in one call.
            Assert.Equal("ok", Site.Call(bound, "Del", "1", "ids", first + "," + second).Text("re"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa." + table + " WHERE id IN (" + first + "," + second + ")"));
        }

        [Theory]
        [InlineData("DieDiscussRecord", "ID|-1|RecordDate|2026-11-09|Presider|2|JoinPerson|王五|PatInHosCode|ZY0001|DiagnosisName|肺炎|DiagnosisCode|J18.9|DiscussMainPoint|要点|Patient|")]
        [InlineData("NursingCheckRoomRecord", "Id|-1|CheckTime|2026-11-09|BedNo|12|Diagnosis|肺炎|DiagnosisCode|J18.9|CheckPerson|2|JoinCount|3|JoinPersonSign|王五|CheckRoomRecord|查房|PatientName|")]
        public void PatientNamesAreShownAsTextInTheList(string bound, string form)
        {
            // The patient field comes last in each form so the & value lands in it, and the list
            // must show it encoded.
            Assert.Equal("ok", Site.Call(bound, "Save", "2", Fields(form + "赵&六")).Text("re"));
            Assert.Contains("<td>赵&amp;六</td>", Search(bound, "1", "dtm1|2026-11-09|dtm2|2026-11-09|dept||inputstr|"));
        }

        [Fact]
        public void ANonNumericIdAnswersItsErrorAndSavesNothing()
        {
            // COUNT(*) comes back as a long, so both counts are cast before comparing.
            long before = (long)Site.Scalar("SELECT COUNT(*) FROM oa.leader_check_record");
            // A non-numeric id is answered with something other than ok, and the count after the
            // call must be unchanged.
            Assert.NotEqual("ok", Site.Call("LeaderCheckRecord", "Save", "1", "Id", "abc", "CheckContent", "x").Text("re"));
            Assert.NotEqual("ok", Site.Call("DieDiscussRecord", "GetList", "1", "ID", "abc").Text("re"));
            Assert.Equal(before, (long)Site.Scalar("SELECT COUNT(*) FROM oa.leader_check_record"));
        }

        [Fact]
        public void LookUpBoxesFindUsersPatientsDiagnosesAndDepartments()
        {
            // Each lookup answers rows/row/key, and only the first row's key is checked, so the
            // expected match must come first.
            Assert.Equal("1", Site.Call("DieDiscussRecord", "QueryUser", "1", "SelectInputStr", "zhang").Element("rows").Element("row").Element("key").Value);
            Assert.Equal("ZY0002", Site.Call("DieDiscussRecord", "QueryPatient", "1", "SelectInputStr", "钱").Element("rows").Element("row").Element("key").Value);
            Assert.Equal("ZY0001", Site.Call("DieDiscussRecord", "QueryPatient", "1", "SelectInputStr", "zy0001").Element("rows").Element("row").Element("key").Value);
            Assert.Equal("I21.9", Site.Call("DieDiscussRecord", "QueryDiagnosis", "1", "SelectInputStr", "JXX").Element("rows").Element("row").Element("key").Value);
            Assert.Equal("ZY0001", Site.Call("NursingCheckRoomRecord", "QueryInPatient", "1", "SelectInputStr", "ZL").Element("rows").Element("row").Element("key").Value);
            Assert.Equal("D02", Site.Call("SafeWorkCheckRecord", "QueryDept", "1", "SelectInputStr", "外").Element("rows").Element("row").Element("key").Value);
        }

        [Fact]
        public void DeathDiscussionsPickUsersByDepartmentAndRole()
        {
            string all = Site.Call("DieDiscussRecord", "QueryUsers", "1", "inputstr", "", "deptId", "-1", "roleId", "-1").Text("htmlCode");
            // Counts the tr openings: with no department or role filter, three users come back.
            Assert.Equal(3, all.Split(new[] { "<tr " }, System.StringSplitOptions.None).Length - 1);
            string some = Site.Call("DieDiscussRecord", "QueryUsers", "1", "inputstr", "", "deptId", "D01", "roleId", "2").Text("htmlCode");
            // With department and role both set, one row remains, carrying the user ids as
            // attributes and an unchecked checkbox.
            Assert.Equal("<tr userGYMSysId='1002' userId='1002'><td><input type='checkbox'></td><td>李四</td><td>内科</td></tr>", some);
            // Departments and roles come back as option tags in the order shown.
            Assert.Equal("<option value='D02'>外科</option><option value='D01'>内科</option>", Site.Call("DieDiscussRecord", "QueryDept", "1").Text("htmlCode"));
            Assert.Equal("<option value='1'>护士长</option><option value='2'>护士</option>", Site.Call("DieDiscussRecord", "QueryRole", "1").Text("htmlCode"));
        }
    }
}
