using System.Data;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkSummary;
namespace IXLETIX.WorkSummary
{
    /// <summary>
    /// 工作总结统管人员业务处理
    /// </summary>
    public interface IWorkSummaryManageBLL : IBLL
    {
        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="strSqlWhere"></param>
        /// <param name="PageSize"></param>
        /// <param name="PageIndex"></param>
        /// <returns></returns>
        DataSet GetQueryData(string strSqlWhere, int PageSize, int PageIndex);

        /// <summary>
        /// 查询记录数
        /// </summary>
        /// <param name="strSqlWhere"></param>
        /// <returns></returns>
        int GetQueryDataCounts(string strSqlWhere);

        ///<summary>
        ///根据查询主键，得到一条记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        WorkSummaryManageModel GetModelById(string id);

        /// <summary>
        /// 增加一条记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool AddNewRecord(WorkSummaryManageModel model);

        /// <summary>
        /// 修改一条记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool UpdateRecord(WorkSummaryManageModel model);

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool DeleteRecord(string id);

        /// <summary>
        /// Opinions are looked up by message id, not by record id, so pass the message id of the
        /// summary.
        /// </summary>
        DataSet GetReportOpinions(string msgid);

        /// <summary>
        /// Recipient names come back as a DataSet, unlike the summary contract, which returns them
        /// as a single string.
        /// </summary>
        DataSet GetReportObjectNames(string id);
    }
}
