namespace ZYHISDAL
{
    /// <summary>
    /// 公共业务类（用户、科室、角色、权限、日志）的数据访问
    /// </summary>
    public class DbHelper : AbstractDAL
    {
    }
}
