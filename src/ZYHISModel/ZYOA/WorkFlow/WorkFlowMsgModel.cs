/*
 * Plain settable properties with no logic; Id is the only int, and CreateDate is a string, so no
 * date handling happens here.
 */
namespace ZYHISModel.ZYOA.WorkFlow
{
    public class WorkFlowMsgModel
    {
        public string CreateDate { get; set; }
        public string CreatePerson { get; set; }
        public string FlowIntroduction { get; set; }
        public string FlowName { get; set; }
        public string HospitalId { get; set; }
        public int Id { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
    }
}
