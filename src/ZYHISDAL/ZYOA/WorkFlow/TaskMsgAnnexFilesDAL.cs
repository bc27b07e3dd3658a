/*
 * Stores attachments of workflow tasks. A file uploaded before its task is saved carries the form
 * guid in task_msg_id. Once the task has an id, UpdateTaskMsgId moves those rows to it and records
 * the workflow id as well.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    /// <summary>
    /// 任务附件：ZYOA.OA.TASK_MSG_ANNEX_FILES（任务保存前task_msg_id为表单的guid）
    /// </summary>
    public class TaskMsgAnnexFilesDAL : AbstractDAL, ITaskMsgAnnexFilesDAL
    {
        /// <summary>
        /// WorkFlowMsgId is written by Add and Update, and is also set in bulk by UpdateTaskMsgId.
        /// </summary>
        private static readonly string[] Fields = { "TaskMsgId", "WorkFlowMsgId", "FileName", "AnnexPerson", "UploadTime", "UserId", "UserGYMSysId", "HospitalId" };

        public TaskMsgAnnexFilesModel GetModel(string id)
        {
            return ToModel<TaskMsgAnnexFilesModel>(Query("SELECT * FROM ZYOA.OA.TASK_MSG_ANNEX_FILES WHERE id = @p0", id));
        }

        public bool Add(TaskMsgAnnexFilesModel model)
        {
            return InsertModel("ZYOA.OA.TASK_MSG_ANNEX_FILES", model, Fields) > 0;
        }

        public bool Update(TaskMsgAnnexFilesModel model)
        {
            UpdateModel("ZYOA.OA.TASK_MSG_ANNEX_FILES", model, null, Fields);
            return true;
        }

        public bool Del(string strWhere)
        {
            Execute("DELETE FROM ZYOA.OA.TASK_MSG_ANNEX_FILES WHERE " + strWhere);
            return true;
        }

        public DataSet GetList(string strWhere)
        {
            // The condition is spliced in without Where(), so callers pass a complete condition.
            return Query("SELECT * FROM ZYOA.OA.TASK_MSG_ANNEX_FILES WHERE " + strWhere + " ORDER BY id");
        }

        /// <summary>
        /// 把以表单guid上传的附件移到任务下；没有附件也成功
        /// </summary>
        public bool UpdateTaskMsgId(string oldTaskMsgId, string newTaskMsgId, string WorkFlowMsgId)
        {
            // @p0 is the new task id, @p1 the workflow id and @p2 the old guid. A null old id is
            // replaced before binding so the parameter is never null.
            Execute("UPDATE ZYOA.OA.TASK_MSG_ANNEX_FILES SET task_msg_id = @p0, work_flow_msg_id = @p1 WHERE task_msg_id = @p2",
                newTaskMsgId, WorkFlowMsgId, oldTaskMsgId ?? "");
            return true;
        }
    }
}
