/*
 * Contract for workflow tasks. Add returns the new id, and the paged list switches its query on a
 * type code.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    public interface ITaskMsgDAL
    {
        TaskMsgModel GetModel(string id);
        int Add(TaskMsgModel model);
        bool Update(TaskMsgModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
        DataSet GetListByStrWherePaging(string type, string strWhere, string currentPage, string pageSize, string strSort);
    }
}
