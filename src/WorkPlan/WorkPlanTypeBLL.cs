/*
 * Passes work plan type operations straight to the data layer. Each method gets an
 * IWorkPlanTypeDAL from GetDALInstance with the inherited Transfer and returns that call's result
 * unchanged, adding no checks of its own. The three constructors differ only in what they hand to
 * the base class.
 */
using System.Data;
using ZYHISDAL.ZYOA.WorkPlan;
using ZYHISModel.ZYOA.WorkPlan;
using ZYUtilTools;
using ZYHISBLLComm;

namespace IXLETIX.WorkPlan
{
    public class WorkPlanTypeBLL : AbstractBLL, IWorkPlanTypeBLL
    {
        public WorkPlanTypeBLL(HISDataObj hisDataObj) : base(hisDataObj)
		{}

		public WorkPlanTypeBLL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer, hisDataObj)
		{}

        public WorkPlanTypeBLL()
        {
        }

        public WorkPlanTypeModel GetModelById(string id)
        {
            var dal = GetDALInstance<IWorkPlanTypeDAL>(Transfer);
            return dal.GetModelById(id);
        }

        public bool AddNewRecord(WorkPlanTypeModel model)
        {
            var dal = GetDALInstance<IWorkPlanTypeDAL>(Transfer);
            return dal.Add(model);
        }

        public bool UpdateRecord(WorkPlanTypeModel model)
        {
            var dal = GetDALInstance<IWorkPlanTypeDAL>(Transfer);
            return dal.Update(model);
        }

        /// <summary>
        /// The id stays a string here, and any parsing of it happens in the DAL.
        /// </summary>
        public bool DeleteRecord(string id)
        {
            var dal = GetDALInstance<IWorkPlanTypeDAL>(Transfer);
            return dal.Del(id);
        }

        public DataSet GetQueryResult(string type, string hospitalid)
        {
            IWorkPlanTypeDAL dal = GetDALInstance<IWorkPlanTypeDAL>(Transfer);
            return dal.GetQueryResult(type,hospitalid);
        }

        /// <summary>
        /// The where text is passed on verbatim, so callers must build and quote it themselves, as
        /// BWorkPlanType.QueryItem does.
        /// </summary>
        public DataSet GetQueryItem(string strSqlWhere, int intPageSize, int intPageIndex)
        {
            IWorkPlanTypeDAL dal = GetDALInstance<IWorkPlanTypeDAL>(Transfer);
            return dal.GetQueryItem(strSqlWhere, intPageSize, intPageIndex);
        }

        public int GetQueryItemCounts(string strSqlWhere)
        {
            IWorkPlanTypeDAL dal = GetDALInstance<IWorkPlanTypeDAL>(Transfer);
            return dal.GetQueryItemCounts(strSqlWhere);
        }
    }
}
