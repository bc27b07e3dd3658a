/*
 * Handles nursing ward round records in ZYOA.OA.NURSING_CHECK_ROOM_RECORD and adds the checking
 * person's name from ZYOA.OA.SYSTEM_USER. Inserts write the form fields together with department
 * and hospital, while updates write only the form fields. Because of the WHERE 1=1 base, the two
 * list queries take their conditions in different shapes. Patients for the form come from the
 * shared WorkRecordLookup.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    /// <summary>
    /// 护理查房记录：ZYOA.OA.NURSING_CHECK_ROOM_RECORD；条件以" AND"开头，A为记录
    /// </summary>
    public class NursingCheckRoomRecordDAL : AbstractDAL, INursingCheckRoomRecordDAL
    {
        /// <summary>
        /// check_person holds a user_sys_id. Records without a matching user get a null
        /// check_person_name.
        /// </summary>
        private const string SelectRecord = "SELECT A.*, B.UESR_NAME AS check_person_name FROM ZYOA.OA.NURSING_CHECK_ROOM_RECORD A LEFT JOIN ZYOA.OA.SYSTEM_USER B ON A.check_person = B.user_sys_id WHERE 1=1";

        public NursingCheckRoomRecordModel GetModel(string id)
        {
            return ToModel<NursingCheckRoomRecordModel>(Query("SELECT * FROM ZYOA.OA.NURSING_CHECK_ROOM_RECORD WHERE id = @p0", id));
        }

        public bool Add(NursingCheckRoomRecordModel model)
        {
            // JoinCount is stored as given and is not derived from JoinPersonSign here.
            return InsertModel("ZYOA.OA.NURSING_CHECK_ROOM_RECORD", model, "CheckTime", "BedNo", "PatientName", "Diagnosis", "DiagnosisCode", "CheckPerson", "JoinCount", "CheckRoomRecord", "JoinPersonSign", "JoinPersonSignId", "DeptId", "DeptName", "HospitalId") > 0;
        }

        /// <summary>
        /// 只更新表单上的字段（科室、医院不变）
        /// </summary>
        public bool Update(NursingCheckRoomRecordModel model)
        {
            // DeptId, DeptName and HospitalId are absent, so they keep their inserted values.
            UpdateModel("ZYOA.OA.NURSING_CHECK_ROOM_RECORD", model, null, "CheckTime", "BedNo", "PatientName", "Diagnosis", "DiagnosisCode", "CheckPerson", "JoinCount", "CheckRoomRecord", "JoinPersonSign", "JoinPersonSignId");
            return true;
        }

        public bool Del(string strWhere)
        {
            // strWhere must be a complete, non-empty condition.
            Execute("DELETE FROM ZYOA.OA.NURSING_CHECK_ROOM_RECORD WHERE " + strWhere);
            return true;
        }

        public DataSet GetList(string strWhere)
        {
            // One AND is added, so strWhere starts with the condition itself.
            return Query(SelectRecord + " AND " + strWhere);
        }

        /// <summary>
        /// 四个表：记录数、页数、该页的行、页码；未给排序时按id倒序
        /// </summary>
        public DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort)
        {
            // strWhere must be empty or start with " AND". The default sort is id DESC.
            return Paging(SelectRecord + strWhere, string.IsNullOrEmpty(strSort) ? "id DESC" : strSort, currentPage, pageSize);
        }

        public DataSet GetPatientByInputCode(string inputCode)
        {
            // This DAL offers only the patient lookup, not the diagnosis lookup.
            return WorkRecordLookup.Patients(this, inputCode);
        }
    }
}
