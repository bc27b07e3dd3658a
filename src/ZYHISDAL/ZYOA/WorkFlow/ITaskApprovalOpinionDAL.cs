/*
 * Contract for approval opinions on tasks, read singly by id or as a list by condition.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    public interface ITaskApprovalOpinionDAL
    {
        TaskApprovalOpinionModel GetModel(string id);
        bool Add(TaskApprovalOpinionModel model);
        bool Update(TaskApprovalOpinionModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
    }
}
