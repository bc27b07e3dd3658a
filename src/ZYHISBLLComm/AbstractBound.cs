/*
 * Base for the handlers DefaultPage picks by name: each captures the page's HISDataObj when
 * constructed and can test upload names against server-executed extensions.
 */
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

        /// <summary>
        /// 服务器会执行的文件类型，不允许上传
        /// </summary>
        private static readonly string[] ScriptExtensions = { ".aspx", ".asmx", ".ashx", ".axd", ".soap", ".rem", ".svc", ".asp", ".cshtml", ".vbhtml", ".config" };

        /// <summary>
        /// 上传的文件是否为服务器会执行的类型
        /// </summary>
        protected static bool IsServerScript(string fileName)
        {
            // Trailing dots and spaces are trimmed and the extension is lowercased, so 'x.ASPX. '
            // matches .aspx. A name without an extension gives an empty one and passes, and a null
            // name throws.
            return System.Array.IndexOf(ScriptExtensions, System.IO.Path.GetExtension(fileName.TrimEnd('.', ' ')).ToLowerInvariant()) >= 0;
        }
    }
}
