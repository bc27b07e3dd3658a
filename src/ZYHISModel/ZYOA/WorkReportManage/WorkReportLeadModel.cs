/*
 * Settable properties on AbstractModel with no logic of their own; WorkReportMsgId and Id are
 * ints, while AcceptStatus and ProcessDate are strings whose values nothing here checks.
 */
using ZYHISModel;

namespace ZYHISModel.ZYOA.WorkReportManage
{
    public class WorkReportLeadModel : AbstractModel
    {
        public int Id { get; set; }
        public string AcceptStatus { get; set; }
        public string HospitalId { get; set; }
        public string ProcessDate { get; set; }
        public string ReportObjectName { get; set; }
        public string ReportObjectOpinion { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
        public int WorkReportMsgId { get; set; }
    }
}
