/*
 * Plain settable properties with no logic; it carries both WorkFlowMsgId and WorkFlowNodeId as
 * ints, and ExecutorType is a free string.
 */
namespace ZYHISModel.ZYOA.WorkFlow
{
    public class WorkFlowNodeExecutorModel
    {
        public string ExecutorName { get; set; }
        public string ExecutorType { get; set; }
        public string HospitalId { get; set; }
        public int Id { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
        public int WorkFlowMsgId { get; set; }
        public int WorkFlowNodeId { get; set; }
    }
}
