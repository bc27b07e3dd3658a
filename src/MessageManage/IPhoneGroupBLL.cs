using System;
using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.MssageManage;

namespace IXLETIX.MessageManage
{
	/// <summary>
    /// 手机短信 业务逻辑接口
	/// </summary>
    public interface IPhoneGroupBLL : IBLL
	{
		#region  成员接口

        /// <summary>
        /// 根据指定的条件在PhoneGroup中查询记录
        /// </summary>
        /// <param name="strSqlWhere">查询的条件</param>
        /// <returns>符合条件的记录集</returns>
        DataSet GetQueryResult(String strSqlWhere);

        /// <summary>
        /// 根据ID号获取群组数据
        /// </summary>
        /// <param name="id">记录号</param>
        /// <returns>获取的消息内容和附加内容</returns>
        PhoneGroupModel GetModelById(string id);

        /// <summary>
        /// 向PhoneGroupModel中新增一条记录
        /// </summary>
        /// <param name="model">手机短信内容的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool Add(PhoneGroupModel model);

        /// <summary>
        /// 向PhoneGroupModel中更新一条记录
        /// </summary>
        /// <param name="model">手机短信内容的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool Update(PhoneGroupModel model);

        /// <summary>
        /// 根据点击产生的ID删除一条记录
        /// </summary>
        /// <param name="id">指定的ID号</param>
        /// <returns>执行的结果：删除成功则返回True，否则返回False</returns>
        bool Del(string id);

        /// <summary>
        /// 获取最大的分组ID
        /// </summary>
        /// <returns></returns>
        int GetMaxId();

        /// <summary>
        /// 获取分组下的人员
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        DataSet GetUsersByGroupId(String id);
        #endregion  成员接口		
	}
}
