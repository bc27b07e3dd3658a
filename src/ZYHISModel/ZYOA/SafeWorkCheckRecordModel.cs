/*
 * Plain settable properties with no logic; Id is the only int, and CheckTime stays a string, so no
 * date parsing happens here.
 */
namespace ZYHISModel.ZYOA
{
    public class SafeWorkCheckRecordModel
    {
        public string CheckDepart { get; set; }
        public string CheckSitation { get; set; }
        public string CheckTime { get; set; }
        public string DeptId { get; set; }
        public string DeptName { get; set; }
        public string HospitalId { get; set; }
        public int Id { get; set; }
        public string MakeMeasure { get; set; }
    }
}
