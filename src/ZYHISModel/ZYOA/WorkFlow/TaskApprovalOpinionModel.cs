/*
 * Plain settable properties with no logic; TaskMsgId, WorkFlowMsgId and WorkFlowNodeId are ints
 * here, while TaskMsgAnnexFilesModel keeps its TaskMsgId as a string, and ApprovalFlag and
 * ApprovalTime are strings too.
 */
namespace ZYHISModel.ZYOA.WorkFlow
{
    public class TaskApprovalOpinionModel
    {
        public int Id { get; set; }
        public string ApprovalFlag { get; set; }
        public string ApprovalOpinion { get; set; }
        public string ApprovalPerson { get; set; }
        public string ApprovalTime { get; set; }
        public string HospitalId { get; set; }
        public int TaskMsgId { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
        public int WorkFlowMsgId { get; set; }
        public int WorkFlowNodeId { get; set; }
    }
}
