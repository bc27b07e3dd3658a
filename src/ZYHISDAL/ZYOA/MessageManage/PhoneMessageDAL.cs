/*
 * Stores queued text messages and lists them with the contact name found for each phone number.
 * Add and Update write all seven data columns from the model as parameters. Both list readers
 * share SelectMessage, which ends in WHERE 1=1, so further conditions follow with AND.
 */
using System.Data;
using ZYHISModel.ZYOA.MssageManage;

namespace ZYHISDAL.ZYOA.MessageManage
{
    /// <summary>
    /// 待发短信：ZYOA.OA.PHONE_MESSAGE（SEND_FLAG 0待外部短信程序发送）
    /// </summary>
    public class PhoneMessageDAL : AbstractDAL, IPhoneMessageDAL
    {
        /// <summary>
        /// A为短信，USER_NAME为该号码的联系人
        /// </summary>
        private const string SelectMessage = "SELECT A.*, (SELECT MIN(B.USER_NAME) FROM ZYOA.OA.PHONE_USER B WHERE B.USER_PHONENUM = A.SEND_PHONENUM) AS USER_NAME"
            + " FROM ZYOA.OA.PHONE_MESSAGE A WHERE 1=1";

        public PhoneMessageModel GetModel(string id)
        {
            // Reads the plain table without the contact-name subquery, so this model gets no
            // USER_NAME value.
            return ToModel<PhoneMessageModel>(Query("SELECT * FROM ZYOA.OA.PHONE_MESSAGE WHERE MESSAGE_ID = @p0", id));
        }

        public bool Add(PhoneMessageModel model)
        {
            // SEND_FLAG and every time column come from the model unchanged; nothing here stamps a
            // time or defaults the flag.
            return Execute("INSERT INTO ZYOA.OA.PHONE_MESSAGE (MESSAGE_CONTENT, SEND_PHONENUM, SEND_FLAG, SEND_TIME, SOURSE, EXPECT_TIME, CREATE_TIME)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                model.MessageContent, model.SendPhonenum, model.SendFlag, model.SendTime, model.Sourse, model.ExpectTime, model.CreateTime) > 0;
        }

        public bool Update(PhoneMessageModel model)
        {
            Execute("UPDATE ZYOA.OA.PHONE_MESSAGE SET MESSAGE_CONTENT = @p0, SEND_PHONENUM = @p1, SEND_FLAG = @p2, SEND_TIME = @p3, SOURSE = @p4,"
                + " EXPECT_TIME = @p5, CREATE_TIME = @p6 WHERE MESSAGE_ID = @p7",
                model.MessageContent, model.SendPhonenum, model.SendFlag, model.SendTime, model.Sourse, model.ExpectTime, model.CreateTime, model.MessageId);
            return true;
        }

        public bool Del(string strWhere)
        {
            Execute("DELETE FROM ZYOA.OA.PHONE_MESSAGE WHERE " + strWhere);
            return true;
        }

        public DataSet GetList(string strWhere)
        {
            // GetList supplies its own AND before Where(strWhere). MIN in SelectMessage picks one
            // name when several contacts share a number, for example "A" over "B", and NULL when
            // none matches.
            return Query(SelectMessage + " AND " + Where(strWhere) + " ORDER BY A.MESSAGE_ID");
        }

        /// <summary>
        /// 四个表：记录数、页数、该页的行、页码；条件以" AND"开头；新的在前
        /// </summary>
        public DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort)
        {
            // An empty or null strSort falls back to MESSAGE_ID DESC. currentPage is passed before
            // pageSize, matching the order Paging takes them.
            return Paging(SelectMessage + strWhere, string.IsNullOrEmpty(strSort) ? "MESSAGE_ID DESC" : strSort, currentPage, pageSize);
        }
    }
}
