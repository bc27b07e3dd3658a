/*
 * Contract for SMS contacts. GetModel selects by a condition string rather than by id.
 */
using System.Data;
using ZYHISModel.ZYOA.MssageManage;

namespace ZYHISDAL.ZYOA.MessageManage
{
    public interface IPhoneUserDAL
    {
        PhoneUserModel GetModel(string strWhere);
        bool Add(PhoneUserModel model);
        bool Update(PhoneUserModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
        DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort);
    }
}
