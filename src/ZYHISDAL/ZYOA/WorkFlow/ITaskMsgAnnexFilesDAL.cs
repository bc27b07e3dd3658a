/*
 * Contract for task attachments, including moving attachments from a temporary form id to a saved
 * task and workflow.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    public interface ITaskMsgAnnexFilesDAL
    {
        TaskMsgAnnexFilesModel GetModel(string id);
        bool Add(TaskMsgAnnexFilesModel model);
        bool Update(TaskMsgAnnexFilesModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
        bool UpdateTaskMsgId(string oldTaskMsgId, string newTaskMsgId, string WorkFlowMsgId);
    }
}
