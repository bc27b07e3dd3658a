/*
 * Plain settable properties with no logic; WorkFlowMsgId and WorkFlowNodeId are ints, while
 * TaskStatus, IsBack and the three times are strings whose values and formats nothing here checks,
 * and nothing keeps WorkFlowName in step with WorkFlowMsgId.
 */
namespace ZYHISModel.ZYOA.WorkFlow
{
    public class TaskMsgModel
    {
        public string BeginTime { get; set; }
        public string FinishTime { get; set; }
        public string HospitalId { get; set; }
        public int Id { get; set; }
        public string IsBack { get; set; }
        public string TaskIntroduction { get; set; }
        public string TaskStatus { get; set; }
        public string TaskTitle { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public int WorkFlowMsgId { get; set; }
        public string WorkFlowName { get; set; }
        public int WorkFlowNodeId { get; set; }
        public string WriteTime { get; set; }
    }
}
