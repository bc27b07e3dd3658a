namespace ZYHISModel.ZYOA.MssageManage
{
    public class PhoneGroupUserModel
    {
        public int PhoneGroupId { get; set; }
        public int UserId { get; set; }
    }
}
