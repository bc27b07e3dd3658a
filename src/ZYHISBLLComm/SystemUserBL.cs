/*
 * User lookups over SYSTEM_USER that either map rows to SystemUser through ToModel or return raw
 * tables for selection boxes. All queries run on new DbHelper instances with their own
 * connections.
 */
using System.Collections.Generic;
using System.Data;
using ZYHISDAL;
using ZYHISModel;
using ZYUtilTools;

namespace ZYHISBLLComm
{
    public interface ISystemUserBL
    {
        SystemUser GetSystemUserById(string userGYMSysId);
        IList<SystemUser> GetSystemUserByUserId(string userId);
        DataSet GetSystemUserByInputCodeAndDeptId(string inputCode, string deptId);
    }

    /// <summary>
    /// 系统用户：ZYOA.OA.SYSTEM_USER
    /// </summary>
    public class SystemUserBL : AbstractBLL, ISystemUserBL
    {
        /// <summary>
        /// The aliases let ToModel fill the model: user_gym_sys_id loses its underscores to match
        /// UserGYMSysId ignoring case, and uesr_name is exposed as user_name. The trailing space
        /// lets a WHERE clause be appended.
        /// </summary>
        private const string SelectUser = "SELECT user_sys_id AS user_gym_sys_id, user_id, uesr_name AS user_name, user_code, role_id, dept_id, hospital_id FROM ZYOA.OA.SYSTEM_USER ";

        public SystemUserBL(HISDataObj hisDataObj) : base(hisDataObj) { }

        public SystemUserBL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer, hisDataObj) { }

        /// <summary>
        /// 按工作系统号取用户，没有时为null
        /// </summary>
        public SystemUser GetSystemUserById(string userGYMSysId)
        {
            return AbstractDAL.ToModel<SystemUser>(new DbHelper().Query(SelectUser + "WHERE user_sys_id = @p0", userGYMSysId ?? ""));
        }

        /// <summary>
        /// 用户的各个工作系统号（角色、科室）
        /// </summary>
        public IList<SystemUser> GetSystemUserByUserId(string userId)
        {
            List<SystemUser> users = new List<SystemUser>();
            // ToModel reads only the first row, so each row is copied into its own one-table
            // DataSet: Clone copies the schema without rows, and ImportRow adds the row. No
            // matches give an empty list.
            foreach (DataRow row in new DbHelper().Query(SelectUser + "WHERE user_id = @p0", userId ?? "").Tables[0].Rows)
            {
                DataSet one = new DataSet();
                one.Tables.Add(row.Table.Clone());
                one.Tables[0].ImportRow(row);
                users.Add(AbstractDAL.ToModel<SystemUser>(one));
            }
            return users;
        }

        /// <summary>
        /// 选择框：按输入码、姓名或工号查找有效用户（deptId为空时不限科室）
        /// </summary>
        public DataSet GetSystemUserByInputCodeAndDeptId(string inputCode, string deptId)
        {
            // Only rows with flag_invalid = 0 are searched. A null or empty deptId makes @p1 = ''
            // true and drops the department filter, and the left join keeps users without a
            // department, whose dept_name is null.
            return new DbHelper().Query("SELECT A.user_sys_id, A.uesr_name, A.user_code, B.dept_name FROM ZYOA.OA.SYSTEM_USER A LEFT JOIN ZYOA.OA.DEPARTMENT B ON A.dept_id = B.dept_id"
                + " WHERE A.flag_invalid = 0 AND (A.input_code LIKE @p0 OR A.uesr_name LIKE @p0 OR A.user_code LIKE @p0) AND (@p1 = '' OR A.dept_id = @p1) ORDER BY A.user_sys_id",
                "%" + inputCode + "%", deptId ?? "");
        }
    }
}
