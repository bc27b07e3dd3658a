/*
 * Handles work check records by resolving an IWorkCheckRecordDAL through the AbstractBLL base,
 * with the inherited transfer member, on every call. It offers paged listing, an unpaged list, a
 * record count and create, read, update and delete of models. It also works out a page count
 * locally from the record count, the one method here with logic of its own. Deletion takes a
 * where-string, while loading takes an int id.
 */
using System.Data;
using ZYHISBLLComm;
using ZYHISModel;
using ZYHISModel.ZYOA;
using ZYUtilTools;
using ZYHISDAL;


namespace IXLETIX.WorkRecord
{
    public class WorkCheckRecordBLL : AbstractBLL, IWorkCheckRecordBLL
    {
        #region 构造函数
        public WorkCheckRecordBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }

        public WorkCheckRecordBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        { }


        #endregion

        public DataSet GetWorkCheckRecordList(string strWhere, int PageSize, int PageIndex)
        {            
            // Filter and paging values go to GetWorkCheckList unchanged; the matching total comes
            // from GetWorkCheckRecordCount.
            ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL dal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL>(transfer);
            return dal.GetWorkCheckList(strWhere, PageSize, PageIndex);
        }

        public DataSet GetList(string strWhere)
        {
            ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL dal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL>(transfer);
            return dal.GetList(strWhere);
        }

       public int GetWorkCheckRecordCount(string strWhere)
        {
            ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL dal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL>(transfer);
            return dal.GetRecordCount( strWhere);
        }

       /// <summary>
       /// Ceiling division of the record count by PageSize, with at least one page even when there
       /// are no records. Example: 25 records at size 10 give 25 / 10 = 2 with remainder 5, so 3
       /// pages; 20 records give exactly 2; 4 records fall below the size and return 1. Expects a
       /// positive PageSize.
       /// </summary>
       public int GetWorkCheckRecordPages(string strWhere, int PageSize)
       {
           int allRecordCount = GetWorkCheckRecordCount(strWhere);
           int Pages = 1;
           if (allRecordCount < PageSize) { return 1; }
           if (allRecordCount % PageSize == 0) Pages = allRecordCount / PageSize; else Pages = allRecordCount / PageSize + 1;
           return Pages;
       }

       public WorkCheckRecordModel GetWorkCheckModel(int id)
       {
           ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL dal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL>(transfer);
           return dal.GetModel(id);
       }

       public bool AddWorkCheckRecord(WorkCheckRecordModel model)
       {
           ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL dal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL>(transfer);
           return dal.AddWorkCheck(model);
       }

       public bool UpdateWorkCheckRecord(WorkCheckRecordModel model)
       {
           ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL dal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL>(transfer);
           return dal.UpdateWorkCheck(model);
       }       


       public bool DeleteWorkCheckRecord(string strWhere)
       {
           ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL dal = base.GetDALInstance<ZYHISDAL.ZYOA.WorkRecord.IWorkCheckRecordDAL>(transfer);
           return dal.DeleteWorkCheck(strWhere);
       }

       

    }
}
