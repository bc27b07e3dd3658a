/*
 * Links a user id to a phone group id by int, with no logic.
 */
namespace ZYHISModel.ZYOA.MssageManage
{
    public class PhoneGroupUserModel
    {
        public int Id { get; set; }
        public int PhoneGroupId { get; set; }
        public int UserId { get; set; }
    }
}
