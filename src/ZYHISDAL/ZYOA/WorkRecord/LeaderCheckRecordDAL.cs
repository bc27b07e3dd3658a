/*
 * Handles hospital leader ward round records in ZYOA.OA.LEADER_CHECK_RECORD and resolves its two
 * sign columns to names through ZYOA.OA.SYSTEM_USER. The list queries use a WHERE 1=1 base.
 * GetList adds AND before strWhere, while GetListByStrWherePaging expects strWhere to start with
 * its own AND.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    /// <summary>
    /// 院领导查房记录：ZYOA.OA.LEADER_CHECK_RECORD；条件以" AND"开头，A为记录
    /// </summary>
    public class LeaderCheckRecordDAL : AbstractDAL, ILeaderCheckRecordDAL
    {
        /// <summary>
        /// SYSTEM_USER is joined twice, as B for hospital_sign and C for depart_sign, both by
        /// user_sys_id. The LEFT JOINs keep unsigned records, with null names.
        /// </summary>
        private const string SelectRecord = "SELECT A.*, B.UESR_NAME AS hospital_sign_name, C.UESR_NAME AS depart_sign_name FROM ZYOA.OA.LEADER_CHECK_RECORD A LEFT JOIN ZYOA.OA.SYSTEM_USER B ON A.hospital_sign = B.user_sys_id LEFT JOIN ZYOA.OA.SYSTEM_USER C ON A.depart_sign = C.user_sys_id WHERE 1=1";

        public LeaderCheckRecordModel GetModel(string id)
        {
            return ToModel<LeaderCheckRecordModel>(Query("SELECT * FROM ZYOA.OA.LEADER_CHECK_RECORD WHERE id = @p0", id));
        }

        public bool Add(LeaderCheckRecordModel model)
        {
            // Department and hospital are written only here.
            return InsertModel("ZYOA.OA.LEADER_CHECK_RECORD", model, "CheckTime", "CheckContent", "CheckPerson", "CheckPersonId", "HospitalDepartQuestion", "HospitalSign", "HospitalSignDate", "DepartHospitalQuestion", "DepartSign", "DepartSignDate", "DeptId", "DeptName", "HospitalId") > 0;
        }

        /// <summary>
        /// 只更新表单上的字段（科室、医院不变）
        /// </summary>
        public bool Update(LeaderCheckRecordModel model)
        {
            UpdateModel("ZYOA.OA.LEADER_CHECK_RECORD", model, null, "CheckTime", "CheckContent", "CheckPerson", "CheckPersonId", "HospitalDepartQuestion", "HospitalSign", "HospitalSignDate", "DepartHospitalQuestion", "DepartSign", "DepartSignDate");
            return true;
        }

        public bool Del(string strWhere)
        {
            // strWhere must be a complete, non-empty condition.
            Execute("DELETE FROM ZYOA.OA.LEADER_CHECK_RECORD WHERE " + strWhere);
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
            // strWhere goes straight after WHERE 1=1. A null or empty strSort sorts by id DESC.
            return Paging(SelectRecord + strWhere, string.IsNullOrEmpty(strSort) ? "id DESC" : strSort, currentPage, pageSize);
        }
    }
}
