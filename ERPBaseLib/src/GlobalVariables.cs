/*
 * Looks up a company's name from its company code with a parameterized query, giving an empty
 * string when there is not exactly one match.
 */
using DBManager;
using System.Data;
using System.Data.SqlClient;

namespace ERPBaseLib
{
    public static class GlobalVariables
    {

        /// <summary>
        /// 根据公司代码获取公司名称
        /// </summary>
        /// <param name="cid_code"></param>
        /// <returns></returns>
        public static string getCompany(string cid_code)
        {
            // A null code is bound as an empty string, so the query still runs.
            SqlParameter[] param = new SqlParameter[] {
                    new SqlParameter("@CID_CODE", cid_code ?? "")
                };
            DataTable dtbl = SQLServer.Query("Select CompanyName From db_Company WHERE CID_CODE=@CID_CODE", param);
            // Zero rows and more than one row for the same code both give an empty string.
            if (dtbl.Rows.Count == 1)
            {
                return dtbl.Rows[0]["CompanyName"].ToString();
            }
            else
            {
                return "";
            }
        }
    }
}
