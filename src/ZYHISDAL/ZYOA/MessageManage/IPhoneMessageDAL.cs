/*
 * Contract for queued SMS messages. Paging takes page, size and sort as strings, and deletes take
 * a raw condition.
 */
using System.Data;
using ZYHISModel.ZYOA.MssageManage;

namespace ZYHISDAL.ZYOA.MessageManage
{
    public interface IPhoneMessageDAL
    {
        PhoneMessageModel GetModel(string id);
        bool Add(PhoneMessageModel model);
        bool Update(PhoneMessageModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
        DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort);
    }
}
