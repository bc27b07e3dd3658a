using System.Data;
using ZYHISModel;
using ZYHISDAL;
using ZYHISBLLComm;
using ZYHISModel.ZYOA;

namespace IXLETIX.WorkRecord
{
    /// <summary>
    /// Teacher info records, paged by an int size and index. GetTeacherInfoPages supplies the page
    /// total, so callers do not have to compute it.
    /// </summary>
    public interface INursingTeacherInfoBLL : IBLL
    {
        /// <summary>
        /// Returns one page of rows. Use GetCount for the total.
        /// </summary>
        DataSet GetTeacherInfoList(string strWhere, int PageSize, int PageIndex);
        /// <summary>
        /// Unpaged list by condition.
        /// </summary>
        DataSet GetList(string strWhere);

        /// <summary>
        /// 获取记录总数
        /// </summary>
        int GetCount(string strWhere);

        /// <summary>
        /// 获取页数
        /// </summary>
        int GetTeacherInfoPages(string strWhere, int PageSize);

        /// <summary>
        /// 根据Id获取相关模型
        /// </summary>
        /// <param name="id">主键Id</param>
        /// <returns></returns>
        NursingTeacherInfoModel GetTeacherInfoModel(int id);

        /// <summary>
        /// 添加新的培训计划
        /// </summary>
        /// <param name="model">培训信息</param>
        /// <returns></returns>
        bool AddTeacherInfo(NursingTeacherInfoModel model);

        /// <summary>
        /// 修改培训计划
        /// </summary>
        /// <param name="model">模型</param>
        /// <returns></returns>
        bool UpdateTeacherInfo(NursingTeacherInfoModel model);
        
        /// <summary>
        /// 删除培训计划
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        bool DeleteTeacherInfo(string strWhere);
    }
}
