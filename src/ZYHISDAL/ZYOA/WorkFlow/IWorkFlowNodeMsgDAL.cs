/*
 * Contract for workflow nodes. Add returns the new id, and parent nodes are listed for a workflow
 * id.
 */
using System.Data;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    public interface IWorkFlowNodeMsgDAL
    {
        WorkFlowNodeMsgModel GetModel(string strWhere);
        int Add(WorkFlowNodeMsgModel model);
        bool Update(WorkFlowNodeMsgModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
        DataSet GetParentNodeList(string workFlowMsgId);
    }
}
