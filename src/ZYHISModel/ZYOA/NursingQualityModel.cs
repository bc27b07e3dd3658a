/*
 * Plain settable properties on top of AbstractModel, with no logic of their own; Id is the only
 * int, while the month, times, department and hospital ids are all strings, so nothing here
 * parses, checks or converts their format.
 */
using ZYHISModel;

namespace ZYHISModel.ZYOA
{
    public class NursingQualityModel : AbstractModel
    {
        public int Id { get; set; }
        public string CheckMonth { get; set; }
        public string DeptId { get; set; }
        public string DeptName { get; set; }
        public string DiscussTime { get; set; }
        public string EffectEvaluate { get; set; }
        public string EvaluateSign { get; set; }
        public string EvaluateTime { get; set; }
        public string HospitalId { get; set; }
        public string JoinPerson { get; set; }
        public string JoinPersonId { get; set; }
        public string MakeMeasure { get; set; }
        public string Presider { get; set; }
        public string QuestionDefect { get; set; }
        public string QuestionDefectAnalysis { get; set; }
    }
}
