using System;
using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.Message;

namespace IXLETIX.Message
{
	/// <summary>
	/// 站内消息业务逻辑接口
	/// </summary>
    public interface IMessageBLL : IBLL
    {
        #region  成员接口

        /// <summary>
        /// 根据指定的条件与分页在MessageRecord中查询记录
        /// </summary>
        /// <param name="strSqlWhere">查询的条件</param>
        /// <param name="intPageSize">没页记录大小</param>
        /// <param name="intPageIndex">指定的页码</param>
        /// <returns>符合条件的记录集</returns>
        DataSet GetQueryResult(String strSqlWhere, int intPageSize, int intPageIndex);

        /// <summary>
        /// 根据指定的条件在MessageRecord中查询符合条件的总记录数
        /// </summary>
        /// <param name="strSqlWhere">查询的条件</param>
        /// <returns>MessageRecord中符合条件的总记录数</returns>
        int GetQueryRecordCounts(String strSqlWhere);

        /// <summary>
        /// 根据ID号获取消息内容和附加内容
        /// </summary>
        /// <param name="id">记录号</param>
        /// <returns>获取的消息内容和附加内容</returns>
        MessageRecordModel GetModelById(string id);

        /// <summary>
        /// 向MessageRecordModel中新增一条记录
        /// </summary>
        /// <param name="model">站内消息内容的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool Add(MessageRecordModel model);

        /// <summary>
        /// 向MessageRecordModel中更新一条记录
        /// </summary>
        /// <param name="model">站内消息内容的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool Update(MessageRecordModel model);

        /// <summary>
        /// 根据点击产生的ID删除一条记录
        /// </summary>
        /// <param name="id">指定的ID号</param>
        /// <returns>执行的结果：删除成功则返回True，否则返回False</returns>
        bool Del(string id);

        /// <summary>
        /// 判断消息是否已接收
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        DataSet IsAccept(string id);

        /// <summary>
        /// 更新到备份，并设置消息接收人员状态已接收
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool ExportToMessageRecordBak(String id,string msg_status);

        /// <summary>
        /// 根据ID查询该消息的接收人员名称
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        string GetReceiveUserNamesById(MessageRecordModel model);

        /// <summary>
        /// 根据ID查询该消息的接收人员ID
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        string GetReceiveAutoId(MessageRecordModel model);
        #endregion  成员接口        
    }
}
