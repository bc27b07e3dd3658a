/*
 * A plain property bag without base class or logic; Age, Id and TeachYears are ints that read 0
 * when unset, while every other value, ids included, is a string that reads null.
 */
namespace ZYHISModel.ZYOA
{
    public class NursingTeacherInfoModel
    {
        public int Age { get; set; }
        public string DeptId { get; set; }
        public string DeptName { get; set; }
        public string Education { get; set; }
        public string Gender { get; set; }
        public string HospitalId { get; set; }
        public int Id { get; set; }
        public string Paper { get; set; }
        public string Reward { get; set; }
        public int TeachYears { get; set; }
        public string TeacherName { get; set; }
        public string TeachingSituation { get; set; }
        public string Titles { get; set; }
    }
}
