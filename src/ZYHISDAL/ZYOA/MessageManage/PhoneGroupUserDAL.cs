/*
 * Maintains rows linking SMS groups to contacts through PHONE_GROUP_ID and USER_ID. Inserts and
 * updates bind values as parameters, while the list, delete and cancel methods splice the caller's
 * condition into the SQL.
 */
using System.Data;
using ZYHISModel.ZYOA.MssageManage;

namespace ZYHISDAL.ZYOA.MessageManage
{
    /// <summary>
    /// 短信群组成员：ZYOA.OA.PHONE_GROUP_USER
    /// </summary>
    public class PhoneGroupUserDAL : AbstractDAL, IPhoneGroupUserDAL
    {
        /// <summary>
        /// 条件以" AND"开头，可以ORDER BY结尾
        /// </summary>
        public DataSet GetQueryResult(string strSqlWhere)
        {
            // A null or empty condition returns every membership row.
            return Query("SELECT ID, PHONE_GROUP_ID, USER_ID FROM ZYOA.OA.PHONE_GROUP_USER WHERE 1=1" + strSqlWhere);
        }

        public PhoneGroupUserModel GetModelById(string id)
        {
            return ToModel<PhoneGroupUserModel>(Query("SELECT ID, PHONE_GROUP_ID, USER_ID FROM ZYOA.OA.PHONE_GROUP_USER WHERE ID = @p0", id));
        }

        public bool Add(PhoneGroupUserModel model)
        {
            return Execute("INSERT INTO ZYOA.OA.PHONE_GROUP_USER (PHONE_GROUP_ID, USER_ID) VALUES (@p0, @p1)", model.PhoneGroupId, model.UserId) > 0;
        }

        public bool Update(PhoneGroupUserModel model)
        {
            Execute("UPDATE ZYOA.OA.PHONE_GROUP_USER SET PHONE_GROUP_ID = @p0, USER_ID = @p1 WHERE ID = @p2", model.PhoneGroupId, model.UserId, model.Id);
            return true;
        }

        public bool Del(string strWhere)
        {
            Execute("DELETE FROM ZYOA.OA.PHONE_GROUP_USER WHERE " + strWhere);
            return true;
        }

        /// <summary>
        /// 撤销条件所指的群组（ZYOA.OA.PHONE_GROUP）
        /// </summary>
        public bool ToCancel(string strWhere)
        {
            // This deletes from the group table, not the membership table, so the condition must
            // name PHONE_GROUP columns. Membership rows are left in place by this call.
            Execute("DELETE FROM ZYOA.OA.PHONE_GROUP WHERE " + strWhere);
            return true;
        }
    }
}
