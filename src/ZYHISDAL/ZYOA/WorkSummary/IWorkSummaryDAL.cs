/*
 * Contract for work summary data access, implemented by WorkSummaryDAL: paged search and count,
 * load, add, update, delete by ids, acceptor statuses, the id of the last insert, and acceptor
 * names and ids as joined strings.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkSummary;

namespace ZYHISDAL.ZYOA.WorkSummary
{
    public interface IWorkSummaryDAL
    {
        DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex);
        int GetQueryRecordCounts(string strSqlWhere);
        WorkSummaryModel GetModelById(string id);
        bool Add(WorkSummaryModel model);
        bool Update(WorkSummaryModel model);
        bool Del(string id);
        DataSet GetAccept(string id);
        string GetMaxId();
        string GetReportOjectNames(string id);
        string GetReportOjectIds(string id);
    }
}
