/*
 * Contract for workflow node executors, read by id or by a condition string.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    public interface IWorkFlowNodeExecutorDAL
    {
        WorkFlowNodeExecutorModel GetModel(string id);
        bool Add(WorkFlowNodeExecutorModel model);
        bool Update(WorkFlowNodeExecutorModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
    }
}
