/*
 * Defines storage for safe work check records: read by id, add, update, delete by condition, and
 * plain and paged lists with an optional sort.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    public interface ISafeWorkCheckRecordDAL
    {
        SafeWorkCheckRecordModel GetModel(string id);
        bool Add(SafeWorkCheckRecordModel model);
        bool Update(SafeWorkCheckRecordModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
        DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort);
    }
}
