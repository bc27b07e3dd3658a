/*
 * Loads the request body as XML once and then answers lookups by element name under the root; an
 * empty or malformed body leaves an empty document, so each lookup gives null.
 */
using System.Web;
using System.Xml;

namespace ZYUtilTools
{
    /// <summary>
    /// 读取Ajax请求体：&lt;root&gt;&lt;Name&gt;text&lt;/Name&gt;...&lt;/root&gt;
    /// </summary>
    public class ZYXmlAjaxGet
    {
        public XmlDocument XmlDoc { get; private set; }

        public ZYXmlAjaxGet(HttpRequest request)
        {
            XmlDoc = new XmlDocument();
            // 同一请求可被多个Bound读取
            request.InputStream.Position = 0;
            if (request.InputStream.Length > 0)
            {
                try { XmlDoc.Load(request.InputStream); }
                catch (XmlException) { XmlDoc = new XmlDocument(); }
            }
            request.InputStream.Position = 0;
        }

        /// <summary>
        /// 元素的文本，没有该元素时为null
        /// </summary>
        public string GetTextValue(string name)
        {
            XmlElement root = XmlDoc.DocumentElement;
            // Only direct children of the root match, by exact case: for <root><ID>5</ID></root>,
            // ID gives 5 and id gives null.
            XmlNode node = root == null ? null : root[name];
            return node == null ? null : node.InnerText;
        }

        /// <summary>
        /// 选择框中输入的文字
        /// </summary>
        public string GetSelectInputStr()
        {
            // A missing element and an empty one both give the empty string.
            return GetTextValue("SelectInputStr") ?? "";
        }
    }
}
