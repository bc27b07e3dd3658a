/*
 * Gives the tests two ways to reach the running site: HTTP calls to Default.aspx, with the handler
 * name, action and acting user in the query string, and direct SQL against its PostgreSQL database
 * for lookups and checks. Call builds an XML body from alternating name/value arguments and hands
 * it to Post, and Text reads one child of the parsed reply. Every request goes through the one
 * static HttpClient.
 */
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Npgsql;

namespace ZYOA.Tests
{
    /// <summary>
    /// The started site (scripts/start.sh) and its database.
    /// </summary>
    public static class Site
    {
        public const string Root = "http://127.0.0.1:8088/";
        /// <summary>
        /// Shared by all helpers; each call blocks on .Result, so requests run one after another.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// Posts &lt;root&gt;&lt;name&gt;value&lt;/name&gt;...&lt;/root&gt; to bound's para as user, returns the reply.
        /// </summary>
        public static XElement Call(string bound, string para, string user, params string[] nameValues)
        {
            XElement body = new XElement("root");
            // nameValues is read in pairs, with index i as the element name and i + 1 as its
            // value, so ("ID", "7") yields <root><ID>7</ID></root>; an odd count throws
            // IndexOutOfRangeException on the last name.
            for (int i = 0; i < nameValues.Length; i += 2) body.Add(new XElement(nameValues[i], nameValues[i + 1]));
            // The reply must itself be well-formed XML, or Parse throws and the calling test
            // fails.
            return XElement.Parse(Post(bound, para, user, new StringContent(body.ToString(), Encoding.UTF8, "text/xml")));
        }

        public static string Post(string bound, string para, string user, HttpContent content)
        {
            HttpResponseMessage response = Client.PostAsync(Url(bound, para, user), content).Result;
            // The body is returned whatever the status code, so callers judge success only by its
            // content.
            return response.Content.ReadAsStringAsync().Result;
        }

        public static string Url(string bound, string para, string user)
        {
            // Values are appended without escaping, which lets a caller add more query pairs after
            // para, as the upload test does.
            return Root + "Default.aspx?bound=" + bound + "&para=" + para + "&userGYMSysId=" + user;
        }

        public static HttpResponseMessage Get(string path)
        {
            return Client.GetAsync(Root + path).Result;
        }

        public static DataTable Rows(string sql)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection("Host=127.0.0.1;Database=zyoa;Username=zyoa;Password=zyoa"))
            {
                connection.Open();
                DataTable table = new DataTable();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    // Load copies every row before the reader and connection are disposed, so the
                    // table is still usable after return.
                    table.Load(reader);
                }
                return table;
            }
        }

        public static object Scalar(string sql)
        {
            DataTable table = Rows(sql);
            // Gives null when no row comes back; a SQL NULL in the first cell comes back as
            // DBNull.Value instead.
            return table.Rows.Count == 0 ? null : table.Rows[0][0];
        }

        public static string Text(this XElement reply, string name)
        {
            // Only direct children are searched, and a missing element yields null instead of
            // throwing, so asserts can compare against null.
            XElement element = reply.Element(name);
            return element == null ? null : element.Value;
        }
    }
}
