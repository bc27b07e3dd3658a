/*
 * Collects reply values as children of one root element, in the order they are added, and Send
 * writes the tree unindented as text/xml without an XML declaration.
 */
using System.Data;
using System.Web;
using System.Xml.Linq;

namespace ZYUtilTools
{
    /// <summary>
    /// 组织Ajax应答：&lt;root&gt;...&lt;/root&gt;，text/xml
    /// </summary>
    public class ZYXmlAjaxSend
    {
        private readonly XElement root = new XElement("root");

        public void AddTextParam(string name, string value)
        {
            // Names here go into XElement unencoded, so an invalid XML name throws, unlike column
            // names in AddCollectParam.
            root.Add(new XElement(name, value ?? ""));
        }

        /// <summary>
        /// 表的每行为&lt;row&gt;&lt;COLUMN&gt;v&lt;/COLUMN&gt;&lt;/row&gt;
        /// </summary>
        public void AddCollectParam(string name, DataTable table)
        {
            XElement element = new XElement(name);
            foreach (DataRow row in table.Rows)
            {
                XElement rowElement = new XElement("row");
                foreach (DataColumn column in table.Columns)
                {
                    // A column named my col becomes my_x0020_col; DBNull is written as an empty
                    // string.
                    rowElement.Add(new XElement(XmlConvertName(column.ColumnName), row[column].ToString()));
                }
                element.Add(rowElement);
            }
            root.Add(element);
        }

        public void Send(HttpResponse response)
        {
            response.ContentType = "text/xml";
            response.Write(root.ToString(SaveOptions.DisableFormatting));
        }

        private static string XmlConvertName(string name)
        {
            return System.Xml.XmlConvert.EncodeLocalName(name);
        }
    }
}
