/*
 * Settable properties on AbstractModel with no logic of their own; WorkSummaryMsgId and Id are
 * ints, and AcceptDate, AcceptStatus and the opinion are strings whose values nothing here checks.
 */
using ZYHISModel;

namespace ZYHISModel.ZYOA.WorkSummary
{
    public class WorkSummaryManageModel : AbstractModel
    {
        public int Id { get; set; }
        public string AcceptDate { get; set; }
        public string AcceptPerson { get; set; }
        public string AcceptPersonOpinion { get; set; }
        public string AcceptStatus { get; set; }
        public string HospitalId { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
        public int WorkSummaryMsgId { get; set; }
    }
}
