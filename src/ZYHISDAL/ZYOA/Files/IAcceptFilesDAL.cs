/*
 * Interface that GetDALInstance resolves to AcceptFilesDAL in this namespace by dropping the
 * leading I. If no class has that name, or the class does not implement this interface, the lookup
 * or cast fails.
 */
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.Files
{
    public interface IAcceptFilesDAL
    {
        DataSet GetList(string strWhere);
        DataSet GetAcceptFilesList(string strWhere, int PageSize, int PageIndex);
        int GetRecordCount(string strWhere);
        DataSet GetAnnexFilesList(string strWhere);
        SendFilesMsgModel GetMsgModel(int id);
        SendFileAcceptPersonModel GetPersonModel(int id);
        SendFilesAnnexFilesModel GetFilesModel(int id);
        bool SaveAcceptPerson(SendFileAcceptPersonModel model, string strWhere);
        DataSet acceptPerson(string strwhere);
        DataSet opinions(string strwhere);
        DataSet GetAcceptPersonList(string strWhere);
    }
}
