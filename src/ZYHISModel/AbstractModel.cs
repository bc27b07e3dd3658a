/*
 * Lets a model fill its own public properties from an XML request body, matching child elements of
 * the root to property names through reflection.
 */
using System;
using System.Reflection;
using System.Xml;

namespace ZYHISModel
{
    /// <summary>
    /// 可由Ajax请求初始化的实体
    /// </summary>
    public abstract class AbstractModel
    {
        /// <summary>
        /// 每个属性取请求中同名元素的文本（没有该元素的属性不变）
        /// </summary>
        public void InitByXML(XmlDocument doc)
        {
            if (doc.DocumentElement == null) return;
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                // The indexer takes the first direct child with exactly this name, case included;
                // deeper elements are not searched.
                XmlElement element = doc.DocumentElement[property.Name];
                if (element == null || !property.CanWrite) continue;
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                // Blank text is skipped for non-string types, so an empty <Id/> leaves an int at
                // its old value instead of failing conversion; string properties take even empty
                // text.
                if (type != typeof(string) && element.InnerText.Trim() == "") continue;
                // A Nullable<T> is converted to T first: "5" for an int? becomes 5. Text that does
                // not parse, such as "abc" for an int, throws.
                property.SetValue(this, Convert.ChangeType(element.InnerText, type));
            }
        }
    }
}
