using System;
using System.Data;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkSummary;
namespace IXLETIX.WorkSummary
{
    /// <summary>
    /// 工作总结业务处理
    /// </summary>
    public interface IWorkSummaryBLL : IBLL
    {
        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="strSqlWhere"></param>
        /// <param name="PageSize"></param>
        /// <param name="PageIndex"></param>
        /// <returns></returns>
        DataSet GetQueryData(string strSqlWhere, int PageSize, int PageIndex);

        /// <summary>
        /// 查询记录数
        /// </summary>
        /// <param name="strSqlWhere"></param>
        /// <returns></returns>
        int GetQueryDataCounts(string strSqlWhere);

        ///<summary>
        ///根据查询主键，得到一条记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        WorkSummaryModel GetModelById(string id);

        /// <summary>
        /// 增加一条记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool AddNewRecord(WorkSummaryModel model);

        /// <summary>
        /// 修改一条记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool UpdateRecord(WorkSummaryModel model);

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool DeleteRecord(string id);

        /// <summary>
        /// 查询批示内容
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        DataSet GetAccept(string id);

        /// <summary>
        /// 获取本事务刚添加的记录的ID
        /// </summary>
        /// <returns></returns>
        String GetMaxId();

        /// <summary>
        /// 查询被汇报人名称
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        String GetReportOjectNames(string id);

        /// <summary>
        /// 查询被汇报人ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        String GetReportOjectIds(string id);
    }
}
