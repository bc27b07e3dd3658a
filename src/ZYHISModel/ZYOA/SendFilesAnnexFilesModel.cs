/*
 * Plain settable properties with no logic; SendFileMsgId is a string here, unlike the int of the
 * same name in SendFileAcceptPersonModel.
 */
namespace ZYHISModel.ZYOA
{
    public class SendFilesAnnexFilesModel
    {
        public int Id { get; set; }
        public string AnnexPerson { get; set; }
        public string FileName { get; set; }
        public string HospitalId { get; set; }
        public string SendFileMsgId { get; set; }
        public string UploadTime { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
    }
}
