/*
 * Data access for safety check records. Lists and pages run over a SELECT that joins the
 * department table for a display name and ends in WHERE 1=1, so conditions are appended to it.
 * Loading a single row, insert, update and delete work on the record table alone.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    /// <summary>
    /// 安全生产检查记录：ZYOA.OA.SAFE_WORK_CHECK_RECORD；条件以" AND"开头，A为记录
    /// </summary>
    public class SafeWorkCheckRecordDAL : AbstractDAL, ISafeWorkCheckRecordDAL
    {
        /// <summary>
        /// The LEFT JOIN keeps records whose check_depart matches no department; in that case
        /// check_depart_name is null.
        /// </summary>
        private const string SelectRecord = "SELECT A.*, B.DEPT_NAME AS check_depart_name FROM ZYOA.OA.SAFE_WORK_CHECK_RECORD A LEFT JOIN ZYOA.OA.DEPARTMENT B ON A.check_depart = B.dept_id WHERE 1=1";

        public SafeWorkCheckRecordModel GetModel(string id)
        {
            // Reads the bare table, so the loaded model gets no check_depart_name.
            return ToModel<SafeWorkCheckRecordModel>(Query("SELECT * FROM ZYOA.OA.SAFE_WORK_CHECK_RECORD WHERE id = @p0", id));
        }

        public bool Add(SafeWorkCheckRecordModel model)
        {
            return InsertModel("ZYOA.OA.SAFE_WORK_CHECK_RECORD", model, "CheckTime", "CheckDepart", "CheckSitation", "MakeMeasure", "DeptId", "DeptName", "HospitalId") > 0;
        }

        /// <summary>
        /// 只更新表单上的字段（科室、医院不变）
        /// </summary>
        public bool Update(SafeWorkCheckRecordModel model)
        {
            UpdateModel("ZYOA.OA.SAFE_WORK_CHECK_RECORD", model, null, "CheckTime", "CheckDepart", "CheckSitation", "MakeMeasure");
            return true;
        }

        public bool Del(string strWhere)
        {
            Execute("DELETE FROM ZYOA.OA.SAFE_WORK_CHECK_RECORD WHERE " + strWhere);
            return true;
        }

        public DataSet GetList(string strWhere)
        {
            // This method adds the AND itself, so here strWhere must not begin with one, unlike
            // the paging method.
            return Query(SelectRecord + " AND " + strWhere);
        }

        /// <summary>
        /// 四个表：记录数、页数、该页的行、页码；未给排序时按id倒序
        /// </summary>
        public DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort)
        {
            // strWhere is appended directly after 1=1. A null or empty strSort falls back to
            // newest id first, and currentPage is passed before pageSize.
            return Paging(SelectRecord + strWhere, string.IsNullOrEmpty(strSort) ? "id DESC" : strSort, currentPage, pageSize);
        }
    }
}
