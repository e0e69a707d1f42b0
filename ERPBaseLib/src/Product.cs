/*
 * Loads, saves, deletes and lists product rows in db_Product, together with their image rows in
 * db_ProductImage and extra-field rows in db_ProductExtFields. It also works out a stock quantity
 * and average cost from a monthly report table and a ledger table. The key constructor and
 * GetModel fill each non-list property by reflection from one matching row, then rebuild the
 * ProductImages and ExtFields lists from their own tables. AddProduct first syncs those child rows
 * by id, then inserts or updates the product row, so the logo id picked from the images is ready
 * in time. Company scoping comes from Auth.getActiveCID_CODE in Delete and GetStockAmount, while
 * AddProduct's update filters on the object's own CID_Code.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using DBManager;

namespace ERPBaseLib
{
    public class Product
    {
        /// <summary>
        /// Primary key. AddProduct treats null or empty as a new product and fills it with a
        /// 32-character lowercase hex GUID.
        /// </summary>
        public string IDCode { get; set; }
        /// <summary>
        /// Company code. AddProduct's update only matches a stored row whose CID_Code equals this
        /// value.
        /// </summary>
        public string CID_Code { get; set; }
        public string CategoryCode { get; set; }
        public string Code { get; set; }
        public string UnionCode { get; set; }
        public string qrCode { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// AddProduct overwrites this from ProductName through CnPingyin before each save, so a
        /// value set by a caller is not kept.
        /// </summary>
        public string Pinying { get; set; }
        public string Model { get; set; }
        public string MadeInCompany { get; set; }
        public string Unit { get; set; }

        public string Unit2 { get; set; }
        public decimal U1ToU2 { get; set; }

        /// <summary>
        /// Id of the image used as logo. Both loading and saving fall back to the first image when
        /// this is empty.
        /// </summary>
        public string LogoUrlIDCode { get; set; }
        public string BatchCode { get; set; }
        public string CostType { get;set; }
        public string StockID { get; set; }
        public string StockArea { get; set; }
        public decimal cgPrice { get; set; }
        public decimal cgPrice2 { get; set; }
        public decimal cgPrice3 { get; set; }
        public decimal xsPrice { get; set; }
        public decimal xsPrice2 { get; set; }
        public decimal xsPrice3 { get; set; }
        public decimal backPrice { get; set; }
        public decimal cbPrice { get; set; }
        public decimal curr_xsPrice { get; set; }
        public decimal vipPrice { get; set; }
        public int Enabled { get; set; }
        public int inMobile { get; set; }
        public int MaxAmount { get; set; }
        public int MinAmount { get; set; }

        public string Material { get; set; }
        public string Color { get; set; }
        public string Size { get; set; }
        public string Container { get; set; }

        /// <summary>
        /// Image child rows. AddProduct inserts entries that have no IDcode and deletes stored
        /// images missing from the list; a null list leaves stored images untouched.
        /// </summary>
        public List<TProductImage> ProductImages { get; set; }
        /// <summary>
        /// Extra-field child rows, synced by AddProduct like the images, except that existing
        /// entries are updated; a null list leaves stored fields untouched.
        /// </summary>
        public List<TExtField> ExtFields { get; set; }

        /// <summary>
        /// Starts both child lists empty rather than null. The key constructor does not run this,
        /// so its lists stay null when no single row matches.
        /// </summary>
        public Product()
        {
            ProductImages = new List<TProductImage>();
            ExtFields = new List<TExtField>();
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. it's
        /// becomes it''s. Null passes through and concatenates as empty text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Loads the product whose IDCode equals key. When the query returns no row or more than
        /// one, nothing is set and the properties keep their defaults.
        /// </summary>
        public Product(string key)
        {

            string sql = "Select * FROM db_Product Where IDCode='" + SqlText(key) + "'";
            DataTable dtRe = SQLServer.Query(sql);

            if (dtRe != null)
            {
                if (dtRe.Rows.Count == 1)
                {
                    DataTable dtImages = null;
                    DataTable dtFields = null;

                    // Each public property except the list-typed ones is read from the column with
                    // the same name, so every such column must exist in db_Product or the row
                    // indexer throws.
                    foreach (var item in this.GetType().GetProperties())
                    {
                        // Dispatch uses the CLR type name. Int32 and Decimal values are parsed
                        // with TryParse and become 0 when the cell is DBNull or not numeric.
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
                            // String properties take the cell's text. DBNull gives an empty
                            // string, which the logo check below relies on.
                            item.SetValue(this, dtRe.Rows[0][item.Name].ToString(), null);
                        }
                    }

                    // ISNULL turns a missing flag into 0 so int.Parse below succeeds. Ordering by
                    // flag puts the lowest flag first, and that image becomes the default logo.
                    dtImages = SQLServer.Query("Select IDCode,ImagePath,ImageUrl,ISNULL(ImageFLag,'0') As ImageFLag FROM db_ProductImage Where ProductIDCode='" + SqlText(key) + "' ORDER BY ImageFLag ASC");

                    this.ProductImages = new List<TProductImage>();
                    for (int i = 0; i < dtImages.Rows.Count; i++)
                    {
                        TProductImage modelImage = new TProductImage();
                        modelImage.IDcode = dtImages.Rows[i]["idcode"].ToString();
                        modelImage.Path = dtImages.Rows[i]["ImagePath"].ToString();
                        modelImage.Url = dtImages.Rows[i]["ImageUrl"].ToString();
                        modelImage.Flag = int.Parse(dtImages.Rows[i]["ImageFLag"].ToString());
                        this.ProductImages.Add(modelImage);
                    }

                    // With at least one image and an empty logo id, the first image in flag order
                    // becomes the logo on this object only; nothing is written back to the
                    // database.
                    if (dtImages.Rows.Count == 1 && this.LogoUrlIDCode == "")
                    {
                        this.LogoUrlIDCode = dtImages.Rows[0]["IDCode"].ToString();
                    }
                    else if (dtImages.Rows.Count > 1 && this.LogoUrlIDCode == "")
                    {
                        this.LogoUrlIDCode = dtImages.Rows[0]["IDCode"].ToString();
                    }


                    dtFields = SQLServer.Query("Select * FROM db_ProductExtFields Where ProductIDCode='" + SqlText(key) + "'");

                    this.ExtFields = new List<TExtField>();
                    for (int i = 0; i < dtFields.Rows.Count; i++)
                    {
                        TExtField modelExt = new TExtField();
                        modelExt.IDCode = dtFields.Rows[i]["idcode"].ToString();
                        modelExt.FieldName = dtFields.Rows[i]["fieldName"].ToString();
                        modelExt.FieldValue = dtFields.Rows[i]["fieldValue"].ToString();
                        this.ExtFields.Add(modelExt);
                    }
                }
            }

        }

        /// <summary>
        /// Saves the child rows and then the product row, and returns ExecSql's result for the
        /// product statement only; results of the child statements are ignored.
        /// </summary>
        public int AddProduct()
        {
            bool IsInsert = true;
            string sql = "";
            // Whether IDCode is set decides insert versus update on its own; no lookup checks
            // whether the row already exists.
            if (this.IDCode == "" || this.IDCode == null)
            {
                IDCode = System.Guid.NewGuid().ToString().Replace("-", "").ToLower();
                IsInsert = true;
            }
            else
            {
                IsInsert = false;
            }

            string strImageCode = "";
            if (this.ProductImages != null)
            {
                for (int i = 0; i < this.ProductImages.Count; i++)
                {
                    // A new image gets a fresh id and is inserted with an empty ImagePath, then
                    // the id is written back into the list. ProductImages holds structs, so the
                    // element is copied, changed and stored back.
                    if (this.ProductImages[i].IDcode == "" || this.ProductImages[i].IDcode == null)
                    {
                        string imgCode = System.Guid.NewGuid().ToString().Replace("-", "").ToLower();
                        // Every kept id, new or old, is collected as a quoted comma-separated
                        // list, e.g. 'a1','b2', for the NOT IN filter below.
                        strImageCode += "'" + imgCode + "',";
                        sql = "Insert into db_ProductImage(IDCode,ProductIDCode,ImageUrl,ImagePath,ImageFLag) ";
                        sql += "Values('" + imgCode + "','" + SqlText(this.IDCode) + "','" + SqlText(this.ProductImages[i].Url) + "','',"+this.ProductImages[i].Flag+")";
                        SQLServer.ExecSql(sql);
                        TProductImage model = this.ProductImages[i];
                        model.IDcode = imgCode;
                        this.ProductImages[i] = model;
                    }
                    else
                    {
                        strImageCode += "'" + SqlText(this.ProductImages[i].IDcode) + "',";
                    }

                    // Inside the loop, so when no logo is set the first image in list order,
                    // already holding its id, becomes the logo. This must happen before the
                    // product statement, because LogoUrlIDCode is one of its columns.
                    if (this.LogoUrlIDCode == "" || this.LogoUrlIDCode == null)
                    {
                        this.LogoUrlIDCode = ProductImages[i].IDcode;
                    }
                }

                if (strImageCode.EndsWith(",")) strImageCode = strImageCode.Substring(0, strImageCode.Length - 1);

                // Deletes this product's stored images that are absent from the list. With an
                // empty list the NOT IN part is left off, so all of the product's images go. Kept
                // images are not rewritten, so a changed Url on an existing entry is not saved.
                sql = "Delete FROM db_ProductImage WHERE ProductIDCode='" + SqlText(this.IDCode) + "'";
                if (strImageCode.Length > 0)
                {
                    sql += " AND IDCode NOT IN(" + strImageCode + ")";
                }
                SQLServer.ExecSql(sql);
            }

            strImageCode = "";
            if (this.ExtFields != null)
            {
                for (int i = 0; i < this.ExtFields.Count; i++)
                {
                    // New fields are inserted and get their id written back with the same
                    // copy-and-store step. Existing fields are updated in place, unlike images.
                    if (this.ExtFields[i].IDCode == "" || this.ExtFields[i].IDCode == null)
                    {
                        string imgCode = System.Guid.NewGuid().ToString().Replace("-", "").ToLower();
                        strImageCode += "'" + imgCode + "',";
                        sql = "Insert into db_ProductExtFields(IDCode,ProductIDCode,FieldName,FieldValue) ";
                        sql += "Values('" + imgCode + "','" + SqlText(this.IDCode) + "','" + SqlText(this.ExtFields[i].FieldName) + "','" + SqlText(this.ExtFields[i].FieldValue) + "')";
                        SQLServer.ExecSql(sql);
                        TExtField model = this.ExtFields[i];
                        model.IDCode = imgCode;
                        this.ExtFields[i] = model;
                    }
                    else
                    {
                        sql = "Update db_ProductExtFields SET FieldName='" + SqlText(this.ExtFields[i].FieldName) + "',FieldValue='" + SqlText(this.ExtFields[i].FieldValue)+"' WHERE IDCode='" + SqlText(this.ExtFields[i].IDCode)+"'";
                        SQLServer.ExecSql(sql);
                        strImageCode += "'" + SqlText(this.ExtFields[i].IDCode) + "',";
                    }
                }

                if (strImageCode.EndsWith(",")) strImageCode = strImageCode.Substring(0, strImageCode.Length - 1);

                // Same rule as for images: stored fields missing from the list are deleted, and an
                // empty list deletes them all.
                sql = "Delete FROM db_ProductExtFields WHERE ProductIDCode='" + SqlText(this.IDCode) + "'";
                if (strImageCode.Length > 0)
                {
                    sql += " AND IDCode NOT IN(" + strImageCode + ")";
                }
                SQLServer.ExecSql(sql);
            }


            this.Pinying = CnPingyin.PinyinString(this.ProductName);

            if (IsInsert)
            {
                // New rows always get SortCode 0. Numeric properties are concatenated unquoted,
                // and text goes through SqlText.
                sql = "Insert into db_Product(IDCode,CID_Code,CategoryCode,Code,UnionCode,Unit2,U1ToU2,qrCode,ProductName,Pinying,Model,MadeInCompany,Unit,LogoUrlIDCode,BatchCode,CostType,StockID,Color,Material,Size,Container,backPrice,cgPrice2,cgPrice3,cbPrice,StockArea,cgPrice,xsPrice,xsPrice2,xsPrice3,curr_xsPrice,vipPrice,Enabled,SortCode,inMobile,MaxAmount,MinAmount)";
                sql += " VALUES('" + SqlText(this.IDCode) + "','" + SqlText(this.CID_Code) + "','" + SqlText(this.CategoryCode) + "','" + SqlText(this.Code) + "','" + SqlText(this.UnionCode) + "','" + SqlText(this.Unit2) + "'," + this.U1ToU2 + ",'" + SqlText(this.qrCode) + "','" + SqlText(this.ProductName) + "','" + SqlText(this.Pinying) + "','" + SqlText(this.Model) + "','" + SqlText(this.MadeInCompany) + "','" + SqlText(this.Unit) + "','" + SqlText(this.LogoUrlIDCode) + "','" + SqlText(this.BatchCode) + "','" + SqlText(this.CostType) + "','" + SqlText(this.StockID) + "','" + SqlText(this.Color)+"','"+SqlText(this.Material)+"','"+SqlText(this.Size)+"','"+SqlText(this.Container)+"',"+this.backPrice+"," + this.cgPrice2 + "," + this.cgPrice3 + "," + this.cbPrice + ",'" + SqlText(this.StockArea) + "'," + this.cgPrice + "," + this.xsPrice + "," + this.xsPrice2 + "," + this.xsPrice3 + "," + this.curr_xsPrice + "," + this.vipPrice + "," + this.Enabled + ",0,"+this.inMobile+","+this.MaxAmount+","+this.MinAmount+")";
            }
            else
            {
                // Rewrites every column except IDCode and CID_Code and resets SortCode to 0. It
                // matches on both keys, so with a mismatched CID_Code nothing is updated even
                // though the child rows above have already changed.
                sql = "Update db_Product Set ProductName='" + SqlText(this.ProductName) + "',CategoryCode='" + SqlText(this.CategoryCode) + "',Code='" + SqlText(this.Code) + "',qrCode='"+SqlText(this.qrCode)+"',UnionCode='"+SqlText(this.UnionCode)+"',Pinying='" + SqlText(this.Pinying) + "',Model='" + SqlText(this.Model) + "',MadeinCompany='" + SqlText(this.MadeInCompany) + "',Unit='" + SqlText(this.Unit) + "',StockID='" + SqlText(this.StockID) + "',StockArea='" + SqlText(this.StockArea) + "',LogoUrlIDCode='" + SqlText(this.LogoUrlIDCode) + "',CostType='" + SqlText(this.CostType) + "',BatchCode='" + SqlText(this.BatchCode) + "',cgPrice=" + this.cgPrice + ",xsPrice=" + this.xsPrice + ",xsPrice2=" + this.xsPrice2 + ",xsPrice3=" + this.xsPrice3 + ",curr_xsPrice=" + this.curr_xsPrice + ",vipPrice=" + this.vipPrice + ",MaxAmount=" + this.MaxAmount + ",MinAmount=" + this.MinAmount + ",inMobile="+this.inMobile+",Enabled=" + this.Enabled + ",SortCode=0,Color='" + SqlText(this.Color) + "',Material='" + SqlText(this.Material) + "',Size='" + SqlText(this.Size) + "',Container='" + SqlText(this.Container) + "',backPrice=" + this.backPrice + ",Unit2='"+SqlText(this.Unit2)+"',U1ToU2="+this.U1ToU2+",cgPrice2=" + this.cgPrice2 + ",cgPrice3=" + this.cgPrice3 + ",cbPrice=" + this.cbPrice + " WHERE IDCode='" + SqlText(this.IDCode) + "' AND CID_Code='" + SqlText(this.CID_Code) + "'";
            }
            int res = SQLServer.ExecSql(sql);
            return res;
        }

        /// <summary>
        /// Loads the product in the same way as the key constructor, but into an existing object.
        /// With no single match the current values and lists are left as they were.
        /// </summary>
        public void GetModel(string key)
        {

            string sql = "Select * FROM db_Product Where IDCode='" + SqlText(key) + "'";
            DataTable dtRe = SQLServer.Query(sql);

            if (dtRe != null)
            {
                if (dtRe.Rows.Count == 1)
                {
                    DataTable dtImages = null;
                    DataTable dtFields = null;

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
                            item.SetValue(this, dtRe.Rows[0][item.Name].ToString(), null);
                        }
                    }

                    dtImages = SQLServer.Query("Select IDCode,ImagePath,ImageUrl,ISNULL(ImageFLag,'0') As ImageFLag FROM db_ProductImage Where ProductIDCode='" + SqlText(key) + "' ORDER BY ImageFLag ASC");

                    this.ProductImages = new List<TProductImage>();
                    for (int i = 0; i < dtImages.Rows.Count; i++)
                    {
                        TProductImage modelImage = new TProductImage();
                        modelImage.IDcode = dtImages.Rows[i]["idcode"].ToString();
                        modelImage.Path = dtImages.Rows[i]["ImagePath"].ToString();
                        modelImage.Url = dtImages.Rows[i]["ImageUrl"].ToString();
                        modelImage.Flag = int.Parse(dtImages.Rows[i]["ImageFLag"].ToString());
                        this.ProductImages.Add(modelImage);
                    }

                    if (dtImages.Rows.Count == 1 && this.LogoUrlIDCode == "")
                    {
                        this.LogoUrlIDCode = dtImages.Rows[0]["IDCode"].ToString();
                    }
                    else if (dtImages.Rows.Count > 1 && this.LogoUrlIDCode == "")
                    {
                        this.LogoUrlIDCode = dtImages.Rows[0]["IDCode"].ToString();
                    }

                    dtFields = SQLServer.Query("Select * FROM db_ProductExtFields Where ProductIDCode='" + SqlText(key) + "'");

                    this.ExtFields = new List<TExtField>();
                    for (int i = 0; i < dtFields.Rows.Count; i++)
                    {
                        TExtField modelExt = new TExtField();
                        modelExt.IDCode = dtFields.Rows[i]["idcode"].ToString();
                        modelExt.FieldName = dtFields.Rows[i]["fieldName"].ToString();
                        modelExt.FieldValue = dtFields.Rows[i]["fieldValue"].ToString();
                        this.ExtFields.Add(modelExt);
                    }
                }
            }

        }

        public int Delete()
        {
            // Removes only the product row, matching IDCode within the active company; image and
            // extra-field rows are not touched here.
            string sql = "Delete FROM db_Product WHERE IDCode='" + SqlText(this.IDCode) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "'";
            int res = SQLServer.ExecSql(sql);
            return res;
        }

        /// <summary>
        /// Returns db_Product rows, with every column when strFields is empty, and adds no company
        /// filter. Null WhereSql or strOrder throws at ToLower.
        /// </summary>
        public DataTable GetList(string strFields,string WhereSql,string strOrder)
        {
            string sql = "";
            if (strFields == "")
            {
                sql = "Select * FROM db_Product Where 1=1 ";
            }
            else
            {
                sql = "Select " + strFields + " FROM db_Product Where 1=1 ";
            }

            // Both texts are lowercased in full, literals included. A filter that does not start
            // with the word and gets ' and ' in front, and order text without 'order' gets ' order
            // by '. For example, ('', 'Enabled=1', 'Code') adds and enabled=1 order by code.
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

        /// <summary>
        /// Returns the quantity on hand for one stock, product, model, unit and grade in the active
        /// company: opening balance plus receipts minus issues since then. It also sets CostPrice
        /// to the average cost per unit, rounded to 2 places.
        /// </summary>
        public decimal GetStockAmount(string StockID, string ProductID,string Model,string Unit,string Grade,out decimal CostPrice)
        {
            int qcYear = 2017;
            int qcMonth = 7;
            // Takes the latest monthly report row, newest year then month. Its opening amount and
            // money are the base, and the first day of that month bounds the ledger sums.
            string sql = "Select top 1 ISNULL(qc_Amount,0) AS Amount,ISNULL(qc_Money,0) AS Money,iYear,iMonth FROM db_StockMonthRpt WHERE  CID_Code='"+Auth.getActiveCID_CODE()+"' AND StockID='" + SqlText(StockID) + "' AND ProductID='" + SqlText(ProductID) + "' AND Model='" + SqlText(Model) + "' AND Grade='" + SqlText(Grade) + "' AND Unit='" + SqlText(Unit) + "' Order BY iYear DESC,iMonth DESC ";
            DataTable dtRepMax = SQLServer.Query(sql);

            DateTime dtStart;

            if (dtRepMax.Rows.Count == 1)
            {
                qcYear = int.Parse(dtRepMax.Rows[0]["iYear"].ToString());
                qcMonth = int.Parse(dtRepMax.Rows[0]["iMonth"].ToString());
                dtStart = DateTime.Parse(qcYear.ToString()+"-"+qcMonth.ToString()+"-01 00:00:00");
            }
            else
            {
                // Without a report row the base stays 0 and the ledger is summed from 2000-01-01
                // onward.
                dtStart = DateTime.Parse("2000-01-01");
            }

            //次月及以后的每个月 采购、销售出库 ，单据行 
            string sqlOther = "";
            // Ledger movements whose BillName is in this list count as receipts. SUM without GROUP
            // BY always returns one row, and ISNULL makes it 0 when nothing matches.
            sqlOther = "Select ISNULL(SUM(Amount),0) As Amount,ISNULL(SUM(CostMoney),0) As CostMoney FROM db_LSZB_STOCK WHERE StockID='" + SqlText(StockID) + "' AND ProductID='" + SqlText(ProductID) + "' AND Model='" + SqlText(Model) + "' AND Unit='" + SqlText(Unit) + "' AND ywDate>='" + dtStart.ToString("yyyy-MM-dd HH:mm:ss") + "' AND Grade='" + SqlText(Grade) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "' AND BillName IN('采购入库单','产成品入库单','销售退货单','售后入库单','售后原返单','售后服务单','盘盈单','调整单','入库单','调入单','拆卸入库单','退料单')";
            DataTable dtOther = SQLServer.Query(sqlOther);

            // Movements whose BillName is in this second list count as issues and are subtracted.
            sqlOther = "Select ISNULL(SUM(Amount),0) As Amount,ISNULL(SUM(CostMoney),0) As CostMoney FROM db_LSZB_STOCK WHERE StockID='" + SqlText(StockID) + "' AND ProductID='" + SqlText(ProductID) + "' AND Model='" + SqlText(Model) + "' AND Unit='" + SqlText(Unit) + "' AND ywDate>='" + dtStart.ToString("yyyy-MM-dd HH:mm:ss") + "' AND Grade='" + SqlText(Grade) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "' AND BillName IN('采购退货单','销售出库单','报废单','售后出库单','盘亏单','出库单','调出单','拆卸出库单','领料单')";
            DataTable dtOtherOut = SQLServer.Query(sqlOther);

            //初期余额
            decimal qc_Amount = 0;
            decimal qc_Money = 0;
            //当月入库
            decimal in_Amount = 0;
            decimal in_Money = 0;
            //当月出库
            decimal out_Amount = 0;
            decimal out_Money = 0;

            if (dtRepMax.Rows.Count == 1)
            {
                qc_Amount = decimal.Parse(dtRepMax.Rows[0]["Amount"].ToString());
                qc_Money = decimal.Parse(dtRepMax.Rows[0]["Money"].ToString());
            }

            if (dtOther.Rows.Count == 1)
            {
                in_Amount += decimal.Parse(dtOther.Rows[0]["Amount"].ToString());
                in_Money += decimal.Parse(dtOther.Rows[0]["CostMoney"].ToString());
            }

            if (dtOtherOut.Rows.Count == 1)
            {
                out_Amount += decimal.Parse(dtOtherOut.Rows[0]["Amount"].ToString());
                out_Money += decimal.Parse(dtOtherOut.Rows[0]["CostMoney"].ToString());
            }

            try
            {
                // For example, opening 10 units worth 100, receipts 5 worth 60 and issues 3 worth
                // 30 give (100+60-30)/(10+5-3) = 10.83, and the method returns 12. A net quantity
                // of zero throws DivideByZeroException, which the catch turns into a cost of 0.
                CostPrice = Math.Round((qc_Money + in_Money - out_Money) / (qc_Amount + in_Amount - out_Amount), 2);
            }
            catch
            {
                CostPrice = 0;
            }
            return qc_Amount + in_Amount - out_Amount;
        }

        /// <summary>
        /// Image entry. Flag sets the load order and is saved for new images; Path is read on load
        /// but saved as empty.
        /// </summary>
        public struct TProductImage
        {
            public string IDcode;
            public string Url;
            public string Path;
            public int Flag;
        }

        public struct TExtField
        {
            public string IDCode;
            public string FieldName;
            public string FieldValue;
        }

        public struct BaseProduct
        {
            public string ProductName;
            public string Model;
            public string Grade;
            public string Unit;
            public decimal qc_Amount;
            public decimal qc_Weight;
            public decimal qc_Money;
        }


    }
}
