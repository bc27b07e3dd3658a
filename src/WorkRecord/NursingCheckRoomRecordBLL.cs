/*
 * Passes nursing inspection record operations through to INursingCheckRoomRecordDAL. Each method
 * gets a DAL instance from the base class with the current Transfer and returns its result
 * unchanged. Del, GetList and the paging query take SQL condition text built by the caller, and
 * the DAL applies it.
 */
using ZYHISModel.ZYOA;
using System.Data;
using ZYHISDAL.ZYOA.WorkRecord;
using ZYUtilTools;



namespace IXLETIX.WorkRecord
{
    /// <summary>
    /// 护理巡查记录BLL类
    /// </summary>
    public  class NursingCheckRoomRecordBLL:ZYHISBLLComm.AbstractBLL,INursingCheckRoomRecordBLL
    {
        #region 构造方法
        /// <summary>
        /// The one-argument form gives the base class only the session data; the two-argument form
        /// also supplies a transfer object.
        /// </summary>
        public NursingCheckRoomRecordBLL(HISDataObj hisDataObj) : base(hisDataObj)
        { }
        public NursingCheckRoomRecordBLL(ITransfer transfer, HISDataObj hisDataObj ) :
            base(transfer, hisDataObj)
        { }
        #endregion 
        #region INursingCheckRoomRecord 成员
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ZYHISModel.ZYOA.NursingCheckRoomRecordModel GetModel(string id)
        {
            INursingCheckRoomRecordDAL dal = base.GetDALInstance<INursingCheckRoomRecordDAL>(Transfer);
            return dal.GetModel(id);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(ZYHISModel.ZYOA.NursingCheckRoomRecordModel model)
        {
            INursingCheckRoomRecordDAL dal = base.GetDALInstance<INursingCheckRoomRecordDAL>(Transfer);
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(ZYHISModel.ZYOA.NursingCheckRoomRecordModel model)
        {
            INursingCheckRoomRecordDAL dal = base.GetDALInstance<INursingCheckRoomRecordDAL>(Transfer);
            return dal.Update(model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Del(string strWhere)
        {
            INursingCheckRoomRecordDAL dal = base.GetDALInstance<INursingCheckRoomRecordDAL>(Transfer);
            // The caller's condition string is the full WHERE text and decides which rows are
            // removed.
            return dal.Del(strWhere);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            INursingCheckRoomRecordDAL dal = base.GetDALInstance<INursingCheckRoomRecordDAL>(Transfer);
            return dal.GetList(strWhere);
        }
        /// <summary>
        /// 查询出指定的数据并分页
        /// </summary>
        public DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort)
        {
            INursingCheckRoomRecordDAL dal = base.GetDALInstance<INursingCheckRoomRecordDAL>(Transfer);
            // Page number and page size stay as strings and reach the DAL unparsed, together with
            // the sort text, which may be empty.
            return dal.GetListByStrWherePaging(strWhere, currentPage, pageSize, strSort);
        }
        /// <summary>
        /// 得到指定inputcode的用户信息
        /// </summary>
        /// <param name="inputCode"></param>
        /// <returns></returns>
        public DataSet GetPatientByInputCode(string inputCode)
        {
            INursingCheckRoomRecordDAL dal = base.GetDALInstance<INursingCheckRoomRecordDAL>(Transfer);
            // The input code is forwarded unchanged to look up matching patient rows.
            return dal.GetPatientByInputCode(inputCode);
        }
        #endregion
    }
}
