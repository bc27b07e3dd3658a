/*
 * Business layer over IDieDiscussRecordDAL: each method resolves a new DAL instance with this
 * object's Transfer and returns the DAL's result for the unchanged arguments, covering record add,
 * update, delete, lookup, paged listing and searches for patients, diagnoses, users and
 * departments. No method here checks or transforms arguments or results.
 */
using System.Data;
using ZYHISBLLComm;
using ZYHISModel.ZYOA;
using ZYUtilTools;
using ZYHISDAL.ZYOA.WorkRecord;

namespace IXLETIX.WorkRecord
{
    public class DieDiscussRecordBLL : AbstractBLL, IDieDiscussRecordBLL
    {
        public DieDiscussRecordBLL(HISDataObj hisDataObj) : base(hisDataObj) { }

        /// <summary>
        /// The two-argument form gives every DAL created here the caller's transfer; the other
        /// leaves Transfer null.
        /// </summary>
        public DieDiscussRecordBLL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer, hisDataObj) { }

        #region  成员方法
        public DieDiscussRecordModel GetModel(string id)
        {
            IDieDiscussRecordDAL dal = GetDALInstance<IDieDiscussRecordDAL>(Transfer);
            return dal.GetModel(id);
        }

        public bool Add(DieDiscussRecordModel model)
        {
            IDieDiscussRecordDAL dal = GetDALInstance<IDieDiscussRecordDAL>(Transfer);
            return dal.Add(model);
        }

        public bool Update(DieDiscussRecordModel model)
        {
            IDieDiscussRecordDAL dal = GetDALInstance<IDieDiscussRecordDAL>(Transfer);
            return dal.Update(model);
        }

        public bool Del(string strWhere)
        {
            IDieDiscussRecordDAL dal = GetDALInstance<IDieDiscussRecordDAL>(Transfer);
            return dal.Del(strWhere);
        }

        public DataSet GetList(string strWhere)
        {
            IDieDiscussRecordDAL dal = GetDALInstance<IDieDiscussRecordDAL>(Transfer);
            return dal.GetList(strWhere);
        }

        /// <summary>
        /// Page number, page size and sort order reach the DAL as strings; parsing them and
        /// deciding what they mean is left to the DAL.
        /// </summary>
        public DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort)
        {
            IDieDiscussRecordDAL dal = GetDALInstance<IDieDiscussRecordDAL>(Transfer);
            return dal.GetListByStrWherePaging(strWhere, currentPage, pageSize, strSort);
        }

        /// <summary>
        /// inputCode is passed exactly as typed, so any wildcard matching is done by the DAL.
        /// </summary>
        public DataSet GetPatientByInputCode(string inputCode)
        {
            IDieDiscussRecordDAL dal = GetDALInstance<IDieDiscussRecordDAL>(Transfer);
            return dal.GetPatientByInputCode(inputCode);
        }

        public DataSet GetDiagnosisByInputCode(string inputCode)
        {
            IDieDiscussRecordDAL dal = GetDALInstance<IDieDiscussRecordDAL>(Transfer);
            return dal.GetDiagnosisByInputCode(inputCode);
        }

        public DataSet GetUsersByStrWhere(string strWhere)
        {
            IDieDiscussRecordDAL dal = GetDALInstance<IDieDiscussRecordDAL>(Transfer);
            return dal.GetUsersByStrWhere(strWhere);
        }

        /// <summary>
        /// Calls the same DAL method as GetDeptsList, so both return the same department data.
        /// </summary>
        public DataSet GetDepts()
        {
            IDieDiscussRecordDAL dal = GetDALInstance<IDieDiscussRecordDAL>(Transfer);
            return dal.GetDeptsList();
        }

        public DataSet GetDeptsList()
        {
            IDieDiscussRecordDAL dal = GetDALInstance<IDieDiscussRecordDAL>(Transfer);
            return dal.GetDeptsList();
        }

        #endregion  成员方法
    }
}
