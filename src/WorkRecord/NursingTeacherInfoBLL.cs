/*
 * Business layer for nursing teacher information: most methods resolve a new
 * INursingTeacherInfoDAL with the transfer field and return its result unchanged, while
 * GetTeacherInfoPages derives a page count from GetCount.
 */
using System.Data;
using ZYHISBLLComm;
using ZYHISModel.ZYOA;
using ZYUtilTools;
using ZYHISDAL.ZYOA.WorkRecord;

namespace IXLETIX.WorkRecord
{
    /// <summary>
    /// 护理带教老师信息
    /// </summary>
    public class NursingTeacherInfoBLL : AbstractBLL, INursingTeacherInfoBLL
    {
        #region 构造函数
        public NursingTeacherInfoBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        { }

        public NursingTeacherInfoBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        { }
        #endregion

        public DataSet GetTeacherInfoList(string strWhere, int PageSize, int PageIndex)
        {
            // Reads the protected field directly; it holds the same value the Transfer property
            // returns.
            INursingTeacherInfoDAL dal = base.GetDALInstance<INursingTeacherInfoDAL>(transfer);
            return dal.GetTeacherInfoList(strWhere, PageSize, PageIndex);
        }

        public DataSet GetList(string strWhere)
        {
            INursingTeacherInfoDAL dal = base.GetDALInstance<INursingTeacherInfoDAL>(transfer);
            return dal.GetList(strWhere);
        }

        public int GetCount(string strWhere)
        {
            INursingTeacherInfoDAL dal = base.GetDALInstance<INursingTeacherInfoDAL>(transfer);
            return dal.GetRecordCount(strWhere);
        }

        /// <summary>
        /// Ceiling division of the record count by PageSize: 25 records at 10 per page give 25 % 10
        /// = 5, so 2 + 1 = 3 pages, and 20 records give exactly 2. Fewer records than PageSize,
        /// including none, give 1. A PageSize of 0 reaches the modulo and throws
        /// DivideByZeroException. Pass the same strWhere as to GetTeacherInfoList so the count
        /// matches the listed rows.
        /// </summary>
        public int GetTeacherInfoPages(string strWhere, int PageSize)
        {
            int allRecordCount = GetCount(strWhere);
            int Pages = 1;
            if (allRecordCount < PageSize) { return 1; }
            if (allRecordCount % PageSize == 0) Pages = allRecordCount / PageSize; else Pages = allRecordCount / PageSize + 1;
            return Pages;
        }

        public NursingTeacherInfoModel GetTeacherInfoModel(int id)
        {
            INursingTeacherInfoDAL dal = base.GetDALInstance<INursingTeacherInfoDAL>(transfer);
            return dal.GetModel(id);
        }

        public bool AddTeacherInfo(NursingTeacherInfoModel model)
        {
            INursingTeacherInfoDAL dal = base.GetDALInstance<INursingTeacherInfoDAL>(transfer);
            return dal.Add(model);
        }

        public bool UpdateTeacherInfo(NursingTeacherInfoModel model)
        {
            INursingTeacherInfoDAL dal = base.GetDALInstance<INursingTeacherInfoDAL>(transfer);
            return dal.Update(model);
        }

        public bool DeleteTeacherInfo(string strWhere)
        {
            INursingTeacherInfoDAL dal = base.GetDALInstance<INursingTeacherInfoDAL>(transfer);
            return dal.Delete(strWhere);
        }
    }
}
