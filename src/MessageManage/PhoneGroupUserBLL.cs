/*
 * Wraps the message-person data access layer: each method fetches an IPhoneGroupUserDAL from
 * GetDALInstance with the base Transfer and returns that DAL's result unchanged, adding no logic
 * of its own.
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
    public class PhoneGroupUserBLL : AbstractBLL, IPhoneGroupUserBLL
    {
        public PhoneGroupUserBLL(HISDataObj hisDataObj) : base(hisDataObj) { }

        /// <summary>
        /// Use this constructor when the calls must share a Transfer with other business objects;
        /// every method below resolves its DAL with base.Transfer, so all of them join that same
        /// transfer.
        /// </summary>
        public PhoneGroupUserBLL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer, hisDataObj) { }

        #region IPhoneGroupUserBLL 成员

        /// <summary>
        /// 获取消息人员列表
        /// </summary>
        /// <param name="strSqlWhere">查询条件</param>
        /// <returns>消息人员列表</returns>
        public DataSet GetQueryResult(string strSqlWhere)
        {
            IPhoneGroupUserDAL dal = base.GetDALInstance<IPhoneGroupUserDAL>(base.Transfer);

            return dal.GetQueryResult(strSqlWhere);
        }

        /// <summary>
        /// 消息人员id获取实体对象
        /// </summary>
        /// <param name="id">消息人员id</param>
        /// <returns>消息人员实体对象</returns>
        public PhoneGroupUserModel GetModelById(string id)
        {
            IPhoneGroupUserDAL dal = base.GetDALInstance<IPhoneGroupUserDAL>(base.Transfer);

            return dal.GetModelById(id);
        }

        /// <summary>
        /// 添加消息人员
        /// </summary>
        /// <param name="model">消息人员实体对象</param>
        /// <returns></returns>
        public bool Add(PhoneGroupUserModel model)
        {
            IPhoneGroupUserDAL dal = base.GetDALInstance<IPhoneGroupUserDAL>(base.Transfer);

            return dal.Add(model);
        }

        /// <summary>
        /// 更新消息人员
        /// </summary>
        /// <param name="model">消息人员实体对象</param>
        /// <returns></returns>
        public bool Update(PhoneGroupUserModel model)
        {
            IPhoneGroupUserDAL dal = base.GetDALInstance<IPhoneGroupUserDAL>(base.Transfer);

            return dal.Update(model);
        }

        /// <summary>
        /// 删除消息人员
        /// </summary>
        /// <param name="strWhere">消息人员id（可以传多个）</param>
        /// <returns></returns>
        public bool Del(string strWhere)
        {
            // The condition string goes to the DAL unchanged, so any filtering or validation of
            // the ids it carries is the caller's job.
            IPhoneGroupUserDAL dal = base.GetDALInstance<IPhoneGroupUserDAL>(base.Transfer);

            return dal.Del(strWhere);
        }

        /// <summary>
        /// 取消消息人员
        /// </summary>
        /// <param name="strWhere">消息人员id（可以传多个）</param>
        /// <returns></returns>
        public bool ToCancel(string strWhere)
        {
            // ToCancel takes the same kind of condition string as Del but calls a separate DAL
            // method, so cancelling and deleting stay distinct operations.
            IPhoneGroupUserDAL dal = base.GetDALInstance<IPhoneGroupUserDAL>(base.Transfer);

            return dal.ToCancel(strWhere);
        }
        #endregion
    }
}
