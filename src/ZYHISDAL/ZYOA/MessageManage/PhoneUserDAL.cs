/*
 * Maintains SMS contacts and lists them by ORDER_NO. GetModel reads INVALID_FLAG under the alias
 * INVALID_IS to match the model's InvalidIs property. Add and Update write model.InvalidIs back to
 * INVALID_FLAG.
 */
using System.Data;
using ZYHISModel.ZYOA.MssageManage;

namespace ZYHISDAL.ZYOA.MessageManage
{
    /// <summary>
    /// 短信联系人：ZYOA.OA.PHONE_USER（第6列为手机号）
    /// </summary>
    public class PhoneUserDAL : AbstractDAL, IPhoneUserDAL
    {
        private const string SelectUser = "SELECT USER_ID, USER_NAME, ORDER_NO, USER_CLASS, INVALID_FLAG, USER_PHONENUM FROM ZYOA.OA.PHONE_USER";

        /// <summary>
        /// 第一行（条件可以ORDER BY结尾）
        /// </summary>
        public PhoneUserModel GetModel(string strWhere)
        {
            // Unlike GetList, the condition is appended raw without Where(), so it must be a
            // complete condition.
            DataSet ds = Query("SELECT USER_ID, USER_NAME, ORDER_NO, USER_CLASS, INVALID_FLAG AS INVALID_IS, USER_PHONENUM FROM ZYOA.OA.PHONE_USER WHERE " + strWhere);
            return ToModel<PhoneUserModel>(ds);
        }

        public bool Add(PhoneUserModel model)
        {
            // USER_ID is left out of the insert and is used only as the key in Update.
            return Execute("INSERT INTO ZYOA.OA.PHONE_USER (USER_NAME, ORDER_NO, USER_CLASS, INVALID_FLAG, USER_PHONENUM) VALUES (@p0, @p1, @p2, @p3, @p4)",
                model.UserName, model.OrderNo, model.UserClass, model.InvalidIs, model.UserPhonenum) > 0;
        }

        public bool Update(PhoneUserModel model)
        {
            Execute("UPDATE ZYOA.OA.PHONE_USER SET USER_NAME = @p0, ORDER_NO = @p1, USER_CLASS = @p2, INVALID_FLAG = @p3, USER_PHONENUM = @p4 WHERE USER_ID = @p5",
                model.UserName, model.OrderNo, model.UserClass, model.InvalidIs, model.UserPhonenum, model.UserId);
            return true;
        }

        public bool Del(string strWhere)
        {
            Execute("DELETE FROM ZYOA.OA.PHONE_USER WHERE " + strWhere);
            return true;
        }

        public DataSet GetList(string strWhere)
        {
            return Query(SelectUser + " WHERE " + Where(strWhere) + " ORDER BY ORDER_NO");
        }

        /// <summary>
        /// 四个表：记录数、页数、该页的行、页码；条件以" AND"开头
        /// </summary>
        public DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort)
        {
            // An empty or null strSort falls back to ORDER_NO. The condition follows WHERE 1=1, so
            // an empty one pages over every contact.
            return Paging(SelectUser + " WHERE 1=1" + strWhere, string.IsNullOrEmpty(strSort) ? "ORDER_NO" : strSort, currentPage, pageSize);
        }
    }
}
