/*
 * Reads and writes workflow rows in ZYOA.OA.WORK_FLOW_MSG through the AbstractDAL helpers and maps
 * them to WorkFlowMsgModel. Single-row reads, inserts and updates pass their values as @p
 * parameters. Del, GetList and SetUse place the caller's strWhere text after WHERE as raw SQL.
 * GetListByQCPrivate also reads the node and executor tables to find the enabled flows whose root
 * node this user may act on.
 */
using System.Data;
using ZYHISModel;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    /// <summary>
    /// 工作流：ZYOA.OA.WORK_FLOW_MSG（flag_use 1启用，0禁用）
    /// </summary>
    public class WorkFlowMsgDAL : AbstractDAL, IWorkFlowMsgDAL
    {
        /// <summary>
        /// These are the property names Add writes. Update passes its own list without HospitalId,
        /// so a flow keeps the hospital it was inserted with.
        /// </summary>
        private static readonly string[] Fields = { "FlowName", "CreateDate", "CreatePerson", "UserId", "UserGYMSysId", "FlowIntroduction", "HospitalId" };

        public WorkFlowMsgModel GetModel(string id)
        {
            return ToModel<WorkFlowMsgModel>(Query("SELECT * FROM ZYOA.OA.WORK_FLOW_MSG WHERE id = @p0", id));
        }

        public bool Add(WorkFlowMsgModel model)
        {
            // Add succeeds only when the value InsertModel returns is positive.
            return InsertModel("ZYOA.OA.WORK_FLOW_MSG", model, Fields) > 0;
        }

        public bool Update(WorkFlowMsgModel model)
        {
            // The second argument is passed as null. Callers get true whenever no exception
            // escapes.
            UpdateModel("ZYOA.OA.WORK_FLOW_MSG", model, null, "FlowName", "CreateDate", "CreatePerson", "UserId", "UserGYMSysId", "FlowIntroduction");
            return true;
        }

        public bool Del(string strWhere)
        {
            // strWhere must be a complete, non-empty condition, or the statement ends at WHERE.
            Execute("DELETE FROM ZYOA.OA.WORK_FLOW_MSG WHERE " + strWhere);
            return true;
        }

        public DataSet GetList(string strWhere)
        {
            // Unlike Del and SetUse, this method passes the condition through Where before
            // appending it. Rows come back in id order.
            return Query("SELECT * FROM ZYOA.OA.WORK_FLOW_MSG WHERE " + Where(strWhere) + " ORDER BY id");
        }

        public bool SetUse(string flagUse, string strWhere)
        {
            // flagUse binds as @p0 and is applied to every row the condition matches.
            Execute("UPDATE ZYOA.OA.WORK_FLOW_MSG SET flag_use = @p0 WHERE " + strWhere, flagUse);
            return true;
        }

        /// <summary>
        /// 用户可以发起的已启用工作流：根节点的执行人是该用户、其角色或其科室
        /// </summary>
        public DataSet GetListByQCPrivate(SystemUser suser)
        {
            // A flow qualifies when at least one executor of its root node (parent_node_id = -1)
            // matches the user. Type 0 compares user_id with UserId, type 1 with RoleId and type 2
            // with DeptId. EXISTS returns each flow once even when several executors match.
            return Query("SELECT * FROM ZYOA.OA.WORK_FLOW_MSG W WHERE W.flag_use = 1 AND EXISTS (SELECT 1 FROM ZYOA.OA.WORK_FLOW_NODE_MSG N"
                + " JOIN ZYOA.OA.WORK_FLOW_NODE_EXECUTOR F ON F.work_flow_node_id = N.id WHERE N.work_flow_msg_id = W.id AND N.parent_node_id = -1"
                + " AND ((F.executor_type = 0 AND F.user_id = @p0) OR (F.executor_type = 1 AND F.user_id = @p1) OR (F.executor_type = 2 AND F.user_id = @p2)))"
                + " ORDER BY W.id", suser.UserId, suser.RoleId, suser.DeptId);
        }
    }
}
