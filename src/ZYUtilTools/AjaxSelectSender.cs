/*
 * Copies leading columns of a DataSet's first table into a new table and has ZYXmlAjaxSend write
 * it as the rows element of the reply; a null DataSet or one without tables gives an empty rows
 * element.
 */
using System.Data;
using System.Web;

namespace ZYUtilTools
{
    /// <summary>
    /// 应答选择框：第一个表的前columnCount列，每行为&lt;row&gt;；
    /// firstIsKey时第一列是该行的值（key属性）
    /// </summary>
    public class AjaxSelectSender
    {
        private readonly DataSet data;
        private readonly int columnCount;
        private readonly bool firstIsKey;
        private readonly string[] titles;

        public AjaxSelectSender(DataSet data, int columnCount, bool firstIsKey, string[] titles)
        {
            this.data = data;
            this.columnCount = columnCount;
            this.firstIsKey = firstIsKey;
            this.titles = titles;
        }

        public void Response(HttpResponse response)
        {
            DataTable table = new DataTable();
            if (data != null && data.Tables.Count > 0)
            {
                DataTable source = data.Tables[0];
                // E.g. columnCount 3 on a two-column table copies two; zero copies none yet still
                // adds an empty row element per source row.
                int count = System.Math.Min(columnCount, source.Columns.Count);
                for (int i = 0; i < count; i++)
                {
                    // Titles name columns by position; when titles is shorter than count the rest
                    // keep their source names, and two equal names make Columns.Add throw
                    // DuplicateNameException.
                    table.Columns.Add(titles != null && i < titles.Length ? titles[i] : source.Columns[i].ColumnName);
                }
                foreach (DataRow row in source.Rows)
                {
                    object[] values = new object[count];
                    for (int i = 0; i < count; i++) values[i] = row[i];
                    table.Rows.Add(values);
                }
            }
            // Renamed after filling, so the first column's XML element becomes key even when a
            // title was given for it.
            if (firstIsKey && table.Columns.Count > 0) table.Columns[0].ColumnName = "key";
            ZYXmlAjaxSend send = new ZYXmlAjaxSend();
            send.AddCollectParam("rows", table);
            send.Send(response);
        }
    }
}
