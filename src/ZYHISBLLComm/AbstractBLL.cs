/*
 * Common base for business classes: it keeps the caller's transfer and HISDataObj and builds DAL
 * objects by naming convention.
 */
using System;
using ZYHISDAL;
using ZYUtilTools;

namespace ZYHISBLLComm
{
    /// <summary>
    /// 业务逻辑接口
    /// </summary>
    public interface IBLL
    {
    }

    /// <summary>
    /// 业务逻辑基类
    /// </summary>
    public abstract class AbstractBLL : IBLL
    {
        protected ITransfer transfer;
        protected HISDataObj hisDataObj;

        protected AbstractBLL()
        {
        }

        protected AbstractBLL(HISDataObj hisDataObj)
        {
            this.hisDataObj = hisDataObj;
        }

        protected AbstractBLL(ITransfer transfer, HISDataObj hisDataObj)
        {
            this.transfer = transfer;
            this.hisDataObj = hisDataObj;
        }

        public ITransfer Transfer
        {
            get { return transfer; }
        }

        /// <summary>
        /// 数据访问对象：T的命名空间中名为T去掉前缀I的类，使用给定的事务
        /// </summary>
        protected T GetDALInstance<T>(ITransfer transfer)
        {
            // Derives the class from the interface:
            // ZYHISDAL.ZYOA.WorkRecord.ISafeWorkCheckRecordDAL becomes
            // ZYHISDAL.ZYOA.WorkRecord.SafeWorkCheckRecordDAL in the same assembly, dropping only
            // the first character. Because throwOnError is true, a missing class throws. The class
            // must also derive from AbstractDAL, have a parameterless constructor and implement T,
            // or the casts fail.
            Type type = typeof(T).Assembly.GetType(typeof(T).Namespace + "." + typeof(T).Name.Substring(1), true);
            AbstractDAL dal = (AbstractDAL)Activator.CreateInstance(type);
            dal.Transfer = transfer;
            return (T)(object)dal;
        }
    }
}
