/*
 * Role and menu-permission queries that each run on a new DbHelper with its own connection, not on
 * the BLL's transfer.
 */
using System.Data;
using ZYHISDAL;
using ZYUtilTools;

namespace ZYHISBLLComm
{
    public interface IRoleBL
    {
        DataSet GetRoleInfo();
    }

    /// <summary>
    /// 角色：ZYOA.OA.ROLE
    /// </summary>
    public class RoleBL : AbstractBLL, IRoleBL
    {
        public RoleBL(HISDataObj hisDataObj) : base(hisDataObj) { }

        public DataSet GetRoleInfo()
        {
            return new DbHelper().Query("SELECT role_id, role_name FROM ZYOA.OA.ROLE ORDER BY role_id");
        }
    }

    /// <summary>
    /// 菜单权限：角色在某系统中能看到的菜单项
    /// </summary>
    public class PopedomBL : AbstractBLL
    {
        public PopedomBL(HISDataObj hisDataObj) : base(hisDataObj) { }

        public DataSet SelectPopedomDS(string roleId, string systemId)
        {
            // An item assigned to the role but registered under another system is excluded, and a
            // role with no assignments gives an empty table with the columns.
            return new DbHelper().Query("SELECT A.popedom_item_id, A.parent_id, A.popedom_name, A.popedom_url FROM ZYOA.OA.POPEDOM_ITEM A"
                + " JOIN ZYOA.OA.ROLE_POPEDOM B ON A.popedom_item_id = B.popedom_item_id WHERE B.role_id = @p0 AND A.system_id = @p1 ORDER BY A.order_no",
                roleId, systemId);
        }
    }
}
