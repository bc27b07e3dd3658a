/*
 * Plain settable properties with no logic; Id is the only int, and the two flags IsMsg and
 * IsShortMsg are strings, not booleans, as is SendDate.
 */
namespace ZYHISModel.ZYOA
{
    public class SendFilesMsgModel
    {
        public string HospitalId { get; set; }
        public int Id { get; set; }
        public string IsMsg { get; set; }
        public string IsShortMsg { get; set; }
        public string SendDate { get; set; }
        public string SendFileContent { get; set; }
        public string SendFileTitle { get; set; }
        public string SendPerson { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
    }
}
