/*
 * Groups stateless helpers for new key strings, lenient number and date conversion, a row count
 * against any table and column, and classifying warehouse bill names as inbound or outbound. Only
 * ExistsInTable touches the database. It quotes its table and field names through QuoteName and
 * binds the value as a parameter.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using DBManager;
using System.Data;

namespace ERPBaseLib
{
    public static class CommonHelper
    {
        /// <summary>
        /// Guid,转换为32位小写(转换之后)单据主键
        /// </summary>
        public static string GetGuid
        {
            // Each read makes a new GUID. Removing the four hyphens from the 36-character form
            // leaves 32 lowercase hex characters.
            get { return Guid.NewGuid().ToString().ToLower().Replace("-", ""); }
        }

        /// <summary>
        /// 转换为日期格式
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static DateTime? ToDateTime(object obj)
        {
            // Null or empty gives null; any other text goes through DateTime.Parse under the
            // current culture and throws FormatException if it is not a date.
            if (obj != null && obj.ToString() != "")
                return DateTime.Parse(obj.ToString());

            return null;
        }

        /// <summary>
        /// 转换为int?类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Int32? ToInt32(object obj)
        {
            // Unlike GetInt, text that is not a whole number, such as "12.5", throws
            // FormatException instead of falling back.
            if (obj != null && obj.ToString() != "")
                return int.Parse(obj.ToString());

            return null;
        }

        /// <summary>
        /// Int类型转换，出错时的值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="exceptionvalue"></param>
        /// <returns></returns>
        public static int GetInt(object obj, int exceptionvalue)
        {
            if (obj == null)
                return exceptionvalue;
            if (string.IsNullOrEmpty(obj.ToString()))
                return exceptionvalue;

            int i = exceptionvalue;
            try
            {
                // Convert.ToInt32 rounds numeric objects to even, so a double 12.5 gives 12 and
                // 13.5 gives 14, while a string "12.5" or "abc" throws and exceptionvalue is
                // returned.
                i = Convert.ToInt32(obj);
            }
            catch
            {
                i = exceptionvalue;
            }
            return i;
        }

        public static int GetInt(object obj)
        {
            if (obj != null)
            {
                int i;
                // A failed TryParse leaves i at 0, so "abc" and "12.5" both return 0.
                int.TryParse(obj.ToString(), out i);
                return i;
            }
            return 0;
        }

        /// <summary>
        /// 去掉类型的字符串中后面所有的0
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string AmountFormat(object obj)
        {
            if (obj != null)
            {
                decimal i;
                decimal.TryParse(obj.ToString(), out i);
                return i.ToString("0.############################");
            }
            return "0";
        }

        /// <summary>
        /// 判断一些值()是否存在,返回值 等于1即存在
        /// </summary>
        /// <param name="Table">表名</param>
        /// <param name="Field">字段名</param>
        /// <param name="Value">具体值</param>
        /// <returns></returns>
        public static int ExistsInTable(string Table, string Field, string Value)
        {
            // Table and column names cannot be SQL parameters, so they are bracket-quoted, and
            // only the value is bound as @Value. The result is the number of matches, so it can be
            // greater than 1.
            string strSQL = "Select Count(*) FROM " + QuoteName(Table) + " WHERE " + QuoteName(Field) + "=@Value";
            SqlParameter[] param = new SqlParameter[] {
                    new SqlParameter("@Value",Value)
                };

            DataTable dtbl = SQLServer.Query(strSQL, param);
            if (dtbl != null)
            {
                if (dtbl.Rows.Count == 1)
                {
                    // Count(*) always yields one row, so this returns the number of matching rows.
                    return int.Parse(dtbl.Rows[0][0].ToString());
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Quotes each dot-separated part on its own, removing any existing brackets first so they
        /// are not doubled: "dbo.[db_Company]" becomes "[dbo].[db_Company]".
        /// </summary>
        private static string QuoteName(string name)
        {
            SqlCommandBuilder builder = new SqlCommandBuilder();
            string[] parts = name.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = builder.QuoteIdentifier(builder.UnquoteIdentifier(parts[i].Trim()));
            }
            return string.Join(".", parts);
        }

        /// <summary>
        /// 是否入库单
        /// </summary>
        /// <param name="billName"></param>
        /// <returns></returns>
        public static bool IsInBill(string billName)
        {
            // Matching is exact and case-sensitive on the listed bill names; any other name,
            // including null, returns false.
            if (billName == "采购入库单" || billName == "调入单" || billName == "售后服务单" || billName == "售后原返单" || billName == "售后入库单" || billName == "拆卸入库单" || billName == "入库单")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checked separately from IsInBill, so a name in neither list counts as neither inbound
        /// nor outbound.
        /// </summary>
        public static bool IsOutBill(string billName)
        {
            if (billName == "销售出库单" || billName == "调出单" || billName == "发货出库单" || billName == "售后出库单" || billName == "拆卸出库单" || billName == "移仓单" || billName == "出库单" || billName == "调拨单")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
