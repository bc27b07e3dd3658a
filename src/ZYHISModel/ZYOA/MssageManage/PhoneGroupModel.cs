/*
 * Plain holder for a phone group: an int ID and two strings.
 */
namespace ZYHISModel.ZYOA.MssageManage
{
    public class PhoneGroupModel
    {
        public string FlagInvalid { get; set; }
        public string GroupName { get; set; }
        public int ID { get; set; }
    }
}
