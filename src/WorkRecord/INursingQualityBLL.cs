using System;
using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA;

namespace IXLETIX.WorkRecord
{
    /// <summary>
    /// Nursing quality records, shaped like IGraveSickmanRescueRecordBLL. Paging takes an int size
    /// and index, and the total comes from GetQueryDataCounts. Single records are addressed by
    /// string id, and patients and diagnoses are looked up by input code.
    /// </summary>
    public interface INursingQualityBLL : IBLL
    {
        #region 成员接口

        /// <summary>
        /// 根据指定的条件与分页在NursingQualityMsg中查询记录
        /// </summary>
        /// <param name="strSqlWhere">查询的条件</param>
        /// <param name="PageSize">没页记录大小</param>
        /// <param name="PageIndex">指定的页码</param>
        /// <returns>符合条件的记录集</returns>
        DataSet GetQueryData(String strSqlWhere, int PageSize, int PageIndex);

        /// <summary>
        /// 根据指定的条件查询符合条件的总记录数
        /// </summary>
        /// <param name="strSqlWhere">查询的条件</param>
        /// <returns>符合条件的总记录数</returns>
        int GetQueryDataCounts(String strSqlWhere);

        /// <summary>
        /// 根据ID号获取记录内容
        /// </summary>
        /// <param name="id">记录号</param>
        /// <returns>获取的记录内容</returns>
        NursingQualityModel GetModelById(string id);

        /// <summary>
        /// 新增一条记录
        /// </summary>
        /// <param name="model">记录的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool AddNewRecord(NursingQualityModel model);

        /// <summary>
        /// 更新一条记录
        /// </summary>
        /// <param name="model">记录的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool UpdateRecord(NursingQualityModel model);

        /// <summary>
        /// 根据点击产生的ID删除一条记录
        /// </summary>
        /// <param name="id">指定的ID号</param>
        /// <returns>执行的结果：删除成功则返回True，否则返回False</returns>
        bool DeleteRecord(string id);
        
        /// <summary>
        /// 查询病人信息
        /// </summary>
        DataSet GetPatientByInputCode(string inputCode);

        /// <summary>
        /// 查询诊断信息
        /// </summary>
        DataSet GetDiagnosisByInputCode(string inputCode);
        #endregion
    }
}
