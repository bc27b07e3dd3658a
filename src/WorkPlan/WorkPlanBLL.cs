/*
 * Forwards work-plan operations to IWorkPlanDAL, resolving the DAL through GetDALInstance with
 * this.Transfer on every call and returning its result unchanged. Several methods forward to DAL
 * calls with different names: AddNewRecord calls Add, UpdateRecord calls Update, DeleteRecord
 * calls Del, GetQueryData calls GetQueryResult and GetQueryDataCounts calls GetQueryRecordCounts.
 * There are three constructors: one takes hisDataObj alone, one takes an ITransfer plus hisDataObj
 * so calls can share a caller's transfer, and one takes nothing.
 */
using System.Data;
using ZYUtilTools;
using ZYHISModel;
using IXLETIX.Files;
using IXLETIX.WorkPlan;
namespace IXLETIX.WorkPlan
{
    /// <summary>
    /// 功能：工作计划管理
    /// </summary>
     public class WorkPlanBLL : ZYHISBLLComm.AbstractBLL,IWorkPlanBLL
     {
         public WorkPlanBLL(HISDataObj hisDataObj)
             : base(hisDataObj)
         {
         }
         public WorkPlanBLL(ITransfer transfer, HISDataObj hisDataObj)
             : base(transfer, hisDataObj)
         { 
         
         }

         /// <summary>
         /// Calls base() with no hisDataObj or transfer.
         /// </summary>
         public WorkPlanBLL()
             : base()
         {
         }

         #region IWorkPlanBLL 成员

         /// <summary>
         /// 查询记录
         /// </summary>
         /// <param name="strSqlWhere"></param>
         /// <returns></returns>
         public DataSet GetQueryData(string strSqlWhere,int PageSize,int PageIndex)
         {
             // Paging values go straight to the DAL; passing the same where string to
             // GetQueryDataCounts gives the matching total for computing pages.
             ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL workPlanSV = base.GetDALInstance<ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL>(this.Transfer);
             return workPlanSV.GetQueryResult(strSqlWhere,PageSize,PageIndex);
         }
         
         /// <summary>
         /// 查询记录的条数
         /// </summary>
         /// <param name="strSqlWhere"></param>
         /// <returns></returns>
         public int GetQueryDataCounts(string strSqlWhere)
         {
             ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL workPlanSV = base.GetDALInstance<ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL>(this.Transfer);
             return workPlanSV.GetQueryRecordCounts(strSqlWhere);
         }

         /// <summary>
         /// 根据ID 查找记录
         /// </summary>
         /// <param name="id"></param>
         /// <returns></returns>
         public ZYHISModel.ZYOA.WorkPlan.WorkPlanMsgModel GetModelById(string id)
         {
             ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL workPlanSV = base.GetDALInstance<ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL>(this.Transfer);
             return workPlanSV.GetModelById(id);
         }

         /// <summary>
         /// 增加记录
         /// </summary>
         /// <param name="model"></param>
         /// <returns></returns>
         public bool AddNewRecord(ZYHISModel.ZYOA.WorkPlan.WorkPlanMsgModel model)
         {
             ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL workPlanSV = base.GetDALInstance<ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL>(this.Transfer);
             return workPlanSV.Add(model);
         }

         /// <summary>
         /// 修改记录
         /// </summary>
         /// <param name="model"></param>
         /// <returns></returns>
         public bool UpdateRecord(ZYHISModel.ZYOA.WorkPlan.WorkPlanMsgModel model)
         {
             ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL workPlanSV = base.GetDALInstance<ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL>(this.Transfer);
             return workPlanSV.Update(model);
         }

         /// <summary>
         /// 删除记录
         /// </summary>
         /// <param name="id"></param>
         /// <returns></returns>
         public bool DeleteRecord(string id)
         {
             ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL workPlanSV = base.GetDALInstance<ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL>(this.Transfer);
             return workPlanSV.Del(id);
         }

         /// <summary>
         /// 查询待办
         /// </summary>
         /// <param name="id"></param>
         /// <returns></returns>
         public DataSet GetAccept(string id)
         {
             // Forwards the id to the DAL's GetAccept and returns its DataSet unchanged.
             ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL workPlanSV = base.GetDALInstance<ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL>(this.Transfer);
             return workPlanSV.GetAccept(id);
         }

         /// <summary>
         /// 获取本事务刚添加的记录的ID
         /// </summary>
         /// <returns></returns>
         public string GetMaxId()
         {
             // Returns the DAL's value as a string, whereas PhoneGroupBLL.GetMaxId returns an int.
             ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL workPlanSV = base.GetDALInstance<ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL>(this.Transfer);
             return workPlanSV.GetMaxId();
         }

         #endregion
         
         /// <summary>
       /// 查询上报对象名称
       /// </summary>
       /// <param name="id"></param>
       /// <returns></returns>
         public string GetReportOjectNames(string id)
         {
             // This method and GetReportOjectIds sit outside the IWorkPlanBLL region; each takes
             // an id and returns one string from the DAL.
             ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL workPlanSV = base.GetDALInstance<ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL>(this.Transfer);
             return workPlanSV.GetReportOjectNames(id);
         }

         /// <summary>
         /// 查询上报对象id
         /// </summary>
         /// <param name="id"></param>
         /// <returns></returns>
         public string GetReportOjectIds(string id)
         {
             // Same lookup shape as GetReportOjectNames, but it returns the report targets' ids
             // instead of their names.
             ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL workPlanSV = base.GetDALInstance<ZYHISDAL.ZYOA.WorkPlan.IWorkPlanDAL>(this.Transfer);
             return workPlanSV.GetReportOjectIds(id);
         }
    }
}
