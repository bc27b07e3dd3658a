/*
 * Business layer for received documents, their recipients, opinions and attachments. Each public
 * method gets an IAcceptFilesDAL from GetDALInstance using the base class's transfer and hands its
 * arguments straight on. The one exception is GetPages, which works out a page count from
 * GetCount. Where-clause strings go to the data layer unchanged, so callers must build them
 * safely.
 */
using System.Data;
using ZYHISBLLComm;
using ZYHISDAL;
using ZYHISDAL.ZYOA.Files;
using ZYHISModel.ZYOA;
using ZYUtilTools;

namespace IXLETIX.Files
{
    public class AcceptFilesBLL : AbstractBLL,IAcceptFilesBLL
    {
        #region 构造函数

        public AcceptFilesBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        { }

        /// <summary>
        /// This overload passes a caller-supplied ITransfer to the base, which the DAL lookups
        /// below then use.
        /// </summary>
        public AcceptFilesBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        { }

        #endregion

        public DataSet GetList(string strWhere)
        {
            // A DAL instance is requested on every call; this class keeps no DAL between calls.
            IAcceptFilesDAL dal = GetDALInstance<IAcceptFilesDAL>(transfer);
            return dal.GetList(strWhere);
        }

        /// <summary>
        /// 获取文书收文DataTable
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public DataSet GetAcceptFilesList(string strWhere, int PageSize, int PageIndex)
        {
            IAcceptFilesDAL dal = GetDALInstance<IAcceptFilesDAL>(transfer);
            // Page size and index go through unchanged; whether indexing starts at 0 or 1 is left
            // to the DAL.
            return dal.GetAcceptFilesList(strWhere, PageSize,PageIndex);
        }

        /// <summary>
        /// 获取文书收文记录总数
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public int GetCount(string strWhere)
        {
            IAcceptFilesDAL dal = GetDALInstance<IAcceptFilesDAL>(transfer);
            return dal.GetRecordCount(strWhere);
        }

        /// <summary>
        /// 获取总页数
        /// </summary>
        public int GetPages(string strWhere, int PageSize)
        {
            // Works as a ceiling division of the record count. For example, 25 records at 10 per
            // page gives 25 % 10 = 5, so 2 + 1 = 3 pages, while 20 records gives exactly 2.
            int totalcount = GetCount(strWhere);
            int i = 1;
            // Any count below the page size, including zero records, still reports one page.
            if (totalcount < PageSize)
            {
                return 1;
            }
            else
            {
                // A PageSize of zero reaches this modulo whenever the count is zero or more and
                // throws DivideByZeroException.
                if ((totalcount % PageSize) == 0)
                    i = totalcount /PageSize;
                else
                    i = totalcount/PageSize + 1;
                return i;
            }
        }
        public DataSet GetAnnexFilesList(string strWhere) 
        {
            IAcceptFilesDAL dal = GetDALInstance<IAcceptFilesDAL>(transfer);
            return dal.GetAnnexFilesList(strWhere);
        }


        public SendFilesMsgModel GetSendFilesMsgModel(int id)
        {
            IAcceptFilesDAL dal = GetDALInstance<IAcceptFilesDAL>(transfer);
            // Forwards the id to the DAL's GetMsgModel; the result depends entirely on that
            // method.
            return dal.GetMsgModel(id);
        }

        public SendFileAcceptPersonModel GetSendFilesPersonModel(int id)
        {
            IAcceptFilesDAL dal = GetDALInstance<IAcceptFilesDAL>(transfer);
            return dal.GetPersonModel(id);
        }

        public SendFilesAnnexFilesModel GetSendFilesAnnexFilesModel(int id)
        {
            IAcceptFilesDAL dal = GetDALInstance<IAcceptFilesDAL>(transfer);
            return dal.GetFilesModel(id);
        }
        /// <summary>
        /// 保存文书收件人
        /// </summary>
        /// <param name="model"></param>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public bool SaveAcceptPerson(SendFileAcceptPersonModel model, string strWhere)
        {
            IAcceptFilesDAL dal = GetDALInstance<IAcceptFilesDAL>(transfer);
            // Both the model and the condition go to the DAL, which decides how the condition
            // limits the save.
            return dal.SaveAcceptPerson(model, strWhere);
        }
        /// <summary>
        /// 打开文书收文人
        /// </summary>
        /// <param name="strwhere"></param>
        /// <returns></returns>
        public DataSet acceptPerson(string strwhere)
        {
            IAcceptFilesDAL dal = GetDALInstance<IAcceptFilesDAL>(transfer);
            return dal.acceptPerson(strwhere);
        }

        /// <summary>
        /// 打开查看文书意见
        /// </summary>
        /// <param name="strwhere"></param>
        /// <returns></returns>
        public DataSet opinions(string strwhere)
        {
            IAcceptFilesDAL dal = GetDALInstance<IAcceptFilesDAL>(transfer);
            return dal.opinions(strwhere);
        }

        public DataSet GetAcceptPersonList(string strWhere)
        {
            IAcceptFilesDAL dal = GetDALInstance<IAcceptFilesDAL>(transfer);
            return dal.GetAcceptPersonList(strWhere);
        }
    }
}
