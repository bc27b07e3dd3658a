using System;
using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.WorkPlan;

namespace IXLETIX.WorkPlan
{
	/// <summary>
	/// 工作计划 业务逻辑接口
	/// </summary>
    public interface IWorkPlanBLL : IBLL
	{
		#region  成员接口

        /// <summary>
        /// 根据指定的条件与分页在WorkPlanMsg中查询记录
        /// </summary>
        /// <param name="strSqlWhere">查询的条件</param>
        /// <param name="PageSize">没页记录大小</param>
        /// <param name="PageIndex">指定的页码</param>
        /// <returns>符合条件的记录集</returns>
        DataSet GetQueryData(String strSqlWhere, int PageSize, int PageIndex);

        /// <summary>
        /// 根据指定的条件在WorkPlanMsg中查询符合条件的总记录数
        /// </summary>
        /// <param name="strSqlWhere">查询的条件</param>
        /// <returns>WorkPlanMsg中符合条件的总记录数</returns>
        int GetQueryDataCounts(String strSqlWhere);

        /// <summary>
        /// 根据ID号获取消息内容和附加内容
        /// </summary>
        /// <param name="id">记录号</param>
        /// <returns>获取的消息内容和附加内容</returns>
        WorkPlanMsgModel GetModelById(string id);

        /// <summary>
        /// 向WorkPlanMsg中新增一条记录
        /// </summary>
        /// <param name="model">站内消息内容的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool AddNewRecord(WorkPlanMsgModel model);

        /// <summary>
        /// 向WorkPlanMsg中更新一条记录
        /// </summary>
        /// <param name="model">站内消息内容的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool UpdateRecord(WorkPlanMsgModel model);

        /// <summary>
        /// 根据点击产生的ID删除一条记录
        /// </summary>
        /// <param name="id">指定的ID号</param>
        /// <returns>执行的结果：删除成功则返回True，否则返回False</returns>
        bool DeleteRecord(string id);

        /// <summary>
        /// 判断消息是否已接收
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        DataSet GetAccept(string id);

        /// <summary>
        /// 获取本事务刚添加的记录的ID
        /// </summary>
        /// <returns></returns>
        String GetMaxId();

        /// <summary>
        /// 获取汇报对象的名称
        /// </summary>
        /// <param name="id">工作计划消息的编号</param>
        /// <returns></returns>
        String GetReportOjectNames(string id);

        /// <summary>
        /// 获取汇报对象的工号
        /// </summary>
        /// <param name="id">工作计划消息的编号</param>
        /// <returns></returns>
        String GetReportOjectIds(string id);
        #endregion  成员接口		
	}
}
