/*
 * Handles death case discussion records in ZYOA.OA.DIE_DISCUSS_RECORD and joins
 * ZYOA.OA.SYSTEM_USER to show the presider's name. The list queries start from a base that ends in
 * WHERE 1=1. GetList adds the AND itself, while the paging query expects strWhere to bring its own
 * AND. Patient and diagnosis lookups go to WorkRecordLookup, and the user and department queries
 * supply the form's choices.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    /// <summary>
    /// 死亡病例讨论记录：ZYOA.OA.DIE_DISCUSS_RECORD；条件以" AND"开头，A为记录
    /// </summary>
    public class DieDiscussRecordDAL : AbstractDAL, IDieDiscussRecordDAL
    {
        /// <summary>
        /// presider holds a user_sys_id. The LEFT JOIN keeps records whose presider matches no
        /// user, with a null presider_name.
        /// </summary>
        private const string SelectRecord = "SELECT A.*, B.UESR_NAME AS presider_name FROM ZYOA.OA.DIE_DISCUSS_RECORD A LEFT JOIN ZYOA.OA.SYSTEM_USER B ON A.presider = B.user_sys_id WHERE 1=1";

        public DieDiscussRecordModel GetModel(string id)
        {
            return ToModel<DieDiscussRecordModel>(Query("SELECT * FROM ZYOA.OA.DIE_DISCUSS_RECORD WHERE id = @p0", id));
        }

        public bool Add(DieDiscussRecordModel model)
        {
            // Inserts the form fields plus DeptId, DeptName and HospitalId, which Update does not
            // change later.
            return InsertModel("ZYOA.OA.DIE_DISCUSS_RECORD", model, "RecordDate", "Presider", "JoinPerson", "JoinPersonId", "Patient", "PatInHosCode", "DiagnosisName", "DiagnosisCode", "DiscussMainPoint", "DeptId", "DeptName", "HospitalId") > 0;
        }

        /// <summary>
        /// 只更新表单上的字段（科室、医院不变）
        /// </summary>
        public bool Update(DieDiscussRecordModel model)
        {
            UpdateModel("ZYOA.OA.DIE_DISCUSS_RECORD", model, null, "RecordDate", "Presider", "JoinPerson", "JoinPersonId", "Patient", "PatInHosCode", "DiagnosisName", "DiagnosisCode", "DiscussMainPoint");
            return true;
        }

        public bool Del(string strWhere)
        {
            // strWhere must be a complete, non-empty condition.
            Execute("DELETE FROM ZYOA.OA.DIE_DISCUSS_RECORD WHERE " + strWhere);
            return true;
        }

        public DataSet GetList(string strWhere)
        {
            // Here strWhere must not start with AND, because one is added. An empty string leaves
            // a trailing AND.
            return Query(SelectRecord + " AND " + strWhere);
        }

        /// <summary>
        /// 四个表：记录数、页数、该页的行、页码；未给排序时按id倒序
        /// </summary>
        public DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort)
        {
            // Here strWhere is appended directly, so it must be empty or start with " AND". A null
            // or empty strSort falls back to id DESC.
            return Paging(SelectRecord + strWhere, string.IsNullOrEmpty(strSort) ? "id DESC" : strSort, currentPage, pageSize);
        }

        public DataSet GetPatientByInputCode(string inputCode)
        {
            // Passes this instance to the shared WorkRecordLookup, which the other record DALs
            // call the same way.
            return WorkRecordLookup.Patients(this, inputCode);
        }

        public DataSet GetDiagnosisByInputCode(string inputCode)
        {
            return WorkRecordLookup.Diagnoses(this, inputCode);
        }

        /// <summary>
        /// 用户（A）及其科室名称：USER_ID、UESR_NAME、DEPT_NAME
        /// </summary>
        public DataSet GetUsersByStrWhere(string strWhere)
        {
            // strWhere refers to A for the user and D for the department. Users without a matching
            // department still come back, with a null dept_name.
            return Query("SELECT A.user_id, A.uesr_name, D.dept_name FROM ZYOA.OA.SYSTEM_USER A LEFT JOIN ZYOA.OA.DEPARTMENT D ON A.dept_id = D.dept_id WHERE "
                + strWhere + " ORDER BY A.user_id");
        }

        public DataSet GetDeptsList()
        {
            // Returns departments in their order_no sequence.
            return Query("SELECT dept_id, dept_name, order_no FROM ZYOA.OA.DEPARTMENT ORDER BY order_no");
        }
    }
}
