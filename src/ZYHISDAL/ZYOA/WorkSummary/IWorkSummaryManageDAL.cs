/*
 * Contract for acceptor rows of a work summary, implemented by WorkSummaryManageDAL: paged search
 * and count, load, add, update, delete by ids, submitted opinions and the acceptor list of one
 * summary.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkSummary;

namespace ZYHISDAL.ZYOA.WorkSummary
{
    public interface IWorkSummaryManageDAL
    {
        DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex);
        int GetQueryRecordCounts(string strSqlWhere);
        WorkSummaryManageModel GetModelById(string id);
        bool Add(WorkSummaryManageModel model);
        bool Update(WorkSummaryManageModel model);
        bool Del(string id);
        DataSet GetReportOpinions(string msgid);
        DataSet GetReportObjectNames(string id);
    }
}
