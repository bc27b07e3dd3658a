using System.Data;
using ZYHISBLLComm;
using IXLETIX.Files;
using ZYHISModel;
using ZYHISModel.ZYOA;

namespace IXLETIX.Files
{
	/// <summary>
	/// SendFiles接口
	/// </summary>
	public interface ISendFilesBLL : IBLL
	{
        /// <summary>
        /// 查询发文消息
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns>发文消息结果集</returns>
        DataSet GetList(string strWhere);

        /// <summary>
        ///  查询发文对象
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns>发文对象表结果集</returns>
        DataSet GetPersonList(string strWhere);

        /// <summary>
        /// 查询附件表
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns>附件表</returns>
        DataSet GetAnnexFilesList(string strWhere);

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <param name="PageSize">每页数据量</param>
        /// <param name="PageIndex">页码</param>
        /// <returns>发文栏目</returns>
        DataSet GetSendFilesList(string strWhere, int PageSize, int PageIndex);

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
        /// 添加新的发文消息
        /// </summary>
        /// <param name="model">发文消息</param>
        /// <returns></returns>
        int AddSendMsg(SendFilesMsgModel model);

        /// <summary>
        /// 添加新的发文对象
        /// </summary>
        /// <param name="model">发文对象</param>
        /// <returns></returns>
        bool AddSendPerson(SendFileAcceptPersonModel model);

        /// <summary>
        /// 添加新的附件
        /// </summary>
        /// <param name="model">附件</param>
        /// <returns></returns>
        bool AddSendAnnexFiles(SendFilesAnnexFilesModel model);

        /// <summary>
        /// 修改发文消息
        /// </summary>
        /// <param name="model">发文消息模型</param>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        bool UpdateSendMsg(SendFilesMsgModel model, string strWhere);

        /// <summary>
        /// 修改发文对象
        /// </summary>
        /// <param name="model">模型</param>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        bool UpdateSendPerson(SendFileAcceptPersonModel model, string strWhere);

        /// <summary>
        /// 修改附件
        /// </summary>
        /// <param name="model">模型</param>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        bool UpdateSendAnnexFiles(SendFilesAnnexFilesModel model, string strWhere);

        /// <summary>
        /// 删除发文消息
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        bool DeleteSendMsg(string strWhere);

        /// <summary>
        /// 删除发文对象
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        bool DeleteSendPerson(string strWhere);

        /// <summary>
        /// 删除附件
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        bool DeleteSendAnnexFiles(string strWhere);

        /// <summary>
        /// 查看是否签收
        /// </summary>
        /// <param name="strwhere">条件</param>
        /// <returns></returns>
        DataSet acceptPerson(string strwhere);
        
        /// <summary>
        /// 发布公文修改附件
        /// </summary>
        /// <param name="send_files_msg_id">消息主表</param>
        /// <param name="guid">guid</param>
        /// <returns></returns>
        bool UpdateSendFilesAnnexFiles(string guid, string send_files_msg_id);

        /// <summary>
        /// 根据主表ID查询收文人员ID
        /// </summary>
        /// <param name="strwhere">主表id</param>
        /// <returns></returns>
        DataSet personsUserSysID(string strwhere);
	}
}
