/*
 * Declares the business-logic contract for work check records: filtered, paged listing with
 * matching count and page-count queries, lookup by integer id, and add, update and delete calls
 * that report success as a bool.
 */
using System;
using System.Data;
using ZYHISBLLComm;
using ZYHISModel.ZYOA;
namespace IXLETIX.WorkRecord
{
    public interface IWorkCheckRecordBLL : IBLL
    {
        DataSet GetWorkCheckRecordList(string strWhere, int PageSize, int PageIndex);

        /// <summary>
        /// 制度执行检查记录
        /// </summary>

        DataSet GetList(string strWhere);
        int GetWorkCheckRecordCount(string strWhere);
        int GetWorkCheckRecordPages(string strWhere, int PageSize);
        /// <summary>
        /// 制度执行检查记录
        /// </summary>
        WorkCheckRecordModel GetWorkCheckModel(Int32 id);
        bool AddWorkCheckRecord(WorkCheckRecordModel model);
        bool UpdateWorkCheckRecord(WorkCheckRecordModel model);
        /// <summary>
        /// Deletion takes a filter string, not an id.
        /// </summary>
        bool DeleteWorkCheckRecord(string strWhere);
    }
}
