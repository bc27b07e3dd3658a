/*
 * Data access for teacher records. Every query is built on one SELECT that ends in WHERE, so each
 * method supplies its own condition: a paged list, an unpaged list, a count, one row by id, an
 * insert, an update of the form fields only, and a delete by a caller condition.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    /// <summary>
    /// 护理带教老师：ZYOA.OA.NURSING_TEACHER_INFO
    /// </summary>
    public class NursingTeacherInfoDAL : AbstractDAL, INursingTeacherInfoDAL
    {
        /// <summary>
        /// 列的顺序即BNursingTeacherInfo改名的顺序
        /// </summary>
        private const string SelectTeacher = "SELECT id, teacher_name, gender, education, age, teach_years, titles, paper, reward, teaching_situation,"
            + " dept_id, dept_name, hospital_id FROM ZYOA.OA.NURSING_TEACHER_INFO WHERE ";

        /// <summary>
        /// 四个表：记录数、页数、该页的行、页码
        /// </summary>
        public DataSet GetTeacherInfoList(string strWhere, int PageSize, int PageIndex)
        {
            // Paging takes the page number before the page size, the reverse of this method's
            // parameter order; rows are sorted newest id first.
            return Paging(SelectTeacher + Where(strWhere), "id DESC", PageIndex.ToString(), PageSize.ToString());
        }

        public DataSet GetList(string strWhere)
        {
            // Returns all matching rows, unpaged, oldest id first.
            return Query(SelectTeacher + Where(strWhere) + " ORDER BY id");
        }

        public int GetRecordCount(string strWhere)
        {
            // The SELECT is closed with 1=1 so it stands as a complete query, and the caller's
            // condition goes to Count separately instead of through Where.
            return Count(SelectTeacher + "1=1", strWhere);
        }

        public NursingTeacherInfoModel GetModel(int id)
        {
            return ToModel<NursingTeacherInfoModel>(Query(SelectTeacher + "id = @p0", id));
        }

        public bool Add(NursingTeacherInfoModel model)
        {
            // The insert also writes the department and hospital fields, which Update leaves out.
            return InsertModel("ZYOA.OA.NURSING_TEACHER_INFO", model, "TeacherName", "Gender", "Education", "Age", "TeachYears", "Titles", "Paper",
                "Reward", "TeachingSituation", "DeptId", "DeptName", "HospitalId") > 0;
        }

        /// <summary>
        /// 只更新表单上的字段（科室、医院不变）
        /// </summary>
        public bool Update(NursingTeacherInfoModel model)
        {
            UpdateModel("ZYOA.OA.NURSING_TEACHER_INFO", model, null, "TeacherName", "Gender", "Education", "Age", "TeachYears", "Titles", "Paper",
                "Reward", "TeachingSituation");
            return true;
        }

        public bool Delete(string strWhere)
        {
            // The caller's text follows WHERE exactly as given, so it alone decides which rows are
            // deleted; the result is true whatever Execute returns.
            Execute("DELETE FROM ZYOA.OA.NURSING_TEACHER_INFO WHERE " + strWhere);
            return true;
        }
    }
}
