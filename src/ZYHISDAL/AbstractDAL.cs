/*
 * Base data access class that runs parameterized SQL, builds paged queries and maps rows to and
 * from model properties. Every query helper ends in Run, which names values @p0, @p1 and so on by
 * position and either borrows a command from a Transfer or opens and closes its own connection.
 * ToModel, InsertModel and UpdateModel share one column naming rule.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using ZYUtilTools;

namespace ZYHISDAL
{
    /// <summary>
    /// 数据访问基类：SQL的值以参数@p0、@p1...传入；有事务时在事务中执行，否则各自连接并提交
    /// </summary>
    public abstract class AbstractDAL
    {
        /// <summary>
        /// Only an instance of the concrete Transfer class is used; null or any other ITransfer
        /// implementation makes each call open its own connection.
        /// </summary>
        public ITransfer Transfer { get; set; }

        /// <summary>
        /// 查询，每个结果集一个表
        /// </summary>
        public DataSet Query(string sql, params object[] values)
        {
            return Run(sql, values, command =>
            {
                DataSet ds = new DataSet();
                // Reads every result set into its own table in order. A result set without rows
                // still yields a table with its columns, and Paging depends on this order.
                using (DbDataReader reader = command.ExecuteReader())
                {
                    do
                    {
                        DataTable table = new DataTable();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                        }
                        while (reader.Read())
                        {
                            object[] row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            table.Rows.Add(row);
                        }
                        ds.Tables.Add(table);
                    } while (reader.NextResult());
                }
                return ds;
            });
        }

        /// <summary>
        /// 执行，返回影响的行数
        /// </summary>
        public int Execute(string sql, params object[] values)
        {
            return Run(sql, values, command => command.ExecuteNonQuery());
        }

        /// <summary>
        /// 第一行第一列的值
        /// </summary>
        public object Scalar(string sql, params object[] values)
        {
            return Run(sql, values, command => command.ExecuteScalar());
        }

        /// <summary>
        /// 分页：返回四个表：记录数、页数、该页的行、页码（select已含条件，orderBy用其列名）
        /// </summary>
        public DataSet Paging(string select, string orderBy, string currentPage, string pageSize)
        {
            // Convert.ToInt32 turns null into 0, and text that is not a number throws; values
            // below 1 are raised to 1.
            int size = Math.Max(1, Convert.ToInt32(pageSize));
            int page = Math.Max(1, Convert.ToInt32(currentPage));
            // With 23 rows, pageSize 10 and currentPage 3: row_count is 23, page_count is (23 + 10
            // - 1) / 10 = 3 by integer division, OFFSET is 20 so rows 21 to 23 come back, and
            // current_page is 3. select is used as a derived table three times, so its column
            // names must be unique and orderBy must use them.
            return Query("SELECT COUNT(*) AS row_count FROM (" + select + ") T;"
                + "SELECT (COUNT(*) + @p0 - 1) / @p0 AS page_count FROM (" + select + ") T;"
                + "SELECT * FROM (" + select + ") T ORDER BY " + orderBy + " OFFSET @p1 ROWS FETCH NEXT @p0 ROWS ONLY;"
                + "SELECT @p2 AS current_page", size, (page - 1) * size, page);
        }

        /// <summary>
        /// 第pageIndex页（从1起）的行：select的结果按where筛选
        /// </summary>
        public DataSet PageQuery(string select, string where, string orderBy, int pageSize, int pageIndex)
        {
            // Page and size below 1 count as 1; pageSize 10 and pageIndex 2 give OFFSET 10 and
            // FETCH 10. Unlike Paging, @p0 is the offset here.
            return Query("SELECT * FROM (" + select + ") T WHERE " + Where(where) + " ORDER BY " + orderBy
                + " OFFSET @p0 ROWS FETCH NEXT @p1 ROWS ONLY", (Math.Max(pageIndex, 1) - 1) * Math.Max(pageSize, 1), Math.Max(pageSize, 1));
        }

        /// <summary>
        /// select的结果按where筛选后的行数
        /// </summary>
        public int Count(string select, string where)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM (" + select + ") T WHERE " + Where(where)));
        }

        /// <summary>
        /// 空条件为1=1
        /// </summary>
        public static string Where(string where)
        {
            // A null, empty or whitespace condition becomes 1=1, so the result can always follow
            // 'WHERE '.
            return string.IsNullOrEmpty(where) || where.Trim() == "" ? "1=1" : where;
        }

        /// <summary>
        /// 以','隔开的Id中的整数作为参数加入values，返回"(@pN,...)"（没有时为"(NULL)"）
        /// </summary>
        public static string InIds(string ids, List<object> values)
        {
            // Parameter numbers continue from values.Count, so they line up with the positions Run
            // uses. For example, ids "3, '7',x" with two values already present give (@p2,@p3),
            // add 3 and 7, and skip x. No integers give (NULL), which matches no row in an IN
            // list.
            List<string> names = new List<string>();
            foreach (string text in (ids ?? "").Split(','))
            {
                int id;
                if (!int.TryParse(text.Trim().Trim('\''), out id)) continue;
                names.Add("@p" + values.Count);
                values.Add(id);
            }
            return names.Count == 0 ? "(NULL)" : "(" + string.Join(",", names) + ")";
        }

        /// <summary>
        /// 结果第一列的值以','连接
        /// </summary>
        public static string JoinFirstColumn(DataSet ds)
        {
            List<string> values = new List<string>();
            foreach (DataRow row in ds.Tables[0].Rows) values.Add(row[0].ToString());
            return string.Join(",", values);
        }

        /// <summary>
        /// 第一行填充实体：列名去掉下划线后与属性名相同（不分大小写；user_sys_id即UserGYMSysId）
        /// </summary>
        public static T ToModel<T>(DataSet ds) where T : new()
        {
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return default(T);
            DataRow row = ds.Tables[0].Rows[0];
            T model = new T();
            foreach (DataColumn column in row.Table.Columns)
            {
                string name = column.ColumnName.Replace("_", "");
                // dept_name becomes deptname and matches DeptName ignoring case; user_sys_id is
                // mapped to UserGYMSysId, whose name has extra letters.
                PropertyInfo property = typeof(T).GetProperty(name.ToLower() == "usersysid" ? "UserGYMSysId" : name,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                // Missing or read-only properties and NULL cells are skipped, so those properties
                // keep the values the constructor gave them.
                if (property == null || !property.CanWrite || row[column] == DBNull.Value) continue;
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(model, type == typeof(string) ? row[column].ToString() : Convert.ChangeType(row[column], type));
            }
            return model;
        }

        /// <summary>
        /// 以实体的属性插入一行（属性PatInHosCode的列为pat_in_hos_code），返回新行的id
        /// </summary>
        public int InsertModel(string table, object model, params string[] properties)
        {
            string[] parameters = new string[properties.Length];
            for (int i = 0; i < properties.Length; i++) parameters[i] = "@p" + i;
            // Property names become columns through Column, and values become @p0 onward in the
            // same order. SCOPE_IDENTITY returns the identity this insert created, so the table
            // needs an identity column.
            return Convert.ToInt32(Scalar("INSERT INTO " + table + " (" + string.Join(", ", Array.ConvertAll(properties, Column)) + ") VALUES ("
                + string.Join(", ", parameters) + "); SELECT SCOPE_IDENTITY()", Values(model, properties)));
        }

        /// <summary>
        /// 以实体的属性更新其id那一行（另加条件时只更新也符合条件的行）
        /// </summary>
        public int UpdateModel(string table, object model, string where, params string[] properties)
        {
            string[] sets = new string[properties.Length];
            for (int i = 0; i < properties.Length; i++) sets[i] = Column(properties[i]) + " = @p" + i;
            List<object> values = new List<object>(Values(model, properties));
            values.Add(Values(model, "Id")[0]);
            // For Title and Status this builds 'title = @p0, status = @p1 WHERE id = @p2', with
            // the model's Id as the last value. The extra condition is parenthesized so an OR in
            // it cannot widen the match.
            return Execute("UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE id = @p" + properties.Length
                + (string.IsNullOrEmpty(where) ? "" : " AND (" + where + ")"), values.ToArray());
        }

        private static object[] Values(object model, params string[] properties)
        {
            return Array.ConvertAll(properties, name => model.GetType().GetProperty(name,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).GetValue(model));
        }

        private static string Column(string property)
        {
            // Inserts an underscore before each capital that follows a lowercase letter or digit,
            // then lowercases, so PatInHosCode becomes pat_in_hos_code. UserGYMSysId would become
            // user_gymsys_id, hence the special case matching ToModel.
            return property == "UserGYMSysId" ? "user_sys_id" : System.Text.RegularExpressions.Regex.Replace(property, "(?<=[a-z0-9])([A-Z])", "_$1").ToLower();
        }

        private TResult Run<TResult>(string sql, object[] values, Func<DbCommand, TResult> action)
        {
            Transfer transfer = Transfer as Transfer;
            // A connection is opened only when no Transfer is used; with one, the transfer
            // supplies the command and keeps its connection.
            DbConnection connection = transfer == null ? ZYUtilTools.Transfer.OpenConnection() : null;
            try
            {
                using (DbCommand command = connection == null ? transfer.CreateCommand() : connection.CreateCommand())
                {
                    command.CommandText = sql;
                    for (int i = 0; i < values.Length; i++)
                    {
                        DbParameter parameter = command.CreateParameter();
                        parameter.ParameterName = "@p" + i;
                        parameter.Value = values[i] ?? DBNull.Value;
                        command.Parameters.Add(parameter);
                    }
                    // The action must finish reading before it returns, because the command is
                    // disposed and an owned connection is closed right after.
                    return action(command);
                }
            }
            finally
            {
                if (connection != null) connection.Close();
            }
        }
    }
}
