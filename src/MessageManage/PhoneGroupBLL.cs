/*
 * Forwards short-message phone-group operations to IPhoneGroupDAL. Each method resolves the DAL
 * through GetDALInstance with this.Transfer on every call and returns the DAL's result unchanged,
 * adding no checks of its own. The constructor that takes an ITransfer lets these calls share a
 * caller's transfer with other BLLs; the other constructor takes only hisDataObj.
 */
using System.Data;
using ZYUtilTools;
using ZYHISModel;

namespace IXLETIX.MessageManage
{
    /// <summary>
    /// 功能：短信模块-短信分组管理
    /// </summary>
     public class PhoneGroupBLL : ZYHISBLLComm.AbstractBLL,IPhoneGroupBLL
     {
         public PhoneGroupBLL(HISDataObj hisDataObj)
             : base(hisDataObj)
         {
         }
         /// <summary>
         /// Use this constructor when group changes must commit or roll back together with work
         /// done by other BLLs on the same transfer.
         /// </summary>
         public PhoneGroupBLL(ITransfer transfer, HISDataObj hisDataObj)
             : base(transfer, hisDataObj)
         { 
         
         }

         #region IPhoneGroupBLL 成员

         /// <summary>
         /// 查询记录
         /// </summary>
         /// <param name="strSqlWhere"></param>
         /// <returns></returns>
         public DataSet GetQueryResult(string strSqlWhere)
         {
             // The where text is forwarded exactly as the caller built it.
             ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL phoneGroupSV = base.GetDALInstance<ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL>(this.Transfer);
             return phoneGroupSV.GetQueryResult(strSqlWhere);
         }

         /// <summary>
         /// 根据ID 查找分组
         /// </summary>
         /// <param name="id"></param>
         /// <returns></returns>
         public ZYHISModel.ZYOA.MssageManage.PhoneGroupModel GetModelById(string id)
         {
             ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL phoneGroupSV = base.GetDALInstance<ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL>(this.Transfer);
             return phoneGroupSV.GetModelById(id);
         }

         /// <summary>
         /// 增加分组
         /// </summary>
         /// <param name="model"></param>
         /// <returns></returns>
         public bool Add(ZYHISModel.ZYOA.MssageManage.PhoneGroupModel model)
         {
             ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL phoneGroupSV = base.GetDALInstance<ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL>(this.Transfer);
             return phoneGroupSV.Add(model);
         }

         /// <summary>
         /// 修改分组
         /// </summary>
         /// <param name="model"></param>
         /// <returns></returns>
         public bool Update(ZYHISModel.ZYOA.MssageManage.PhoneGroupModel model)
         {
             ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL phoneGroupSV = base.GetDALInstance<ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL>(this.Transfer);
             return phoneGroupSV.Update(model);
         }

         /// <summary>
         /// 删除分组
         /// </summary>
         /// <param name="id"></param>
         /// <returns></returns>
         public bool Del(string id)
         {
             // Deletion is by the id string alone; any related rows are left to the DAL.
             ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL phoneGroupSV = base.GetDALInstance<ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL>(this.Transfer);
             return phoneGroupSV.Del(id);
         }

         /// <summary>
         /// 查询ID最大值
         /// </summary>
         /// <returns></returns>
         public int GetMaxId()
         {
             // Returns the DAL's value as an int.
             ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL phoneGroupSV = base.GetDALInstance<ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL>(this.Transfer);
             return phoneGroupSV.GetMaxId();
         }

         /// <summary>
         /// 根据分组ID查询
         /// </summary>
         /// <param name="id"></param>
         /// <returns></returns>
         public DataSet GetUsersByGroupId(string id)
         {
             // Returns the users of the given group as the DataSet produced by the DAL.
             ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL phoneGroupSV = base.GetDALInstance<ZYHISDAL.ZYOA.MessageManage.IPhoneGroupDAL>(this.Transfer);
             return phoneGroupSV.GetUsersByGroupId(id);
         }

         #endregion
     }
}
