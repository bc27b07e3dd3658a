/*
 * Shared pick-list queries that run through the DAL passed in. Each one matches the typed text
 * anywhere in three columns, using a single parameter.
 */
using System.Data;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    /// <summary>
    /// 工作记录的选择框：在院病人（ZYOA.OA.PATIENT）与诊断（ZYOA.OA.DIAGNOSIS）
    /// </summary>
    internal static class WorkRecordLookup
    {
        /// <summary>
        /// 住院号、姓名、性别、床号：按住院号、姓名或输入码
        /// </summary>
        public static DataSet Patients(AbstractDAL dal, string inputCode)
        {
            // @p0 is reused for all three LIKE tests. For input "ab" the pattern is "%ab%"; null
            // or empty input gives "%%", which matches any non-null value, and a % or _ typed by
            // the user stays a wildcard.
            return dal.Query("SELECT zyh, patient_name, sex, bed_no FROM ZYOA.OA.PATIENT WHERE zyh LIKE @p0 OR patient_name LIKE @p0 OR input_code LIKE @p0 ORDER BY zyh",
                "%" + inputCode + "%");
        }

        /// <summary>
        /// 诊断编码、名称、输入码：按编码、名称或输入码
        /// </summary>
        public static DataSet Diagnoses(AbstractDAL dal, string inputCode)
        {
            // Same pattern rule as Patients, with results ordered by diagnosis code.
            return dal.Query("SELECT diagnosis_code, diagnosis_name, input_code FROM ZYOA.OA.DIAGNOSIS WHERE diagnosis_code LIKE @p0 OR diagnosis_name LIKE @p0 OR input_code LIKE @p0 ORDER BY diagnosis_code",
                "%" + inputCode + "%");
        }
    }
}
