/*
 * Stores approval opinions for tasks. Inserts and updates pass the Fields list of model properties
 * to the shared helpers. Reads use SELECT * with the caller's raw condition.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    /// <summary>
    /// 任务的审批意见：ZYOA.OA.TASK_APPROVAL_OPINION（approval_flag 1为退回）
    /// </summary>
    public class TaskApprovalOpinionDAL : AbstractDAL, ITaskApprovalOpinionDAL
    {
        /// <summary>
        /// ApprovalFlag is written from the model. TaskMsgDAL's YB list reads it back for each
        /// opinion as approval_flag.
        /// </summary>
        private static readonly string[] Fields = { "TaskMsgId", "WorkFlowMsgId", "WorkFlowNodeId", "ApprovalOpinion", "ApprovalPerson", "ApprovalTime",
            "ApprovalFlag", "UserId", "UserGYMSysId", "HospitalId" };

        public TaskApprovalOpinionModel GetModel(string id)
        {
            return ToModel<TaskApprovalOpinionModel>(Query("SELECT * FROM ZYOA.OA.TASK_APPROVAL_OPINION WHERE id = @p0", id));
        }

        public bool Add(TaskApprovalOpinionModel model)
        {
            return InsertModel("ZYOA.OA.TASK_APPROVAL_OPINION", model, Fields) > 0;
        }

        public bool Update(TaskApprovalOpinionModel model)
        {
            // UpdateModel gets no condition here, unlike the send-file updates that pass strWhere.
            UpdateModel("ZYOA.OA.TASK_APPROVAL_OPINION", model, null, Fields);
            return true;
        }

        public bool Del(string strWhere)
        {
            Execute("DELETE FROM ZYOA.OA.TASK_APPROVAL_OPINION WHERE " + strWhere);
            return true;
        }

        public DataSet GetList(string strWhere)
        {
            // The condition follows WHERE directly without Where(), so it must be a non-empty,
            // complete condition.
            return Query("SELECT * FROM ZYOA.OA.TASK_APPROVAL_OPINION WHERE " + strWhere + " ORDER BY id");
        }
    }
}
