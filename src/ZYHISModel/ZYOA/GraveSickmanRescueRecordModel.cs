/*
 * Rescue record model that derives from AbstractModel, so InitByXML can fill it from request XML
 * by property name, with no other logic.
 */
using ZYHISModel;

namespace ZYHISModel.ZYOA
{
    public class GraveSickmanRescueRecordModel : AbstractModel
    {
        /// <summary>
        /// Id is the only non-string property: a blank &lt;Id&gt; element is skipped and the old
        /// value stays.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Age and RescueDays are strings, so InitByXML accepts any text, blank included.
        /// </summary>
        public string Age { get; set; }
        public string BedNo { get; set; }
        public string DeptId { get; set; }
        public string DeptName { get; set; }
        public string Diagnosis { get; set; }
        public string DiagnosisCode { get; set; }
        public string Gender { get; set; }
        public string HospitalId { get; set; }
        public string JoinPersonId { get; set; }
        public string JoinRescuePerson { get; set; }
        public string MainRescue { get; set; }
        public string Outcome { get; set; }
        public string PatInHosid { get; set; }
        public string PatientName { get; set; }
        public string RescueDays { get; set; }
        public string SimpleSickSitation { get; set; }
        public string WriteDate { get; set; }
    }
}
