/*
 * Settable properties on AbstractModel with no logic of their own; Id is the only int, ReportDate
 * and ReportFlag are strings, and DeptName sits beside DeptId with nothing here keeping them in
 * step.
 */
using ZYHISModel;

namespace ZYHISModel.ZYOA.WorkReportManage
{
    public class WorkReportModel : AbstractModel
    {
        public int Id { get; set; }
        public string DeptId { get; set; }
        public string DeptName { get; set; }
        public string HospitalId { get; set; }
        public string ReportContent { get; set; }
        public string ReportDate { get; set; }
        public string ReportFlag { get; set; }
        public string ReportTitle { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
        public string WriteReportPerson { get; set; }
    }
}
