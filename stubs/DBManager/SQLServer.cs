/*
 * Stand-in for the maker's DBManager helper and for SQL Server, neither of which can be had here.
 * Runs the library's T-SQL on SQLite (Mono.Data.Sqlite), translating only what the library uses:
 * ISNULL( to IFNULL(, "select top N" to "LIMIT N", getdate() and convert(varchar(n), x, 120) as
 * registered functions, a [dbo]. or dbo. schema prefix dropped, quoted culture-format date literals
 * and DateTime parameters to 'yyyy-MM-dd HH:mm:ss' (also culture-format date text passed as a string
 * parameter). The connection string is appSettings "ConnectionString".
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace DBManager
{
    public class SQLServer
    {
        const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        static SQLServer()
        {
            SqliteFunction.RegisterFunction(typeof(GetDate));
            SqliteFunction.RegisterFunction(typeof(ConvertDate));
        }

        static SqliteConnection Open()
        {
            string cs = ConfigurationManager.AppSettings["ConnectionString"];
            string dataDir = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
            if (dataDir != null) cs = cs.Replace("|DataDirectory|", dataDir.TrimEnd('/', '\\') + "/");
            SqliteConnection conn = new SqliteConnection(cs);
            conn.Open();
            return conn;
        }

        public static DataTable Query(string sql)
        {
            return Query(sql, null);
        }

        public static DataTable Query(string sql, SqlParameter[] parameters)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = Command(conn, sql, parameters))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                DataTable dt = new DataTable();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string name = reader.GetName(i);
                    dt.Columns.Add(dt.Columns.Contains(name) ? name + i : name, typeof(object));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++) values[i] = Value(reader, i);
                    dt.Rows.Add(values);
                }
                return dt;
            }
        }

        public static int ExecSql(string sql)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = Command(conn, sql, null))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        //在一个事务中执行全部语句,出错时全部回滚
        public static int BatchExecSql(object[] sqls, object[] parameterArrays)
        {
            using (SqliteConnection conn = Open())
            using (SqliteTransaction tran = conn.BeginTransaction())
            {
                int rows = 0;
                for (int i = 0; i < sqls.Length; i++)
                {
                    SqlParameter[] ps = parameterArrays != null && i < parameterArrays.Length ? parameterArrays[i] as SqlParameter[] : null;
                    using (SqliteCommand cmd = Command(conn, sqls[i].ToString(), ps))
                    {
                        cmd.Transaction = tran;
                        rows += cmd.ExecuteNonQuery();
                    }
                }
                tran.Commit();
                return rows;
            }
        }

        static object Value(SqliteDataReader reader, int i)
        {
            if (reader.IsDBNull(i)) return DBNull.Value;
            try
            {
                return reader.GetValue(i);
            }
            catch (FormatException)
            {
                //例如datetime列中保存了空字符串
                return reader.GetString(i);
            }
        }

        static SqliteCommand Command(SqliteConnection conn, string sql, SqlParameter[] parameters)
        {
            SqliteCommand cmd = conn.CreateCommand();
            cmd.CommandText = Translate(sql);
            if (parameters != null)
            {
                foreach (SqlParameter p in parameters)
                {
                    object v = p.Value ?? DBNull.Value;
                    if (v is DateTime) v = ((DateTime)v).ToString(DateFormat);
                    //SQL Server把区域格式的日期文本转换为datetime保存
                    if (v is string) v = DateText((string)v) ?? v;
                    cmd.Parameters.Add(new SqliteParameter(p.ParameterName, v));
                }
            }
            return cmd;
        }

        public static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"(\[dbo\]|\bdbo)\.", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bconvert\s*\(\s*varchar\s*\(\s*(\d+)\s*\)\s*,", "convert($1,", RegexOptions.IgnoreCase);
            Match top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
            // Only a TOP at the very start of the statement is rewritten; SQL Server also accepts
            // TOP in subqueries and in UPDATE or DELETE, and those reach SQLite unchanged.
            if (top.Success) sql = "Select " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            return Regex.Replace(sql, @"'([^']*)'", m => DateLiteral(m.Value, m.Groups[1].Value));
        }

        //SQL Server按当前区域格式转换日期文本,此处转换为保存的格式
        static string DateLiteral(string quoted, string text)
        {
            string d = DateText(text);
            return d == null ? quoted : "'" + d + "'";
        }

        //只转换DateTime.ToString()与短日期的格式,其他文本原样保存
        static string DateText(string text)
        {
            DateTimeFormatInfo f = CultureInfo.CurrentCulture.DateTimeFormat;
            DateTime d;
            if (!DateTime.TryParseExact(text, new[] { f.ShortDatePattern + " " + f.LongTimePattern, f.ShortDatePattern }, f, DateTimeStyles.None, out d)) return null;
            return d.ToString(DateFormat);
        }

        [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        class GetDate : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                // Returns text to the second, whereas SQL Server's getdate() returns a datetime
                // value with milliseconds.
                return DateTime.Now.ToString(DateFormat);
            }
        }

        //convert(varchar(n), x, 120):取日期文本的前n位
        [SqliteFunction(Name = "convert", Arguments = 3, FuncType = FunctionType.Scalar)]
        class ConvertDate : SqliteFunction
        {
            /// <summary>
            /// The style argument args[2] is ignored, and a date is always formatted as yyyy-MM-dd
            /// HH:mm:ss before truncation, which matches SQL Server only for style 120.
            /// </summary>
            public override object Invoke(object[] args)
            {
                if (args[1] == null || args[1] is DBNull) return null;
                DateTime d;
                string s = args[1] is DateTime ? ((DateTime)args[1]).ToString(DateFormat)
                    : DateTime.TryParse(args[1].ToString(), out d) ? d.ToString(DateFormat) : args[1].ToString();
                int n = Convert.ToInt32(args[0]);
                return s.Length > n ? s.Substring(0, n) : s;
            }
        }
    }
}
