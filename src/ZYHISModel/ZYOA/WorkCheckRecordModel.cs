/*
 * Plain settable properties with no logic; Id is the only int, and CheckTime, like every other
 * value, is held as a string.
 */
namespace ZYHISModel.ZYOA
{
    public class WorkCheckRecordModel
    {
        public string CheckContent { get; set; }
        public string CheckMethod { get; set; }
        public string CheckPerson { get; set; }
        public string CheckSituation { get; set; }
        public string CheckTime { get; set; }
        public string DeptId { get; set; }
        public string DeptName { get; set; }
        public string HospitalId { get; set; }
        public int Id { get; set; }
    }
}
