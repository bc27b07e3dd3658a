/*
 * Defines storage for nursing ward round records: read by id, add, update, delete by condition,
 * plain and paged lists, and a patient lookup by input code.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    public interface INursingCheckRoomRecordDAL
    {
        NursingCheckRoomRecordModel GetModel(string id);
        bool Add(NursingCheckRoomRecordModel model);
        bool Update(NursingCheckRoomRecordModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
        DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort);
        DataSet GetPatientByInputCode(string inputCode);
    }
}
