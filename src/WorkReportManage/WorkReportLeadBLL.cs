/*
 * Business layer for hospital leaders' work reports. Each method gets an IWorkReportLeadDAL from
 * GetDALInstance using the base's Transfer and returns the DAL's result unchanged. The paged query
 * and count methods take the same condition string so a page and its total can match. The two
 * extra lookups fetch a report's opinions and its target names.
 */
using System.Data;
using ZYHISBLLComm;
using ZYHISDAL;
using ZYHISDAL.ZYOA.WorkReportManage;
using ZYUtilTools;

namespace IXLETIX.WorkReportManage
{
    /// <summary>
    /// 院领导工作汇报业务逻辑
    /// </summary>
    public class WorkReportLeadBLL : AbstractBLL, IWorkReportLeadBLL
    {
        #region
        public WorkReportLeadBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        { }
        /// <summary>
        /// The ITransfer given here goes to the base and is what Transfer supplies to each DAL
        /// lookup.
        /// </summary>
        public WorkReportLeadBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        { }
        #endregion

        /// <summary>
        /// 得到查询结果
        /// </summary>
        /// <param name="strSqlWhere">查询条件</param>
        /// <param name="PageSize">当前页大小</param>
        /// <param name="PageIndex">当前页</param>
        /// <returns></returns>
        public DataSet GetQueryData(string strSqlWhere, int PageSize, int PageIndex)
        {
            IWorkReportLeadDAL dal = GetDALInstance<IWorkReportLeadDAL>(Transfer);

            // Page size and index are passed through unchanged; their range and starting index are
            // left to the DAL.
            return dal.GetQueryResult(strSqlWhere, PageSize, PageIndex);
        }

        /// <summary>
        /// 得到查询结果总数
        /// </summary>
        /// <param name="strSqlWhere">查询条件</param>
        /// <returns></returns>
        public int GetQueryDataCounts(string strSqlWhere)
        {
            IWorkReportLeadDAL dal = GetDALInstance<IWorkReportLeadDAL>(Transfer);

            // Use the same condition as GetQueryData so that the page count built from this total
            // matches the rows returned.
            return dal.GetQueryRecordCounts(strSqlWhere);
        }

        /// <summary>
        /// 得到实体类
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public ZYHISModel.ZYOA.WorkReportManage.WorkReportLeadModel GetModelById(string id)
        {
            IWorkReportLeadDAL dal = GetDALInstance<IWorkReportLeadDAL>(Transfer);

            return dal.GetModelById(id);
        }
        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="model">对象实体</param>
        /// <returns></returns>
        public bool AddNewRecord(ZYHISModel.ZYOA.WorkReportManage.WorkReportLeadModel model)
        {
            IWorkReportLeadDAL dal = GetDALInstance<IWorkReportLeadDAL>(Transfer);

            return dal.Add(model);
        }
        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="model">对象实体</param>
        /// <returns></returns>
        public bool UpdateRecord(ZYHISModel.ZYOA.WorkReportManage.WorkReportLeadModel model)
        {
            IWorkReportLeadDAL dal = GetDALInstance<IWorkReportLeadDAL>(Transfer);

            return dal.Update(model);
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public bool DeleteRecord(string id)
        {
            IWorkReportLeadDAL dal = GetDALInstance<IWorkReportLeadDAL>(Transfer);

            // Deletion goes by one id string, and the DAL's result is returned as is.
            return dal.Del(id);
        }


        public DataSet GetReportOpinions(string msgid)
        {
            IWorkReportLeadDAL dal = GetDALInstance<IWorkReportLeadDAL>(Transfer);

            // Opinions are looked up by a message id string, which is passed through unchanged.
            return dal.GetReportOpinions( msgid);
        }


        public DataSet GetReportObjectNames(string id)
        {
            IWorkReportLeadDAL dal = GetDALInstance<IWorkReportLeadDAL>(Transfer);

            // The id goes to the DAL unchanged, and the DAL's DataSet of target names is returned.
            return dal.GetReportObjectNames(id);
        }
    }
}
