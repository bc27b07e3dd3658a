/*
 * Plain settable properties with no logic; SendFileMsgId is an int here, whereas
 * SendFilesAnnexFilesModel holds its SendFileMsgId as a string, so matching the two needs a
 * conversion.
 */
namespace ZYHISModel.ZYOA
{
    public class SendFileAcceptPersonModel
    {
        public string AcceptPersonName { get; set; }
        public string AcceptPersonOpinion { get; set; }
        public string AcceptStatus { get; set; }
        public string HospitalId { get; set; }
        public int Id { get; set; }
        public string ProcessDate { get; set; }
        public int SendFileMsgId { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
    }
}
