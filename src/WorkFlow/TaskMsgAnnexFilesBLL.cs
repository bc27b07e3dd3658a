/*
 * Business-layer wrapper for task message attachment-file records. Each method resolves an
 * ITaskMsgAnnexFilesDAL through the base class's GetDALInstance, passing the Transfer property,
 * and forwards its arguments. It returns the DAL's result unchanged and adds no logic of its own.
 * The constructor that takes an ITransfer hands it to the base class; elsewhere in this document,
 * passing a Transfer into a BLL constructor is how several writes are grouped under one ExecuteAll
 * or RollbackTran.
 */
using System.Data;
using ZYHISModel.ZYOA;
using ZYUtilTools;
using ZYHISBLLComm;

namespace IXLETIX.WorkFlow
{
    public class TaskMsgAnnexFilesBLL:AbstractBLL,ITaskMsgAnnexFilesBLL
    {
        public TaskMsgAnnexFilesBLL(HISDataObj hisDataObj) : base(hisDataObj) { }
        public TaskMsgAnnexFilesBLL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer, hisDataObj) { }
        #region  成员方法
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ZYHISModel.ZYOA.WorkFlow.TaskMsgAnnexFilesModel GetModel(string id)
        {
            ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL dal = 
                GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL>(Transfer);
            // The id string goes to the DAL as given; this layer does not check or convert it.
            return dal.GetModel(id);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(ZYHISModel.ZYOA.WorkFlow.TaskMsgAnnexFilesModel model)
        {
            ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL dal = GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL>(Transfer);
            return dal.Add(model);
        }

        
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(ZYHISModel.ZYOA.WorkFlow.TaskMsgAnnexFilesModel model)
        {
            ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL dal = 
                GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL>(Transfer);
            return dal.Update(model);
        
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Del(string strWhere)
        {
            ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL dal = GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL>(Transfer);
            // strWhere is a raw condition passed straight through, so callers must build it from
            // checked values.
            return dal.Del(strWhere);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL dal = GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL>(Transfer);
            // A new DAL instance is resolved on every call; none is cached in a field.
            return dal.GetList(strWhere);
        }


        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool UpdateTaskMsgId(string oldTaskMsgId, string newTaskMsgId, string WorkFlowMsgId)
        {
            ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL dal =
                GetDALInstance<ZYHISDAL.ZYOA.WorkFlow.ITaskMsgAnnexFilesDAL>(Transfer);
            // All three ids are forwarded in this order: old task message id, new task message id,
            // workflow message id. The result is whatever the DAL reports.
            return dal.UpdateTaskMsgId(oldTaskMsgId, newTaskMsgId, WorkFlowMsgId);

        }

        #endregion  成员方法
    }
}
