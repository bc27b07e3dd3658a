/*
 * Defines storage for nursing quality records: a paged search with a count, add, update and delete
 * by id, and patient and diagnosis lookups by input code.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    public interface INursingQualityDAL
    {
        DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex);
        int GetQueryRecordCounts(string strSqlWhere);
        NursingQualityModel GetModelById(string id);
        bool Add(NursingQualityModel model);
        bool Update(NursingQualityModel model);
        bool Del(string id);
        DataSet GetPatientByInputCode(string inputCode);
        DataSet GetDiagnosisByInputCode(string inputCode);
    }
}
