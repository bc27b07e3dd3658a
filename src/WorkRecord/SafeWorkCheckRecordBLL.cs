/*
 * Business layer for safe work check records: each method resolves a new ISafeWorkCheckRecordDAL
 * through GetDALInstance with this object's Transfer and returns that DAL's result for the
 * unchanged arguments. The Transfer is null unless the two-argument constructor supplied one.
 */
using System.Data;
using ZYHISBLLComm;
using ZYHISModel.ZYOA;
using ZYUtilTools;
using ZYHISDAL.ZYOA.WorkRecord;

namespace IXLETIX.WorkRecord
{
    public class SafeWorkCheckRecordBLL : AbstractBLL, ISafeWorkCheckRecordBLL
    {
        public SafeWorkCheckRecordBLL(HISDataObj hisDataObj) : base(hisDataObj) { }

        /// <summary>
        /// Passing a transfer lets every DAL this object creates share it.
        /// </summary>
        public SafeWorkCheckRecordBLL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer, hisDataObj) { }

        #region  成员方法
        public SafeWorkCheckRecordModel GetModel(string id)
        {
            ISafeWorkCheckRecordDAL dal = GetDALInstance<ISafeWorkCheckRecordDAL>(Transfer);
            return dal.GetModel(id);
        }

        public bool Add(SafeWorkCheckRecordModel model)
        {
            ISafeWorkCheckRecordDAL dal = GetDALInstance<ISafeWorkCheckRecordDAL>(Transfer);
            return dal.Add(model);
        }

        public bool Update(SafeWorkCheckRecordModel model)
        {
            ISafeWorkCheckRecordDAL dal = GetDALInstance<ISafeWorkCheckRecordDAL>(Transfer);
            return dal.Update(model);
        }

        public bool Del(string strWhere)
        {
            ISafeWorkCheckRecordDAL dal = GetDALInstance<ISafeWorkCheckRecordDAL>(Transfer);
            return dal.Del(strWhere);
        }

        public DataSet GetList(string strWhere)
        {
            ISafeWorkCheckRecordDAL dal = GetDALInstance<ISafeWorkCheckRecordDAL>(Transfer);
            return dal.GetList(strWhere);
        }

        /// <summary>
        /// currentPage, pageSize and strSort reach the DAL as strings; converting and bounding them
        /// is up to the DAL.
        /// </summary>
        public DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort)
        {
            ISafeWorkCheckRecordDAL dal = GetDALInstance<ISafeWorkCheckRecordDAL>(Transfer);
            return dal.GetListByStrWherePaging(strWhere, currentPage, pageSize, strSort);
        }
        #endregion  成员方法
    }
}
