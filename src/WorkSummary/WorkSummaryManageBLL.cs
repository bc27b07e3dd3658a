/*
 * Forwards work summary operations to an IWorkSummaryManageDAL resolved through GetDALInstance
 * with the base Transfer, returning each DAL result unchanged. GetQueryData fetches one page and
 * GetQueryDataCounts the matching total, so a pager calls both with one condition. The remaining
 * methods cover single-record reads and writes, and read opinions and recipient names by summary
 * id.
 */
using System.Data;
using ZYUtilTools;
using ZYHISDAL;
using ZYHISModel;
using ZYHISBLLComm;
using ZYHISDAL.ZYOA.WorkSummary;
using ZYHISModel.ZYOA.WorkSummary;

namespace IXLETIX.WorkSummary
{
    public class WorkSummaryManageBLL : AbstractBLL, IWorkSummaryManageBLL
    {
        public WorkSummaryManageBLL(HISDataObj hisDataObj) : base(hisDataObj) { }

        /// <summary>
        /// With a shared Transfer every method joins it, because each resolves its DAL with
        /// base.Transfer.
        /// </summary>
        public WorkSummaryManageBLL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer, hisDataObj) { }

        #region IWorkSummaryManageBLL 成员

        /// <summary>
        /// 获取查询数据
        /// </summary>
        /// <param name="strSqlWhere">查询字符串</param>
        /// <param name="PageSize">每页记录数</param>
        /// <param name="PageIndex">当前页码</param>
        /// <returns>待查询的数据集</returns>
        public DataSet GetQueryData(string strSqlWhere, int PageSize, int PageIndex)
        {
            IWorkSummaryManageDAL dal = base.GetDALInstance<IWorkSummaryManageDAL>(base.Transfer);

            // PageSize and PageIndex reach the DAL's GetQueryResult as given; no range check is
            // done here.
            return dal.GetQueryResult(strSqlWhere, PageSize, PageIndex);
        }

        /// <summary>
        /// 获取查询记录数
        /// </summary>
        /// <param name="strSqlWhere"></param>
        /// <returns></returns>
        public int GetQueryDataCounts(string strSqlWhere)
        {
            IWorkSummaryManageDAL dal = base.GetDALInstance<IWorkSummaryManageDAL>(base.Transfer);

            return dal.GetQueryRecordCounts(strSqlWhere);
        }

        /// <summary>
        /// 根据Id查询实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public WorkSummaryManageModel GetModelById(string id)
        {
            IWorkSummaryManageDAL dal = base.GetDALInstance<IWorkSummaryManageDAL>(base.Transfer);

            return dal.GetModelById(id);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model">Model实体对象</param>
        /// <returns></returns>
        public bool AddNewRecord(WorkSummaryManageModel model)
        {
            IWorkSummaryManageDAL dal = base.GetDALInstance<IWorkSummaryManageDAL>(base.Transfer);

            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateRecord(WorkSummaryManageModel model)
        {
            IWorkSummaryManageDAL dal = base.GetDALInstance<IWorkSummaryManageDAL>(base.Transfer);

            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteRecord(string id)
        {
            // The id string goes to the DAL's Del method unchanged, so how many rows it matches is
            // decided there.
            IWorkSummaryManageDAL dal = base.GetDALInstance<IWorkSummaryManageDAL>(base.Transfer);

            return dal.Del(id);
        }

        /// <summary>
        /// 获取汇报意见
        /// </summary>
        /// <param name="msgid">汇报id</param>
        /// <returns></returns>
        public DataSet GetReportOpinions(string msgid)
        {
            // Returns the DAL's DataSet for the given summary id without filtering or reshaping
            // it.
            IWorkSummaryManageDAL dal = base.GetDALInstance<IWorkSummaryManageDAL>(base.Transfer);

            return dal.GetReportOpinions(msgid);
        }

        /// <summary>
        /// Unlike the single-string name lookup in WorkReportBLL, this returns the names as a
        /// DataSet straight from the DAL.
        /// </summary>
        public DataSet GetReportObjectNames(string id)
        {
            IWorkSummaryManageDAL dal = base.GetDALInstance<IWorkSummaryManageDAL>(base.Transfer);

            return dal.GetReportObjectNames(id);
        }
        #endregion
    }
}
