/*
 * Holds one phone user entry; InvalidIs is a bool, and order, class and id are ints.
 */
namespace ZYHISModel.ZYOA.MssageManage
{
    public class PhoneUserModel
    {
        public bool InvalidIs { get; set; }
        public int OrderNo { get; set; }
        public int UserClass { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string UserPhonenum { get; set; }
    }
}
