/*
 * Serves work plan recipient records. Each method resolves an IWorkPlanManageDAL from the
 * AbstractBLL base using its Transfer and returns that DAL's result directly. Listing is split
 * into a paged query and a separate count over the same where-string, so a caller shows one page
 * together with the total by issuing both with an identical filter. Single records are loaded,
 * updated and deleted by id as WorkPlanAcceptPersonModel. Two further lookups return report
 * opinions and report object names for an id.
 */
using System.Data;
using ZYHISBLLComm;
using ZYHISModel;
using ZYHISModel.ZYOA;
using ZYUtilTools;
using ZYHISDAL;
using ZYHISModel.ZYOA.WorkPlan;
using ZYHISDAL.ZYOA.WorkPlan;


namespace IXLETIX.WorkPlan
{
    public class WorkPlanManageBLL : AbstractBLL, IWorkPlanManageBLL
    {
        #region 构造函数
        public WorkPlanManageBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }

        public WorkPlanManageBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        { }


        #endregion
        
        /// <summary>
        /// PageSize comes before PageIndex here and is forwarded in that order to GetQueryResult.
        /// </summary>
        public DataSet GetQueryData(string strSqlWhere, int PageSize, int PageIndex)
        {
            IWorkPlanManageDAL dal = base.GetDALInstance<IWorkPlanManageDAL>(Transfer);
            return dal.GetQueryResult(strSqlWhere, PageSize, PageIndex);

        }

        /// <summary>
        /// Counts the rows for the same filter that GetQueryData pages through. Pass the identical
        /// string so the total matches the pages.
        /// </summary>
        public int GetQueryDataCounts(string strSqlWhere)
        {
            IWorkPlanManageDAL dal = base.GetDALInstance<IWorkPlanManageDAL>(Transfer);
            return dal.GetQueryRecordCounts(strSqlWhere);
        }

        public WorkPlanAcceptPersonModel GetModelById(string id)
        {
            IWorkPlanManageDAL dal = base.GetDALInstance<IWorkPlanManageDAL>(Transfer);
            return dal.GetModelById(id);
        }

        public bool AddNewRecord(WorkPlanAcceptPersonModel model)
        {
            IWorkPlanManageDAL dal = base.GetDALInstance<IWorkPlanManageDAL>(Transfer);
            return dal.Add(model);
        }

        public bool UpdateRecord(WorkPlanAcceptPersonModel model)
        {
            IWorkPlanManageDAL dal = base.GetDALInstance<IWorkPlanManageDAL>(Transfer);
            return dal.Update(model);
        }

        public bool DeleteRecord(string id)
        {
            IWorkPlanManageDAL dal = base.GetDALInstance<IWorkPlanManageDAL>(Transfer);
            return dal.Del(id);
        }

        public DataSet GetReportOpinions(string msgid)
        {
            IWorkPlanManageDAL dal = base.GetDALInstance<IWorkPlanManageDAL>(Transfer);
            return dal.GetReportOpinions(msgid);
        }


        public DataSet GetReportObjectNames(string id)
        {
            IWorkPlanManageDAL dal = base.GetDALInstance<IWorkPlanManageDAL>(Transfer);
            return dal.GetReportObjectNames(id);
        }
    }
}
