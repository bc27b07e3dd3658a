/*
 * Contract for acceptor rows of a report, implemented by WorkReportLeadDAL: paged search and
 * count, load, add, update, delete by ids, submitted opinions and the acceptor list of one
 * message.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkReportManage;

namespace ZYHISDAL.ZYOA.WorkReportManage
{
    public interface IWorkReportLeadDAL
    {
        DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex);
        int GetQueryRecordCounts(string strSqlWhere);
        WorkReportLeadModel GetModelById(string id);
        bool Add(WorkReportLeadModel model);
        bool Update(WorkReportLeadModel model);
        bool Del(string id);
        DataSet GetReportOpinions(string msgid);
        DataSet GetReportObjectNames(string id);
    }
}
