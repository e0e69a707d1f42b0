/*
 * Hands out formatted sequence numbers per company and name from sys_AutoCode in two steps.
 * getCode reads the stored counter and formats the next value without writing it back; the caller
 * then stores newValue with UpdateCode so the following call moves on. Overloads without cid use
 * the active company from the login ticket.
 */
using System;
using System.Data;
using DBManager;
using System.Web;

namespace ERPBaseLib
{
    public class AutoCode
    {
        public static string getCode(string name, out int newValue)
        {
            DataTable T = SQLServer.Query("Select ISNULL(AutoValue,0) AS AutoValue,ISNULL(LastCode,'') AS LastCode,FmtString FROM sys_AutoCode WHERE CID_Code='" + Auth.Escape(Auth.getActiveCID_CODE()) + "' AND Name='" + Auth.Escape(name) + "'");
            if (T.Rows.Count == 1)
            {
                int v = int.Parse(T.Rows[0]["AutoValue"].ToString());
                string fmtString = T.Rows[0]["FmtString"].ToString();
                // With AutoValue 41 and FmtString PO{0:D5}, the code is PO00042 and newValue is
                // 42; a NULL counter reads as 0, so the first code uses 1.
                string sValue = String.Format(fmtString, v + 1);
                newValue = v + 1;
                return sValue;
            }
            // No matching row gives newValue 0 and an empty code.
            newValue = 0;
            return "";
 
        }
        //返回用户各种类型编号。
        public static string getCode(string name, out int newValue,string cid)
        {
            DataTable T = SQLServer.Query("Select ISNULL(AutoValue,0) AS AutoValue,ISNULL(LastCode,'') AS LastCode,FmtString FROM sys_AutoCode WHERE CID_Code='" + Auth.Escape(cid) + "' AND Name='" + Auth.Escape(name) + "'");
            if (T.Rows.Count == 1)
            {
                int v = int.Parse(T.Rows[0]["AutoValue"].ToString());
                string fmtString = T.Rows[0]["FmtString"].ToString();
                string sValue = String.Format(fmtString, v + 1);
                newValue = v + 1;
                return sValue;
            }
            newValue = 0;
            return "";

        }
        public static void UpdateCode(string name, int v)
        {
            // v goes into the SQL as plain digits; until this runs, getCode keeps returning the
            // same code, and if no row matches nothing is written.
            string sql = "Update sys_AutoCode Set AutoValue=" + v + " WHERE name='" + Auth.Escape(name) + "' AND cid_code='" + Auth.Escape(Auth.getActiveCID_CODE()) + "'";
            SQLServer.ExecSql(sql);
        }
        public static void UpdateCode(string name, int v,string cid)
        {
            string sql = "Update sys_AutoCode Set AutoValue=" + v + " WHERE name='" + Auth.Escape(name) + "' AND cid_code='" + Auth.Escape(cid) + "'";
            SQLServer.ExecSql(sql);
            
        }
    }
}
