/*
 * Defines storage for critical patient rescue records: a paged search with a count, add, update
 * and delete by id, patient and diagnosis lookups, and patient details by inpatient number.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    public interface IGraveSickmanRescueRecordDAL
    {
        DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex);
        int GetQueryRecordCounts(string strSqlWhere);
        GraveSickmanRescueRecordModel GetModelById(string id);
        bool Add(GraveSickmanRescueRecordModel model);
        bool Update(GraveSickmanRescueRecordModel model);
        bool Del(string id);
        DataSet GetPatientByInputCode(string inputCode);
        DataSet GetDiagnosisByInputCode(string inputCode);
        DataSet GetPatientInfoById(string strInPatId);
    }
}
