/*
 * Passes work flow message operations straight to the data layer. Each method resolves an
 * IWorkFlowMsgDAL through GetDALInstance with the inherited Transfer and returns that DAL's result
 * unchanged, adding no checks of its own.
 */
using System.Data;
using ZYHISModel;
using ZYUtilTools;
using ZYHISBLLComm;
using ZYHISDAL;

namespace IXLETIX.WorkFlow
{
    public class WorkFlowMsgBLL : AbstractBLL,IWorkFlowMsgBLL
    {
        public WorkFlowMsgBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {

        }
        /// <summary>
        /// Hands an ITransfer to the base class. BWorkPlan uses this pattern to give one Transfer
        /// to several BLL objects, so their writes end together in ExecuteAll or RollbackTran.
        /// </summary>
        public WorkFlowMsgBLL(ITransfer transfer,HISDataObj hisDataObj) : base(transfer,hisDataObj)
        { 
        }

        #region IWorkFlowMsgBLL 成员

        public ZYHISModel.ZYOA.WorkFlow.WorkFlowMsgModel GetModel(string id)
        {
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL iDAL = GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL>(Transfer);
            return iDAL.GetModel(id);
        }

        public bool Add(ZYHISModel.ZYOA.WorkFlow.WorkFlowMsgModel model)
        {
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL iDAL = GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL>(Transfer);
            return iDAL.Add(model);
        }

        /// <summary>
        /// strWhere goes to the DAL as is, so callers must build the whole condition themselves.
        /// </summary>
        public bool Del(string strWhere)
        {
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL iDAL = GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL>(Transfer);
            return iDAL.Del(strWhere);
        }

        public System.Data.DataSet GetList(string strWhere)
        {
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL iDAL = GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL>(Transfer);
            return iDAL.GetList(strWhere);
        }

        public bool Update(ZYHISModel.ZYOA.WorkFlow.WorkFlowMsgModel model)
        {
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL iDAL = GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL>(Transfer);
            return iDAL.Update(model);
        }

        /// <summary>
        /// flagUse and the condition reach the DAL untouched; which rows change depends only on
        /// strWhere.
        /// </summary>
        public bool SetUse(string flagUse, string strWhere)
        {
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL iDAL = GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL>(Transfer);
            return iDAL.SetUse(flagUse, strWhere);
        }

        public DataSet GetListByQCPrivate(SystemUser suser)
        {
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL iDAL = GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowMsgDAL>(Transfer);
            return iDAL.GetListByQCPrivate(suser);
        }

        #endregion
    }
}
