/*
 * Forwards reads and writes of workflow node messages to an IWorkFlowNodeMsgDAL, which it gets
 * from the AbstractBLL base with its Transfer on every call. Besides the standard get, add,
 * update, delete and list calls, it offers a lookup of parent nodes by workflow message id.
 * Nothing is validated or transformed here.
 */
using System.Data;
using ZYHISBLLComm;
using ZYUtilTools;
using ZYHISDAL;
using ZYHISDAL.ZYOA.WorkFlow;
using ZYHISModel.ZYOA.WorkFlow;

namespace IXLETIX.WorkFlow
{
    public class WorkFlowNodeMsgBLL : AbstractBLL, IWorkFlowNodeMsgBLL
    {
        #region 构造函数
        public WorkFlowNodeMsgBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }


        public WorkFlowNodeMsgBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        { }



        #endregion

        #region IBLL Members

        public ZYHISModel.ZYOA.WorkFlow.WorkFlowNodeMsgModel GetModel(string strWhere)
        {
            IWorkFlowNodeMsgDAL dal = base.GetDALInstance<IWorkFlowNodeMsgDAL>(Transfer);
            return dal.GetModel(strWhere);
        }

        /// <summary>
        /// Update and Del report success as a bool, but Add returns the DAL's int result unchanged.
        /// </summary>
        public int Add(ZYHISModel.ZYOA.WorkFlow.WorkFlowNodeMsgModel model)
        {
            IWorkFlowNodeMsgDAL dal = base.GetDALInstance<IWorkFlowNodeMsgDAL>(Transfer);
            return dal.Add(model);
        }

        public bool Update(ZYHISModel.ZYOA.WorkFlow.WorkFlowNodeMsgModel model)
        {
            IWorkFlowNodeMsgDAL dal = base.GetDALInstance<IWorkFlowNodeMsgDAL>(Transfer);
            return dal.Update(model);
        }

        public bool Del(string strWhere)
        {
            IWorkFlowNodeMsgDAL dal = base.GetDALInstance<IWorkFlowNodeMsgDAL>(Transfer);
            return dal.Del(strWhere);
        }

        public DataSet GetList(string strWhere)
        {
            IWorkFlowNodeMsgDAL dal = base.GetDALInstance<IWorkFlowNodeMsgDAL>(Transfer);
            return dal.GetList(strWhere);
        }

        #endregion

        #region IWorkFlowNodeMsgBLL 成员

        /// <summary>
        /// Takes a workflow message id rather than a where-string, and returns the DAL's DataSet
        /// for it as is.
        /// </summary>
        public DataSet GetParentNodeList(string workFlowMsgId)
        {
            IWorkFlowNodeMsgDAL dal = base.GetDALInstance<IWorkFlowNodeMsgDAL>(Transfer);
            return dal.GetParentNodeList(workFlowMsgId);
        }

        #endregion
    }
}
