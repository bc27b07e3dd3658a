using ZYUtilTools;

namespace ZYHISBLLComm
{
    /// <summary>
    /// Ajax处理类基类
    /// </summary>
    public abstract class AbstractBound
    {
        protected HISDataObj hisDataObj;

        protected AbstractBound(AbstractSubPage page)
        {
            hisDataObj = page.GetHisDataObj();
        }
    }
}
