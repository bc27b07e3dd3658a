/*
 * Contract for group membership rows. Deletes and cancellations take raw SQL conditions rather
 * than ids.
 */
using System.Data;
using ZYHISModel.ZYOA.MssageManage;

namespace ZYHISDAL.ZYOA.MessageManage
{
    public interface IPhoneGroupUserDAL
    {
        DataSet GetQueryResult(string strSqlWhere);
        PhoneGroupUserModel GetModelById(string id);
        bool Add(PhoneGroupUserModel model);
        bool Update(PhoneGroupUserModel model);
        bool Del(string strWhere);
        bool ToCancel(string strWhere);
    }
}
