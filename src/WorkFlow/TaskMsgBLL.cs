/*
 * Business layer for workflow task messages. Each method gets an ITaskMsgDAL from GetDALInstance
 * using the base's Transfer and returns the DAL's result unchanged. It adds no checks or
 * conversions, so ids, conditions and paging values reach the DAL exactly as the caller gives
 * them.
 */
using System.Data;
using ZYHISBLLComm;
using ZYHISDAL;
using ZYHISDAL.ZYOA.WorkFlow;
using ZYHISModel.ZYOA.WorkFlow;
using ZYUtilTools;

namespace IXLETIX.WorkFlow
{
    /// <summary>
    /// 工作流任务信息业务逻辑
    /// </summary>
    public class TaskMsgBLL : AbstractBLL, ITaskMsgBLL
    {
        #region
        public TaskMsgBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        { }
        /// <summary>
        /// The second constructor hands a caller-supplied ITransfer to the base, and the Transfer
        /// property then supplies it to each DAL lookup.
        /// </summary>
        public TaskMsgBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        { }
        #endregion

        /// <summary>
        /// 取记录
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public TaskMsgModel GetModel(string id)
        {
            ITaskMsgDAL dal = GetDALInstance<ITaskMsgDAL>(Transfer);
            return dal.GetModel(id);
        }
        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="model">对象模型</param>
        /// <returns>返回新记录ID</returns>
        public int Add(TaskMsgModel model)
        {
            ITaskMsgDAL dal = GetDALInstance<ITaskMsgDAL>(Transfer);
            // The DAL's return value is passed through as the new record's ID.
            return dal.Add(model);
        }
        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="model">对象模型</param>
        /// <returns></returns>
        public bool Update(TaskMsgModel model)
        {
            ITaskMsgDAL dal = GetDALInstance<ITaskMsgDAL>(Transfer);
            return dal.Update(model);
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="strWhere">条件（不含where关键字）</param>
        /// <returns></returns>
        public bool Del(string strWhere)
        {
            ITaskMsgDAL dal = GetDALInstance<ITaskMsgDAL>(Transfer);
            // The condition text goes to the DAL as is, so the caller decides which rows are
            // removed and must build the condition safely.
            return dal.Del(strWhere);
        }
        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="strWhere">条件（不含where关键字）</param>
        /// <returns></returns>
        public DataSet GetList(string strWhere)
        {
            ITaskMsgDAL dal = GetDALInstance<ITaskMsgDAL>(Transfer);
            // As with Del, the caller builds the condition; nothing here checks or escapes it.
            return dal.GetList(strWhere);
        }

        /// <summary>
        /// 记录查询（支持分页）
        /// </summary>
        /// <param name="type">0代表查询数量，1代表记录内容</param>
        /// <param name="strWhere">查询条件</param>
        /// <param name="currentPage">第几页</param>
        /// <param name="pageSize">每页行数</param>
        /// <param name="strSort">排序</param>
        /// <returns></returns>
        public DataSet GetListByStrWherePaging(string type, string strWhere, string currentPage, string pageSize, string strSort)
        {
            ITaskMsgDAL dal = GetDALInstance<ITaskMsgDAL>(Transfer);
            // Every paging value is a string and is passed through without parsing; any checks on
            // type, page number or size happen in the DAL.
            return dal.GetListByStrWherePaging(type, strWhere, currentPage, pageSize, strSort);
        }

    }
}
