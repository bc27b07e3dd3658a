/*
 * Plain settable properties with no logic; TaskMsgId is a string while WorkFlowMsgId is an int, so
 * the two links on one object have different types.
 */
namespace ZYHISModel.ZYOA.WorkFlow
{
    public class TaskMsgAnnexFilesModel
    {
        public int Id { get; set; }
        public string AnnexPerson { get; set; }
        public string FileName { get; set; }
        public string HospitalId { get; set; }
        public string TaskMsgId { get; set; }
        public string UploadTime { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
        public int WorkFlowMsgId { get; set; }
    }
}
