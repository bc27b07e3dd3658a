/*
 * Plain user and department data holders with no logic. SystemUser inherits the id, name and code
 * of User and adds four string fields; Department stands apart with an id and a name.
 */
namespace ZYHISModel
{
    /// <summary>
    /// 用户
    /// </summary>
    public class User
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string UserCode { get; set; }
    }

    /// <summary>
    /// 系统用户：工作系统号、角色、科室、医院
    /// </summary>
    public class SystemUser : User
    {
        /// <summary>
        /// All four added fields are strings, so ids are kept as text.
        /// </summary>
        public string UserGYMSysId { get; set; }
        public string RoleId { get; set; }
        public string DeptId { get; set; }
        public string HospitalId { get; set; }
    }

    /// <summary>
    /// 科室
    /// </summary>
    public class Department
    {
        public string DeptId { get; set; }
        public string DeptName { get; set; }
    }
}
