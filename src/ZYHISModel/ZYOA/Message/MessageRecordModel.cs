/*
 * Holds one message record as settable properties; Id, MessageClassId and MessageToType are ints,
 * and the rest are strings.
 */
namespace ZYHISModel.ZYOA.Message
{
    public class MessageRecordModel
    {
        public int Id { get; set; }
        public int MessageClassId { get; set; }
        public string MessageContent { get; set; }
        public string MessageStatus { get; set; }
        public string MessageTitle { get; set; }
        public int MessageToType { get; set; }
        public string SourceUser { get; set; }
        public string UserGYMSysId { get; set; }
    }
}
