/*
 * Serves nursing quality records through an INursingQualityDAL, which it resolves from the
 * AbstractBLL base with its Transfer on every call, and returns the DAL's results unchanged.
 * Listing pairs a paged query with a count over the same where-string. Record reads and writes
 * work on NursingQualityModel by id. Two lookups fetch patients and diagnoses by an input code.
 */
using System.Data;
using ZYHISBLLComm;
using ZYHISModel;
using ZYHISModel.ZYOA;
using ZYUtilTools;
using ZYHISDAL;
using ZYHISDAL.ZYOA.WorkRecord;


namespace IXLETIX.WorkRecord
{
    public class NursingQualityBLL : AbstractBLL, INursingQualityBLL
    {
        #region 构造函数
        public NursingQualityBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }

        public NursingQualityBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        { }

        #endregion

        /// <summary>
        /// Hands the where-string, page size and page index to GetQueryResult in that order. The
        /// total for the same filter comes from GetQueryDataCounts.
        /// </summary>
        public DataSet GetQueryData(string strSqlWhere, int PageSize, int PageIndex)
        {
            INursingQualityDAL dal = base.GetDALInstance<INursingQualityDAL>(Transfer);
            return dal.GetQueryResult(strSqlWhere, PageSize, PageIndex);
        }

        public int GetQueryDataCounts(string strSqlWhere)
        {
            INursingQualityDAL dal = base.GetDALInstance<INursingQualityDAL>(Transfer);
            return dal.GetQueryRecordCounts(strSqlWhere);
        }


        public NursingQualityModel GetModelById(string id)
        {
            INursingQualityDAL dal = base.GetDALInstance<INursingQualityDAL>(Transfer);
            return dal.GetModelById(id);
        }

        public bool AddNewRecord(NursingQualityModel model)
        {
            INursingQualityDAL dal = base.GetDALInstance<INursingQualityDAL>(Transfer);
            return dal.Add(model);
        }

        public bool UpdateRecord(NursingQualityModel model)
        {
            INursingQualityDAL dal = base.GetDALInstance<INursingQualityDAL>(Transfer);
            return dal.Update(model);
        }


        public bool DeleteRecord(string id)
        {
            INursingQualityDAL dal = base.GetDALInstance<INursingQualityDAL>(Transfer);
            return dal.Del(id);
        }

        /// <summary>
        /// Both input-code lookups pass the code to the DAL unaltered; no trimming or case change
        /// is done here.
        /// </summary>
        public DataSet GetPatientByInputCode(string inputCode)
        {
            INursingQualityDAL dal = base.GetDALInstance<INursingQualityDAL>(Transfer);
            return dal.GetPatientByInputCode(inputCode);
        }

        public DataSet GetDiagnosisByInputCode(string inputCode)
        {
            INursingQualityDAL dal = base.GetDALInstance<INursingQualityDAL>(Transfer);
            return dal.GetDiagnosisByInputCode(inputCode);
        }

    }
}
