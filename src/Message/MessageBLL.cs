/*
 * Passes message-record operations straight through to IMessageDAL. Each method asks
 * GetDALInstance for a DAL, passing the inherited Transfer, and returns that DAL's result
 * unchanged. The class adds no filtering, validation or state of its own, so behaviour on empty
 * ids, failed writes or empty results is whatever the DAL does.
 */
using System.Data;
using ZYUtilTools;
using ZYHISBLLComm;
using ZYHISDAL.ZYOA.Message;
using ZYHISModel.ZYOA.Message;

namespace IXLETIX.Message
{
    /// <summary>
    /// 留言BLL
    /// </summary>
    public class MessageBLL : AbstractBLL, IMessageBLL
    {
        #region Constructor

        /// <summary>
        /// With no transfer argument, the base class decides what Transfer holds.
        /// </summary>
        public MessageBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }
        /// <summary>
        /// The given transfer is handed to the base and then reused for every GetDALInstance call
        /// below.
        /// </summary>
        public MessageBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer,hisDataObj)
        {
        }
        #endregion

        #region IMessageBLL 成员

        public DataSet GetQueryResult(string strSqlWhere, int intPageSize, int intPageIndex)
        {
            // A DAL instance is requested on every call, since the class keeps no DAL field. Note
            // that page size comes before page index in this signature.
            IMessageDAL dal = GetDALInstance<IMessageDAL>(Transfer);
            return dal.GetQueryResult(strSqlWhere, intPageSize, intPageIndex);
        }

        /// <summary>
        /// The WHERE text given here is expected to match the one passed to GetQueryResult when the
        /// two are used together for paging.
        /// </summary>
        public int GetQueryRecordCounts(string strSqlWhere)
        {
            IMessageDAL dal = GetDALInstance<IMessageDAL>(Transfer);
            return dal.GetQueryRecordCounts(strSqlWhere);
        }

        public MessageRecordModel GetModelById(string id)
        {
            IMessageDAL dal = GetDALInstance<IMessageDAL>(Transfer);
            return dal.GetModelById(id);
        }

        public bool Add(MessageRecordModel model)
        {
            IMessageDAL dal = GetDALInstance<IMessageDAL>(Transfer);
            return dal.Add(model);
        }

        public bool Update(MessageRecordModel model)
        {
            IMessageDAL dal = GetDALInstance<IMessageDAL>(Transfer);
            return dal.Update(model);
        }

        /// <summary>
        /// Takes a single id string, unlike the comma-list deletes of the record pages.
        /// </summary>
        public bool Del(string id)
        {
            IMessageDAL dal = GetDALInstance<IMessageDAL>(Transfer);
            return dal.Del(id);
        }

        public DataSet IsAccept(string id)
        {
            IMessageDAL dal = GetDALInstance<IMessageDAL>(Transfer);
            return dal.IsAccept(id);
        }

        /// <summary>
        /// Both the id and the msg_status text are passed to the DAL as given.
        /// </summary>
        public bool ExportToMessageRecordBak(string id, string msg_status)
        {
            IMessageDAL dal = GetDALInstance<IMessageDAL>(Transfer);
            return dal.ExportToMessageRecordBak(id, msg_status);
        }

        public string GetReceiveUserNamesById(MessageRecordModel model)
        {
            IMessageDAL dal = GetDALInstance<IMessageDAL>(Transfer);
            return dal.GetReceiveUserNamesById(model);
        }

        public string GetReceiveAutoId(MessageRecordModel model)
        {
            IMessageDAL dal = GetDALInstance<IMessageDAL>(Transfer);
            return dal.GetReceiveAutoId(model);
        }
        #endregion
    }
}
