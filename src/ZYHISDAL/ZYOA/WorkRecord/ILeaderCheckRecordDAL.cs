/*
 * Defines storage for leader ward round records: read by id, add, update, delete by condition, and
 * plain and paged lists with an optional sort.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    public interface ILeaderCheckRecordDAL
    {
        LeaderCheckRecordModel GetModel(string id);
        bool Add(LeaderCheckRecordModel model);
        bool Update(LeaderCheckRecordModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
        DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort);
    }
}
