/*
 * Business-layer wrapper for leader check records. It offers single-record fetch, insert, update,
 * delete, list and paged list. Each method gets an ILeaderCheckRecordDAL from GetDALInstance using
 * the base Transfer and forwards its arguments unchanged. The constructor taking an ITransfer lets
 * the caller share one transaction with other BLLs.
 */
using System.Data;
using ZYHISModel.ZYOA;
using ZYUtilTools;
using ZYHISBLLComm;

namespace IXLETIX.WorkRecord
{
    public class LeaderCheckRecordBLL:AbstractBLL,ILeaderCheckRecordBLL
    {
        public LeaderCheckRecordBLL(HISDataObj hisDataObj) : base(hisDataObj) { }
        public LeaderCheckRecordBLL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer, hisDataObj) { }
        #region  成员方法

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ZYHISModel.ZYOA.LeaderCheckRecordModel GetModel(string id)
        {
            ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL dal = GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL>( Transfer);
            // The id stays a string and is passed through unparsed.
            return dal.GetModel(id);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(LeaderCheckRecordModel model)
        {
            ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL dal = GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL>(Transfer);
            return dal.Add(model);
        }

        
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(ZYHISModel.ZYOA.LeaderCheckRecordModel model)
        {
            ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL dal =  GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL>(Transfer);
            return dal.Update(model);
        
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Del(string strWhere)
        {
            ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL dal = GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL>(Transfer);
            // The where text is passed through as given, so the caller decides which rows are
            // removed.
            return dal.Del(strWhere);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL dal = GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL>(Transfer);
            // Returns the DAL's DataSet as it is, with no null or empty handling here.
            return dal.GetList(strWhere);
        }        

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public System.Data.DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort)
        {
            ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL dal = GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.ILeaderCheckRecordDAL>(Transfer);
            // Page number, page size and sort are passed as strings without checks. In this
            // document, callers of this kind of paging method read the returned DataSet's tables
            // by position.
            return dal.GetListByStrWherePaging(strWhere, currentPage, pageSize, strSort);
        }
        #endregion  成员方法
    }
}
