/*
 * Data access for quality check records. It is built on one SELECT ending in WHERE, which each
 * method completes: a paged list, an unpaged list, a count, one row by id, an insert with
 * department and hospital, an update of the five check fields only, and a delete by a caller
 * condition.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    /// <summary>
    /// 质量检查记录：ZYOA.OA.WORK_CHECK_RECORD
    /// </summary>
    public class WorkCheckRecordDAL : AbstractDAL, IWorkCheckRecordDAL
    {
        /// <summary>
        /// 前六列的顺序即BWorkCheckRecord改名的顺序
        /// </summary>
        private const string SelectCheck = "SELECT id, check_time, check_method, check_person, check_content, check_situation,"
            + " dept_id, dept_name, hospital_id FROM ZYOA.OA.WORK_CHECK_RECORD WHERE ";

        /// <summary>
        /// 四个表：记录数、页数、该页的行、页码
        /// </summary>
        public DataSet GetWorkCheckList(string strWhere, int PageSize, int PageIndex)
        {
            // Paging takes the page number before the page size, the reverse of this method's
            // parameter order; rows are sorted newest id first.
            return Paging(SelectCheck + Where(strWhere), "id DESC", PageIndex.ToString(), PageSize.ToString());
        }

        public DataSet GetList(string strWhere)
        {
            // Returns all matches, unpaged, oldest id first.
            return Query(SelectCheck + Where(strWhere) + " ORDER BY id");
        }

        public int GetRecordCount(string strWhere)
        {
            // 1=1 closes the SELECT, and the caller's condition is handed to Count on its own.
            return Count(SelectCheck + "1=1", strWhere);
        }

        public WorkCheckRecordModel GetModel(int id)
        {
            // The id is passed as a parameter after the trailing WHERE.
            return ToModel<WorkCheckRecordModel>(Query(SelectCheck + "id = @p0", id));
        }

        public bool AddWorkCheck(WorkCheckRecordModel model)
        {
            // Only Add writes DeptId, DeptName and HospitalId, so these keep their first values.
            return InsertModel("ZYOA.OA.WORK_CHECK_RECORD", model, "CheckTime", "CheckMethod", "CheckPerson", "CheckContent", "CheckSituation",
                "DeptId", "DeptName", "HospitalId") > 0;
        }

        /// <summary>
        /// 只更新表单上的字段（科室、医院不变）
        /// </summary>
        public bool UpdateWorkCheck(WorkCheckRecordModel model)
        {
            UpdateModel("ZYOA.OA.WORK_CHECK_RECORD", model, null, "CheckTime", "CheckMethod", "CheckPerson", "CheckContent", "CheckSituation");
            return true;
        }

        public bool DeleteWorkCheck(string strWhere)
        {
            // The caller's condition text decides the deleted rows; the result is true regardless
            // of what Execute returns.
            Execute("DELETE FROM ZYOA.OA.WORK_CHECK_RECORD WHERE " + strWhere);
            return true;
        }
    }
}
