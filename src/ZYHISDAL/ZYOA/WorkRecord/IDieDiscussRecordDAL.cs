/*
 * Defines storage for death case discussion records: add, update and delete, plain and paged
 * lists, patient and diagnosis lookups by input code, and user and department lists for the form.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    public interface IDieDiscussRecordDAL
    {
        DieDiscussRecordModel GetModel(string id);
        bool Add(DieDiscussRecordModel model);
        bool Update(DieDiscussRecordModel model);
        bool Del(string strWhere);
        DataSet GetList(string strWhere);
        DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort);
        DataSet GetPatientByInputCode(string inputCode);
        DataSet GetDiagnosisByInputCode(string inputCode);
        DataSet GetUsersByStrWhere(string strWhere);
        DataSet GetDeptsList();
    }
}
