/*
 * Contract for SMS contact groups, including the highest group id and the contacts that belong to
 * one group.
 */
using System.Data;
using ZYHISModel.ZYOA.MssageManage;

namespace ZYHISDAL.ZYOA.MessageManage
{
    public interface IPhoneGroupDAL
    {
        DataSet GetQueryResult(string strSqlWhere);
        PhoneGroupModel GetModelById(string id);
        bool Add(PhoneGroupModel model);
        bool Update(PhoneGroupModel model);
        bool Del(string id);
        int GetMaxId();
        DataSet GetUsersByGroupId(string id);
    }
}
