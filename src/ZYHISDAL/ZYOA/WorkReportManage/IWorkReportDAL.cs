/*
 * Contract for report message data access, implemented by WorkReportDAL: paged search and count,
 * load, add, update, delete by ids, acceptor statuses, the id of the last insert, and acceptor
 * names and ids as joined strings.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkReportManage;

namespace ZYHISDAL.ZYOA.WorkReportManage
{
    public interface IWorkReportDAL
    {
        DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex);
        int GetQueryRecordCounts(string strSqlWhere);
        WorkReportModel GetModelById(string id);
        bool Add(WorkReportModel model);
        bool Update(WorkReportModel model);
        bool Del(string id);
        DataSet GetAccept(string id);
        string GetMaxId();
        string GetReportOjectNames(string id);
        string GetReportOjectIds(string id);
    }
}
