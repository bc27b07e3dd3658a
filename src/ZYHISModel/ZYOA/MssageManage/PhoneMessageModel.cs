/*
 * Holds one phone message with its timing and send state as settable properties, with no logic.
 */
namespace ZYHISModel.ZYOA.MssageManage
{
    public class PhoneMessageModel
    {
        public int MessageId { get; set; }
        /// <summary>
        /// The DateTime fields are not nullable, so any that is never set holds DateTime.MinValue.
        /// </summary>
        public System.DateTime CreateTime { get; set; }
        public System.DateTime ExpectTime { get; set; }
        public string MessageContent { get; set; }
        public int SendFlag { get; set; }
        public string SendPhonenum { get; set; }
        public System.DateTime SendTime { get; set; }
        public string Sourse { get; set; }
    }
}
