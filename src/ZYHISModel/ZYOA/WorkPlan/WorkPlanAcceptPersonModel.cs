/*
 * Settable properties on top of AbstractModel with no logic of their own; WorkPlanMsgId and Id are
 * ints, and AcceptStatus, AcceptDate and the opinion are plain strings that nothing here checks.
 */
using ZYHISModel;

namespace ZYHISModel.ZYOA.WorkPlan
{
    public class WorkPlanAcceptPersonModel : AbstractModel
    {
        public int Id { get; set; }
        public string AcceptDate { get; set; }
        public string AcceptPerson { get; set; }
        public string AcceptStatus { get; set; }
        public string AccpetPersonOpinion { get; set; }
        public string HospitalId { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
        public int WorkPlanMsgId { get; set; }
    }
}
