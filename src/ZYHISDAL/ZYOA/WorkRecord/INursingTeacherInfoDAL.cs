/*
 * Defines storage for nursing teacher records: a paged list, a plain list, a count, read by
 * integer id, add, update, and delete by condition.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    public interface INursingTeacherInfoDAL
    {
        DataSet GetTeacherInfoList(string strWhere, int PageSize, int PageIndex);
        DataSet GetList(string strWhere);
        int GetRecordCount(string strWhere);
        NursingTeacherInfoModel GetModel(int id);
        bool Add(NursingTeacherInfoModel model);
        bool Update(NursingTeacherInfoModel model);
        bool Delete(string strWhere);
    }
}
