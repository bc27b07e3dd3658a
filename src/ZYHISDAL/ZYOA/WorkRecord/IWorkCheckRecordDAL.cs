/*
 * Defines storage for work check records: a paged list, a plain list and count, read by integer
 * id, and add, update and delete by condition.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    public interface IWorkCheckRecordDAL
    {
        DataSet GetWorkCheckList(string strWhere, int PageSize, int PageIndex);
        DataSet GetList(string strWhere);
        int GetRecordCount(string strWhere);
        WorkCheckRecordModel GetModel(int id);
        bool AddWorkCheck(WorkCheckRecordModel model);
        bool UpdateWorkCheck(WorkCheckRecordModel model);
        bool DeleteWorkCheck(string strWhere);
    }
}
