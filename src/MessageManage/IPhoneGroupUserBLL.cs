using System;
using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA.MssageManage;

namespace IXLETIX.MessageManage
{
	/// <summary>
    /// 手机短信分组人员 业务逻辑接口
	/// </summary>
    public interface IPhoneGroupUserBLL : IBLL
	{
		#region  成员接口

        /// <summary>
        /// 根据指定的条件在PhoneGroupUser中查询记录
        /// </summary>
        /// <param name="strSqlWhere">查询的条件</param>
        /// <returns>符合条件的记录集</returns>
        DataSet GetQueryResult(String strSqlWhere);

        /// <summary>
        /// 根据ID号获取分组人员数据
        /// </summary>
        /// <param name="id">记录号</param>
        PhoneGroupUserModel GetModelById(string id);

        /// <summary>
        /// 向PhoneGroupUser中新增一条记录
        /// </summary>
        /// <param name="model">分组人员的实体</param>
        /// <returns>是否新增成功：失败返回False，成功返回True</returns>
        bool Add(PhoneGroupUserModel model);

        /// <summary>
        /// 向PhoneGroupUser中更新一条记录
        /// </summary>
        /// <param name="model">分组人员的实体</param>
        /// <returns>是否更新成功：失败返回False，成功返回True</returns>
        bool Update(PhoneGroupUserModel model);

        /// <summary>
        /// 根据ID删除一条记录
        /// </summary>
        /// <param name="id">指定的ID号</param>
        /// <returns>执行的结果：删除成功则返回True，否则返回False</returns>
        bool Del(string id);

        /// <summary>
        /// 根据条件取消分组人员
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        bool ToCancel(string strWhere);
        #endregion  成员接口		
	}
}
