/*
 * Maps one row of BPMS_CustomerCategory to the properties and back, with SQL assembled as text and
 * quotes in values doubled by Esc. Loading fills each property by reflection from the column of
 * the same name. Save inserts or updates depending on whether CategoryID is set, Delete refuses
 * while child categories or customers refer to the row, and GetList queries the active company's
 * rows.
 */
using System;
using System.Linq;
using System.Data;

namespace ERPBaseLib
{
    public class CustomerCategory
    {
        public string CategoryID { get; set; }
        /// <summary>
        /// Save writes this value as given, while Delete and GetList filter by
        /// Auth.getActiveCID_CODE() instead.
        /// </summary>
        public string CID_Code { get; set; }
        public string ParentId { get; set; }
        public string Code { get; set; }
        public string FullName { get; set; }
        public int Enabled { get; set; }
        public int SortCode { get; set; }
        /// <summary>
        /// Insert takes the creation time from getdate() and the creator from Auth.getUserName(),
        /// not from these properties, and Update leaves both columns alone.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public CustomerCategory()
        {
        }

        /// <summary>
        /// Loads the row whose CategoryID equals key. With a null table, or with other than exactly
        /// one row, every property keeps its default (null strings, zero ints, DateTime.MinValue).
        /// </summary>
        public CustomerCategory(string key)
        {
            string sql = "Select * FROM BPMS_CustomerCategory Where CategoryID='" + Esc(key) + "'";
            DataTable tb = DBManager.SQLServer.Query(sql);
            if (tb != null)
            {
                if (tb.Rows.Count == 1)
                {
                    // The property type's name picks the conversion; a property with no column of
                    // the same name makes the row indexer throw.
                    foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
                    {
                        if (p.PropertyType.Name.ToLower() == "int32")
                        {
                            int i = 0;
                            // TryParse leaves 0 on failure, so empty or non-numeric text reads as
                            // 0.
                            int.TryParse(tb.Rows[0][p.Name].ToString(), out i);
                            p.SetValue(this, i, null);
                        }
                        else if (p.PropertyType.Name.ToLower() == "double")
                        {
                            double i = 0;
                            double.TryParse(tb.Rows[0][p.Name].ToString(), out i);
                            p.SetValue(this, i, null);
                        }
                        else if (p.PropertyType.Name.ToLower() == "decimal")
                        {
                            decimal i = 0;
                            decimal.TryParse(tb.Rows[0][p.Name].ToString(), out i);
                            p.SetValue(this, i, null);
                        }
                        else if (p.PropertyType.Name.ToLower() == "datetime")
                        {
                            DateTime i = DateTime.Now;
                            // A failed TryParse sets MinValue, so an empty or invalid date reads
                            // as DateTime.MinValue, not the current time.
                            DateTime.TryParse(tb.Rows[0][p.Name].ToString(), out i);
                            p.SetValue(this, i, null);
                        }
                        else if (p.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                        {
                            continue;
                        }
                        else
                        {
                            // String properties get the column's ToString(), so a DBNull column
                            // becomes an empty string rather than null.
                            p.SetValue(this, tb.Rows[0][p.Name].ToString(), null);
                        }
                    }
                }
            }


        }

        private static string Esc(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Applies the same mapping as the key constructor to an existing instance; when other than
        /// exactly one row matches, the current values stay.
        /// </summary>
        public void GetModel(string key)
        {
            string sql = "Select * FROM BPMS_CustomerCategory Where CategoryID='" + Esc(key) + "'";
            DataTable tb = DBManager.SQLServer.Query(sql);
            if (tb != null)
            {
                if (tb.Rows.Count == 1)
                {
                    foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
                    {
                        if (p.PropertyType.Name.ToLower() == "int32")
                        {
                            int i = 0;
                            int.TryParse(tb.Rows[0][p.Name].ToString(), out i);
                            p.SetValue(this, i, null);
                        }
                        else if (p.PropertyType.Name.ToLower() == "double")
                        {
                            double i = 0;
                            double.TryParse(tb.Rows[0][p.Name].ToString(), out i);
                            p.SetValue(this, i, null);
                        }
                        else if (p.PropertyType.Name.ToLower() == "decimal")
                        {
                            decimal i = 0;
                            decimal.TryParse(tb.Rows[0][p.Name].ToString(), out i);
                            p.SetValue(this, i, null);
                        }
                        else if (p.PropertyType.Name.ToLower() == "datetime")
                        {
                            DateTime i = DateTime.Now;
                            DateTime.TryParse(tb.Rows[0][p.Name].ToString(), out i);
                            p.SetValue(this, i, null);
                        }
                        else if (p.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                        {
                            continue;
                        }
                        else
                        {
                            p.SetValue(this, tb.Rows[0][p.Name].ToString(), null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns ExecSql's result, or -1 with no SQL run when ParentId equals CategoryID.
        /// </summary>
        public int Save()
        {
            bool bl = true;
            string sql = "";
            if (CategoryID == "" || CategoryID == null)
            {
                // A new id is a GUID written as 32 lowercase hex digits without dashes, and it
                // stays on the object after the insert.
                CategoryID = Guid.NewGuid().ToString().Replace("-", "").ToLower();
                bl = true;
            }
            else
            {
                bl = false;
            }

            if (ParentId == CategoryID)
            {
                return -1 ;
            }

            if (bl == true)
            {//新加
                sql = @"Insert into BPMS_CustomerCategory(CategoryID,CID_Code,ParentId,Code,FullName,Enabled,SortCode,CreateDate,CreateUserId)";
                sql = sql + " VALUES('" + Esc(CategoryID) + "','" + Esc(CID_Code) + "','" + Esc(ParentId) + "','" + Esc(Code) + "','" + Esc(FullName) + "'," + Enabled + "," + SortCode + ",getdate(),'" + Esc(Auth.getUserName()) + "')";
            }
            else
            {//修改

                // Matches on both CategoryID and the object's CID_Code, with NULL read as empty,
                // so a row under another code is not changed. CID_Code itself is never updated.
                sql = "Update BPMS_CustomerCategory Set ParentId='" + Esc(ParentId) + "',Code='" + Esc(Code) + "',FullName='" + Esc(FullName) + "',Enabled=" + Enabled + ",SortCode=" + SortCode + " WHERE CategoryID='" + Esc(CategoryID) + "' AND ISNULL(CID_Code,'')='" + Esc(CID_Code) + "'";

            }
            int ret = DBManager.SQLServer.ExecSql(sql);
            return ret;

        }

        /// <summary>
        /// Returns -1 without deleting when any category has this one as ParentId or any
        /// BPMS_Customer row has this CategoryID; otherwise it returns 0, whatever the delete
        /// affected.
        /// </summary>
        public int Delete()
        {
            string sql = "";
            sql = "Select code from BPMS_CustomerCategory Where ParentId='" + Esc(this.CategoryID) + "'";
            DataTable tb = DBManager.SQLServer.Query(sql);
            if (tb != null)
            {
                if (tb.Rows.Count > 0)
                {
                    return -1;
                }
            }

            sql = "Select code from BPMS_Customer Where CategoryID='" + Esc(this.CategoryID) + "'";
            tb = DBManager.SQLServer.Query(sql);
            if (tb != null)
            {
                if (tb.Rows.Count > 0)
                {
                    return -1;
                }
            }


            // Here CID_Code is compared directly, so, unlike in the update, a row whose CID_Code
            // is NULL never matches.
            sql = "Delete FROM BPMS_CustomerCategory WHERE CategoryID='" + Esc(this.CategoryID) + "' AND CID_Code='" + Esc(Auth.getActiveCID_CODE()) + "'";
            DBManager.SQLServer.ExecSql(sql);
            return 0;

        }

        /// <summary>
        /// strFields is inserted as the column list, with "" meaning all columns. WhereSql is added
        /// after " and ", and strOrder gets " order by " in front unless it already contains
        /// "order".
        /// </summary>
        public DataTable GetList(string strFields, string WhereSql, string strOrder)
        {
            string sql = "";
            if (strFields == "")
            {
                sql = "Select * FROM BPMS_CustomerCategory Where ISNULL(CID_Code,'')='" + Esc(Auth.getActiveCID_CODE()) + "' ";
            }
            else
            {
                sql = "Select " + strFields + " FROM BPMS_CustomerCategory Where ISNULL(CID_Code,'')='" + Esc(Auth.getActiveCID_CODE()) + "' ";
            }
            // Both fragments are lowercased whole, quoted values included, and a null argument
            // throws here.
            WhereSql = WhereSql.ToLower();
            strOrder = strOrder.ToLower();
            
            if (WhereSql != "")
            {
                WhereSql = " and " + WhereSql;
            }

            if (strOrder != "")
            {
                // E.g. "SortCode" becomes " order by sortcode".
                if (strOrder.IndexOf("order") < 0)
                    strOrder = " order by " + strOrder;
            }
            sql = sql + WhereSql + strOrder;
            DataTable tb = DBManager.SQLServer.Query(sql);
            return tb;

        }
    }
}
