/*
 * Business-layer wrapper for workflow node executor records. Each method asks the base class for
 * an IWorkFlowNodeExecutorDAL bound to the current Transfer and returns that DAL call's result
 * unchanged. Because the DAL is fetched on every call, a transfer passed to the second constructor
 * applies to all operations.
 */
using ZYUtilTools;
using ZYHISModel.ZYOA.WorkFlow;
using System.Data;

namespace IXLETIX.WorkFlow
{
    /// <summary>
    /// 工作流节点执行者BLL类
    /// </summary>
    public  class WorkFlowNodeExecutorBLL:ZYHISBLLComm.AbstractBLL,WorkFlow.IWorkFlowNodeExecutorBLL
    {
        #region 构造方法
        /// <summary>
        /// The one-argument form gives the base class only the session data; the two-argument form
        /// also hands over a transfer object.
        /// </summary>
        public WorkFlowNodeExecutorBLL(HISDataObj hisDataObj) : base(hisDataObj)
        { }
        public WorkFlowNodeExecutorBLL(ITransfer transfer, HISDataObj hisDataObj ) :
            base(transfer, hisDataObj)
        { }
        #endregion 
        #region IWorkFlowNodeExecutor 成员
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ZYHISModel.ZYOA.WorkFlow.WorkFlowNodeExecutorModel GetModel(string id)
        {
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowNodeExecutorDAL adal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowNodeExecutorDAL>(Transfer);
            return adal.GetModel(id);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(ZYHISModel.ZYOA.WorkFlow.WorkFlowNodeExecutorModel model)
        {
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowNodeExecutorDAL adal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowNodeExecutorDAL>(Transfer);
            return adal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(ZYHISModel.ZYOA.WorkFlow.WorkFlowNodeExecutorModel model)
        {
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowNodeExecutorDAL adal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowNodeExecutorDAL>(Transfer);
            return adal.Update(model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Del(string strWhere)
        {
            // Del takes a complete WHERE condition rather than an ID and passes it to the DAL as
            // written, so the caller decides which rows it covers.
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowNodeExecutorDAL adal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowNodeExecutorDAL>(Transfer);
            return adal.Del(strWhere);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            ZYHISDAL.ZYOA.WorkFlow.IWorkFlowNodeExecutorDAL adal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.IWorkFlowNodeExecutorDAL>(Transfer);
            return adal.GetList(strWhere);
        }
        #endregion
    }
}
