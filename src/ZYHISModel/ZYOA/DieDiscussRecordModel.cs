/*
 * Holds one discussion record as settable properties with no logic. Only Id is an int; everything
 * else, the record date included, is text, so dates keep whatever form they arrive in. It does not
 * derive from AbstractModel.
 */
namespace ZYHISModel.ZYOA
{
    public class DieDiscussRecordModel
    {
        public string DeptId { get; set; }
        public string DeptName { get; set; }
        public string DiagnosisCode { get; set; }
        public string DiagnosisName { get; set; }
        public string DiscussMainPoint { get; set; }
        public string HospitalId { get; set; }
        public int Id { get; set; }
        public string JoinPerson { get; set; }
        public string JoinPersonId { get; set; }
        public string PatInHosCode { get; set; }
        public string Patient { get; set; }
        public string Presider { get; set; }
        public string RecordDate { get; set; }
    }
}
