/*
 * Exercises the main site through Site: the menu JSON built for a user's role, the per-user values
 * a page writes into its script, the settings log written by two page base classes, and how
 * failures are logged and answered. Handlers are called by bound name, method and user id, pages
 * are fetched by URL, and results are checked against the seeded users 1 to 3 and their
 * departments. The error tests count rows in oa.error_log before and after each request, so rows
 * left by earlier tests do not matter.
 */
using System.Net;
using System.Runtime.Serialization;
using ZYHISBLLOA.SubPageSetting;
using ZYHISBLLSBK.SubPageSetting;
using Xunit;

namespace ZYOA.Tests
{
    public class MainTests
    {
        [Fact]
        public void OAMenuNestsChildrenUnderTheirParentsForTheUsersRole()
        {
            // The third argument is the user id. For user 2 the expected tree has two parents,
            // each holding only text and id, with one child that also carries a url. The
            // comparison is exact, so the order of parents and children matters.
            string tree = Site.Call("Main", "SearchOAMenu", "2").Text("MenuTreeJson");
            Assert.Equal("[{text:'工作计划',id:'10',children:[{text:'我的计划',id:'11',url:'WorkPlan.aspx'}]},"
                + "{text:'工作记录',id:'20',children:[{text:'死亡病例讨论',id:'21',url:'DieDiscussRecord.aspx'}]}]", tree);
        }

        [Fact]
        public void LeaderMenuIsEmptyForARoleWithoutItems()
        {
            Assert.Contains("{text:'领导查阅',id:'30',children:[{text:'工作汇报',id:'31',url:'WorkReportLead.aspx'}]}",
                Site.Call("Main", "SearchLeaderMenu", "1").Text("MenuTreeJson"));
            // Here user 3, whose role has no leader items, must get an empty string rather than an
            // empty JSON array.
            Assert.Equal("", Site.Call("Main", "SearchLeaderMenu", "3").Text("MenuTreeJson"));
        }

        [Fact]
        public void PagesRenderTheUsersIdDepartmentAndHospital()
        {
            // The tsCheck value a"b checks that a double quote in the query string is written into
            // the script escaped as \".
            string page = Site.Get("Default.aspx?userGYMSysId=3&tsCheck=a\"b").Content.ReadAsStringAsync().Result;
            Assert.Contains("var ZYCOMMVALUE_USERSYSID=\"3\";var ZYCOMMVALUE_DEPTID=\"D02\";var ZYCOMMVALUE_HOSPITALID=\"0001\";var ZYCOMMVALUE_TSCHECK=\"a\\\"b\";", page);
            // An unknown user id such as 999 still renders the page, with empty id, department and
            // hospital values instead of an error.
            string unknown = Site.Get("ReadCard.aspx?userGYMSysId=999").Content.ReadAsStringAsync().Result;
            Assert.Contains("var ZYCOMMVALUE_USERSYSID=\"\";var ZYCOMMVALUE_DEPTID=\"\";var ZYCOMMVALUE_HOSPITALID=\"\";", unknown);
            // The department follows the user: user 2 maps to D01, while user 3 above maps to D02.
            Assert.Contains("var ZYCOMMVALUE_DEPTID=\"D01\"", Site.Get("ReadCard.aspx?userGYMSysId=2").Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void SystemSettingLogWritesARowFromEitherPageBase()
        {
            // Under Mono a Page's constructor hands the configuration to the (absent) web host, so the
            // page objects are made without it; the fields the log reads are set by hand.
            AbstractNormalSubWeb2 normal = (AbstractNormalSubWeb2)FormatterServices.GetUninitializedObject(typeof(AbstractNormalSubWeb2));
            AbstractReadCardSubPage2 readCard = (AbstractReadCardSubPage2)FormatterServices.GetUninitializedObject(typeof(AbstractReadCardSubPage2));
            normal.UserGYMSysId = "2";
            readCard.UserGYMSysId = "3";
            // The one-argument overload logs type 1 and class 1, and the read-card overload takes
            // both explicitly, here 2 and 2. Each expected row packs user|system|type|class, with
            // system 1 in both cases.
            normal.SystemSettingLog("normal page setting");
            readCard.SystemSettingLog("read card setting", 2, 2);
            Assert.Equal("2|1|1|1", Site.Scalar("SELECT user_sys_id || '|' || system_id || '|' || type || '|' || class FROM oa.sys_settings_log WHERE title = 'normal page setting'"));
            Assert.Equal("3|1|2|2", Site.Scalar("SELECT user_sys_id || '|' || system_id || '|' || type || '|' || class FROM oa.sys_settings_log WHERE title = 'read card setting'"));
        }

        [Fact]
        public void UnknownUserIsLoggedAndAnswersAServerError()
        {
            long before = (long)Site.Scalar("SELECT COUNT(*) FROM oa.error_log WHERE source = 'BMain'");
            // A plain HttpClient POST is used so the 500 status code itself can be asserted; user
            // 404 is unknown.
            var response = new System.Net.Http.HttpClient().PostAsync(Site.Url("Main", "SearchOAMenu", "404"), null).Result;
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Contains("出现错误", response.Content.ReadAsStringAsync().Result);
            // The logged source is "B" followed by the bound name, and exactly one row is added
            // per failed call.
            Assert.Equal(before + 1, (long)Site.Scalar("SELECT COUNT(*) FROM oa.error_log WHERE source = 'BMain'"));
        }

        [Theory]
        [InlineData("WorkPlanManage", "QueryData")]
        [InlineData("WorkPlanType", "QueryItem")]
        [InlineData("WorkReportLead", "QueryData")]
        [InlineData("GraveSickmanRescueRecord", "QueryData")]
        [InlineData("NursingQuality", "QueryData")]
        public void AListWithAnEmptyPageSizeIsLoggedAndAnswersAServerError(string bound, string para)
        {
            // For each bound listed, an empty PageSize element must make the list fail, answer the
            // error text and add one log row under that bound's "B" source.
            long before = (long)Site.Scalar("SELECT COUNT(*) FROM oa.error_log WHERE source = 'B" + bound + "'");
            Assert.Contains("出现错误", Site.Post(bound, para, "1", new System.Net.Http.StringContent("<root><PageSize></PageSize><PageIndex>1</PageIndex></root>")));
            Assert.Equal(before + 1, (long)Site.Scalar("SELECT COUNT(*) FROM oa.error_log WHERE source = 'B" + bound + "'"));
        }
    }
}
