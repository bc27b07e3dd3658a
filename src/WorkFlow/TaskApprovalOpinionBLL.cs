/*
 * Business layer for task approval opinions: each method resolves a new ITaskApprovalOpinionDAL
 * through GetDALInstance and returns that DAL's result for the unchanged argument. The DAL
 * receives this object's Transfer, which stays null when the single-argument constructor was used,
 * so only the two-argument constructor lets these calls share a caller's transfer.
 */
using System.Data;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkFlow;
using ZYUtilTools;
using ZYHISDAL.ZYOA.WorkFlow;

namespace IXLETIX.WorkFlow
{
    public class TaskApprovalOpinionBLL : AbstractBLL, ITaskApprovalOpinionBLL
    {
        public TaskApprovalOpinionBLL(HISDataObj hisDataObj) : base(hisDataObj) { }

        public TaskApprovalOpinionBLL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer, hisDataObj) { }

        #region  成员方法
        public TaskApprovalOpinionModel GetModel(string id)
        {
            ITaskApprovalOpinionDAL dal = GetDALInstance<ITaskApprovalOpinionDAL>(Transfer);
            return dal.GetModel(id);
        }

        public bool Add(TaskApprovalOpinionModel model)
        {
            ITaskApprovalOpinionDAL dal = GetDALInstance<ITaskApprovalOpinionDAL>(Transfer);
            return dal.Add(model);
        }

        public bool Update(TaskApprovalOpinionModel model)
        {
            ITaskApprovalOpinionDAL dal = GetDALInstance<ITaskApprovalOpinionDAL>(Transfer);
            return dal.Update(model);
        }

        /// <summary>
        /// strWhere is handed to the DAL as a condition string, not an id.
        /// </summary>
        public bool Del(string strWhere)
        {
            ITaskApprovalOpinionDAL dal = GetDALInstance<ITaskApprovalOpinionDAL>(Transfer);
            return dal.Del(strWhere);
        }

        public DataSet GetList(string strWhere)
        {
            ITaskApprovalOpinionDAL dal = GetDALInstance<ITaskApprovalOpinionDAL>(Transfer);
            return dal.GetList(strWhere);
        }
        #endregion  成员方法
    }
}
