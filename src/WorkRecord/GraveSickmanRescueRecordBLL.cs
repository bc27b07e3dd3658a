/*
 * Business layer for rescue records of critically ill patients. Each method gets an
 * IGraveSickmanRescueRecordDAL from GetDALInstance using the base's Transfer and returns what the
 * DAL returns. GetQueryData and GetQueryDataCounts take the same condition string, so a paged list
 * and its total can be built from matching queries. The lookup methods forward input codes or a
 * patient id for patient, diagnosis and patient-detail searches.
 */
using System.Data;
using ZYHISBLLComm;
using ZYHISDAL;
using ZYHISDAL.ZYOA.WorkRecord;
using ZYUtilTools;

namespace IXLETIX.WorkRecord
{
    /// <summary>
    /// 重危病人抢救记录
    /// </summary>
    public class GraveSickmanRescueRecordBLL : AbstractBLL, IGraveSickmanRescueRecordBLL
    {
        #region
        public GraveSickmanRescueRecordBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        { }
        /// <summary>
        /// The overload with ITransfer passes it to the base; the DAL lookups then use it through
        /// Transfer.
        /// </summary>
        public GraveSickmanRescueRecordBLL(ITransfer transfer, HISDataObj hisDataObj)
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
            IGraveSickmanRescueRecordDAL dal = GetDALInstance<IGraveSickmanRescueRecordDAL>(Transfer);

            // The condition and paging values reach the DAL unchanged; this layer checks neither
            // page size nor index.
            return dal.GetQueryResult(strSqlWhere, PageSize, PageIndex);
        }

        /// <summary>
        /// 得到查询结果总数
        /// </summary>
        /// <param name="strSqlWhere">查询条件</param>
        /// <returns></returns>
        public int GetQueryDataCounts(string strSqlWhere)
        {
            IGraveSickmanRescueRecordDAL dal = GetDALInstance<IGraveSickmanRescueRecordDAL>(Transfer);

            // Call this with the same condition as GetQueryData so the total matches the rows
            // being paged.
            return dal.GetQueryRecordCounts(strSqlWhere);
        }

        /// <summary>
        /// 得到实体类
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public ZYHISModel.ZYOA.GraveSickmanRescueRecordModel GetModelById(string id)
        {
            IGraveSickmanRescueRecordDAL dal = GetDALInstance<IGraveSickmanRescueRecordDAL>(Transfer);

            // The id stays a string and goes to the DAL without parsing.
            return dal.GetModelById(id);
        }
        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="model">对象实体</param>
        /// <returns></returns>
        public bool AddNewRecord(ZYHISModel.ZYOA.GraveSickmanRescueRecordModel model)
        {
            IGraveSickmanRescueRecordDAL dal = GetDALInstance<IGraveSickmanRescueRecordDAL>(Transfer);

            return dal.Add(model);
        }
        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="model">对象实体</param>
        /// <returns></returns>
        public bool UpdateRecord(ZYHISModel.ZYOA.GraveSickmanRescueRecordModel model)
        {
            IGraveSickmanRescueRecordDAL dal = GetDALInstance<IGraveSickmanRescueRecordDAL>(Transfer);

            return dal.Update(model);
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public bool DeleteRecord(string id)
        {
            IGraveSickmanRescueRecordDAL dal = GetDALInstance<IGraveSickmanRescueRecordDAL>(Transfer);

            // Deletion here goes by a single id string, not a where clause, and the DAL's true or
            // false result is returned unchanged.
            return dal.Del(id);
        }

        //查询当前输入病种的病人列表
        public DataSet GetPatientByInputCode(string inputCode)
        {
            IGraveSickmanRescueRecordDAL dal = GetDALInstance<IGraveSickmanRescueRecordDAL>(Transfer);
            // The input code is passed as is; matching rules belong to the DAL.
            return dal.GetPatientByInputCode(inputCode);
        }

        //查询当前输入病种的诊断列表
        public DataSet GetDiagnosisByInputCode(string inputCode)
        {
            IGraveSickmanRescueRecordDAL dal = GetDALInstance<IGraveSickmanRescueRecordDAL>(Transfer);
            return dal.GetDiagnosisByInputCode(inputCode);
        }

        //查询病人基本信息
        public DataSet GetPatientInfoById(string strInPatId)
        {
            IGraveSickmanRescueRecordDAL dal = GetDALInstance<IGraveSickmanRescueRecordDAL>(Transfer);
            // The patient id is passed as a string and the DAL's DataSet comes back unchanged.
            return dal.GetPatientInfoById(strInPatId);
        }
    }
}
