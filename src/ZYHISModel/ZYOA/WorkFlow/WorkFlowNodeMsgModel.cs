/*
 * Plain settable properties with no logic; ParentNodeId is an int that reads 0 when unset, and
 * IsBack is a string.
 */
namespace ZYHISModel.ZYOA.WorkFlow
{
    public class WorkFlowNodeMsgModel
    {
        public string FormName { get; set; }
        public string HospitalId { get; set; }
        public int Id { get; set; }
        public string IsBack { get; set; }
        public string NodeName { get; set; }
        public int ParentNodeId { get; set; }
        public int WorkFlowMsgId { get; set; }
    }
}
