/*
 * Maps rows of ZYOA.OA.WORK_FLOW_NODE_EXECUTOR to WorkFlowNodeExecutorModel, where each row names
 * who may act on one workflow node. Reads and inserts go through the AbstractDAL helpers. Update
 * either updates one row by id or rewrites every executor of a node, and Del and GetList take raw
 * SQL conditions.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    /// <summary>
    /// 节点执行人：ZYOA.OA.WORK_FLOW_NODE_EXECUTOR（executor_type 0用户、1角色、2科室，其编号在user_id）
    /// </summary>
    public class WorkFlowNodeExecutorDAL : AbstractDAL, IWorkFlowNodeExecutorDAL
    {
        /// <summary>
        /// These are the columns Update writes by id. HospitalId is not among them, so it keeps the
        /// value Add stored.
        /// </summary>
        private static readonly string[] Fields = { "WorkFlowMsgId", "WorkFlowNodeId", "ExecutorType", "ExecutorName", "UserId", "UserGYMSysId" };

        public WorkFlowNodeExecutorModel GetModel(string id)
        {
            return ToModel<WorkFlowNodeExecutorModel>(Query("SELECT * FROM ZYOA.OA.WORK_FLOW_NODE_EXECUTOR WHERE id = @p0", id));
        }

        public bool Add(WorkFlowNodeExecutorModel model)
        {
            // Unlike Fields, this insert list also includes HospitalId.
            return InsertModel("ZYOA.OA.WORK_FLOW_NODE_EXECUTOR", model, "WorkFlowMsgId", "WorkFlowNodeId", "ExecutorType", "ExecutorName", "UserId", "UserGYMSysId", "HospitalId") > 0;
        }

        /// <summary>
        /// 更新model.Id那一行；没有Id时（节点界面）更新该节点的执行人
        /// </summary>
        public bool Update(WorkFlowNodeExecutorModel model)
        {
            // An Id of zero or below means the model has no row id, so the node id selects the
            // rows instead.
            if (model.Id > 0)
            {
                UpdateModel("ZYOA.OA.WORK_FLOW_NODE_EXECUTOR", model, null, Fields);
            }
            else
            {
                // Every executor row of WorkFlowNodeId is overwritten with the same type, name and
                // ids. The node id binds last, as @p5.
                Execute("UPDATE ZYOA.OA.WORK_FLOW_NODE_EXECUTOR SET work_flow_msg_id = @p0, executor_type = @p1, executor_name = @p2, user_id = @p3, user_sys_id = @p4"
                    + " WHERE work_flow_node_id = @p5", model.WorkFlowMsgId, model.ExecutorType, model.ExecutorName, model.UserId, model.UserGYMSysId, model.WorkFlowNodeId);
            }
            return true;
        }

        public bool Del(string strWhere)
        {
            Execute("DELETE FROM ZYOA.OA.WORK_FLOW_NODE_EXECUTOR WHERE " + strWhere);
            return true;
        }

        public DataSet GetList(string strWhere)
        {
            // strWhere is placed after WHERE as raw SQL and must not be empty.
            return Query("SELECT * FROM ZYOA.OA.WORK_FLOW_NODE_EXECUTOR WHERE " + strWhere + " ORDER BY id");
        }
    }
}
