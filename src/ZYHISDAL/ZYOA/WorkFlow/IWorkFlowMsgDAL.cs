/*
 * Contract for workflow definitions, including setting a use flag on the rows a condition selects
 * and a list filtered by a SystemUser.
 */
using System.Data;
using ZYHISModel;
using ZYHISModel.ZYOA.WorkFlow;

namespace ZYHISDAL.ZYOA.WorkFlow
{
    public interface IWorkFlowMsgDAL
    {
        WorkFlowMsgModel GetModel(string id);
        bool Add(WorkFlowMsgModel model);
        bool Update(WorkFlowMsgModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
        bool SetUse(string flagUse, string strWhere);
        DataSet GetListByQCPrivate(SystemUser suser);
    }
}
