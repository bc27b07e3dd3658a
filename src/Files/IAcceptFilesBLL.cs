using System.Data;
using ZYHISBLLComm;
using ZYHISModel;
using ZYHISModel.ZYOA;

namespace IXLETIX.Files
{
    /// <summary>
    /// Receiving side of official documents. It reads the same message, recipient and attachment
    /// models as ISendFilesBLL, but unlike that interface it does not extend IBLL.
    /// </summary>
    public interface IAcceptFilesBLL
    {
        /// <summary>
        /// 制作消息查询
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns>制作消息结果集</returns>
        System.Data.DataSet GetList(string strWhere);

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <param name="PageSize">每页数据量</param>
        /// <param name="PageIndex">页码</param>
        /// <returns>接收文件栏目</returns>
        System.Data.DataSet GetAcceptFilesList(string strWhere, int PageSize, int PageIndex);

        /// <summary>
        /// 获取记录总数
        /// </summary>
        int GetCount(string strWhere);

        /// <summary>
        /// 获取页数
        /// </summary>
        int GetPages(string strWhere, int PageSize);

        /// <summary>
        /// 根据Id获取消息模型
        /// </summary>
        /// <param name="id">主键Id</param>
        /// <returns></returns>
        SendFilesMsgModel GetSendFilesMsgModel(int id);

        /// <summary>
        /// 根据Id获取发文对象
        /// </summary>
        /// <param name="id">主键Id</param>
        /// <returns></returns>
        SendFileAcceptPersonModel GetSendFilesPersonModel(int id);

        /// <summary>
        /// 根据Id获取附件
        /// </summary>
        /// <param name="id">主键Id</param>
        /// <returns></returns>
        SendFilesAnnexFilesModel GetSendFilesAnnexFilesModel(int id);
        
        /// <summary>
        /// 是否签收
        /// </summary>
        /// <param name="model">发文对象</param>
        /// <returns></returns>
        bool SaveAcceptPerson(SendFileAcceptPersonModel model, string strWhere);
        
        /// <summary>
        /// 查看是否签收
        /// </summary>
        /// <param name="strwhere">条件</param>
        /// <returns></returns>
        DataSet acceptPerson(string strwhere);
        
        /// <summary>
        /// 查询发文意见
        /// </summary>
        /// <param name="strwhere">条件</param>
        /// <returns></returns>
        DataSet opinions(string strwhere);

        /// <summary>
        /// Recipient rows matching the given condition text. There is no paging here, unlike
        /// GetAcceptFilesList.
        /// </summary>
        DataSet GetAcceptPersonList(string strWhere);
    }
}
