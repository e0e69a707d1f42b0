/*
 * Keeps warehouse rows in db_Stock and computes per-item stock balances for a date range. The
 * instance members load, save, delete and list one warehouse row, and they scope their writes and
 * lists to the CID_Code that Auth.getActiveCID_CODE() returns. The static GetStock path looks up
 * the latest db_KJQ period at or before the start date and takes that month's opening figures
 * through GetInitStock. It then runs one grouped query per bill type and merges each result into a
 * list of TRowsData keyed by product name, model, grade, batch and unit. A final pass turns the
 * merged movements into closing, locked and free figures and attaches the product Code, while
 * GetRptDayAmount and getUserStockList are separate read-only queries.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using DBManager;

namespace ERPBaseLib 
{
    /// <summary>
    /// The class is both a row object and a holder of static report methods. Property names must
    /// match db_Stock column names exactly, because the loading code reads each public property
    /// from the column of the same name.
    /// </summary>
    public class StockHouse
    {
        #region 基本操作相关
        /// <summary>
        /// Row key. When it is empty or null, Save inserts and generates a new value. Delete uses
        /// it both as the key of the row to remove and as the ParentId value it searches for among
        /// child rows.
        /// </summary>
        public string IDCode { get; set; }  
        /// <summary>
        /// Filled when a row is loaded, but Save and Delete write and filter with
        /// Auth.getActiveCID_CODE() rather than with this property.
        /// </summary>
        public string CID_Code { get; set; }
        /// <summary>
        /// Holds another row's IDCode. Delete refuses to remove a row while any row names it here.
        /// </summary>
        public string ParentId { get; set; }
        public string Code { get; set; }
        public string StockName { get; set; }
        /// <summary>
        /// Save turns null into 1, and getUserStockList returns only rows where this equals 1.
        /// </summary>
        public int? Enabled { get; set; }
        /// <summary>
        /// Save stores null as 0.
        /// </summary>
        public int? SortCode { get; set; }
        /// <summary>
        /// Save stores null as 0 for this property and for AutoCheck on the next line.
        /// </summary>
        public int? inMobile { get; set; }
        public int? AutoCheck { get; set; }
        public string Tel { get; set; }
        public string  Meminfo { get; set; }
        /// <summary>
        /// getUserStockList matches a user id anywhere inside this text with a LIKE pattern, so the
        /// text is searched as a plain substring rather than split into separate ids.
        /// </summary>
        public string uList { get; set; }
        /// <summary>
        /// Save stores null as 0.
        /// </summary>
        public int? LessZero { get; set; }

        /// <summary>
        /// One result row per product name, model, grade, batch and unit combination. Because this
        /// is a struct kept in an ArrayList, every change follows the same read-modify-write
        /// pattern: unbox a copy, change it, then store it back with Res[j] = td. A change made
        /// only to the copy is lost. Each _EmptyAmount field is filled from the RecoveryAmount
        /// column of its source query.
        /// </summary>
        public struct TRowsData
        {
            /// <summary>
            /// Product code looked up from db_Product at the end of GetStock. It stays 0 when no
            /// product matches or when the stored code is not an integer.
            /// </summary>
            public int Code;
            /// <summary>
            /// Taken from whichever query group first created the row. Rows are matched without
            /// comparing it, so later groups with another ProductID but the same name, model,
            /// grade, batch and unit merge into this row.
            /// </summary>
            public string ProductID;
            public string ProductName;
            public string Model;
            public string Grade;
            public string BatchNo;
            public string Unit;
            /// <summary>
            /// Opening figures. They come from the month report through GetInitStock, or they stay
            /// 0 for rows that only appear through movements.
            /// </summary>
            public decimal qc_Amount;
            public decimal qc_EmptyAmount;
            public decimal qc_Weight;
            public decimal qc_Length;
            /// <summary>
            /// Filled only in the after-sales branch of GetStock, and only as an amount. It enters
            /// the closing amount but not the weight or length formulas.
            /// </summary>
            public decimal svrIn_Amount;        //售后入
            public decimal svrOut_Amount;       //售后出     

            /// <summary>
            /// Purchase receipts and purchase returns both come from db_Caigou and are kept apart
            /// by bill name. The return figures are subtracted in the closing amount, weight and
            /// length.
            /// </summary>
            public decimal cg_Amount;           //采购入
            public decimal cg_EmptyAmount;
            public decimal cg_Weight;
            public decimal cg_Length;
            public decimal cgth_Amount;         //采购退
            public decimal cgth_EmptyAmount;
            public decimal cgth_Weight;
            public decimal cgth_Length;

            /// <summary>
            /// These come from the same db_Ruku and db_Chuku tables as rk_ and ck_, separated only
            /// by a different bill name.
            /// </summary>
            public decimal in_Amount;           //进厂入
            public decimal in_EmptyAmount;
            public decimal in_Weight;
            public decimal in_Length;
            public decimal out_Amount;          //出厂出
            public decimal out_EmptyAmount;
            public decimal out_Weight;
            public decimal out_Length;

            /// <summary>
            /// Filling adds to the closing amount and is subtracted from the closing empty amount.
            /// No weight, length or empty figure is kept for it.
            /// </summary>
            public decimal cz_Amount;         //充装

            /// <summary>
            /// Sales and sales returns both come from db_Xiaoshou and are kept apart by bill name.
            /// </summary>
            public decimal xs_Amount;       //销售出
            public decimal xs_EmptyAmount;
            public decimal xs_Weight;
            public decimal xs_Length;
            public decimal xsth_Amount; //销售退
            public decimal xsth_EmptyAmount;
            public decimal xsth_Weight;
            public decimal xsth_Length;

            /// <summary>
            /// Transfers out are selected by the header StockID, and transfers in (the dr_ fields)
            /// by ToStockID. Both are read from db_yicang.
            /// </summary>
            public decimal db_Amount;       //调拨出
            public decimal db_EmptyAmount;
            public decimal db_Length;
            public decimal db_Weight;
            
            public decimal dr_Amount;       //调入
            public decimal dr_EmptyAmount;
            public decimal dr_Length;
            public decimal dr_Weight;

            public decimal jie_Amount;      //借用出
            public decimal jie_EmptyAmount;
            public decimal jie_Length;
            public decimal jie_Weight;
            public decimal jie_BackEmptyAmount;

            /// <summary>
            /// These start from the inbound and outbound bills and then have the assembly totals
            /// added on top, so they can combine several bill types.
            /// </summary>
            public decimal rk_Amount;            //入库
            public decimal rk_EmptyAmount;
            public decimal rk_Weight;
            public decimal rk_Length;
            public decimal ck_Amount;            //出库
            public decimal ck_EmptyAmount;
            public decimal ck_Weight;
            public decimal ck_Length;
            /// <summary>
            /// Adjustment totals are added with their sign, so a negative adjustment lowers the
            /// closing figure.
            /// </summary>
            public decimal tz_Amount;               //调整的库存
            public decimal tz_EmptyAmount;
            public decimal tz_Weight;
            public decimal tz_Length;
            /// <summary>
            /// Closing figures. GetInitStock sets them equal to the opening ones, the last loop of
            /// GetStock recomputes them from every movement, and GetRptDayAmount reuses them to
            /// carry daily totals.
            /// </summary>
            public decimal jc_Amount;
            public decimal jc_EmptyAmount;
            public decimal jc_Weight;
            public decimal jc_Length;

            /// <summary>
            /// Planned consumption not yet covered by outbound bills: the plan quantity minus the
            /// ck_ figure at the time the plan section runs, never below zero.
            /// </summary>
            public decimal lock_Amount;
            public decimal lock_EmptyAmount;
            public decimal lock_Weight;
            public decimal lock_Length;

            /// <summary>
            /// Closing minus locked. Nothing clamps these, so they go negative when the locked
            /// figure exceeds the closing one.
            /// </summary>
            public decimal free_Amount;
            public decimal free_EmptyAmount;
            public decimal free_Weight;
            public decimal free_Length;
        }

        /// <summary>
        /// Leaves every property null. A later Save then inserts a new row, or GetModel can fill
        /// the instance afterwards.
        /// </summary>
        public StockHouse()
        {

        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// a'b becomes a''b. Null comes back as null, and string concatenation then renders it as
        /// nothing, so a null field is written as ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Loads the db_Stock row whose IDCode equals the key. The row is not filtered by CID_Code.
        /// </summary>
        public StockHouse(string key)
        {
            string sql = "Select * FROM db_Stock Where IDCode='" + SqlText(key) + "'";
            DataTable myTable = SQLServer.Query(sql);
            if (myTable != null)
            {
                // Properties are filled only when exactly one row matches. With zero or several
                // rows, every property keeps its default of null.
                if (myTable.Rows.Count == 1)
                {
                    // Walks all public properties of the runtime type. Each one needs a column of
                    // the same name in the result, because the DataRow indexer throws for an
                    // unknown column.
                    foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties())
                    {
                        // The branch is chosen by the lower-cased type name. In the parsing
                        // branches a failed TryParse leaves 0, so a database NULL, which prints as
                        // empty text, loads as 0.
                        if (pi.PropertyType.Name.ToLower() == "int32")
                        {
                            int val = 0;
                            int.TryParse(myTable.Rows[0][pi.Name].ToString(), out val);
                            pi.SetValue(this, val, null);
                        }
                        else if (pi.PropertyType.Name.ToLower() == "double")
                        {
                            double val = 0;
                            double.TryParse(myTable.Rows[0][pi.Name].ToString(), out val);
                            pi.SetValue(this, val, null);
                        }
                        else if (pi.PropertyType.Name.ToLower() == "decimal")
                        {
                            decimal val = 0;
                            decimal.TryParse(myTable.Rows[0][pi.Name].ToString(), out val);
                            pi.SetValue(this, val, null);
                        }
                        else if (pi.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                        {
                            continue;
                        }
                        else if (pi.PropertyType.Name.ToLower() == "nullable`1")
                        {
                            pi.SetValue(this, DbReader.HackType(myTable.Rows[0][pi.Name], pi.PropertyType), null);
                        }else{
                            // Any other property receives the cell as text, so a NULL column
                            // becomes an empty string rather than null.
                            pi.SetValue(this, myTable.Rows[0][pi.Name].ToString(), null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the constructor's loading on an existing instance. If the key does not match
        /// exactly one row, every property keeps its previous value instead of being cleared.
        /// </summary>
        public void GetModel(string key)
        {
            // The key is escaped with SqlText before it is placed in the quoted literal.
            string sql = "Select * FROM db_Stock Where IDCode='" + SqlText(key) + "'";
            DataTable myTable = SQLServer.Query(sql);
            if (myTable != null)
            {
                if (myTable.Rows.Count == 1)
                {
                    // Same type-name dispatch as the constructor, so the two must be changed
                    // together if a property of a new type is added.
                    foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties())
                    {
                        if (pi.PropertyType.Name.ToLower() == "int32")
                        {
                            int val = 0;
                            int.TryParse(myTable.Rows[0][pi.Name].ToString(), out val);
                            pi.SetValue(this, val, null);
                        }
                        else if (pi.PropertyType.Name.ToLower() == "double")
                        {
                            double val = 0;
                            double.TryParse(myTable.Rows[0][pi.Name].ToString(), out val);
                            pi.SetValue(this, val, null);
                        }
                        else if (pi.PropertyType.Name.ToLower() == "decimal")
                        {
                            decimal val = 0;
                            decimal.TryParse(myTable.Rows[0][pi.Name].ToString(), out val);
                            pi.SetValue(this, val, null);
                        }
                        else if (pi.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                        {
                            continue;
                        }
                        else if (pi.PropertyType.Name.ToLower() == "nullable`1")
                        {
                            pi.SetValue(this, DbReader.HackType(myTable.Rows[0][pi.Name], pi.PropertyType), null);
                        }
                        else
                        {
                            pi.SetValue(this, myTable.Rows[0][pi.Name].ToString(), null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts when IDCode is empty and updates otherwise. It returns the value of
        /// SQLServer.ExecSql unchanged.
        /// </summary>
        public int Save()
        {
            bool isInsert = true;
            string sql = "";

            // A new key is a GUID with its hyphens removed and lower-cased, giving 32 hexadecimal
            // characters. The key is stored back in IDCode, so the caller can read it after Save.
            if (IDCode == "" || IDCode == null)
            {
                IDCode = System.Guid.NewGuid().ToString().Replace("-","").ToLower();
                isInsert = true;
            }
            else
            {
                isInsert = false;
            }

            // The nullable numbers are concatenated into the SQL without quotes. A null would
            // render as nothing and leave two commas side by side, so each one gets a default
            // first, and the default is also kept in the property.
            if (SortCode == null) SortCode = 0;
            if(Enabled == null)  Enabled = 1;
            if (LessZero == null) LessZero = 0;
            if (inMobile == null) inMobile = 0;
            if (AutoCheck == null) AutoCheck = 0;
            
            if (isInsert)
            {
                // The CID_Code column takes the active value from Auth, not the CID_Code property.
                sql = "Insert into db_Stock(IDCode,CID_Code,ParentId,Code,StockName,Enabled,AutoCheck,SortCode,inMobile,Tel,Meminfo,uList,LessZero)";
                sql += " VALUES('" + SqlText(IDCode) + "','" + Auth.getActiveCID_CODE() + "','" + SqlText(ParentId) + "','" + SqlText(Code) + "','" + SqlText(StockName) + "'," + Enabled + "," + AutoCheck + "," + SortCode + "," + inMobile + ",'" + SqlText(Tel) + "','" + SqlText(Meminfo) + "','" + SqlText(uList) + "'," + LessZero + ")";
            }
            else
            {
                // The update touches only a row whose IDCode and active CID_Code both match, so a
                // row of another CID_Code is left unchanged. Neither IDCode nor CID_Code is
                // rewritten.
                sql = "Update db_Stock Set ParentId='" + SqlText(ParentId) + "',Code='" + SqlText(Code) + "',StockName='" + SqlText(StockName) + "',inMobile=" + inMobile + ",Enabled=" + Enabled + ",AutoCheck=" + AutoCheck+ ",SortCode=" + SortCode + ",Tel='" + SqlText(Tel) + "',Meminfo='"+SqlText(Meminfo)+"',uList='"+SqlText(uList)+"',LessZero=" +LessZero+ " WHERE IDCode='" + SqlText(IDCode) + "' AND CID_Code='" + Auth.getActiveCID_CODE()+ "'";
            }
            int res = SQLServer.ExecSql(sql);
            return res;
        }



        /// <summary>
        /// Returns -1 and deletes nothing when any db_Stock row has this IDCode as its ParentId.
        /// Otherwise it deletes and returns 0.
        /// </summary>
        public int Delete()
        {
            string sql = "";
            // Looks for child rows before deleting, so a parent cannot be removed while children
            // still point to it.
            sql = "Select code from db_Stock Where ParentId='" + SqlText(IDCode) + "'";
            DataTable mtable = SQLServer.Query(sql);
            // A null table is treated the same as finding no children.
            if (mtable != null)
            {
                if (mtable.Rows.Count > 0)
                {
                    return -1;
                }
            }
            // The delete matches IDCode together with the active CID_Code. The ExecSql result is
            // ignored, so 0 comes back even when no row was removed.
            sql = "Delete FROM db_Stock WHERE IDCode='" + SqlText(IDCode) + "' AND CID_Code='" + Auth.getActiveCID_CODE()+ "'";
            SQLServer.ExecSql(sql);
            return 0;
        }


        /// <summary>
        /// Returns db_Stock rows of the active CID_Code. strFields, WhereSql and strOrder are added
        /// to the SQL as given, apart from the changes below.
        /// </summary>
        public DataTable GetList(string strFields, string WhereSql, string strOrder)
        {
            string sql = "";
            // Empty strFields selects every column. Any other value is inserted as the column list
            // without change.
            if (strFields == "")
            {
                sql = "Select * FROM db_Stock Where CID_Code='" + Auth.getActiveCID_CODE() + "' ";
            }
            else
            {
                // The CID_Code condition is always present, so WhereSql only narrows rows within
                // the active CID_Code.
                sql = "Select " + strFields + " FROM db_Stock Where CID_Code='" + Auth.getActiveCID_CODE()+ "' ";
                
            }

            // Both strings are lower-cased, so neither may be null. Quoted literals inside them
            // are lower-cased as well.
            WhereSql = WhereSql.ToLower();
            strOrder = strOrder.ToLower();
            if (WhereSql != "")
            {
                // Adds " and " unless the clause already starts with the word and, ignoring
                // leading spaces. For example, enabled=1 becomes " and enabled=1", while " AND
                // code='a'" becomes " and code='a'" and is kept as is.
                if (!System.Text.RegularExpressions.Regex.IsMatch(WhereSql, @"^\s*and\b")) WhereSql = " and " + WhereSql;
            }
            if (strOrder != "")
            {
                // For example, code desc becomes " order by code desc". Text that contains order
                // anywhere is appended unchanged, so it has to bring its own separating space.
                if (strOrder.IndexOf("order") < 0) strOrder = " order by " + strOrder;
            }
            sql = sql + WhereSql + strOrder;
            DataTable myTable = SQLServer.Query(sql);
            return myTable;
        }

        

        /// <summary>
        /// 获取指定仓店的特定时间段范围内的库存（通过月统计数获取期初库存数，再加上期初和当前之间的明细单据变化值）
        /// </summary>
        public static ArrayList GetStock(DateTime d1, DateTime d2, string StockID)
        {
            // Uses the active CID_Code. The empty strings mean no filter on product, model, grade,
            // unit or batch.
            return GetStock(d1, d2, StockID, "", "", "", "", "", Auth.getActiveCID_CODE());
        }

        public static ArrayList GetStock(DateTime d1, DateTime d2, string StockID,string cid)
        {
            // Same as the overload above, but for the given CID_Code.
            return GetStock(d1, d2, StockID, "", "", "", "", "", cid);
        }

        public static ArrayList GetStock(DateTime d1,DateTime d2,string StockID,string ProductID,string Model,string Grade,string Unit,string BatchNo)
        {
            // Uses the active CID_Code with the given item filters. An empty string turns a filter
            // off.
            return GetStock(d1, d2, StockID, ProductID, Model, Grade, Unit, BatchNo, Auth.getActiveCID_CODE());
        }
        /// <summary>
        /// Returns an ArrayList of TRowsData, or an empty list when no period exists. The order of
        /// work is fixed: opening rows first, then one query and merge per bill type, with the
        /// planning section after the outbound bills and before the assembly sections, and finally
        /// the closing figures and product codes.
        /// </summary>
        public static ArrayList GetStock(DateTime d1,DateTime d2,string StockID,string ProductID,string Model,string Grade,string Unit,string BatchNo,string cid)
        {
            string sql = "";
            ArrayList curStLst = new ArrayList();
            ArrayList Res = new ArrayList();

            // Finds the latest period in db_KJQ whose year and month do not come after d1. For
            // example, if d1 is in month 5 and the latest row of that year is month 3, the query
            // returns that year's month 3, because ORDER BY year then month descending puts it
            // first.
            sql = "Select top 1 * FROM db_KJQ WHERE CID_Code='" + SqlText(cid) + "' AND (iYear<" + d1.Year + " OR (iYear=" + d1.Year + " AND iMonth<=" + d1.Month + ")) ORDER BY iYear DESC,iMonth DESC";
            DataTable rqTable = SQLServer.Query(sql);            
            int monyear=0;
            int monmon=0;
            // A missing period row means no opening figures exist, so an empty list is returned.
            if(rqTable.Rows.Count==1)
            {
                monyear=int.Parse(rqTable.Rows[0]["iYear"].ToString());
                monmon=int.Parse(rqTable.Rows[0]["iMonth"].ToString());
                try
                {
                    // d1 is moved back to the first day of the period month, and d2 is unchanged.
                    // Opening figures plus every movement from the period start to the end of d2
                    // then give the balance at d2. For example, with period month 3 and d1 in
                    // month 5, bills from month 3 onward are counted.
                    d1 = DateTime.Parse(monyear.ToString() + "-" + monmon.ToString() + "-01 00:00:00");
                }
                catch
                {
                    // If the text cannot be parsed as a date, an empty list is returned rather
                    // than an exception thrown.
                    return Res;
                }
            }else{
                return Res;
            }
            // GetInitStock receives the filter values before they are escaped, because it escapes
            // them itself. Moving this call below the escaping lines would double every quote.
            curStLst = GetInitStock(monyear, monmon, StockID,ProductID,Model,Grade,Unit,BatchNo,cid);

            // Each filter is escaped once here and then reused by every query below. A null filter
            // stays null, passes the != "" checks, and adds a condition comparing the column with
            // ''.
            StockID = SqlText(StockID);
            ProductID = SqlText(ProductID);
            Model = SqlText(Model);
            Grade = SqlText(Grade);
            Unit = SqlText(Unit);
            BatchNo = SqlText(BatchNo);
            cid = SqlText(cid);

            // Copies each opening row into a fresh struct, so that only the identity fields and
            // the opening figures carry over and every movement field starts at 0. GetInitStock
            // sets jc_ equal to qc_, so taking the closing amounts here copies the opening
            // amounts.
            for(int i=0;i<curStLst.Count;i++)
            {
                TRowsData td=(TRowsData)curStLst[i];
                TRowsData mytd = new TRowsData();
                mytd.ProductID = td.ProductID;
                mytd.ProductName = td.ProductName;
                mytd.Model = td.Model;
                mytd.Unit = td.Unit;
                mytd.Grade = td.Grade;
                mytd.BatchNo = td.BatchNo;
                mytd.qc_Amount = td.jc_Amount;
                mytd.qc_EmptyAmount = td.jc_EmptyAmount;
                mytd.qc_Length = td.qc_Length;
                mytd.qc_Weight = td.qc_Weight;
                Res.Add(mytd);
            }

            //采购入库单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Caigou a ";
            // Every section below follows this pattern. It joins detail rows to their header
            // through BillKey and IDKey, joins db_Product for the name, and sums Amount, Weight,
            // Length and RecoveryAmount with ISNULL, so the later decimal.Parse never sees empty
            // text.
            sql += " INNER JOIN db_Caigou_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            // The range from d1 at 00:00:00 to d2 at 23:59:59 covers both end days in full. The
            // bill name picks purchase receipts out of db_Caigou_Index.
            sql += " WHERE b.BillName='采购入库单' AND b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            // The warehouse filter applies to the header, and the item filters apply to the detail
            // line.
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            // Grouping on ISNULL(Grade,'') and ISNULL(BatchNo,'') puts NULL and empty values
            // together, matching the '' that the merge loop compares against.
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            DataTable curTable = SQLServer.Query(sql);

            // Merges each group into Res. A group with a matching key fills its fields in the
            // existing row; any other group appends a new row.
            for (int i = 0; i < curTable.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    // The key is the name, model, grade, batch and unit, compared as exact,
                    // case-sensitive strings. ProductID is not part of it.
                    if (td.ProductName == curTable.Rows[i]["ProductName"].ToString() && td.Model == curTable.Rows[i]["Model"].ToString()
                        && td.Grade == curTable.Rows[i]["Grade"].ToString() && td.BatchNo==curTable.Rows[i]["BatchNo"].ToString() && td.Unit==curTable.Rows[i]["Unit"].ToString() )
                    {
                        // This is a plain assignment, not an addition. These fields are zero until
                        // this section runs, and if two groups share one key the row keeps the
                        // figures of the later group.
                        td.cg_Amount = decimal.Parse(curTable.Rows[i]["Amount"].ToString());
                        td.cg_EmptyAmount = decimal.Parse(curTable.Rows[i]["RecoveryAmount"].ToString());
                        td.cg_Weight = decimal.Parse(curTable.Rows[i]["Weight"].ToString());
                        td.cg_Length = decimal.Parse(curTable.Rows[i]["Length"].ToString());
                        // Stores the changed copy back; without this the struct change would be
                        // lost.
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                // A new row holds only this section's figures. Its opening and other movement
                // fields are 0.
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable.Rows[i]["ProductName"].ToString();
                    td.Model = curTable.Rows[i]["Model"].ToString();
                    td.Unit = curTable.Rows[i]["Unit"].ToString();
                    td.Grade = curTable.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable.Rows[i]["BatchNo"].ToString();
                    td.cg_Amount = decimal.Parse(curTable.Rows[i]["Amount"].ToString());
                    td.cg_EmptyAmount = decimal.Parse(curTable.Rows[i]["RecoveryAmount"].ToString());
                    td.cg_Weight = decimal.Parse(curTable.Rows[i]["Weight"].ToString());
                    td.cg_Length = decimal.Parse(curTable.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }

            //采购退货单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Caigou a ";
            // Purchase returns come from the same tables as purchase receipts and are told apart
            // only by the bill name in the WHERE clause.
            sql += " INNER JOIN db_Caigou_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.BillName='采购退货单' AND b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            // curTable is reused, because the receipt table is no longer needed after its merge.
            curTable = SQLServer.Query(sql);
            for (int i = 0; i < curTable.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable.Rows[i]["ProductName"].ToString() && td.Model == curTable.Rows[i]["Model"].ToString()
                        && td.Grade == curTable.Rows[i]["Grade"].ToString() && td.BatchNo == curTable.Rows[i]["BatchNo"].ToString() && td.Unit == curTable.Rows[i]["Unit"].ToString())
                    {
                        // Return totals fill cgth_. The closing formulas later subtract them.
                        td.cgth_Amount = decimal.Parse(curTable.Rows[i]["Amount"].ToString());
                        td.cgth_EmptyAmount = decimal.Parse(curTable.Rows[i]["RecoveryAmount"].ToString());
                        td.cgth_Weight = decimal.Parse(curTable.Rows[i]["Weight"].ToString());
                        td.cgth_Length = decimal.Parse(curTable.Rows[i]["Length"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable.Rows[i]["ProductName"].ToString();
                    td.Model = curTable.Rows[i]["Model"].ToString();
                    td.Unit = curTable.Rows[i]["Unit"].ToString();
                    td.Grade = curTable.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable.Rows[i]["BatchNo"].ToString();
                    td.cgth_Amount = decimal.Parse(curTable.Rows[i]["Amount"].ToString());
                    td.cgth_EmptyAmount = decimal.Parse(curTable.Rows[i]["RecoveryAmount"].ToString());
                    td.cgth_Weight = decimal.Parse(curTable.Rows[i]["Weight"].ToString());
                    td.cgth_Length = decimal.Parse(curTable.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }

            //入库单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') AS BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Ruku a ";
            // Inbound bills come from db_Ruku. The factory-intake bills further down use the same
            // tables under another bill name.
            sql += " INNER JOIN db_Ruku_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.BillName='入库单' AND b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            // curTable2 is reused by several later sections.
            DataTable curTable2 = SQLServer.Query(sql);

            for (int i = 0; i < curTable2.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable2.Rows[i]["ProductName"].ToString() && td.Model == curTable2.Rows[i]["Model"].ToString()
                       && td.Grade == curTable2.Rows[i]["Grade"].ToString() && td.BatchNo == curTable2.Rows[i]["BatchNo"].ToString() && td.Unit == curTable2.Rows[i]["Unit"].ToString())
                    {
                        // Assigned here, while the assembly section later adds to these same
                        // fields. That addition relies on this assignment having run first.
                        td.rk_Amount = decimal.Parse(curTable2.Rows[i]["Amount"].ToString());
                        td.rk_Weight = decimal.Parse(curTable2.Rows[i]["Weight"].ToString());
                        td.rk_Length = decimal.Parse(curTable2.Rows[i]["Length"].ToString());
                        td.rk_EmptyAmount = decimal.Parse(curTable2.Rows[i]["RecoveryAmount"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable2.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable2.Rows[i]["ProductName"].ToString();
                    td.Model = curTable2.Rows[i]["Model"].ToString();
                    td.Unit = curTable2.Rows[i]["Unit"].ToString();
                    td.Grade = curTable2.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable2.Rows[i]["BatchNo"].ToString();
                    td.rk_Amount = decimal.Parse(curTable2.Rows[i]["Amount"].ToString());
                    td.rk_EmptyAmount = decimal.Parse(curTable2.Rows[i]["RecoveryAmount"].ToString());
                    td.rk_Weight = decimal.Parse(curTable2.Rows[i]["Weight"].ToString());
                    td.rk_Length = decimal.Parse(curTable2.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }

            //出库与领料单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') AS BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Chuku a ";
            // Outbound bills and requisition bills are summed together into the ck_ fields.
            sql += " INNER JOIN db_Chuku_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            // The two bill-name tests are grouped in parentheses so that the date, CID_Code and
            // filter conditions apply to both names. Without them, the OR would let every row of
            // one name through unfiltered.
            sql += " WHERE (b.BillName='出库单' OR b.BillName='领料单') AND b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            curTable2 = SQLServer.Query(sql);

            for (int i = 0; i < curTable2.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable2.Rows[i]["ProductName"].ToString() && td.Model == curTable2.Rows[i]["Model"].ToString()
                        && td.Grade == curTable2.Rows[i]["Grade"].ToString() && td.BatchNo == curTable2.Rows[i]["BatchNo"].ToString() && td.Unit == curTable2.Rows[i]["Unit"].ToString())
                    {
                        // The planning section reads these ck_ figures later, so it sees only
                        // outbound and requisition quantities, not the assembly quantities added
                        // after it.
                        td.ck_Amount = decimal.Parse(curTable2.Rows[i]["Amount"].ToString());
                        td.ck_EmptyAmount = decimal.Parse(curTable2.Rows[i]["RecoveryAmount"].ToString());
                        td.ck_Weight = decimal.Parse(curTable2.Rows[i]["Weight"].ToString());
                        td.ck_Length = decimal.Parse(curTable2.Rows[i]["Length"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable2.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable2.Rows[i]["ProductName"].ToString();
                    td.Model = curTable2.Rows[i]["Model"].ToString();
                    td.Unit = curTable2.Rows[i]["Unit"].ToString();
                    td.Grade = curTable2.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable2.Rows[i]["BatchNo"].ToString();
                    td.ck_Amount = decimal.Parse(curTable2.Rows[i]["Amount"].ToString());
                    td.ck_EmptyAmount = decimal.Parse(curTable2.Rows[i]["RecoveryAmount"].ToString());
                    td.ck_Weight = decimal.Parse(curTable2.Rows[i]["Weight"].ToString());
                    td.ck_Length = decimal.Parse(curTable2.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }

            //入厂单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') AS BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Ruku a ";
            // Factory-intake bills share db_Ruku with the inbound bills, and the bill name alone
            // sends their totals to in_ rather than rk_.
            sql += " INNER JOIN db_Ruku_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.BillName='进厂单' AND b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            curTable2 = SQLServer.Query(sql);

            for (int i = 0; i < curTable2.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable2.Rows[i]["ProductName"].ToString() && td.Model == curTable2.Rows[i]["Model"].ToString()
                       && td.Grade == curTable2.Rows[i]["Grade"].ToString() && td.BatchNo == curTable2.Rows[i]["BatchNo"].ToString() && td.Unit == curTable2.Rows[i]["Unit"].ToString())
                    {
                        // In this branch the fields are filled in a different order than in the
                        // new-row branch, but the same four values are set.
                        td.in_Amount = decimal.Parse(curTable2.Rows[i]["Amount"].ToString());
                        td.in_Weight = decimal.Parse(curTable2.Rows[i]["Weight"].ToString());
                        td.in_Length = decimal.Parse(curTable2.Rows[i]["Length"].ToString());
                        td.in_EmptyAmount = decimal.Parse(curTable2.Rows[i]["RecoveryAmount"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable2.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable2.Rows[i]["ProductName"].ToString();
                    td.Model = curTable2.Rows[i]["Model"].ToString();
                    td.Unit = curTable2.Rows[i]["Unit"].ToString();
                    td.Grade = curTable2.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable2.Rows[i]["BatchNo"].ToString();
                    td.in_Amount = decimal.Parse(curTable2.Rows[i]["Amount"].ToString());
                    td.in_EmptyAmount = decimal.Parse(curTable2.Rows[i]["RecoveryAmount"].ToString());
                    td.in_Weight = decimal.Parse(curTable2.Rows[i]["Weight"].ToString());
                    td.in_Length = decimal.Parse(curTable2.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }

            //出厂单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') AS BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Chuku a ";
            // Factory-out bills share db_Chuku with the outbound bills, and the bill name alone
            // sends their totals to out_.
            sql += " INNER JOIN db_Chuku_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.BillName='出厂单' AND b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            curTable2 = SQLServer.Query(sql);

            for (int i = 0; i < curTable2.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable2.Rows[i]["ProductName"].ToString() && td.Model == curTable2.Rows[i]["Model"].ToString()
                       && td.Grade == curTable2.Rows[i]["Grade"].ToString() && td.BatchNo == curTable2.Rows[i]["BatchNo"].ToString() && td.Unit == curTable2.Rows[i]["Unit"].ToString())
                    {
                        // Subtracted from closing amount, weight, length and empty amount in the
                        // final loop.
                        td.out_Amount = decimal.Parse(curTable2.Rows[i]["Amount"].ToString());
                        td.out_EmptyAmount = decimal.Parse(curTable2.Rows[i]["RecoveryAmount"].ToString());
                        td.out_Weight = decimal.Parse(curTable2.Rows[i]["Weight"].ToString());
                        td.out_Length = decimal.Parse(curTable2.Rows[i]["Length"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable2.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable2.Rows[i]["ProductName"].ToString();
                    td.Model = curTable2.Rows[i]["Model"].ToString();
                    td.Unit = curTable2.Rows[i]["Unit"].ToString();
                    td.Grade = curTable2.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable2.Rows[i]["BatchNo"].ToString();
                    td.out_Amount = decimal.Parse(curTable2.Rows[i]["Amount"].ToString());
                    td.out_EmptyAmount = decimal.Parse(curTable2.Rows[i]["RecoveryAmount"].ToString());
                    td.out_Weight = decimal.Parse(curTable2.Rows[i]["Weight"].ToString());
                    td.out_Length = decimal.Parse(curTable2.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }

            //充装单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') AS BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Chongzhuang a ";
            // Filling bills are read from db_Chongzhuang. The query sums all four measures, but
            // only Amount is used.
            sql += " INNER JOIN db_Chongzhuang_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.BillName='充装单' AND b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            curTable2 = SQLServer.Query(sql);

            for (int i = 0; i < curTable2.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable2.Rows[i]["ProductName"].ToString() && td.Model == curTable2.Rows[i]["Model"].ToString()
                       && td.Grade == curTable2.Rows[i]["Grade"].ToString() && td.BatchNo == curTable2.Rows[i]["BatchNo"].ToString() && td.Unit == curTable2.Rows[i]["Unit"].ToString())
                    {
                        // Only the amount is kept. The final loop adds it to the closing amount
                        // and subtracts it from the closing empty amount.
                        td.cz_Amount = decimal.Parse(curTable2.Rows[i]["Amount"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable2.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable2.Rows[i]["ProductName"].ToString();
                    td.Model = curTable2.Rows[i]["Model"].ToString();
                    td.Unit = curTable2.Rows[i]["Unit"].ToString();
                    td.Grade = curTable2.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable2.Rows[i]["BatchNo"].ToString();
                    td.cz_Amount = decimal.Parse(curTable2.Rows[i]["Amount"].ToString());
                    Res.Add(td);
                }
            }

            // The after-sales sections run only when cid equals this exact value. For every other
            // CID_Code, svrIn_Amount and svrOut_Amount stay 0.
            if (cid == "330300004")
            {
                //售后服务单
                sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,'') As Grade,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(SUM(Amount),0) As Amount ";
                sql += " FROM db_Shouhou a  INNER JOIN db_Shouhou_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
                sql += " WHERE b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' AND b.BillName='售后服务单' ";
                if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
                if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
                if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
                if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
                if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
                if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
                sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
                DataTable curTable3 = SQLServer.Query(sql);
                // Same merge as the earlier sections, filling svrIn_Amount.
                for (int i = 0; i < curTable3.Rows.Count; i++)
                {
                    bool blHave = false;
                    for (int j = 0; j < Res.Count; j++)
                    {
                        TRowsData td = (TRowsData)Res[j];
                        if (td.ProductName == curTable3.Rows[i]["ProductName"].ToString() && td.Model == curTable3.Rows[i]["Model"].ToString()
                            && td.Grade == curTable3.Rows[i]["Grade"].ToString() && td.BatchNo == curTable3.Rows[i]["BatchNo"].ToString() && td.Unit == curTable3.Rows[i]["Unit"].ToString())
                        {
                            td.svrIn_Amount = decimal.Parse(curTable3.Rows[i]["Amount"].ToString());
                            Res[j] = td;
                            blHave = true;
                            break;
                        }
                    }
                    if (blHave == false)
                    {
                        TRowsData td = new TRowsData();
                        td.ProductID = curTable3.Rows[i]["ProductID"].ToString();
                        td.ProductName = curTable3.Rows[i]["ProductName"].ToString();
                        td.Model = curTable3.Rows[i]["Model"].ToString();
                        td.Unit = curTable3.Rows[i]["Unit"].ToString();
                        td.Grade = curTable3.Rows[i]["Grade"].ToString();
                        td.BatchNo = curTable3.Rows[i]["BatchNo"].ToString();
                        td.svrIn_Amount = decimal.Parse(curTable3.Rows[i]["Amount"].ToString());
                        Res.Add(td);
                    }
                }

                // These three updates fill an empty OutGrade in db_ShouhouOut before it is
                // grouped. The first copies CLFS when CLFS is neither of the two named values, the
                // second copies Grade for one value, and the third writes a fixed text for the
                // other. Each touches only rows whose OutGrade is NULL or empty, so existing
                // grades stay. They run over the whole table, without the date, CID_Code or
                // warehouse conditions.
                DBManager.SQLServer.ExecSql("Update db_ShouhouOut SET OutGrade=CLFS WHERE CLFS<>'换新' AND ISNULL(OutGrade,'')='' AND CLFS<>'原返'");
                DBManager.SQLServer.ExecSql("Update db_ShouhouOut SET OutGrade=Grade  WHERE CLFS='原返' AND ISNULL(OutGrade,'')=''");
                DBManager.SQLServer.ExecSql("Update db_ShouhouOut SET OutGrade='销售' WHERE CLFS='换新' AND ISNULL(OutGrade,'')=''");
                //售后出库单
                sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.OutGrade,'') As OutGrade,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(SUM(Amount),0) As Amount ";
                sql += " FROM db_ShouhouOut a  INNER JOIN db_ShouhouOut_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
                // Only headers with a non-empty fhUser are counted.
                sql += " WHERE b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' AND b.BillName='售后出库单' AND ISNULL(b.fhUser,'')<>'' ";
                if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
                if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
                if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
                // The grade filter is compared with OutGrade here, matching the grouping.
                if (Grade != "") sql = sql + " AND a.OutGrade='" + Grade + "' ";
                if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
                if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
                sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.OutGrade,''),ISNULL(a.BatchNo,'') ";
                DataTable curTable4 = SQLServer.Query(sql);
                for (int i = 0; i < curTable4.Rows.Count; i++)
                {
                    bool blHave = false;
                    for (int j = 0; j < Res.Count; j++)
                    {
                        TRowsData td = (TRowsData)Res[j];
                        // The row key compares OutGrade with the row's Grade, so outgoing
                        // after-sales goods are charged to the grade they leave under.
                        if (td.ProductName == curTable4.Rows[i]["ProductName"].ToString() && td.Model == curTable4.Rows[i]["Model"].ToString()
                            && td.Grade == curTable4.Rows[i]["OutGrade"].ToString() && td.BatchNo == curTable4.Rows[i]["BatchNo"].ToString() && td.Unit == curTable4.Rows[i]["Unit"].ToString())
                        {
                            td.svrOut_Amount = decimal.Parse(curTable4.Rows[i]["Amount"].ToString());
                            Res[j] = td;
                            blHave = true;
                            break;
                        }
                    }
                    if (blHave == false)
                    {
                        TRowsData td = new TRowsData();
                        td.ProductID = curTable4.Rows[i]["ProductID"].ToString();
                        td.ProductName = curTable4.Rows[i]["ProductName"].ToString();
                        td.Model = curTable4.Rows[i]["Model"].ToString();
                        td.Unit = curTable4.Rows[i]["Unit"].ToString();
                        // A new row records OutGrade as its Grade.
                        td.Grade = curTable4.Rows[i]["OutGrade"].ToString();
                        td.BatchNo = curTable4.Rows[i]["BatchNo"].ToString();
                        td.svrOut_Amount = decimal.Parse(curTable4.Rows[i]["Amount"].ToString());
                        Res.Add(td);
                    }
                }
            }

            //销售出库
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,'') As Grade,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(SUM(Amount),0) As Amount,ISNULL(SUM(Weight),0) As Weight,ISNULL(SUM(Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount ";
            sql += " FROM db_Xiaoshou a  INNER JOIN db_Xiaoshou_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.BillName='销售出库单' AND b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            // curTable5 is reused by the sales-return section below.
            DataTable curTable5 = SQLServer.Query(sql);
            for (int i = 0; i < curTable5.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable5.Rows[i]["ProductName"].ToString() && td.Model == curTable5.Rows[i]["Model"].ToString()
                        && td.Grade == curTable5.Rows[i]["Grade"].ToString() && td.BatchNo == curTable5.Rows[i]["BatchNo"].ToString() && td.Unit == curTable5.Rows[i]["Unit"].ToString())
                    {
                        // The final loop subtracts these amounts from closing amount, weight and
                        // length but adds xs_EmptyAmount to the closing empty amount.
                        td.xs_Amount = decimal.Parse(curTable5.Rows[i]["Amount"].ToString());
                        td.xs_EmptyAmount = decimal.Parse(curTable5.Rows[i]["RecoveryAmount"].ToString());
                        td.xs_Weight = decimal.Parse(curTable5.Rows[i]["Weight"].ToString());
                        td.xs_Length = decimal.Parse(curTable5.Rows[i]["Length"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable5.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable5.Rows[i]["ProductName"].ToString();
                    td.Model = curTable5.Rows[i]["Model"].ToString();
                    td.Unit = curTable5.Rows[i]["Unit"].ToString();
                    // Batch and grade are set in the opposite order to other sections; the values
                    // are the same.
                    td.BatchNo = curTable5.Rows[i]["BatchNo"].ToString();
                    td.Grade = curTable5.Rows[i]["Grade"].ToString();
                    td.xs_Amount = decimal.Parse(curTable5.Rows[i]["Amount"].ToString());
                    td.xs_EmptyAmount = decimal.Parse(curTable5.Rows[i]["RecoveryAmount"].ToString());
                    td.xs_Weight = decimal.Parse(curTable5.Rows[i]["Weight"].ToString());
                    td.xs_Length = decimal.Parse(curTable5.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }

            //销售退货
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,'') As Grade,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(SUM(Amount),0) As Amount,ISNULL(SUM(Weight),0) As Weight,ISNULL(SUM(Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount ";
            // Sales returns share db_Xiaoshou with sales-out and are kept apart by bill name.
            sql += " FROM db_Xiaoshou a  INNER JOIN db_Xiaoshou_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.BillName='销售退货单' AND b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            curTable5 = SQLServer.Query(sql);
            for (int i = 0; i < curTable5.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable5.Rows[i]["ProductName"].ToString() && td.Model == curTable5.Rows[i]["Model"].ToString()
                        && td.Grade == curTable5.Rows[i]["Grade"].ToString() && td.BatchNo == curTable5.Rows[i]["BatchNo"].ToString() && td.Unit == curTable5.Rows[i]["Unit"].ToString())
                    {
                        // Added back in the closing amount, weight and length. The return's
                        // RecoveryAmount is stored but not used in the closing empty formula.
                        td.xsth_Amount = decimal.Parse(curTable5.Rows[i]["Amount"].ToString());
                        td.xsth_EmptyAmount = decimal.Parse(curTable5.Rows[i]["RecoveryAmount"].ToString());
                        td.xsth_Weight = decimal.Parse(curTable5.Rows[i]["Weight"].ToString());
                        td.xsth_Length = decimal.Parse(curTable5.Rows[i]["Length"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable5.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable5.Rows[i]["ProductName"].ToString();
                    td.Model = curTable5.Rows[i]["Model"].ToString();
                    td.Unit = curTable5.Rows[i]["Unit"].ToString();
                    td.BatchNo = curTable5.Rows[i]["BatchNo"].ToString();
                    td.Grade = curTable5.Rows[i]["Grade"].ToString();
                    td.xsth_Amount = decimal.Parse(curTable5.Rows[i]["Amount"].ToString());
                    td.xsth_EmptyAmount = decimal.Parse(curTable5.Rows[i]["RecoveryAmount"].ToString());
                    td.xsth_Weight = decimal.Parse(curTable5.Rows[i]["Weight"].ToString());
                    td.xsth_Length = decimal.Parse(curTable5.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }

            //移仓单移出部分
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,'') As Grade,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(SUM(Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_yicang a";
            // Transfer bills are read without a bill-name condition, so every db_yicang_Index row
            // in the range counts.
            sql += " INNER JOIN db_yicang_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            // The outgoing side is matched on the header StockID.
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            DataTable curTable6 = SQLServer.Query(sql);
            for (int i = 0; i < curTable6.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable6.Rows[i]["ProductName"].ToString() && td.Model == curTable6.Rows[i]["Model"].ToString()
                        && td.Grade == curTable6.Rows[i]["Grade"].ToString() && td.BatchNo == curTable6.Rows[i]["BatchNo"].ToString() && td.Unit == curTable6.Rows[i]["Unit"].ToString())
                    {
                        // Subtracted in every closing formula.
                        td.db_Amount = decimal.Parse(curTable6.Rows[i]["Amount"].ToString());
                        td.db_EmptyAmount = decimal.Parse(curTable6.Rows[i]["RecoveryAmount"].ToString());
                        td.db_Weight = decimal.Parse(curTable6.Rows[i]["Weight"].ToString());
                        td.db_Length = decimal.Parse(curTable6.Rows[i]["Length"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable6.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable6.Rows[i]["ProductName"].ToString();
                    td.Model = curTable6.Rows[i]["Model"].ToString();
                    td.Unit = curTable6.Rows[i]["Unit"].ToString();
                    td.Grade = curTable6.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable6.Rows[i]["BatchNo"].ToString();
                    td.db_Amount = decimal.Parse(curTable6.Rows[i]["Amount"].ToString());
                    td.db_EmptyAmount = decimal.Parse(curTable6.Rows[i]["RecoveryAmount"].ToString());
                    td.db_Weight = decimal.Parse(curTable6.Rows[i]["Weight"].ToString());
                    td.db_Length = decimal.Parse(curTable6.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }

            //移仓单移入部分
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,'') As Grade,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(SUM(Amount),0) As Amount,ISNULL(SUM(Weight),0) As Weight,ISNULL(SUM(Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_yicang a";
            // The incoming side reads the same transfer rows again.
            sql += " INNER JOIN db_yicang_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            // Matched on ToStockID. For example, moving 5 units from warehouse A to B gives
            // db_Amount 5 when A is queried and dr_Amount 5 when B is queried. With no warehouse
            // filter, both sides see all transfers and net to 0.
            if (StockID != "") sql = sql + " AND b.ToStockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'')";
            DataTable curTable7 = SQLServer.Query(sql);
            for (int i = 0; i < curTable7.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable7.Rows[i]["ProductName"].ToString() && td.Model == curTable7.Rows[i]["Model"].ToString()
                        && td.Grade == curTable7.Rows[i]["Grade"].ToString() && td.BatchNo == curTable7.Rows[i]["BatchNo"].ToString() && td.Unit == curTable7.Rows[i]["Unit"].ToString())
                    {
                        // Added in every closing formula.
                        td.dr_Amount = decimal.Parse(curTable7.Rows[i]["Amount"].ToString());
                        td.dr_EmptyAmount = decimal.Parse(curTable7.Rows[i]["RecoveryAmount"].ToString());
                        td.dr_Weight = decimal.Parse(curTable7.Rows[i]["Weight"].ToString());
                        td.dr_Length = decimal.Parse(curTable7.Rows[i]["Length"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable7.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable7.Rows[i]["ProductName"].ToString();
                    td.Model = curTable7.Rows[i]["Model"].ToString();
                    td.Unit = curTable7.Rows[i]["Unit"].ToString();
                    td.Grade = curTable7.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable7.Rows[i]["BatchNo"].ToString();
                    td.dr_Amount = decimal.Parse(curTable7.Rows[i]["Amount"].ToString());
                    td.dr_EmptyAmount = decimal.Parse(curTable7.Rows[i]["RecoveryAmount"].ToString());
                    td.dr_Weight = decimal.Parse(curTable7.Rows[i]["Weight"].ToString());
                    td.dr_Length = decimal.Parse(curTable7.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }


            //库存调整单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,'') As Grade,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(SUM(Amount),0) As Amount,ISNULL(SUM(Weight),0) As Weight,ISNULL(SUM(Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_tiaozheng a";
            // Adjustment bills are read without a bill-name condition.
            sql += " INNER JOIN db_tiaozheng_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' ";
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'')";
            DataTable curTable8 = SQLServer.Query(sql);
            for (int i = 0; i < curTable8.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable8.Rows[i]["ProductName"].ToString() && td.Model == curTable8.Rows[i]["Model"].ToString()
                        && td.Grade == curTable8.Rows[i]["Grade"].ToString() && td.BatchNo == curTable8.Rows[i]["BatchNo"].ToString() && td.Unit == curTable8.Rows[i]["Unit"].ToString())
                    {
                        // Summed with their sign and then added in every closing formula.
                        td.tz_Amount = decimal.Parse(curTable8.Rows[i]["Amount"].ToString());
                        td.tz_EmptyAmount = decimal.Parse(curTable8.Rows[i]["RecoveryAmount"].ToString());
                        td.tz_Weight = decimal.Parse(curTable8.Rows[i]["Weight"].ToString());
                        td.tz_Length = decimal.Parse(curTable8.Rows[i]["Length"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable8.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable8.Rows[i]["ProductName"].ToString();
                    td.Model = curTable8.Rows[i]["Model"].ToString();
                    td.Unit = curTable8.Rows[i]["Unit"].ToString();
                    td.Grade = curTable8.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable8.Rows[i]["BatchNo"].ToString();
                    td.tz_Amount = decimal.Parse(curTable8.Rows[i]["Amount"].ToString());
                    td.tz_EmptyAmount = decimal.Parse(curTable8.Rows[i]["RecoveryAmount"].ToString());
                    td.tz_Weight = decimal.Parse(curTable8.Rows[i]["Weight"].ToString());
                    td.tz_Length = decimal.Parse(curTable8.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }

            //投料计划估量
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,'') As Grade,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(SUM(Amount),0) As Amount,ISNULL(SUM(Weight),0) As Weight,ISNULL(SUM(Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_TouliaoPlan a";
            // Only planned-feeding bills with SignStep above 0 are counted.
            sql += " INNER JOIN db_TouliaoPlan_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.BillName='投料计划单' AND b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' AND b.SignStep>0 ";
            if (StockID != "") sql = sql + " AND b.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            DataTable curTable9 = SQLServer.Query(sql);
            for (int i = 0; i < curTable9.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable9.Rows[i]["ProductName"].ToString() && td.Model == curTable9.Rows[i]["Model"].ToString()
                        && td.Grade == curTable9.Rows[i]["Grade"].ToString() && td.BatchNo == curTable9.Rows[i]["BatchNo"].ToString() && td.Unit == curTable9.Rows[i]["Unit"].ToString())
                    {
                        // The locked quantity is the plan minus what has already left through
                        // outbound and requisition bills. For example, a plan of 10 with ck_Amount
                        // 4 locks 6.
                        td.lock_Amount = decimal.Parse(curTable9.Rows[i]["Amount"].ToString()) - td.ck_Amount;
                        td.lock_EmptyAmount = decimal.Parse(curTable9.Rows[i]["RecoveryAmount"].ToString())-td.ck_EmptyAmount;
                        td.lock_Weight = decimal.Parse(curTable9.Rows[i]["Weight"].ToString())-td.ck_Weight;
                        td.lock_Length = decimal.Parse(curTable9.Rows[i]["Length"].ToString())-td.ck_Length;
                        // Negative results are clamped to 0; for example, a plan of 3 with
                        // ck_Amount 5 locks 0 rather than -2.
                        if (td.lock_Amount < 0) td.lock_Amount = 0;
                        if (td.lock_EmptyAmount < 0) td.lock_EmptyAmount = 0;
                        if (td.lock_Weight < 0) td.lock_Weight = 0;
                        if (td.lock_Length < 0) td.lock_Length = 0;
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    // In a new row every ck_ field is 0, so the full plan quantity is locked.
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable9.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable9.Rows[i]["ProductName"].ToString();
                    td.Model = curTable9.Rows[i]["Model"].ToString();
                    td.Unit = curTable9.Rows[i]["Unit"].ToString();
                    td.BatchNo = curTable9.Rows[i]["BatchNo"].ToString();
                    td.Grade = curTable9.Rows[i]["Grade"].ToString();
                    td.lock_Amount = decimal.Parse(curTable9.Rows[i]["Amount"].ToString()) - td.ck_Amount;
                    td.lock_EmptyAmount = decimal.Parse(curTable9.Rows[i]["RecoveryAmount"].ToString()) - td.ck_EmptyAmount;
                    td.lock_Weight = decimal.Parse(curTable9.Rows[i]["Weight"].ToString()) - td.ck_Weight;
                    td.lock_Length = decimal.Parse(curTable9.Rows[i]["Length"].ToString()) - td.ck_Length;
                    if (td.lock_Amount < 0) td.lock_Amount = 0;
                    if (td.lock_EmptyAmount < 0) td.lock_EmptyAmount = 0;
                    if (td.lock_Weight < 0) td.lock_Weight = 0;
                    if (td.lock_Length < 0) td.lock_Length = 0;
                    Res.Add(td);
                }
            }

            //组装单调出
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') AS BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(a.RecoveryAmount),0) AS RecoveryAmount FROM db_Zhuzhuang_Index a ";
            // Assembly headers carry their own product, quantity and warehouse columns, so
            // db_Zhuzhuang_Index is summed directly without a detail join.
            sql += " INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            // ISNULL(Status,0)>=0 lets rows with a NULL status through, together with those with 0
            // or above.
            sql += " WHERE a.BillName='组装单' AND a.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND a.CID_Code='" + cid + "' AND ISNULL(a.Status,0)>=0";
            // Filtered on the header's own StockID.
            if (StockID != "") sql = sql + " AND a.StockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            DataTable curTable2a = SQLServer.Query(sql);

            for (int i = 0; i < curTable2a.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable2a.Rows[i]["ProductName"].ToString() && td.Model == curTable2a.Rows[i]["Model"].ToString()
                       && td.Grade == curTable2a.Rows[i]["Grade"].ToString() && td.BatchNo == curTable2a.Rows[i]["BatchNo"].ToString() && td.Unit == curTable2a.Rows[i]["Unit"].ToString())
                    {
                        // Added rather than assigned, because rk_ may already hold inbound-bill
                        // totals from the earlier section.
                        td.rk_Amount = td.rk_Amount+decimal.Parse(curTable2a.Rows[i]["Amount"].ToString());
                        td.rk_EmptyAmount = td.rk_EmptyAmount+decimal.Parse(curTable2a.Rows[i]["RecoveryAmount"].ToString());
                        td.rk_Weight = td.rk_Weight+decimal.Parse(curTable2a.Rows[i]["Weight"].ToString());
                        td.rk_Length = td.rk_Length+decimal.Parse(curTable2a.Rows[i]["Length"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable2a.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable2a.Rows[i]["ProductName"].ToString();
                    td.Model = curTable2a.Rows[i]["Model"].ToString();
                    td.Unit = curTable2a.Rows[i]["Unit"].ToString();
                    td.Grade = curTable2a.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable2a.Rows[i]["BatchNo"].ToString();
                    // The new struct's rk_ fields are 0, so the sum equals this group's totals.
                    td.rk_Amount = td.rk_Amount + decimal.Parse(curTable2a.Rows[i]["Amount"].ToString());
                    td.rk_EmptyAmount = td.rk_EmptyAmount + decimal.Parse(curTable2a.Rows[i]["RecoveryAmount"].ToString());
                    td.rk_Weight = td.rk_Weight + decimal.Parse(curTable2a.Rows[i]["Weight"].ToString());
                    td.rk_Length = td.rk_Length + decimal.Parse(curTable2a.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }




            //组装单调入
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') AS BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(a.RecoveryAmount),0) AS RecoveryAmount FROM db_Zhuzhuang a ";
            // Assembly detail lines are joined to their headers, and the header status and date
            // conditions apply.
            sql += " INNER JOIN db_Zhuzhuang_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            sql += " WHERE b.BillName='组装单' AND b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + cid + "' AND ISNULL(b.Status,0)>=0";
            // The warehouse condition uses the header's SRCStockID for this side.
            if (StockID != "") sql = sql + " AND b.SRCStockID='" + StockID + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            // curTable2a is reused for the detail side of assembly bills.
            curTable2a = SQLServer.Query(sql);

            for (int i = 0; i < curTable2a.Rows.Count; i++)
            {
                bool blHave = false;
                for (int j = 0; j < Res.Count; j++)
                {
                    TRowsData td = (TRowsData)Res[j];
                    if (td.ProductName == curTable2a.Rows[i]["ProductName"].ToString() && td.Model == curTable2a.Rows[i]["Model"].ToString()
                        && td.Grade == curTable2a.Rows[i]["Grade"].ToString() && td.BatchNo == curTable2a.Rows[i]["BatchNo"].ToString() && td.Unit == curTable2a.Rows[i]["Unit"].ToString())
                    {
                        // Added onto the outbound and requisition totals. The planning section has
                        // already run, so these quantities do not reduce the locked figures.
                        td.ck_Amount = td.ck_Amount+decimal.Parse(curTable2a.Rows[i]["Amount"].ToString());
                        td.ck_EmptyAmount = td.ck_EmptyAmount + decimal.Parse(curTable2a.Rows[i]["RecoveryAmount"].ToString());
                        td.ck_Weight = td.ck_Weight + decimal.Parse(curTable2a.Rows[i]["Weight"].ToString());
                        td.ck_Length = td.ck_Length + decimal.Parse(curTable2a.Rows[i]["Length"].ToString());
                        Res[j] = td;
                        blHave = true;
                        break;
                    }
                }
                if (blHave == false)
                {
                    TRowsData td = new TRowsData();
                    td.ProductID = curTable2a.Rows[i]["ProductID"].ToString();
                    td.ProductName = curTable2a.Rows[i]["ProductName"].ToString();
                    td.Model = curTable2a.Rows[i]["Model"].ToString();
                    td.Unit = curTable2a.Rows[i]["Unit"].ToString();
                    td.Grade = curTable2a.Rows[i]["Grade"].ToString();
                    td.BatchNo = curTable2a.Rows[i]["BatchNo"].ToString();
                    td.ck_Amount = td.ck_Amount + decimal.Parse(curTable2a.Rows[i]["Amount"].ToString());
                    td.ck_EmptyAmount = td.ck_EmptyAmount + decimal.Parse(curTable2a.Rows[i]["RecoveryAmount"].ToString());
                    td.ck_Weight = td.ck_Weight + decimal.Parse(curTable2a.Rows[i]["Weight"].ToString());
                    td.ck_Length = td.ck_Length + decimal.Parse(curTable2a.Rows[i]["Length"].ToString());
                    Res.Add(td);
                }
            }

            // Computes closing and free figures for every row once all movements are merged.
            for (int i = 0; i < Res.Count; i++)
            {
                TRowsData td = (TRowsData)Res[i];
                // Inflows add and outflows subtract. For example, opening 100, purchases 20, sales
                // 30 and an adjustment of -5 give a closing amount of 85.
                td.jc_Amount = td.qc_Amount + td.cg_Amount - td.cgth_Amount + td.rk_Amount + td.in_Amount + td.cz_Amount + td.svrIn_Amount + td.dr_Amount - td.svrOut_Amount - td.xs_Amount + td.xsth_Amount - td.out_Amount - td.db_Amount - td.ck_Amount + td.tz_Amount;
                // Empty amounts use their own signs. Purchase and transfer-out empties, filling
                // and outbound empties are subtracted, while sales empties, transfer-in and
                // factory-in empties and adjustments are added.
                td.jc_EmptyAmount = td.qc_EmptyAmount - td.cg_EmptyAmount + td.xs_EmptyAmount - td.db_EmptyAmount + td.dr_EmptyAmount - td.jie_EmptyAmount + td.jie_BackEmptyAmount + td.tz_EmptyAmount - td.cz_Amount + td.in_EmptyAmount - td.out_EmptyAmount - td.ck_EmptyAmount;
                // Weight and length follow the amount formula without the filling and after-sales
                // terms.
                td.jc_Weight = td.qc_Weight + td.cg_Weight - td.cgth_Weight + td.rk_Weight + td.in_Weight + td.dr_Weight - td.xs_Weight + td.xsth_Weight - td.out_Weight - td.db_Weight + td.tz_Weight - td.ck_Weight;
                td.jc_Length = td.qc_Length + td.cg_Length - td.cgth_Length + td.rk_Length + td.in_Length + td.dr_Length - td.xs_Length + td.xsth_Length - td.out_Length - td.db_Length + td.tz_Length - td.ck_Length;
                // When the closing amount is 0 or less, weight and length are forced to 0. The
                // empty amount is kept as computed.
                if (td.jc_Amount <= 0)
                {
                    td.jc_Weight = 0;
                    td.jc_Length = 0;
                }
                // For example, a closing amount of 85 with 6 locked leaves 79 free.
                td.free_Amount =td.jc_Amount- td.lock_Amount;
                td.free_EmptyAmount = td.jc_EmptyAmount - td.lock_EmptyAmount;
                td.free_Length = td.jc_Length - td.lock_Length;
                td.free_Weight = td.jc_Weight - td.lock_Weight;
                Res[i] = td;
            }

            // Loads every product of the CID_Code once, instead of querying per row.
            DataTable TempProTbale = SQLServer.Query("Select Code,ProductName,Model,Unit FROM db_Product WHERE CID_Code='" + cid + "'");
            for (int i = 0; i < Res.Count; i++)
            {
                TRowsData td = (TRowsData)Res[i];
                // Resets the code so that a row without a matching product ends with 0.
                td.Code = 0;
                for (int j = 0; j < TempProTbale.Rows.Count; j++)
                {
                    // Matches on name, model and unit only, so every grade and batch of the same
                    // item gets the same code. The first matching product wins.
                    if (TempProTbale.Rows[j]["ProductName"].ToString() == td.ProductName && TempProTbale.Rows[j]["Model"].ToString() == td.Model && TempProTbale.Rows[j]["Unit"].ToString() == td.Unit)
                    {
                        // TryParse writes straight into the copy's field, and a failed parse
                        // leaves 0 there.
                        int.TryParse(TempProTbale.Rows[j]["Code"].ToString(), out td.Code);
                        break;
                    }
                }
                // Stores the changed copy back, as in every merge loop above.
                Res[i] = td;
            }
            // Opening rows come first, followed by new rows in the order the sections created
            // them.
            return Res;
        }

        /// <summary>
        /// 获取指定仓店的特定时间段范围内单据的数量统计
        /// </summary>
        public static ArrayList GetRptDayAmount(DateTime d1, DateTime d2, string StockID)
        {
            // Sums daily-report quantities by product, model, grade and unit for the active
            // CID_Code. Batch is not part of the grouping.
            ArrayList Res = new ArrayList();
            string sql="";
            // Grade and the sums are read without ISNULL, unlike in GetStock.
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Grade,a.Unit,SUM(a.Amount) As Amount,SUM(a.RecoveryAmount) As RecoveryAmount FROM db_DayRpt a INNER JOIN db_Product c ON a.ProductID=c.IDCode INNER JOIN db_DayRpt_Index b on a.BillKey=b.IDKey ";
            sql += " WHERE b.ywDate Between '" + d1.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + d2.ToString("yyyy-MM-dd 23:59:59") + "' ";
            // Only the warehouse value is escaped, because it is the only caller text placed in a
            // quoted literal here.
            if (StockID != "") sql = sql +" AND b.StockID='" + SqlText(StockID) + "'";
            // The CID_Code value is passed as a SQL parameter rather than pasted into the text.
            sql += " AND b.CID_Code=@CID_Code";
            sql+=" GROUP BY a.ProductID,c.ProductName,a.Model,a.Grade,a.Unit";
            DataTable myTable = SQLServer.Query(sql, new SqlParameter[] { new SqlParameter("@CID_Code", Auth.getActiveCID_CODE()) });
            for (int i = 0; i < myTable.Rows.Count; i++)
            {
                TRowsData td = new TRowsData();
                td.ProductID =myTable.Rows[i]["ProductID"].ToString();
                td.ProductName =myTable.Rows[i]["ProductName"].ToString();
                td.Model = myTable.Rows[i]["Model"].ToString();
                td.Grade = myTable.Rows[i]["Grade"].ToString();
                td.Unit = myTable.Rows[i]["Unit"].ToString();
                // The summed quantities are carried in the closing fields jc_Amount and
                // jc_EmptyAmount. All other figures stay 0.
                td.jc_Amount = decimal.Parse(myTable.Rows[i]["Amount"].ToString());
                td.jc_EmptyAmount = decimal.Parse(myTable.Rows[i]["RecoveryAmount"].ToString());

                Res.Add(td);
            }
            return Res;
        }
        
        /// <summary>
        /// 获取指定年月指定仓库的期初库存信息（取月统计表中该月的期初数）
        /// </summary>
        private static ArrayList GetInitStock(int iYear, int iMonth, string StockID)
        {
            // Uses the active CID_Code and no item filters.
            return GetInitStock(iYear, iMonth, StockID, "", "", "", "", "", Auth.getActiveCID_CODE());
        }

        private static ArrayList GetInitStock(int iYear, int iMonth, string StockID,string cid)
        {
            // Same as the overload above, but for the given CID_Code.
            return GetInitStock(iYear, iMonth, StockID, "", "", "", "", "", cid);
        }

        /// <summary>
        /// Sums the opening figures stored in db_StockMonthRpt for exactly one year and month. Each
        /// group becomes a TRowsData whose closing and free figures equal its opening figures.
        /// </summary>
        private static ArrayList GetInitStock(int iYear,int iMonth,string StockID, string ProductID, string Model, string Grade, string Unit, string BatchNo,string cid)
        {
            string sql="";
            ArrayList cstlst = new ArrayList();

            // The raw values are escaped here, which is why GetStock has to pass them before
            // escaping its own copies.
            StockID = SqlText(StockID);
            ProductID = SqlText(ProductID);
            Model = SqlText(Model);
            Grade = SqlText(Grade);
            Unit = SqlText(Unit);
            BatchNo = SqlText(BatchNo);
            cid = SqlText(cid);

            sql="Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,'') As Grade,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(SUM(a.qc_Amount),0) As Amount,ISNULL(SUM(a.qc_Weight),0) As Weight,ISNULL(SUM(a.qc_Length),0) As Length,ISNULL(SUM(qc_RecoveryAmount),0) AS RecoveryAmount ";
            sql += " FROM db_StockMonthRpt a ";
            sql+=" INNER JOIN db_Product c ON a.ProductID=c.IDCode";
            // Matches the single month only. A month with no report rows yields an empty list, and
            // GetStock then builds its rows purely from movements.
            sql += " WHERE a.iYear=" + iYear + " AND iMonth=" + iMonth + " AND a.CID_Code='" + cid + "' ";

            if (StockID != "") sql = sql + " AND a.StockID='" + StockID + "'";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + ProductID + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + Model + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + Grade + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + Unit + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + BatchNo + "' ";
            // Grouped with the same ISNULL key as the movement queries, so the merge loops in
            // GetStock match these rows.
            sql += " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            DataTable myTable = SQLServer.Query(sql);

            for (int i = 0; i < myTable.Rows.Count; i++)
            {
                TRowsData td=new TRowsData();
                td.ProductID =myTable.Rows[i]["ProductID"].ToString() ;
                td.ProductName = myTable.Rows[i]["ProductName"].ToString();
                td.Model = myTable.Rows[i]["Model"].ToString();
                td.Unit = myTable.Rows[i]["Unit"].ToString();
                td.Grade = myTable.Rows[i]["Grade"].ToString();
                td.BatchNo = myTable.Rows[i]["BatchNo"].ToString();
                td.qc_Amount =decimal.Parse( myTable.Rows[i]["Amount"].ToString());
                td.qc_Weight = decimal.Parse(myTable.Rows[i]["Weight"].ToString());
                td.qc_Length =decimal.Parse( myTable.Rows[i]["Length"].ToString());
                td.qc_EmptyAmount = decimal.Parse(myTable.Rows[i]["RecoveryAmount"].ToString());
                // Setting closing and free equal to opening keeps a row complete even when no
                // movements are merged into it.
                td.jc_Amount = td.qc_Amount;
                td.jc_EmptyAmount = td.qc_EmptyAmount;
                td.jc_Length = td.qc_Length;
                td.jc_Weight = td.qc_Weight;
                td.free_Amount = td.jc_Amount;
                td.free_EmptyAmount = td.jc_EmptyAmount;
                td.free_Length = td.jc_Length;
                td.free_Weight = td.jc_Weight;
                cstlst.Add(td);
            }
            return cstlst;
        }
        #endregion

        #region user
        /// <summary>
        /// Lists enabled warehouses of a CID_Code, ordered by Code.
        /// </summary>
        public static DataTable getUserStockList(string cid, string uid)
        {
            string sql = "";
            // Only rows with Enabled equal to 1 are listed.
            sql = "Select IDCode,Code,StockName,uList FROM db_Stock WHERE CID_Code='" + SqlText(cid) + "' And Enabled=1 ";
            // A configuration value of all, in any letter case, lists every enabled warehouse. Any
            // other value keeps only warehouses whose uList mentions the user.
            if (Auth.getConfigNode("Stock", cid, uid).ToLower() != "all")
            {
                // This is a substring match, so a uid of 12 also matches a uList that contains
                // 123.
                sql = sql + " AND uList Like '%" + SqlText(uid) + "%' ";
            }
            sql += " ORDER BY Code";
            DataTable myTable = SQLServer.Query(sql);
            return myTable;
        }
        #endregion
    }
}
