/*
 * Holds one check record with a check side and two sign-offs, each with a signer and a sign date.
 * Every field is text except the int Id, and there is no logic.
 */
namespace ZYHISModel.ZYOA
{
    public class LeaderCheckRecordModel
    {
        public string CheckContent { get; set; }
        public string CheckPerson { get; set; }
        public string CheckPersonId { get; set; }
        public string CheckTime { get; set; }
        public string DepartHospitalQuestion { get; set; }
        public string DepartSign { get; set; }
        public string DepartSignDate { get; set; }
        public string DeptId { get; set; }
        public string DeptName { get; set; }
        public string HospitalDepartQuestion { get; set; }
        public string HospitalId { get; set; }
        public string HospitalSign { get; set; }
        public string HospitalSignDate { get; set; }
        public int Id { get; set; }
    }
}
