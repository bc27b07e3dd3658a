using System.Data;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkReportManage;
namespace IXLETIX.WorkReportManage
{
    /// <summary>
    /// Leader-side view of work reports, using its own lead model rather than the report model.
    /// </summary>
    public interface IWorkReportLeadBLL : IBLL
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
        WorkReportLeadModel GetModelById(string id);

        /// <summary>
        /// 增加一条记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool AddNewRecord(WorkReportLeadModel model);

        /// <summary>
        /// 修改一条记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool UpdateRecord(WorkReportLeadModel model);

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool DeleteRecord(string id);

        /// <summary>
        /// Opinions are looked up by message id, not by record id, so pass the message id of the
        /// report.
        /// </summary>
        DataSet GetReportOpinions(string msgid);

        /// <summary>
        /// Unlike the report contract, which returns recipient names as one string, this returns
        /// them as a DataSet.
        /// </summary>
        DataSet GetReportObjectNames(string id);
    }
}
