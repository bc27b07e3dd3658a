/*
 * Forwards business-layer calls for sent documents, covering the message records, the recipient
 * rows and the attachment rows, to an ISendFilesDAL. Each data method except GetPages obtains a
 * DAL through GetDALInstance with the inherited transfer and passes its arguments through
 * unchanged. As a result, the caller's strWhere text is the whole row selection. GetPages is the
 * only method with logic of its own and builds on GetCount. The constructor that is used decides
 * which transfer the data-access calls receive.
 */
using System.Data;
using ZYUtilTools;
using ZYHISBLLComm;
using ZYHISModel;
using ZYHISModel.ZYOA;
using ZYHISDAL.ZYOA.Files;

namespace IXLETIX.Files
{
	/// <summary>
	/// SendFiles业务逻辑
	/// </summary>
    public class SendFilesBLL : AbstractBLL, ISendFilesBLL
	{
        public SendFilesBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }

        /// <summary>
        /// Passes an explicit ITransfer to the base class, which every later GetDALInstance call
        /// then receives through the inherited transfer.
        /// </summary>
        public SendFilesBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer,hisDataObj)
        {
        }

        /// <summary>
        /// 查询发文消息
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns>发文消息表结果集</returns>
        public DataSet GetList(string strWhere)
        {
            // A DAL instance is resolved on every call; this class holds no fields of its own and
            // caches nothing between calls.
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);

            return dal.GetList(strWhere);
        }

        /// <summary>
        /// 查询发文对象
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns>发文对象表结果集</returns>
        public DataSet GetPersonList(string strWhere)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.GetPersonList(strWhere);
        }

        /// <summary>
        /// 查询附件表
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns>附件表</returns>
        public DataSet GetAnnexFilesList(string strWhere)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.GetAnnexFilesList(strWhere);
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <param name="PageSize">每页数据量</param>
        /// <param name="PageIndex">页码</param>
        /// <returns>发文栏目</returns>
        public DataSet GetSendFilesList(string strWhere, int PageSize, int PageIndex)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.GetSendFilesList(strWhere,PageSize,PageIndex);
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public int GetCount(string strWhere)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            // The record count comes from the DAL's GetRecordCount using the same condition text
            // that the paging query receives.
            return dal.GetRecordCount(strWhere);
        }

        /// <summary>
        /// 获取页数
        /// </summary>
        public int GetPages(string strWhere, int PageSize)
        {
            // Page count is the ceiling of count divided by size. For example, 25 records at size
            // 10 give 25 / 10 + 1 = 3 pages, and 20 records give exactly 2.
            int Counts = GetCount(strWhere);
            int pageCount = 1;

            // Any count below the page size, including zero records, returns 1, so an empty result
            // still reports one page. A PageSize of zero skips this test for a count of zero and
            // throws DivideByZeroException at the modulo.
            if (Counts < PageSize)
                return 1;

            if (Counts % PageSize == 0)
                pageCount = Counts / PageSize;
            else
                pageCount = Counts / PageSize + 1;

            return pageCount;
        }

        /// <summary>
        /// 根据Id获取消息模型
        /// </summary>
        /// <param name="id">主键Id</param>
        /// <returns></returns>
        public SendFilesMsgModel GetSendFilesMsgModel(int id)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.GetMsgModel(id);
        }

        /// <summary>
        /// 根据Id获取发文对象
        /// </summary>
        /// <param name="id">主键Id</param>
        /// <returns></returns>
        public SendFileAcceptPersonModel GetSendFilesPersonModel(int id)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.GetPersonModel(id);
        }

        /// <summary>
        /// 根据Id获取附件
        /// </summary>
        /// <param name="id">主键Id</param>
        /// <returns></returns>
        public SendFilesAnnexFilesModel GetSendFilesAnnexFilesModel(int id)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.GetFilesModel(id);
        }

        /// <summary>
        /// 添加发文消息
        /// </summary>
        /// <param name="model">发文消息</param>
        /// <returns>成功返回最大Id，失败则返回-1</returns>
        public int AddSendMsg(SendFilesMsgModel model)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.AddSendFilesMsg(model);
        }

        /// <summary>
        /// 添加新的发文对象
        /// </summary>
        /// <param name="model">发文对象</param>
        /// <returns></returns>
        public bool AddSendPerson(SendFileAcceptPersonModel model)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.AddSendFilesPerson(model);
        }

        /// <summary>
        /// 添加新的附件
        /// </summary>
        /// <param name="model">附件</param>
        /// <returns></returns>
        public bool AddSendAnnexFiles(SendFilesAnnexFilesModel model)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.AddSendFilesAnnexFiles(model);
        }

        //修改发文消息
        public bool UpdateSendMsg(SendFilesMsgModel model,string strWhere)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            // The model supplies the new values while strWhere alone chooses which rows change, so
            // the caller must give a condition matching the intended records.
            return dal.UpdateSendFilesMsg(model, strWhere);
        }

        //修改发文对象
        public bool UpdateSendPerson(SendFileAcceptPersonModel model, string strWhere)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.UpdateSendFileAcceptPerson(model, strWhere);
        }

        //修改附件
        public bool UpdateSendAnnexFiles(SendFilesAnnexFilesModel model, string strWhere)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.UpdateSendFilesAnnexFiles(model, strWhere);
        }


        /// <summary>
        /// 删除发文消息
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        public bool DeleteSendMsg(string strWhere)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            // Deletes only message rows that match the condition; recipient and attachment rows
            // are removed by their own delete methods, since this class issues no cross-table
            // deletes.
            return dal.DeleteSendFilesMsg(strWhere);
        }

        public bool DeleteSendPerson(string strWhere)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.DeleteSendFileAcceptPerson(strWhere);
        }

        public bool DeleteSendAnnexFiles(string strWhere)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.DeleteSendFilesAnnexFiles(strWhere);
        }

        public DataSet acceptPerson(string strwhere)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.acceptPerson(strwhere);
        }

        public DataSet personsUserSysID(string strwhere)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.personsUserSysID(strwhere);
        }

        /// <summary>
        /// Unlike UpdateSendAnnexFiles, this takes a guid and a message id rather than a model, and
        /// it passes them to the DAL in that same order.
        /// </summary>
        public bool UpdateSendFilesAnnexFiles(string guid, string send_files_msg_id)
        {
            ISendFilesDAL dal = GetDALInstance<ISendFilesDAL>(transfer);
            return dal.UpdateSendFilesAnnexFiles(guid, send_files_msg_id);
        }
    }
}
