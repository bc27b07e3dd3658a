/*
 * Settable properties on AbstractModel with no logic of their own; Id is the only int, SummaryDate
 * and SummaryTypeId are strings, and SummaryType is held beside SummaryTypeId with nothing here
 * keeping the two in step.
 */
using ZYHISModel;

namespace ZYHISModel.ZYOA.WorkSummary
{
    public class WorkSummaryModel : AbstractModel
    {
        public int Id { get; set; }
        public string DeptId { get; set; }
        public string DeptName { get; set; }
        public string HospitalId { get; set; }
        public string SummaryContent { get; set; }
        public string SummaryDate { get; set; }
        public string SummaryPerson { get; set; }
        public string SummaryTitle { get; set; }
        public string SummaryType { get; set; }
        public string SummaryTypeId { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
    }
}
