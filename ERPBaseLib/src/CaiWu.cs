/*
 * Reads ledger figures for the company returned by Auth.getActiveCID_CODE: one account's income
 * and expenditure over a date range with its opening balance, account names, and whether a month
 * is closed. Each method builds SQL, runs it through SQLServer.Query and converts the returned
 * DataTable cells, falling back to zero or an empty name when rows are missing or a sum does not
 * parse.
 */
using System;
using System.Data;
using DBManager;
using System.Data.SqlClient;

namespace ERPBaseLib
{
    public class CaiWu
    {
        /// <summary>
        /// 获取某个科目在特定的期间内发生额
        /// </summary>
        /// <param name="startMoney">期初余额</param>
        public static void getKMFSE(string kmcode, DateTime d1, DateTime d2, out double startMoney, out double srMoney, out double zcMoney)
        {
            // Null codes become empty strings so every parameter carries a value.
            string code = kmcode ?? string.Empty;
            string cid = Auth.getActiveCID_CODE() ?? string.Empty;

            string fm = @"Select szType,ISNULL(SUM(mMoney),0) AS mMoney FROM 
                        db_szList WHERE kmCode=@kmCode 
                        AND ywDate Between @d1 AND @d2 AND CID_CODE=@CID_CODE
                        GROUP BY szType";
            SqlParameter[] sqlParams = new SqlParameter[]{
                new SqlParameter("@kmCode", code),
                new SqlParameter("@d1", d1.ToString("yyyy-MM-dd 00:00:00")),
                new SqlParameter("@d2", d2.ToString("yyyy-MM-dd 23:59:59")),
                new SqlParameter("@CID_CODE", cid)
            };
            DataTable temp = SQLServer.Query(fm, sqlParams);

            // GROUP BY yields at most one row per szType, so each total is set at most once; rows
            // of any other szType than 收入 or 支出 are ignored, and a type with no rows leaves its
            // total at zero.
            srMoney = zcMoney = 0;
            for (int i = 0; i < temp.Rows.Count; i++)
            {
                if (temp.Rows[i]["szType"].ToString() == "收入")
                    srMoney = double.Parse(temp.Rows[i]["mMoney"].ToString());
                if (temp.Rows[i]["szType"].ToString() == "支出")
                    zcMoney = double.Parse(temp.Rows[i]["mMoney"].ToString());
            }

            //计算期初余额
            startMoney = 0;
            string sql = "Select SUM(ISNULL(mMoney,0)) AS m FROM db_Caiwu_Account WHERE CID_Code=@CID_Code And Code=@Code";
            DataTable t1 = SQLServer.Query(sql, new SqlParameter[]{
                new SqlParameter("@CID_Code", cid),
                new SqlParameter("@Code", code)
            });
            // An aggregate without GROUP BY returns one row; when SUM is NULL the cell text does
            // not parse, and TryParse leaves startMoney at 0.
            if (t1.Rows.Count == 1)
            {
                double.TryParse(t1.Rows[0]["m"].ToString(), out startMoney);
            }

            // Only income and expenditure dated strictly before midnight of d1 adjust the stored
            // account balance, so the period itself is not counted twice.
            sql = "Select SUM(ISNULL(mMoney,0)) As m FROM db_szList WHERE CID_Code=@CID_Code AND szType='收入' AND  ywDate <@d1 And kmCode=@kmCode ";
            DataTable t2 = SQLServer.Query(sql, new SqlParameter[]{
                new SqlParameter("@CID_Code", cid),
                new SqlParameter("@d1", d1.ToString("yyyy-MM-dd 00:00:00")),
                new SqlParameter("@kmCode", code)
            });
            sql = "Select SUM(ISNULL(mMoney,0)) As m FROM db_szList WHERE CID_Code=@CID_Code AND szType='支出' AND  ywDate <@d1  And kmCode=@kmCode ";
            DataTable t3 = SQLServer.Query(sql, new SqlParameter[]{
                new SqlParameter("@CID_Code", cid),
                new SqlParameter("@d1", d1.ToString("yyyy-MM-dd 00:00:00")),
                new SqlParameter("@kmCode", code)
            });
            double w = 0, w1 = 0;
            if (t2.Rows.Count == 1)
                double.TryParse(t2.Rows[0]["m"].ToString(), out w);
            if (t3.Rows.Count == 1)
                double.TryParse(t3.Rows[0]["m"].ToString(), out w1);

            // Opening balance is the account total plus earlier income minus earlier expenditure,
            // for example 500 + 300 − 120 = 680.
            startMoney += (w - w1);
        }

        /// <summary>
        /// 根据科目编码获取科目名称
        /// </summary>
        public static string getKmName(string kmCode)
        {
            // Codes "1" and "2" map to fixed names without querying the database.
            if (kmCode == "1")
            {
                return "挂账";
            }
            else if (kmCode == "2")
            {
                return "现金";
            }
            else
            {
                SqlParameter[] sqlParams = new SqlParameter[]{
                    new SqlParameter("@Code",kmCode)
                };
                DataTable temp = SQLServer.Query("Select Name FROM db_Km WHERE Code=@Code", sqlParams);

                // Zero matching rows or several matching rows both give an empty name.
                if (temp.Rows.Count == 1)
                {
                    return temp.Rows[0][0].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 是否已经关账
        /// </summary>
        public static bool IsClose(int iYear, int iMonth)
        {
            // Any db_KJQ row for the given year, month and active company counts as closed.
            string sql = "Select ID FROM db_KJQ Where iYear=" + iYear + " AND iMonth=" + iMonth + " AND CID_Code=@CID_Code";

            DataTable temp = SQLServer.Query(sql, new SqlParameter[]{
                new SqlParameter("@CID_Code", Auth.getActiveCID_CODE() ?? string.Empty)
            });

            if (temp.Rows.Count > 0)
            {
                return true;
            }

            return false;
        }
    }
}
