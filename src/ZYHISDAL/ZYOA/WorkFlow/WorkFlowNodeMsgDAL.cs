/*
 * Stores workflow nodes in ZYOA.OA.WORK_FLOW_NODE_MSG, where each node points to its parent
 * through parent_node_id. Add returns the new node's number so that callers can attach executors
 * to it. GetList joins each node to its parent node and its flow to show their names.
 * GetParentNodeList supplies the candidates when a parent is chosen within one flow.
 */
using System;
using System.Data;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    /// <summary>
    /// 工作流节点：ZYOA.OA.WORK_FLOW_NODE_MSG，根节点的parent_node_id为-1，下一节点的父节点为当前节点
    /// </summary>
    public class WorkFlowNodeMsgDAL : AbstractDAL, IWorkFlowNodeMsgDAL
    {
        /// <summary>
        /// Add inserts these columns. Update writes the same set without HospitalId.
        /// </summary>
        private static readonly string[] Fields = { "WorkFlowMsgId", "NodeName", "ParentNodeId", "IsBack", "FormName", "HospitalId" };

        /// <summary>
        /// 第一个符合条件的节点
        /// </summary>
        public WorkFlowNodeMsgModel GetModel(string strWhere)
        {
            // strWhere is raw SQL, and matching rows are ordered by id before ToModel maps the
            // result.
            return ToModel<WorkFlowNodeMsgModel>(Query("SELECT * FROM ZYOA.OA.WORK_FLOW_NODE_MSG WHERE " + strWhere + " ORDER BY id"));
        }

        /// <summary>
        /// 新节点的编号，失败时为0
        /// </summary>
        public int Add(WorkFlowNodeMsgModel model)
        {
            try
            {
                // Errors are logged under this class's name and turned into 0, so callers must
                // treat 0 as failure instead of expecting an exception.
                return InsertModel("ZYOA.OA.WORK_FLOW_NODE_MSG", model, Fields);
            }
            catch (Exception ex)
            {
                ErrorLog.AddErrorLog("", ex, GetType().Name);
                return 0;
            }
        }

        public bool Update(WorkFlowNodeMsgModel model)
        {
            // Callers get true whenever no exception escapes.
            UpdateModel("ZYOA.OA.WORK_FLOW_NODE_MSG", model, null, "WorkFlowMsgId", "NodeName", "ParentNodeId", "IsBack", "FormName");
            return true;
        }

        public bool Del(string strWhere)
        {
            Execute("DELETE FROM ZYOA.OA.WORK_FLOW_NODE_MSG WHERE " + strWhere);
            return true;
        }

        /// <summary>
        /// 节点（A）及其父节点名称、工作流名称、是否可退回
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // The self-join P supplies the parent's name. A root node, whose parent is -1, finds
            // no parent and gets a null parent_node_name through the LEFT JOIN. An is_back of '1'
            // shows as 是, and any other value, including null, shows as 否.
            return Query("SELECT A.*, P.node_name AS parent_node_name, W.flow_name, CASE A.is_back WHEN '1' THEN '是' ELSE '否' END AS is_back_name"
                + " FROM ZYOA.OA.WORK_FLOW_NODE_MSG A LEFT JOIN ZYOA.OA.WORK_FLOW_NODE_MSG P ON A.parent_node_id = P.id"
                + " LEFT JOIN ZYOA.OA.WORK_FLOW_MSG W ON A.work_flow_msg_id = W.id WHERE " + strWhere + " ORDER BY A.id");
        }

        /// <summary>
        /// 可作父节点的节点：该工作流的节点
        /// </summary>
        public DataSet GetParentNodeList(string workFlowMsgId)
        {
            // Every node of the flow is returned in id order, including the node being edited.
            return Query("SELECT id, node_name FROM ZYOA.OA.WORK_FLOW_NODE_MSG WHERE work_flow_msg_id = @p0 ORDER BY id", workFlowMsgId);
        }
    }
}
