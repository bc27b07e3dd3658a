/*
 * Passes phone-user requests straight through to the data layer. Each method asks the AbstractBLL
 * base for an IPhoneUserDAL bound to the base's Transfer and returns that DAL's result unchanged,
 * with no checks or rewriting here. Filters arrive as ready-made where-strings, and paging values
 * stay strings, so their format is whatever the DAL expects.
 */
using System.Data;
using ZYHISBLLComm;
using ZYUtilTools;

using ZYHISDAL;
using ZYHISDAL.ZYOA.MessageManage;
using ZYHISModel.ZYOA.MssageManage;

namespace IXLETIX.MessageManage
{
    #region 用户基本信息 BLL

    public class PhoneUserBLL : AbstractBLL, IPhoneUserBLL
    {
        #region 构造函数
        public PhoneUserBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }


        /// <summary>
        /// This overload also hands an ITransfer to the base. Every method below passes the base's
        /// Transfer when it resolves the DAL.
        /// </summary>
        public PhoneUserBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        { }



        #endregion

        public PhoneUserModel GetModel(string strWhere)
        {
            IPhoneUserDAL dal = base.GetDALInstance<IPhoneUserDAL>(Transfer);
            return dal.GetModel(strWhere);
        }

        public bool Add(PhoneUserModel model)
        {
            IPhoneUserDAL dal = base.GetDALInstance<IPhoneUserDAL>(Transfer);
            return dal.Add(model);
        }

        public bool Update(PhoneUserModel model)
        {
            IPhoneUserDAL dal = base.GetDALInstance<IPhoneUserDAL>(Transfer);
            return dal.Update(model);
        }

        public bool Del(string strWhere)
        {
            IPhoneUserDAL dal = base.GetDALInstance<IPhoneUserDAL>(Transfer);
            return dal.Del(strWhere);
        }

        public DataSet GetList(string strWhere)
        {
            IPhoneUserDAL dal = base.GetDALInstance<IPhoneUserDAL>(Transfer);
            return dal.GetList(strWhere);
        }

        /// <summary>
        /// Page number, page size and sort clause are forwarded as strings, untouched, in the order
        /// the DAL method takes them.
        /// </summary>
        public DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort)
        {
            IPhoneUserDAL dal = base.GetDALInstance<IPhoneUserDAL>(Transfer);
            return dal.GetListByStrWherePaging(strWhere, currentPage, pageSize, strSort);
        
        }

    }
    #endregion
}
