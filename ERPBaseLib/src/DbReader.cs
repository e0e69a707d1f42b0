/*
 * Converts a raw database value to a type, giving null for null, DBNull or empty text; for int?
 * the underlying int is used, so "5" becomes a boxed 5.
 */
using System;

namespace ERPBaseLib
{
    public class DbReader
    {
        /// <summary>
        /// 把数据库值转换为可空类型的值,DBNull为null
        /// </summary>
        public static object HackType(object value, Type type)
        {
            if (value == null || value == DBNull.Value || value.ToString() == "") return null;
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            return Convert.ChangeType(value, t);
        }
    }
}
