/*
 * Forwards work report operations to an IWorkReportDAL resolved through GetDALInstance with the
 * base Transfer, returning each DAL result unchanged. Paged listing is split into GetQueryData for
 * one page and GetQueryDataCounts for the total, so a pager calls both with the same condition.
 * Recipient lookups by report id come in three forms: a DataSet, a name string and an id string.
 */
using System.Data;
using ZYUtilTools;
using ZYHISDAL;
using ZYHISModel;
using ZYHISBLLComm;
using ZYHISDAL.ZYOA.WorkReportManage;
using ZYHISModel.ZYOA.WorkReportManage;

namespace IXLETIX.WorkReportManage
{
    public class WorkReportBLL : AbstractBLL, IWorkReportBLL
    {
        public WorkReportBLL(HISDataObj hisDataObj) : base(hisDataObj) { }

        public WorkReportBLL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer, hisDataObj) { }

        /// <summary>
        /// This constructor passes nothing to AbstractBLL, so no HISDataObj or Transfer is supplied
        /// from here.
        /// </summary>
        public WorkReportBLL()
        { }

        #region IWorkReportBLL 成员

        /// <summary>
        /// 获取查询数据
        /// </summary>
        /// <param name="strSqlWhere">查询字符串</param>
        /// <param name="PageSize">每页记录数</param>
        /// <param name="PageIndex">当前页码</param>
        /// <returns>待查询的数据集</returns>
        public DataSet GetQueryData(string strSqlWhere, int PageSize, int PageIndex)
        {
            // The DAL method is GetQueryResult; PageSize and PageIndex are forwarded as given,
            // with no check here for zero or negative values.
            IWorkReportDAL dal = base.GetDALInstance<IWorkReportDAL>(base.Transfer);

            return dal.GetQueryResult(strSqlWhere, PageSize, PageIndex);
        }

        /// <summary>
        /// 获取查询记录数
        /// </summary>
        /// <param name="strSqlWhere"></param>
        /// <returns></returns>
        public int GetQueryDataCounts(string strSqlWhere)
        {
            IWorkReportDAL dal = base.GetDALInstance<IWorkReportDAL>(base.Transfer);

            return dal.GetQueryRecordCounts(strSqlWhere);
        }

        /// <summary>
        /// 根据Id查询实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public WorkReportModel GetModelById(string id)
        {
            IWorkReportDAL dal = base.GetDALInstance<IWorkReportDAL>(base.Transfer);

            return dal.GetModelById(id);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model">Model实体对象</param>
        /// <returns></returns>
        public bool AddNewRecord(WorkReportModel model)
        {
            IWorkReportDAL dal = base.GetDALInstance<IWorkReportDAL>(base.Transfer);

            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateRecord(WorkReportModel model)
        {
            IWorkReportDAL dal = base.GetDALInstance<IWorkReportDAL>(base.Transfer);

            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteRecord(string id)
        {
            // Only an id is taken here, but it goes to the same Del method of the DAL, so the DAL
            // decides how that id is matched.
            IWorkReportDAL dal = base.GetDALInstance<IWorkReportDAL>(base.Transfer);

            return dal.Del(id);
        }

        /// <summary>
        /// 获取工作汇报接收人
        /// </summary>
        /// <param name="id">工作汇报id</param>
        /// <returns></returns>
        public DataSet GetAccept(string id)
        {
            IWorkReportDAL dal = base.GetDALInstance<IWorkReportDAL>(base.Transfer);

            return dal.GetAccept(id);
        }

        /// <summary>
        /// 获取本事务刚添加的记录的ID
        /// </summary>
        /// <returns></returns>
        public string GetMaxId()
        {
            // It resolves the DAL with the same Transfer as AddNewRecord, so reading the id of a
            // just-added record means calling both on an instance that shares that transfer, after
            // the add.
            IWorkReportDAL dal = base.GetDALInstance<IWorkReportDAL>(base.Transfer);

            return dal.GetMaxId();
        }


        /// <summary>
        /// 根据工作汇报id获取姓名
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetReportOjectNames(string id)
        {
            // Names and ids come from two separate DAL calls with the same report id; GetAccept
            // returns the recipients as a DataSet instead.
            IWorkReportDAL dal = base.GetDALInstance<IWorkReportDAL>(base.Transfer);

            return dal.GetReportOjectNames(id);
        }

        /// <summary>
        /// 根据工作汇报id获取id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetReportOjectIds(string id)
        {
            IWorkReportDAL dal = base.GetDALInstance<IWorkReportDAL>(base.Transfer);

            return dal.GetReportOjectIds(id);
        }
        #endregion
    }
}
