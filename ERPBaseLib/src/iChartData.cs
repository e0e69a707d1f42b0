/*
 * Builds chart data for one year or one month of sales amounts, read from the sales header and
 * line tables for the active company and optionally for one product and one stock location. Each
 * method runs a grouped sum query, then walks every month or day of the period, so periods without
 * sales still get an entry with value 0. The result is a JavaScript array literal with unquoted
 * keys and single-quoted strings, not strict JSON, holding one object with name, value and color
 * per period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBManager;
using System.Data;
using System.Data.SqlClient;

namespace ERPBaseLib
{
    public class iChartData
    {
        /// <summary>
        /// 产品年销售趋势对比图表
        /// </summary>
        /// <param name="StockID"></param>
        /// <param name="ProductID"></param>
        /// <param name="Model"></param>
        /// <param name="Unit"></param>
        /// <param name="iYear"></param>
        /// <returns></returns>
        public static string SaleProductYearAmountChart(string StockID, string ProductID, string Model, string Unit, int iYear)
        {
            string strSQL = "";
            // The range covers the whole year down to the last second, for the BETWEEN clause.
            DateTime date1 = DateTime.Parse(iYear.ToString() + "-01-01 00:00:00");
            DateTime date2 = DateTime.Parse(iYear.ToString() + "-12-31 23:59:59");
            List<SqlParameter> param = new List<SqlParameter>();

            // The date bounds are parameters like the other filters. Style 120 cut
            // to seven characters groups rows by 'yyyy-MM'.
            strSQL = "Select convert(varchar(7),a.ywDate,120) As t_Month,ISNULL(SUM(b.Amount),0) AS Amount FROM db_Xiaoshou_Index a INNER JOIN db_Xiaoshou b ON a.IDKey=b.BillKey WHERE a.ywDate Between @date1 AND @date2 ";
            param.Add(new SqlParameter("@date1", date1));
            param.Add(new SqlParameter("@date2", date2));
            // A null ProductID is not equal to "", so it still adds the product filter and binds
            // empty strings for all three columns.
            if (ProductID != "")
            {
                strSQL += " AND b.ProductID=@ProductID AND b.Model=@Model AND b.Unit=@Unit ";
                param.Add(new SqlParameter("@ProductID", ProductID ?? ""));
                param.Add(new SqlParameter("@Model", Model ?? ""));
                param.Add(new SqlParameter("@Unit", Unit ?? ""));
            }
            strSQL += " AND a.CID_Code=@CID_Code ";
            // The company filter is always applied, using the code from Auth.getActiveCID_CODE().
            param.Add(new SqlParameter("@CID_Code", Auth.getActiveCID_CODE() ?? ""));
            if (StockID != "")
            {
                strSQL += " AND a.StockID=@StockID ";
                param.Add(new SqlParameter("@StockID", StockID ?? ""));
            }
            // The GROUP BY expression must match the selected t_Month expression exactly, or SQL
            // Server rejects the query.
            strSQL += "GROUP BY convert(varchar(7),a.ywDate,120)";

            DataTable dtbl = SQLServer.Query(strSQL, param.ToArray());

            string rtn = "[";
            #region 先记录下月并将金额设置为0

            for (int i = 1; i <= 12; i++)
            {
                string t_File = "";
                // Zero-padding makes the key match the query's format: for year Y, month 3 gives
                // 'Y-03' and month 11 gives 'Y-11'.
                if (i < 10)
                {
                    t_File = iYear + "-0" + i.ToString();
                }
                else
                {
                    t_File = iYear + "-" + i.ToString();
                }

                bool Fg = false;
                // A linear scan is enough, because the query returns at most twelve rows, one per
                // month.
                for (int j = 0; j < dtbl.Rows.Count; j++)
                {
                    if (dtbl.Rows[j]["t_Month"].ToString() == t_File)
                    {
                        // Months with sales carry the summed amount as a quoted string and one
                        // color; months without sales get an unquoted 0 and another color.
                        rtn += "{name:'" + i.ToString() + "月',value:'" + dtbl.Rows[j]["Amount"].ToString() + "',color:'#bc6666'},";
                        Fg = true;
                        break;
                    }
                }
                if (Fg != true)
                {
                    rtn += "{name:'" + i.ToString() + "月',value:0,color:'#9f7961'},";
                }
            }
            #endregion

            // Removes the comma left after the last object. The loop always adds twelve objects,
            // so the array is never empty.
            if (rtn.EndsWith(","))
                rtn = rtn.Substring(0, rtn.Length - 1);

            rtn += "]";

            return rtn;
        }

        /// <summary>
        ///  产品月销售趋势对比图表
        /// </summary>
        /// <param name="StockID"></param>
        /// <param name="ProductID"></param>
        /// <param name="Model"></param>
        /// <param name="Unit"></param>
        /// <param name="iYear"></param>
        /// <param name="iMonth"></param>
        /// <returns></returns>
        public static string SaleProductMonthAmountChart(string StockID, string ProductID, string Model, string Unit, int iYear, int iMonth)
        {
            string strSQL = "";
            // Month and day are passed to DateTime.Parse without zero-padding. DaysInMonth throws
            // ArgumentOutOfRangeException when iMonth is outside 1 to 12, and gives 29 for
            // February of a leap year.
            DateTime date1 = DateTime.Parse(iYear.ToString() + "-" + iMonth.ToString() + "-01 00:00:00");
            DateTime date2 = DateTime.Parse(iYear.ToString() + "-" + iMonth.ToString() + "-" + DateTime.DaysInMonth(iYear, iMonth) + " 23:59:59");
            List<SqlParameter> param = new List<SqlParameter>();

            // Style 120 cut to ten characters groups rows by day as 'yyyy-MM-dd'.
            strSQL = "Select convert(varchar(10),a.ywDate,120) As t_Day,ISNULL(SUM(b.Amount),0) AS Amount FROM db_Xiaoshou_Index a INNER JOIN db_Xiaoshou b ON a.IDKey=b.BillKey WHERE a.ywDate Between @date1 AND @date2 ";
            param.Add(new SqlParameter("@date1", date1));
            param.Add(new SqlParameter("@date2", date2));
            if (ProductID != "")
            {
                strSQL += " AND b.ProductID=@ProductID AND b.Model=@Model AND b.Unit=@Unit ";
                param.Add(new SqlParameter("@ProductID", ProductID ?? ""));
                param.Add(new SqlParameter("@Model", Model ?? ""));
                param.Add(new SqlParameter("@Unit", Unit ?? ""));
            }
            strSQL += " AND a.CID_Code=@CID_Code ";
            param.Add(new SqlParameter("@CID_Code", Auth.getActiveCID_CODE() ?? ""));
            if (StockID != "")
            {
                strSQL += " AND a.StockID=@StockID ";
                param.Add(new SqlParameter("@StockID", StockID ?? ""));
            }
            strSQL += "GROUP BY convert(varchar(10),a.ywDate,120)";

            DataTable dtbl = SQLServer.Query(strSQL, param.ToArray());

            #region 记录下月

            string rtn = "[";
            for (int i = 1; i <= DateTime.DaysInMonth(iYear, iMonth); i++)
            {
                // Reformatting pads month and day so the key matches t_Day: year Y, month 3, day 7
                // gives 'Y-03-07'.
                string t_File = DateTime.Parse(iYear + "-" + iMonth + "-" + i.ToString()).ToString("yyyy-MM-dd");

                bool Fg = false;
                for (int j = 0; j < dtbl.Rows.Count; j++)
                {
                    if (dtbl.Rows[j]["t_Day"].ToString() == t_File)
                    {
                        // Labels show only month and day, as 'MM-dd', because the whole chart lies
                        // in one month.
                        rtn += "{name:'" + DateTime.Parse(t_File).ToString("MM-dd") + "',value:'" + dtbl.Rows[j]["Amount"].ToString() + "',color:'#bc6666'},";
                        Fg = true;
                        break;
                    }
                }
                if (Fg != true)
                {
                    rtn += "{name:'" + DateTime.Parse(t_File).ToString("MM-dd") + "',value:0,color:'#9f7961'},";
                }
            }
            #endregion

            // DaysInMonth is at least 28, so there is always a trailing comma to remove.
            if (rtn.EndsWith(","))
                rtn = rtn.Substring(0, rtn.Length - 1);

            rtn += "]";

            return rtn;
        }
    }
}
