/*
 * Passes work summary operations through to IWorkSummaryDAL. Each method gets a DAL instance from
 * the base class with the current Transfer and returns the DAL result unchanged. Several methods
 * call DAL methods with different names: GetQueryData calls GetQueryResult, GetQueryDataCounts
 * calls GetQueryRecordCounts, AddNewRecord calls Add and DeleteRecord calls Del.
 */
using ZYUtilTools;
using ZYHISDAL.ZYOA.WorkSummary;
using System.Data;
using ZYHISModel.ZYOA.WorkSummary;

namespace IXLETIX.WorkSummary
{
    /// <summary>
    /// 工作总结BLL类
    /// </summary>
    public class WorkSummaryBLL : ZYHISBLLComm.AbstractBLL, IWorkSummaryBLL
    {
        #region 构造函数
        /// <summary>
        /// 带用户信息、连接信息的构造方法
        /// </summary>
        /// <param name="hisDataObj">用户和连接信息</param>
        public WorkSummaryBLL(HISDataObj hisDataObj):base(hisDataObj)
        { }

        /// <summary>
        /// 带连接信息的构造函数
        /// </summary>
        /// <param name="transfer"></param>
        public WorkSummaryBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer,hisDataObj)
        { }

        /// <summary>
        /// This form passes no session data or transfer to the base class; the other two
        /// constructors do.
        /// </summary>
        public WorkSummaryBLL()
        { }
        #endregion

        #region IWorkSummaryBLL 成员

        /// <summary>
        /// PageSize comes before PageIndex and is forwarded in that order. The condition string
        /// reaches the DAL as written.
        /// </summary>
        public DataSet GetQueryData(string strSqlWhere, int PageSize, int PageIndex)
        {
            IWorkSummaryDAL dal = base.GetDALInstance<IWorkSummaryDAL>(Transfer);
            return dal.GetQueryResult(strSqlWhere, PageSize, PageIndex);
        }

        public int GetQueryDataCounts(string strSqlWhere)
        {
            IWorkSummaryDAL dal = base.GetDALInstance<IWorkSummaryDAL>(Transfer);
            return dal.GetQueryRecordCounts(strSqlWhere);
        }

        public WorkSummaryModel GetModelById(string id)
        {
            IWorkSummaryDAL dal = base.GetDALInstance<IWorkSummaryDAL>(Transfer);
            return dal.GetModelById(id);
        }

        public bool AddNewRecord(WorkSummaryModel model)
        {
            IWorkSummaryDAL dal = base.GetDALInstance<IWorkSummaryDAL>(Transfer);
            return dal.Add(model);
        }

        public bool UpdateRecord(WorkSummaryModel model)
        {
            IWorkSummaryDAL dal = base.GetDALInstance<IWorkSummaryDAL>(Transfer);
            return dal.Update(model);
        }

        public bool DeleteRecord(string id)
        {
            IWorkSummaryDAL dal = base.GetDALInstance<IWorkSummaryDAL>(Transfer);
            // The id argument goes straight to the DAL's Del.
            return dal.Del(id);
        }
        #endregion

        #region IWorkSummaryBLL 成员


        public DataSet GetAccept(string id)
        {
            IWorkSummaryDAL dal = base.GetDALInstance<IWorkSummaryDAL>(Transfer);
            return dal.GetAccept(id);
        }

        #endregion

        #region IWorkSummaryBLL 成员


        public string GetMaxId()
        {
            IWorkSummaryDAL dal = base.GetDALInstance<IWorkSummaryDAL>(Transfer);
            // The DAL returns the maximum ID as a string, and it is passed back as is.
            return dal.GetMaxId();
        }

        #endregion

        #region IWorkSummaryBLL 成员


        public string GetReportOjectNames(string id)
        {
            IWorkSummaryDAL dal = base.GetDALInstance<IWorkSummaryDAL>(Transfer);
            // Report object names and IDs for a summary come back from the DAL as single strings
            // rather than tables.
            return dal.GetReportOjectNames(id);
        }

        public string GetReportOjectIds(string id)
        {
            IWorkSummaryDAL dal = base.GetDALInstance<IWorkSummaryDAL>(Transfer);
            return dal.GetReportOjectIds(id);
        }

        #endregion
    }
}
