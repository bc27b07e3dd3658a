/*
 * Passes phone message operations straight to an IPhoneMessageDAL obtained through GetDALInstance
 * with the base Transfer, so an instance built with a shared transfer runs its reads and writes in
 * that transfer's scope; no method adds logic or checks of its own.
 */
using System.Data;
using ZYUtilTools;
using ZYHISDAL;
using ZYHISModel;
using ZYHISBLLComm;
using ZYHISDAL.ZYOA.MessageManage;
using ZYHISModel.ZYOA.MssageManage;

namespace IXLETIX.MessageManage
{
    public class PhoneMessageBLL :  AbstractBLL,  IPhoneMessageBLL 
    {

        public PhoneMessageBLL(HISDataObj hisDataObj) : base(hisDataObj) { }

        /// <summary>
        /// The transfer overload lets these calls be grouped with other business objects on one
        /// Transfer; the single-argument form leaves that choice to AbstractBLL.
        /// </summary>
        public PhoneMessageBLL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer, hisDataObj) { }

        #region IPhoneMessageBLL 成员

        /// <summary>
        /// 消息id获取实体对象
        /// </summary>
        /// <param name="id">消息id</param>
        /// <returns>消息实体</returns>
        public PhoneMessageModel GetModel(string id)
        {
            IPhoneMessageDAL dal = base.GetDALInstance<IPhoneMessageDAL>(base.Transfer);

            return dal.GetModel(id);
        }

        /// <summary>
        /// 添加消息
        /// </summary>
        /// <param name="model">消息实体对象</param>
        /// <returns></returns>
        public bool Add(ZYHISModel.ZYOA.MssageManage.PhoneMessageModel model)
        {
            IPhoneMessageDAL dal = base.GetDALInstance<IPhoneMessageDAL>(base.Transfer);

            return dal.Add(model);
        }

        /// <summary>
        /// 更新消息
        /// </summary>
        /// <param name="model">消息实体对象</param>
        /// <returns></returns>
        public bool Update(ZYHISModel.ZYOA.MssageManage.PhoneMessageModel  model)
        {
            IPhoneMessageDAL dal = base.GetDALInstance<IPhoneMessageDAL>(base.Transfer);

            return dal.Update(model);
        }

        /// <summary>
        /// 删除消息
        /// </summary>
        /// <param name="strWhere">id（可以是多个id）</param>
        /// <returns></returns>
        public bool Del(string strWhere)
        {
            // The condition string is forwarded unchanged, so the caller decides which rows it
            // matches and must validate any ids it splices in.
            IPhoneMessageDAL dal = base.GetDALInstance<IPhoneMessageDAL>(base.Transfer);

            return dal.Del(strWhere);
        }

        /// <summary>
        /// 查询消息
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>消息集</returns>
        public DataSet GetList(string strWhere)
        {
            IPhoneMessageDAL dal = base.GetDALInstance<IPhoneMessageDAL>(base.Transfer);

            return dal.GetList(strWhere);
        }

        /// <summary>
        /// 分页查询消息
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <param name="currentPage">查询页</param>
        /// <param name="pageSize">页尺寸</param>
        /// <param name="strSort"></param>
        /// <returns></returns>
        public DataSet GetListByStrWherePaging(string strWhere, string currentPage, string pageSize, string strSort)
        {
            // Page number and page size arrive as strings and, like the sort text, are forwarded
            // to the DAL without parsing, so any conversion or range check happens there; GetList
            // returns the unpaged result for the same kind of condition.
            IPhoneMessageDAL dal = base.GetDALInstance<IPhoneMessageDAL>(base.Transfer);

            return dal.GetListByStrWherePaging(strWhere, currentPage, pageSize, strSort);
        }
        #endregion
    }
}
