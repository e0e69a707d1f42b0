/*
 * Loads, saves, deletes and lists product categories in db_ProductCategory, where ParentId points
 * a category at its parent. Loading fills the properties by reflection from one row and passes
 * nullable columns through DbReader.HackType. Save inserts when IDCode is empty and updates
 * otherwise. Delete refuses while child categories or products still reference the category. Save,
 * the final delete and GetList are scoped to Auth.getActiveCID_CODE().
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using DBManager;

namespace ERPBaseLib
{
    public class ProductCategory
    {
        public string IDCode { get; set; }
        public string CID_Code { get; set; }
        public string ParentId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable so Save can spot an unset value and default it: Enabled to 1 and SortCode to 0.
        /// </summary>
        public int? Enabled { get; set; }
        public int? SortCode { get; set; }
        /// <summary>
        /// On insert a set value is stored and otherwise the database time is used; updates always
        /// use the database time.
        /// </summary>
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }

        public ProductCategory()
        {
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal; null passes through and
        /// concatenates as empty text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Loads the category whose IDCode equals key. With no match or several matches, the object
        /// keeps its defaults.
        /// </summary>
        public ProductCategory(string key)
        {

            string sql = "Select * FROM db_ProductCategory Where IDCode='" + SqlText(key) + "'";
            DataTable dtRe = SQLServer.Query(sql);

            if (dtRe != null)
            {
                if (dtRe.Rows.Count == 1)
                {
                    foreach (var item in this.GetType().GetProperties())
                    {
                        if (item.PropertyType.Name.ToLower() == "int32")
                        {
                            int def = 0;
                            int.TryParse(dtRe.Rows[0][item.Name].ToString(), out def);
                            item.SetValue(this, def, null);
                        }
                        else if (item.PropertyType.Name.ToLower() == "double")
                        {
                            double def = 0f;
                            double.TryParse(dtRe.Rows[0][item.Name].ToString(), out def);
                            item.SetValue(this, def, null);
                        }
                        else if (item.PropertyType.Name.ToLower() == "decimal")
                        {
                            decimal def = 0;
                            decimal.TryParse(dtRe.Rows[0][item.Name].ToString(), out def);
                            item.SetValue(this, def, null);
                        }
                        else if (item.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                        {
                            continue;
                        }
                        else
                        {
                            // int? and DateTime? properties report the type name Nullable`1, miss
                            // the numeric branches and reach this one. The raw cell is then handed
                            // to DbReader.HackType together with the property type for conversion.
                            if (item.PropertyType.Name.ToLower() == "nullable`1")
                            {
                                item.SetValue(this, DbReader.HackType(dtRe.Rows[0][item.Name], item.PropertyType), null);
                            }
                            else
                            {
                                // String properties take the cell's text, so DBNull becomes an
                                // empty string.
                                item.SetValue(this, dtRe.Rows[0][item.Name].ToString(), null);
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Loads in the same way as the key constructor, but into an existing object; with no
        /// single match the current values stay.
        /// </summary>
        public void GetModel(string key)
        {

            string sql = "Select * FROM db_ProductCategory Where IDCode='" + SqlText(key) + "'";
            DataTable dtRe = SQLServer.Query(sql);

            if (dtRe != null)
            {
                if (dtRe.Rows.Count == 1)
                {
                    foreach (var item in this.GetType().GetProperties())
                    {
                        if (item.PropertyType.Name.ToLower() == "int32")
                        {
                            int def = 0;
                            int.TryParse(dtRe.Rows[0][item.Name].ToString(), out def);
                            item.SetValue(this, def, null);
                        }
                        else if (item.PropertyType.Name.ToLower() == "double")
                        {
                            double def = 0f;
                            double.TryParse(dtRe.Rows[0][item.Name].ToString(), out def);
                            item.SetValue(this, def, null);
                        }
                        else if (item.PropertyType.Name.ToLower() == "decimal")
                        {
                            decimal def = 0;
                            decimal.TryParse(dtRe.Rows[0][item.Name].ToString(), out def);
                            item.SetValue(this, def, null);
                        }
                        else if (item.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                        {
                            continue;
                        }
                        else
                        {
                            if (item.PropertyType.Name.ToLower() == "nullable`1")
                            {
                                item.SetValue(this, DbReader.HackType(dtRe.Rows[0][item.Name], item.PropertyType), null);
                            }
                            else
                            {
                                item.SetValue(this, dtRe.Rows[0][item.Name].ToString(), null);
                            }
                        }
                    }
                }
            }

        }

        public int Save()
        {
            bool IsInsert = true;
            string sql = "";
            if (this.IDCode == "" || this.IDCode == null)
            {
                IDCode = System.Guid.NewGuid().ToString().Replace("-", "").ToLower();
                IsInsert = true;
            }
            else
            {
                IsInsert = false;
            }
            // Fills unset values so the SQL below never has an empty numeric slot.
            if (!this.SortCode.HasValue) this.SortCode = 0;
            if (!this.Enabled.HasValue) this.Enabled = 1;

            if (IsInsert)
            {
                sql = "Insert into db_ProductCategory(IDCode,CID_Code,ParentId,Code,Name,Enabled,SortCode,ModifyDate,ModifyUserId)";
                // CID_Code comes from the active company rather than the property, and
                // ModifyUserId is written only here on insert.
                sql += " VALUES('" + SqlText(this.IDCode) + "','" + Auth.getActiveCID_CODE() + "','" + SqlText(this.ParentId) + "','" + SqlText(this.Code) + "','" + SqlText(this.Name) + "'," + this.Enabled + "," + this.SortCode + "," + (this.ModifyDate.HasValue ? "'" + this.ModifyDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "'" : "getdate()") + ",'" + SqlText(this.ModifyUserId) + "')";
            }
            else
            {
                // Leaves ModifyUserId unchanged and only matches a row in the active company.
                sql = "Update db_ProductCategory Set ParentId='" + SqlText(this.ParentId) + "',Code='" + SqlText(this.Code) + "',Name='" + SqlText(this.Name) + "',ModifyDate=getdate(),Enabled=" + this.Enabled + ",SortCode=" + this.SortCode + " WHERE IDCode='" + SqlText(this.IDCode) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "'";
            }
            int res = SQLServer.ExecSql(sql);
            return res;
        }

        /// <summary>
        /// Returns -1 without deleting when any category has this IDCode as ParentId or any product
        /// has it as CategoryCode; these checks are not limited to the active company. Otherwise it
        /// deletes within the active company and returns 0, whatever ExecSql reports.
        /// </summary>
        public int Delete()
        {
            string sql = "";

            //验证下面是否还有分类及物料
            sql = "Select code from db_ProductCategory Where ParentId='" + SqlText(this.IDCode) + "'";

            DataTable dtRe = SQLServer.Query(sql);

            if (dtRe != null)
            {
                if (dtRe.Rows.Count > 0)
                {
                    return -1;
                }
            }

            sql = "Select code from db_Product Where CategoryCode='" + SqlText(this.IDCode) + "'";

            dtRe = SQLServer.Query(sql);

            if (dtRe != null)
            {
                if (dtRe.Rows.Count > 0)
                {
                    return -1;
                }
            }

            sql = "Delete FROM db_ProductCategory WHERE IDCode='" + SqlText(this.IDCode) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "'";

            SQLServer.ExecSql(sql);
            return 0;
        }

        /// <summary>
        /// Same filter and order handling as Product.GetList, with every query limited to the
        /// active company's rows.
        /// </summary>
        public DataTable GetList(string strFields,string WhereSql,string strOrder)
        {
            string sql = "";
            if (strFields == "")
            {
                sql = "Select * FROM db_ProductCategory Where CID_Code='" + Auth.getActiveCID_CODE() + "' ";
            }
            else
            {
                sql = "Select " + strFields + " FROM db_ProductCategory Where CID_Code='" + Auth.getActiveCID_CODE() + "' ";
            }
            WhereSql = WhereSql.ToLower();
            strOrder = strOrder.ToLower();
            if (WhereSql != "")
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(WhereSql, @"^\s*and\b")) WhereSql = " and " + WhereSql;
            }
            if (strOrder != "")
            {
                if (strOrder.IndexOf("order") < 0) strOrder = " order by " + strOrder;
            }
            sql += WhereSql + strOrder;

            DataTable dtRe = SQLServer.Query(sql);

            return dtRe;
        }
    }
}
