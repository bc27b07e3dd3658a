/*
 * Maintains SMS groups and lists the contacts assigned to a group through the membership table.
 * Writes bind every value as a parameter and store a null invalid flag as "0". Del binds its ids
 * through InIds, and GetMaxId reports 0 for an empty table.
 */
using System.Collections.Generic;
using System.Data;
using ZYHISModel.ZYOA.MssageManage;

namespace ZYHISDAL.ZYOA.MessageManage
{
    /// <summary>
    /// 短信群组：ZYOA.OA.PHONE_GROUP
    /// </summary>
    public class PhoneGroupDAL : AbstractDAL, IPhoneGroupDAL
    {
        /// <summary>
        /// 条件以" AND"开头，可以ORDER BY结尾
        /// </summary>
        public DataSet GetQueryResult(string strSqlWhere)
        {
            // String concatenation turns a null condition into nothing, so a null or empty
            // strSqlWhere returns every group.
            return Query("SELECT ID, GROUP_NAME, FLAG_INVALID FROM ZYOA.OA.PHONE_GROUP WHERE 1=1" + strSqlWhere);
        }

        public PhoneGroupModel GetModelById(string id)
        {
            return ToModel<PhoneGroupModel>(Query("SELECT ID, GROUP_NAME, FLAG_INVALID FROM ZYOA.OA.PHONE_GROUP WHERE ID = @p0", id));
        }

        public bool Add(PhoneGroupModel model)
        {
            // A null FlagInvalid is written as "0", the same default Update uses.
            return Execute("INSERT INTO ZYOA.OA.PHONE_GROUP (GROUP_NAME, FLAG_INVALID) VALUES (@p0, @p1)", model.GroupName, model.FlagInvalid ?? "0") > 0;
        }

        public bool Update(PhoneGroupModel model)
        {
            Execute("UPDATE ZYOA.OA.PHONE_GROUP SET GROUP_NAME = @p0, FLAG_INVALID = @p1 WHERE ID = @p2", model.GroupName, model.FlagInvalid ?? "0", model.ID);
            return true;
        }

        public bool Del(string id)
        {
            List<object> values = new List<object>();
            Execute("DELETE FROM ZYOA.OA.PHONE_GROUP WHERE ID IN " + InIds(id, values), values.ToArray());
            return true;
        }

        public int GetMaxId()
        {
            // MAX over an empty table yields NULL, which arrives as DBNull and is mapped to 0. For
            // example, groups 3 and 7 give 7, and no groups give 0.
            object max = Scalar("SELECT MAX(ID) FROM ZYOA.OA.PHONE_GROUP");
            return max == System.DBNull.Value ? 0 : System.Convert.ToInt32(max);
        }

        /// <summary>
        /// 群组的成员（联系人）
        /// </summary>
        public DataSet GetUsersByGroupId(string id)
        {
            // Contacts are reached through membership table A, so a contact appears once for each
            // membership row it has in this group. The list follows the contacts' ORDER_NO.
            return Query("SELECT B.USER_ID, B.USER_NAME, B.ORDER_NO, B.USER_CLASS, B.INVALID_FLAG, B.USER_PHONENUM FROM ZYOA.OA.PHONE_GROUP_USER A"
                + " JOIN ZYOA.OA.PHONE_USER B ON A.USER_ID = B.USER_ID WHERE A.PHONE_GROUP_ID = @p0 ORDER BY B.ORDER_NO", id);
        }
    }
}
