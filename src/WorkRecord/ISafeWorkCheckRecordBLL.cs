using System.Data;

namespace IXLETIX.WorkRecord
{
    /// <summary>
    /// 业务逻辑接口层：安全工作抽查记录
    /// </summary>
    public interface ISafeWorkCheckRecordBLL
    {
        /// <summary>

        /// 获得数据实体
        /// </summary>
        ZYHISModel.ZYOA.SafeWorkCheckRecordModel GetModel(string id);

        /// <summary>
        /// 增加一条记录
        /// </summary>
        bool Add(ZYHISModel.ZYOA.SafeWorkCheckRecordModel model);

        /// <summary>
        /// 更新一条记录
        /// </summary>
        bool Update(ZYHISModel.ZYOA.SafeWorkCheckRecordModel model);

        /// <summary>
        /// 删除一条数据
        /// </summary>
        bool Del(string strWhere);

        /// <summary>
        /// 查询记录集
        /// </summary>
        System.Data.DataSet GetList(string strWhere);
        /// <summary>
        /// Paging and sort arguments are passed as strings, unlike the int page size and index
        /// taken by the other contracts in this module, so callers must format the numbers
        /// themselves.
        /// </summary>
        System.Data.DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize,string strSort);
      
    }
}
