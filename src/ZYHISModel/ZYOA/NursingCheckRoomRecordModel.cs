/*
 * Holds one check-room record as settable properties with no logic. Apart from the int Id and
 * JoinCount, every field is text, including CheckTime.
 */
namespace ZYHISModel.ZYOA
{
    public class NursingCheckRoomRecordModel
    {
        public string BedNo { get; set; }
        public string CheckPerson { get; set; }
        public string CheckRoomRecord { get; set; }
        public string CheckTime { get; set; }
        public string DeptId { get; set; }
        public string DeptName { get; set; }
        public string Diagnosis { get; set; }
        public string DiagnosisCode { get; set; }
        public string HospitalId { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// JoinCount is an int with no link in this class to the signer fields.
        /// </summary>
        public int JoinCount { get; set; }
        public string JoinPersonSign { get; set; }
        public string JoinPersonSignId { get; set; }
        public string PatientName { get; set; }
    }
}
