/*
 * Department lookups run through new DbHelper instances that get no Transfer, so each query opens
 * its own connection.
 */
using System.Data;
using ZYHISDAL;
using ZYHISModel;
using ZYUtilTools;

namespace ZYHISBLLComm
{
    public interface IDepartmentBL
    {
        Department GetDepartmentById(string deptId);
        Department GetDepartmentBySystemUserID(string userGYMSysId);
        DataSet GetAllDeptByInputCode(string inputCode);
    }

    /// <summary>
    /// 科室：ZYOA.OA.DEPARTMENT
    /// </summary>
    public class DepartmentBL : AbstractBLL, IDepartmentBL
    {
        public DepartmentBL(HISDataObj hisDataObj) : base(hisDataObj) { }

        public Department GetDepartmentById(string deptId)
        {
            // A null id is sent as an empty string; no matching row gives ToModel's default value.
            return AbstractDAL.ToModel<Department>(new DbHelper().Query("SELECT dept_id, dept_name FROM ZYOA.OA.DEPARTMENT WHERE dept_id = @p0", deptId ?? ""));
        }

        public Department GetDepartmentBySystemUserID(string userGYMSysId)
        {
            // Joins the user to its department, so a user whose dept_id has no department row also
            // yields the default value.
            return AbstractDAL.ToModel<Department>(new DbHelper().Query("SELECT B.dept_id, B.dept_name FROM ZYOA.OA.SYSTEM_USER A JOIN ZYOA.OA.DEPARTMENT B ON A.dept_id = B.dept_id WHERE A.user_sys_id = @p0", userGYMSysId ?? ""));
        }

        /// <summary>
        /// 选择框：按输入码或名称查找科室
        /// </summary>
        public DataSet GetAllDeptByInputCode(string inputCode)
        {
            // The input is wrapped in % on both sides, and one parameter serves both LIKE tests. A
            // null input becomes %% and matches every non-null code or name.
            return new DbHelper().Query("SELECT dept_id, dept_name, input_code FROM ZYOA.OA.DEPARTMENT WHERE input_code LIKE @p0 OR dept_name LIKE @p0 ORDER BY order_no",
                "%" + inputCode + "%");
        }
    }
}
