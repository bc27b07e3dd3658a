/*
 * Stores workflow tasks and builds the paged task lists. Add returns the new id, or 0 after
 * logging a failure. The paged query joins each task to its approval opinions and to the executors
 * of its current node, so strWhere can filter on B and F. DISTINCT then collapses the repeated
 * task rows these joins create.
 */
using System;
using System.Data;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    /// <summary>
    /// 任务：ZYOA.OA.TASK_MSG（task_status 0草稿、1流转中、2完成；work_flow_node_id为当前节点）
    /// </summary>
    public class TaskMsgDAL : AbstractDAL, ITaskMsgDAL
    {
        /// <summary>
        /// Model properties handed to InsertModel and UpdateModel. WorkFlowNodeId is the current
        /// node that the From joins and the Monitor subqueries key on.
        /// </summary>
        private static readonly string[] Fields = { "TaskTitle", "TaskIntroduction", "WorkFlowMsgId", "WorkFlowName", "WorkFlowNodeId", "IsBack", "TaskStatus",
            "WriteTime", "BeginTime", "FinishTime", "UserId", "UserName", "UserGYMSysId", "HospitalId" };

        /// <summary>
        /// A任务、B审批意见、F当前节点的执行人
        /// </summary>
        private const string From = " FROM ZYOA.OA.TASK_MSG A LEFT JOIN ZYOA.OA.TASK_APPROVAL_OPINION B ON B.task_msg_id = A.id"
            + " LEFT JOIN ZYOA.OA.WORK_FLOW_NODE_EXECUTOR F ON F.work_flow_node_id = A.work_flow_node_id WHERE 1=1";

        /// <summary>
        /// 监控列表：当前节点及其执行人、下一节点及其执行人
        /// </summary>
        private const string Monitor = ", (SELECT N.node_name FROM ZYOA.OA.WORK_FLOW_NODE_MSG N WHERE N.id = A.work_flow_node_id) AS current_node_name"
            + ", (SELECT STRING_AGG(E.executor_name, ',') FROM ZYOA.OA.WORK_FLOW_NODE_EXECUTOR E WHERE E.work_flow_node_id = A.work_flow_node_id) AS db_executor_name"
            + ", (SELECT N.node_name FROM ZYOA.OA.WORK_FLOW_NODE_MSG N WHERE N.parent_node_id = A.work_flow_node_id AND N.work_flow_msg_id = A.work_flow_msg_id) AS next_node_name"
            + ", (SELECT STRING_AGG(E.executor_name, ',') FROM ZYOA.OA.WORK_FLOW_NODE_EXECUTOR E JOIN ZYOA.OA.WORK_FLOW_NODE_MSG N ON E.work_flow_node_id = N.id"
            + " WHERE N.parent_node_id = A.work_flow_node_id AND N.work_flow_msg_id = A.work_flow_msg_id) AS executor_name";

        public TaskMsgModel GetModel(string id)
        {
            return ToModel<TaskMsgModel>(Query("SELECT * FROM ZYOA.OA.TASK_MSG WHERE id = @p0", id));
        }

        /// <summary>
        /// 新任务的编号，失败时为0
        /// </summary>
        public int Add(TaskMsgModel model)
        {
            // Any insert exception is logged with the user's system id and reported as 0, not -1
            // as in AddSendFilesMsg, so callers test for 0.
            try
            {
                return InsertModel("ZYOA.OA.TASK_MSG", model, Fields);
            }
            catch (Exception ex)
            {
                ErrorLog.AddErrorLog(model.UserGYMSysId, ex, GetType().Name);
                return 0;
            }
        }

        public bool Update(TaskMsgModel model)
        {
            UpdateModel("ZYOA.OA.TASK_MSG", model, null, Fields);
            return true;
        }

        public bool Del(string strWhere)
        {
            Execute("DELETE FROM ZYOA.OA.TASK_MSG WHERE " + strWhere);
            return true;
        }

        public DataSet GetList(string strWhere)
        {
            // The condition is spliced in raw after WHERE, so callers pass a complete condition.
            return Query("SELECT * FROM ZYOA.OA.TASK_MSG WHERE " + strWhere + " ORDER BY id");
        }

        /// <summary>
        /// 四个表：记录数、页数、该页的行、页码。type：FQ我发起的、DB待我办的、YB我审批过的（每条意见一行）、GD已完成的、JK监控
        /// </summary>
        public DataSet GetListByStrWherePaging(string type, string strWhere, string currentPage, string pageSize, string strSort)
        {
            // YB adds opinion columns, so DISTINCT keeps one row for each task and opinion. JK
            // appends the Monitor subqueries, and every other type selects only A.*, leaving the
            // filtering to strWhere. For example, a task with two opinions and three executors
            // joins to six rows, which give two rows for YB and one for the other types.
            string select = type == "YB" ? "SELECT DISTINCT A.*, B.id AS opinion_id, B.approval_person, B.approval_time, B.approval_flag"
                : type == "JK" ? "SELECT DISTINCT A.*" + Monitor : "SELECT DISTINCT A.*";
            // An empty or null strSort falls back to id DESC. From ends in WHERE 1=1, so strWhere
            // must start with AND.
            return Paging(select + From + strWhere, string.IsNullOrEmpty(strSort) ? "id DESC" : strSort, currentPage, pageSize);
        }
    }
}
