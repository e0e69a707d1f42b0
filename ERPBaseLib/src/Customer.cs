/*
 * Loads, saves, deletes and lists rows of the BPMS_Customer table, and builds per-customer stock
 * and receivable reports by summing bill tables for one company code. Each query is a SQL string
 * built by concatenation, with text values passed through SqlText, and run through
 * DBManager.SQLServer.Query or ExecSql. Loading copies the one matching row into the properties by
 * reflection. Save picks INSERT or UPDATE by whether CustomerID is empty, and both writes and
 * deletes are limited to the company code from Auth.getActiveCID_CODE. The static report methods
 * fill ArrayLists of boxed structs, merge rows into them by name or ID, then return the list.
 */
using System;
using System.Data;

namespace ERPBaseLib
{
	/// <summary>
	/// 客户单位
	/// </summary>
	public class Customer
	{
		
		/// <summary>
		/// Null or empty means "not yet stored": Save treats such an instance as new and generates
		/// the key itself.
		/// </summary>
		private string _CustomerID = null;
        /// <summary>
        /// 客户标识
        /// </summary>
        public string CustomerID
        {
            get { return _CustomerID; }
            set { _CustomerID = value; }
        }
		private string _CategoryID = null;
        /// <summary>
        /// 客户分类
        /// </summary>
        public string CategoryID
        {
            get { return _CategoryID; }
            set { _CategoryID = value; }
        }
		private string _Code = null;
        /// <summary>
        /// 编码
        /// </summary>
        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
		private string _FullName = null;
        /// <summary>
        /// 单位全称
        /// </summary>
        public string FullName
        {
            get { return _FullName; }
            set { _FullName = value; }
        }
		/// <summary>
		/// Save never writes this value; it stores CnPingyin.PinyinString(FullName) in the Spell
		/// column instead, so setting this property has no effect on the saved row.
		/// </summary>
		private string _Spell = null;
        /// <summary>
        /// 助记符
        /// </summary>
        public string Spell
        {
            get { return _Spell; }
            set { _Spell = value; }
        }
		private string _Lxr = null;
        /// <summary>
        /// 单位联系人
        /// </summary>
        public string Lxr
        {
            get { return _Lxr; }
            set { _Lxr = value; }
        }
		private string _Mobile = null;
        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile
        {
            get { return _Mobile; }
            set { _Mobile = value; }
        }
        private string _Email = null;
        /// <summary>
        /// 电子邮件
        /// </summary>
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }
		private string _Tel = null;
        /// <summary>
        /// 固定电话
        /// </summary>
        public string Tel
        {
            get { return _Tel; }
            set { _Tel = value; }
        }
		private string _Fax = null;
        /// <summary>
        /// 传真
        /// </summary>
        public string Fax
        {
            get { return _Fax; }
            set { _Fax = value; }
        }
		private string _Address = null;
        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }
		private string _OwnerEmployeeId = null;
        /// <summary>
        /// 业务员标识
        /// </summary>
        public string OwnerEmployeeId
        {
            get { return _OwnerEmployeeId; }
            set { _OwnerEmployeeId = value; }
        }
		/// <summary>
		/// abc, Credit and Integrate start at 0 while the other nullable numbers start at null;
		/// Save replaces any null with a default before building SQL, so the stored value is never
		/// empty.
		/// </summary>
		private int? _abc = 0;
        /// <summary>
        /// ABC分类
        /// </summary>
        public int? abc
        {
            get { return _abc; }
            set { _abc = value; }
        }
		private int? _Credit = 0;
        /// <summary>
        /// 信誉等级
        /// </summary>
        public int? Credit
        {
            get { return _Credit; }
            set { _Credit = value; }
        }
		private int? _Integrate = 0;
        /// <summary>
        /// 整合度等级
        /// </summary>
        public int? Integrate
        {
            get { return _Integrate; }
            set { _Integrate = value; }
        }
		/// <summary>
		/// Save writes 0 when this is still null.
		/// </summary>
		private decimal? _Balance = null;
        /// <summary>
        /// 账户余额
        /// </summary>
        public decimal? Balance
        {
            get { return _Balance; }
            set { _Balance = value; }
        }
		private string _ParentID = null;
        /// <summary>
        /// 父标识
        /// </summary>
        public string ParentID
        {
            get { return _ParentID; }
            set { _ParentID = value; }
        }
		/// <summary>
		/// Save writes 1 when this is null, so a new customer is enabled unless the caller sets 0.
		/// </summary>
		private int? _Enabled = null;
        /// <summary>
        /// 是否有效
        /// </summary>
        public int? Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }
		private int? _IsPublic = null;
        /// <summary>
        /// 是否公共客户
        /// </summary>
        public int? IsPublic
        {
            get { return _IsPublic; }
            set { _IsPublic = value; }
        }
		private int? _SortCode = null;
        /// <summary>
        /// 排序码
        /// </summary>
        public int? SortCode
        {
            get { return _SortCode; }
            set { _SortCode = value; }
        }
		private string _CType = null;
        /// <summary>
        /// 类型
        /// </summary>
        public string CType
        {
            get { return _CType; }
            set { _CType = value; }
        }
		private string _AuthList = null;
        /// <summary>
        /// 人员权限方案
        /// </summary>
        public string AuthList
        {
            get { return _AuthList; }
            set { _AuthList = value; }
        }
		/// <summary>
		/// Loaded from the row, but Save and Delete use Auth.getActiveCID_CODE() for the company
		/// column and filter, not this property.
		/// </summary>
		private string _CID_Code = null;
        /// <summary>
        /// 公司标识
        /// </summary>
        public string CID_Code
        {
            get { return _CID_Code; }
            set { _CID_Code = value; }
        }
		private string _Description = null;
        /// <summary>
        /// 备注
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

    /// <summary>
    /// 转义SQL字符串中的单引号
    /// </summary>
    private static string SqlText(string value)
    {
        // Doubles each single quote so a value can sit inside a '...' SQL literal, e.g. O'Neil
        // becomes O''Neil; null stays null, and concatenating null into the SQL yields an empty
        // literal ''.
        return value == null ? null : value.Replace("'", "''");
    }
		
	/// <summary>
	/// 构造函数
	/// </summary>
	public Customer()
    {
		
	}
	
	//带参数的构造函数
	public Customer(string key)
    {
        // Same loading logic as GetModel, run at construction; with no matching row the new
        // instance keeps its field defaults.
        string sql = "Select * FROM BPMS_Customer Where CustomerID='"+SqlText(key)+"'";
        DataTable dt = DBManager.SQLServer.Query(sql);
        // A null table or any row count other than exactly one leaves every property untouched, so
        // callers cannot tell "not found" from an empty customer except by checking CustomerID.
        if (dt != null)
        {
            if (dt.Rows.Count == 1)
            {
                // Every public property is filled from the column of the same name, so each
                // property needs a matching column in BPMS_Customer; a missing column makes the
                // DataRow indexer throw. Dispatch is by the runtime type name, lowercased, tested
                // in order.
                foreach (System.Reflection.PropertyInfo pInfo in this.GetType().GetProperties())
                {
                    if (pInfo.PropertyType.Name.ToLower() == "int32")
                    {
                        int invar = 0;
                        Int32.TryParse(dt.Rows[0][pInfo.Name].ToString(), out invar);
                        pInfo.SetValue(this, invar, null);
                    }
                    else if (pInfo.PropertyType.Name.ToLower() == "double")
                    {
                        double invar = 0;
                        double.TryParse(dt.Rows[0][pInfo.Name].ToString(), out invar);
                        pInfo.SetValue(this, invar, null);
                    }
                    else if (pInfo.PropertyType.Name.ToLower() == "decimal")
                    {
                        decimal invar = 0;
                        decimal.TryParse(dt.Rows[0][pInfo.Name].ToString(), out invar);
                        pInfo.SetValue(this, invar, null);
                    }
                    else if (pInfo.PropertyType.Name.ToLower() == "datetime")
                    {
                        DateTime invar = DateTime.Now;
                        DateTime.TryParse(dt.Rows[0][pInfo.Name].ToString(), out invar);
                        pInfo.SetValue(this, invar, null);

                    }
                    else if (pInfo.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                    {
                        continue;
                    }
                    else if (pInfo.PropertyType.Name.ToLower() == "nullable`1")
                    {
                        pInfo.SetValue(this, ERPBaseLib.DbReader.HackType(dt.Rows[0][pInfo.Name], pInfo.PropertyType), null);
                    }
                    else
                    {
                        // String properties get the cell's text; a database NULL arrives as
                        // DBNull, whose ToString is the empty string, so null columns load as ""
                        // rather than null.
                        pInfo.SetValue(this, dt.Rows[0][pInfo.Name].ToString(), null);
                    }
                }
            }
        }
	}
	
	
	//按标识加载记录
	public void GetModel(string key)
    {
        string sql = "Select * FROM BPMS_Customer Where CustomerID='"+SqlText(key)+"'";
        DataTable dt = DBManager.SQLServer.Query(sql);
        if (dt != null)
        {
            if (dt.Rows.Count == 1)
            {
                // Reflection over GetType() includes properties of subclasses too, so a derived
                // class must also have columns for its added properties.
                foreach (System.Reflection.PropertyInfo pInfo in this.GetType().GetProperties())
                {
                    if (pInfo.PropertyType.Name.ToLower() == "int32")
                    {
                        int invar = 0;
                        Int32.TryParse(dt.Rows[0][pInfo.Name].ToString(), out invar);
                        pInfo.SetValue(this, invar, null);
                    }
                    else if (pInfo.PropertyType.Name.ToLower() == "double")
                    {
                        double invar = 0;
                        double.TryParse(dt.Rows[0][pInfo.Name].ToString(), out invar);
                        pInfo.SetValue(this, invar, null);
                    }
                    else if (pInfo.PropertyType.Name.ToLower() == "decimal")
                    {
                        decimal invar = 0;
                        decimal.TryParse(dt.Rows[0][pInfo.Name].ToString(), out invar);
                        pInfo.SetValue(this, invar, null);
                    }
                    else if (pInfo.PropertyType.Name.ToLower() == "datetime")
                    {
                        DateTime invar = DateTime.Now;
                        DateTime.TryParse(dt.Rows[0][pInfo.Name].ToString(), out invar);
                        pInfo.SetValue(this, invar, null);

                    }
                    else if (pInfo.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                    {
                        continue;
                    }
                    else if (pInfo.PropertyType.Name.ToLower() == "nullable`1")
                    {
                        pInfo.SetValue(this, ERPBaseLib.DbReader.HackType(dt.Rows[0][pInfo.Name], pInfo.PropertyType), null);
                    }
                    else
                    {
                        pInfo.SetValue(this, dt.Rows[0][pInfo.Name].ToString(), null);
                    }
                }
            }
        }
	}

    /// <summary>
    /// 保存记录
    /// </summary>
    /// <returns>受影响的行数</returns>
    public int Save()
    {
        // Returns the affected-row count from ExecSql. The decision between INSERT and UPDATE
        // rests only on CustomerID, never on whether the row exists: a caller-supplied ID with no
        // stored row goes down the UPDATE path and matches nothing.
        bool isNew = true;
        string sql = "";
        //新记录处理
        if (CustomerID == "" || CustomerID == null)
        {
            // Guid.ToString() gives 36 characters with four hyphens; removing them leaves a
            // 32-character lowercase hex key, which is also written back to the property so the
            // caller can read the new ID after saving.
            CustomerID = Guid.NewGuid().ToString().Replace("-", "").ToLower();
            isNew = true;
        }
        else
        {
            isNew = false;
        }

        // Numeric values are concatenated unquoted into the SQL; a null int? or decimal? would
        // concatenate as empty text and leave a gap such as ",Credit=,", so each null is replaced
        // first. These defaults also overwrite the instance's properties.
        if (Enabled == null) Enabled = 1;
        if (IsPublic == null) IsPublic = 0;
        if (abc == null) abc = 0;
        if (SortCode == null) SortCode = 0;
        if (Credit == null) Credit = 0;
        if (Balance == null) Balance = 0;
        if (Integrate == null) Integrate = 0;

        // The INSERT column list and the VALUES list must stay in the same order; adding a column
        // means editing both strings at matching positions.
        if (isNew)
        {
            sql = "Insert into BPMS_Customer(CustomerID,CategoryID,Code,FullName,Spell,Mobile,Tel,Fax,Address,Abc,Credit,Integrate,Balance,SortCode,ParentID,Enabled,IsPublic,AuthList,Ctype,Email,CID_Code,OwnerEmployeeId,Description,Lxr)";
            // Text values are quoted and escaped, numbers are unquoted; the company column takes
            // the active company code, and Spell is computed from FullName, so both ignore the
            // matching properties.
            sql = sql + " VALUES('" + SqlText(CustomerID) + "','" + SqlText(CategoryID) + "','" + SqlText(Code) + "','" + SqlText(FullName) + "','" + SqlText(CnPingyin.PinyinString(FullName)) + "','" + SqlText(Mobile) + "','" + SqlText(Tel) + "','" + SqlText(Fax) + "','" + SqlText(Address) + "'," + abc + "," + Credit + "," + Integrate + "," + Balance + "," + SortCode + ",'" + SqlText(ParentID) + "'," + Enabled + "," + IsPublic + ",'" + SqlText(AuthList) + "','" + SqlText(CType) + "','" + SqlText(Email) + "','" + Auth.getActiveCID_CODE() + "','" + SqlText(OwnerEmployeeId) + "','" + SqlText(Description) + "','"+SqlText(Lxr)+"')";
        }
        else
        {
            // The WHERE limits the update to the active company, so saving a customer whose row
            // belongs to another company code changes 0 rows. CID_Code itself is not in the SET
            // list and never changes on update.
            sql = "Update BPMS_Customer Set CategoryID='" + SqlText(CategoryID) + "',Code='" + SqlText(Code) + "',FullName='" + SqlText(FullName) + "',Spell='" + SqlText(CnPingyin.PinyinString(FullName)) + "',Mobile='" + SqlText(Mobile) + "',Tel='" + SqlText(Tel) + "',Fax='" + SqlText(Fax) + "',Address='" + SqlText(Address) + "',abc=" + abc + ",Credit=" + Credit + ",Integrate=" + Integrate + ",Balance=" + Balance + ",SortCode=" + SortCode + ",Email='" + SqlText(Email) + "',Ctype='" + SqlText(CType) + "',Enabled=" + Enabled + ",IsPublic=" + IsPublic + ",AuthList='" + SqlText(AuthList) + "',ParentID='" + SqlText(ParentID) + "',OwnerEmployeeId='" + SqlText(OwnerEmployeeId) + "',Description='" + SqlText(Description) + "',Lxr='"+SqlText(Lxr)+"' WHERE CustomerID='" + SqlText(CustomerID) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "'";
        }

        // The count returned here is the only signal of success; 0 on the update path means no row
        // matched the ID and company.
        int result = DBManager.SQLServer.ExecSql(sql);
        return result;
    }

    /// <summary>
    /// 删除记录
    /// </summary>
    /// <returns></returns>
    public int Delete()
    {
        string sql = "";
        sql = "Delete FROM BPMS_Customer WHERE CustomerID='" + SqlText(CustomerID) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "'";
        DBManager.SQLServer.ExecSql(sql);

        return 0;
    }

    /// <summary>
    /// 查询客户记录，返回Datatable类型的记录集
    /// </summary>
    /// <param name="strFields"></param>
    /// <param name="WhereSql"></param>
    /// <param name="strOrder"></param>
    /// <returns></returns>
    public DataTable GetList(string strFields, string WhereSql, string strOrder)
    {
        string sql = "";
        // Only the exact empty string selects all columns; a field list is inserted verbatim.
        if (strFields == "")
        {
            sql = "Select * FROM BPMS_Customer Where 1=1 ";
        }
        else
        {
            sql = "Select " + strFields + " FROM BPMS_Customer Where 1=1 ";
        }
        // Both clauses are lowercased whole, including any string literals inside them, so a
        // filter value like 'ABC' is sent as 'abc'.
        WhereSql = WhereSql.ToLower();
        strOrder = strOrder.ToLower();
        if (WhereSql != "")
        {
            // A filter that does not already start with the word "and" gets " and " prefixed, e.g.
            // "enabled=1" becomes " and enabled=1"; " and code='x'" is kept as is.
            if (!System.Text.RegularExpressions.Regex.IsMatch(WhereSql, @"^\s*and\b")) WhereSql = " and " + WhereSql;
        }
        if (strOrder != "")
        {
            // The test is a substring search: any sort text containing "order" is appended
            // unchanged, otherwise " order by " is added, e.g. "code desc" becomes " order by code
            // desc".
            if (strOrder.IndexOf("order") < 0) strOrder = " order by " + strOrder;
        }

        // The filter is placed before the sort; a filter that itself ends with an ORDER BY would
        // clash with a non-empty sort text.
        sql = sql + WhereSql + strOrder;

        DataTable dt = DBManager.SQLServer.Query(sql);
        return dt;
    }

    /// <summary>
    /// 客户单位存货
    /// </summary>
    public struct CustomerStockRpt
    {
        public string CustomerName;
        public string ProductName;
        /// <summary>
        /// Set only for lines created from a stock snapshot; lines first created from a bill keep
        /// the default DateTime value.
        /// </summary>
        public DateTime CloseDate;
        /// <summary>
        /// Running quantity, changed by each bill type with the signs described in GetDayStock.
        /// </summary>
        public decimal Amount;
    }
    /// <summary>
    /// Computes, for each enabled customer of company cid (or just one when CustomerID is
    /// non-empty), a per-product quantity as of the end of cDate: start from the latest stock
    /// snapshot, then add or subtract bill totals dated from that snapshot day through cDate. Empty
    /// filter strings mean "no filter"; null filters pass the != "" test and are compared as ''.
    /// All customers' lines go into one flat list.
    /// </summary>
    public static System.Collections.ArrayList GetDayStock(DateTime cDate, string CustomerID, string ProductID, string Model, string Grade, string Unit, string BatchNo, string cid)
    {
        string sql = "";
        System.Collections.ArrayList rptList = new System.Collections.ArrayList();
        System.Collections.ArrayList cusRptList = new System.Collections.ArrayList();

        // Only customers with Enabled=1 are reported; the company filter always applies.
        sql = "Select CustomerID,Code,FullName FROM BPMS_Customer WHERE Enabled=1 AND CID_Code='"+SqlText(cid)+"' ";
        // The ORDER BY is appended only together with the customer filter, so the unfiltered list
        // comes back in whatever order the server returns.
        if (CustomerID != "") sql = sql + " AND CustomerID='" + SqlText(CustomerID) + "' ORDER BY CODE";
        DataTable mdtCustomer = DBManager.SQLServer.Query(sql);

        string customerName = "";
        string customerCode = "";
        string customerid = "";
        // Each pass is independent: it finds this customer's snapshot date, then runs the six bill
        // queries, each merging into the shared list.
        for (int i = 0; i < mdtCustomer.Rows.Count; i++)
        {
            customerName = mdtCustomer.Rows[i]["FullName"].ToString();
            customerCode = mdtCustomer.Rows[i]["Code"].ToString();
            customerid = mdtCustomer.Rows[i]["CustomerID"].ToString();
            // Fallback start of the bill window when the customer has no snapshot at or before
            // cDate; bills are then summed from this fixed date onward starting from zero
            // quantities.
            DateTime minCloseDate = DateTime.Parse("2000-01-01");
            // Snapshot rows at or before the end of cDate, newest first, with the same product
            // filters as the bill queries. The newest row's date becomes the start of the bill
            // window for every product of this customer.
            sql = "Select a.CloseDate,a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(a.Amount,0) As Amount,ISNULL(a.Weight,0) As Weight,ISNULL(a.Length,0) As Length,ISNULL(RecoveryAmount,0) AS RecoveryAmount FROM db_CustomerStockDay a " +
                 " INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE a.CloseDate <='" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND a.CID_Code='"+SqlText(cid)+"' AND  a.CustomerID='" + SqlText(customerid) + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            sql = sql + " ORDER BY a.CloseDate DESC";
            DataTable mdt = DBManager.SQLServer.Query(sql);
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                //变量
                bool hasGoods = false;
                //按日期倒序,第一行是最近一次结存,单据从这天起累计
                if (j == 0) minCloseDate = DateTime.Parse(mdt.Rows[j]["CloseDate"].ToString());
                //检测是否有这次记录，
                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    // Rows arrive newest first, so the first row seen for a product name is its
                    // latest snapshot; older rows for the same name match here and are skipped.
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        hasGoods = true;
                        break;
                    }
                }
                // The snapshot amount is the starting quantity. Example: snapshots of 80 and then
                // 100 for the same product, newest first, keep 100.
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    cStock.CloseDate = DateTime.Parse(mdt.Rows[j]["CloseDate"].ToString());
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                    cusRptList.Add(cStock);
                }
            }
            //采购入库售后
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Caigou a " +
                " INNER JOIN db_Caigou_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE b.BillName='采购入库单' AND b.ywDate Between '" + minCloseDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='"+SqlText(cid)+"' AND  b.CustomerID='" + SqlText(customerid) + "' ";
            // The optional filters narrow each bill query the same way as the snapshot query; the
            // window runs from 00:00:00 on the snapshot day through 23:59:59 on cDate, so bills
            // dated on the snapshot day itself are included.
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            // Grouping by model, unit, grade and batch can yield several rows per product name;
            // the loop below folds all of them into the single line for that name.
            sql = sql + " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            mdt = DBManager.SQLServer.Query(sql);
            // Bills named 采购入库单 add Amount and subtract RecoveryAmount. Example: latest snapshot
            // 100, bills sum Amount 20 and RecoveryAmount 5, giving 100 + 20 - 5 = 115.
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                bool hasGoods = false;

                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        tC.Amount = tC.Amount + decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                        tC.Amount = tC.Amount - decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString());
                        // Casting the boxed struct out of the ArrayList gives a copy, so the
                        // changed copy must be stored back at index k or the new amount is lost.
                        cusRptList[k] = tC;
                        hasGoods = true;
                        break;
                    }
                }
                // A product with bills but no snapshot starts from zero, so the line holds just
                // this bill's net effect, e.g. Amount 20 and RecoveryAmount 5 give 15.
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                    cStock.Amount = cStock.Amount - decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString());
                    cusRptList.Add(cStock);
                }
            }
            //采购退货单售后
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Caigou a " +
                " INNER JOIN db_Caigou_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE b.BillName='采购退货单' AND b.ywDate Between '" + minCloseDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + SqlText(cid) + "' AND  b.CustomerID='" + SqlText(customerid) + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            sql = sql + " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            mdt = DBManager.SQLServer.Query(sql);
            // Bills named 采购退货单 subtract Amount only; RecoveryAmount is queried but not used for
            // this type.
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                bool hasGoods = false;

                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        tC.Amount = tC.Amount - decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                        cusRptList[k] = tC;
                        hasGoods = true;
                        break;
                    }
                }
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    // Multiplying by decimal.MinusOne makes a new line negative, e.g. a return of
                    // 8 with no earlier line gives -8.
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString()) * decimal.MinusOne;
                    cusRptList.Add(cStock);
                }
            }
            //进厂单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Ruku a " +
                " INNER JOIN db_Ruku_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE b.BillName='进厂单' AND b.ywDate Between '" + minCloseDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + SqlText(cid) + "' AND  b.CustomerID='" + SqlText(customerid) + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            sql = sql + " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            mdt = DBManager.SQLServer.Query(sql);
            // Bills named 进厂单 subtract both Amount and RecoveryAmount. Continuing the example, 115
            // with Amount 10 and RecoveryAmount 2 becomes 103.
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                bool hasGoods = false;

                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        tC.Amount = tC.Amount - decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                        tC.Amount = tC.Amount - decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString());
                        cusRptList[k] = tC;
                        hasGoods = true;
                        break;
                    }
                }
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    // The new-line value is -(Amount) - RecoveryAmount, e.g. 10 and 2 give -12,
                    // matching what the update branch subtracts.
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString()) * decimal.MinusOne;
                    cStock.Amount = cStock.Amount - decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString());
                    cusRptList.Add(cStock);
                }
            }
            //出厂单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Chuku a " +
                " INNER JOIN db_Chuku_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE b.BillName='出厂单' AND b.ywDate Between '" + minCloseDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + SqlText(cid) + "' AND  b.CustomerID='" + SqlText(customerid) + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            sql = sql + " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            mdt = DBManager.SQLServer.Query(sql);
            // Bills named 出厂单 add both Amount and RecoveryAmount, the reverse of the 进厂单 step,
            // e.g. 103 with 10 and 2 becomes 115.
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                bool hasGoods = false;

                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        tC.Amount = tC.Amount + decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                        tC.Amount = tC.Amount + decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString());
                        cusRptList[k] = tC;
                        hasGoods = true;
                        break;
                    }
                }
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                    cStock.Amount = cStock.Amount + decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString());
                    cusRptList.Add(cStock);
                }
            }
            //销售出库单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Xiaoshou a " +
                " INNER JOIN db_Xiaoshou_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE b.BillName='销售出库单' AND b.ywDate Between '" + minCloseDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + SqlText(cid) + "' AND  b.CustomerID='" + SqlText(customerid) + "' AND ISNULL(a.NoBack,0)<>1 ";
            // The query for 销售出库单 leaves out detail rows whose NoBack is 1, with a NULL NoBack
            // counting as 0, so only those rows are excluded from this step.
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            sql = sql + " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            mdt = DBManager.SQLServer.Query(sql);
            // Sales outbound bills add Amount and subtract RecoveryAmount, the same signs as
            // purchase receipts: 115 with Amount 6 and RecoveryAmount 1 becomes 120.
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                bool hasGoods = false;

                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        tC.Amount = tC.Amount + decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                        tC.Amount = tC.Amount - decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString()); //锁库
                        cusRptList[k] = tC;
                        hasGoods = true;
                        break;
                    }
                }
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                    cStock.Amount = cStock.Amount - decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString());  //锁库
                    cusRptList.Add(cStock);
                }
            }
            //销售退货单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Xiaoshou a " +
                " INNER JOIN db_Xiaoshou_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE b.BillName='销售退货单' AND b.ywDate Between '" + minCloseDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + SqlText(cid) + "' AND  b.CustomerID='" + SqlText(customerid) + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            sql = sql + " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            mdt = DBManager.SQLServer.Query(sql);
            // Bills named 销售退货单 subtract Amount only, e.g. 120 with a return of 3 gives 117.
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                bool hasGoods = false;

                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        tC.Amount = tC.Amount - decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                        cusRptList[k] = tC;
                        hasGoods = true;
                        break;
                    }
                }
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString()) * decimal.MinusOne;
                    cusRptList.Add(cStock);
                }
            }

        }
        // Lines with a net quantity of zero are kept; the caller gets every product name that
        // appeared in a snapshot or bill.
        return cusRptList;
    }

    /// <summary>
    /// Same customer loop, snapshot lookup, filters and merge-by-name as GetDayStock, but it counts
    /// only four bill types, leaves out the purchase bills and the NoBack filter on sales outbound,
    /// and applies the opposite sign to each bill type it shares with GetDayStock.
    /// </summary>
    public static System.Collections.ArrayList GetCustomerDayStockInCompany(DateTime cDate, string CustomerID, string ProductID, string Model, string Grade, string Unit, string BatchNo,string cid)
    {
        string sql = "";
        System.Collections.ArrayList rptList = new System.Collections.ArrayList();
        System.Collections.ArrayList cusRptList = new System.Collections.ArrayList();

        // Customer selection is identical to GetDayStock, including the ORDER BY appearing only
        // when one customer is requested.
        sql = "Select CustomerID,Code,FullName FROM BPMS_Customer WHERE Enabled=1 AND CID_Code='" + SqlText(cid) + "' ";
        if (CustomerID != "") sql = sql + " AND CustomerID='" + SqlText(CustomerID) + "' ORDER BY CODE";
        DataTable mdtCustomer = DBManager.SQLServer.Query(sql);

        string customerName = "";
        string customerCode = "";
        string customerid = "";
        for (int i = 0; i < mdtCustomer.Rows.Count; i++)
        {
            customerName = mdtCustomer.Rows[i]["FullName"].ToString();
            customerCode = mdtCustomer.Rows[i]["Code"].ToString();
            customerid = mdtCustomer.Rows[i]["CustomerID"].ToString();
            // As in GetDayStock, this fixed default start date applies when no snapshot exists at
            // or before cDate.
            DateTime minCloseDate = DateTime.Parse("2000-01-01");
            sql = "Select a.CloseDate,a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(a.Amount,0) As Amount,ISNULL(a.Weight,0) As Weight,ISNULL(a.Length,0) As Length,ISNULL(RecoveryAmount,0) AS RecoveryAmount FROM db_CustomerStockDay a " +
                 " INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE a.CloseDate <='" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND a.CID_Code='" + SqlText(cid) + "' AND  a.CustomerID='" + SqlText(customerid) + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            sql = sql + " ORDER BY a.CloseDate DESC";
            DataTable mdt = DBManager.SQLServer.Query(sql);
            // Newest-first ordering again makes the first row per product name the starting
            // quantity; the newest row overall sets the bill window start.
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                //变量
                bool hasGoods = false;
                //按日期倒序,第一行是最近一次结存,单据从这天起累计
                if (j == 0) minCloseDate = DateTime.Parse(mdt.Rows[j]["CloseDate"].ToString());
                //检测是否有这次记录，
                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        hasGoods = true;
                        break;
                    }
                }
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    cStock.CloseDate = DateTime.Parse(mdt.Rows[j]["CloseDate"].ToString());
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                    cusRptList.Add(cStock);
                }
            }
            //进厂单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Ruku a " +
                " INNER JOIN db_Ruku_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE b.BillName='进厂单' AND b.ywDate Between '" + minCloseDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + SqlText(cid) + "' AND  b.CustomerID='" + SqlText(customerid) + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            sql = sql + " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            mdt = DBManager.SQLServer.Query(sql);
            // Bills named 进厂单 add both Amount and RecoveryAmount here, the opposite of
            // GetDayStock. Example: snapshot 50, Amount 10, RecoveryAmount 2 gives 62.
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                bool hasGoods = false;

                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        tC.Amount = tC.Amount + decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                        tC.Amount = tC.Amount + decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString()); //锁库
                        // The struct copy taken from the list must be stored back, as in
                        // GetDayStock, or the change is lost.
                        cusRptList[k] = tC;
                        hasGoods = true;
                        break;
                    }
                }
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                    cStock.Amount = cStock.Amount + decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString());  //锁库
                    cusRptList.Add(cStock);
                }
            }
            //出厂单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Chuku a " +
                " INNER JOIN db_Chuku_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE b.BillName='出厂单' AND b.ywDate Between '" + minCloseDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + SqlText(cid) + "' AND  b.CustomerID='" + SqlText(customerid) + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            sql = sql + " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            mdt = DBManager.SQLServer.Query(sql);
            // Bills named 出厂单 subtract both Amount and RecoveryAmount, e.g. 62 with 10 and 2
            // returns to 50.
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                bool hasGoods = false;

                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        tC.Amount = tC.Amount - decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                        tC.Amount = tC.Amount - decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString());
                        cusRptList[k] = tC;
                        hasGoods = true;
                        break;
                    }
                }
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString()) * decimal.MinusOne;
                    cStock.Amount = cStock.Amount - decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString());
                    cusRptList.Add(cStock);
                }
            }
            //销售出库单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Xiaoshou a " +
                " INNER JOIN db_Xiaoshou_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE b.BillName='销售出库单' AND b.ywDate Between '" + minCloseDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + SqlText(cid) + "' AND  b.CustomerID='" + SqlText(customerid) + "' ";
            // Unlike the sales query in GetDayStock, this one has no NoBack condition, so every
            // 销售出库单 detail row in the window is counted.
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            sql = sql + " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            mdt = DBManager.SQLServer.Query(sql);
            // Sales outbound subtracts Amount and adds back RecoveryAmount, e.g. 50 with Amount 6
            // and RecoveryAmount 1 gives 45.
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                bool hasGoods = false;

                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        tC.Amount = tC.Amount - decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                        tC.Amount = tC.Amount + decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString()); //锁库
                        cusRptList[k] = tC;
                        hasGoods = true;
                        break;
                    }
                }
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    // A new line from sales outbound starts at -(Amount) + RecoveryAmount, e.g. 6
                    // and 1 give -5.
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString()) * decimal.MinusOne;
                    cStock.Amount = cStock.Amount + decimal.Parse(mdt.Rows[j]["RecoveryAmount"].ToString());  //锁库
                    cusRptList.Add(cStock);
                }
            }
            //销售退货单
            sql = "Select a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.BatchNo,'') As BatchNo,ISNULL(a.Grade,'') As Grade,ISNULL(SUM(a.Amount),0) As Amount,ISNULL(SUM(a.Weight),0) As Weight,ISNULL(SUM(a.Length),0) As Length,ISNULL(SUM(RecoveryAmount),0) AS RecoveryAmount FROM db_Xiaoshou a " +
                " INNER JOIN db_Xiaoshou_Index b ON a.BillKey=b.IDKey INNER JOIN db_Product c ON a.ProductID=c.IDCode WHERE b.BillName='销售退货单' AND b.ywDate Between '" + minCloseDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + cDate.ToString("yyyy-MM-dd 23:59:59") + "' AND b.CID_Code='" + SqlText(cid) + "' AND  b.CustomerID='" + SqlText(customerid) + "' ";
            if (ProductID != "") sql = sql + " AND a.ProductID='" + SqlText(ProductID) + "' ";
            if (Model != "") sql = sql + " AND a.Model='" + SqlText(Model) + "' ";
            if (Grade != "") sql = sql + " AND a.Grade='" + SqlText(Grade) + "' ";
            if (Unit != "") sql = sql + " AND a.Unit='" + SqlText(Unit) + "' ";
            if (BatchNo != "") sql = sql + " AND a.BatchNo='" + SqlText(BatchNo) + "' ";
            sql = sql + " GROUP BY a.ProductID,c.ProductName,a.Model,a.Unit,ISNULL(a.Grade,''),ISNULL(a.BatchNo,'') ";
            mdt = DBManager.SQLServer.Query(sql);
            // Bills named 销售退货单 add Amount here, e.g. 45 with a return of 3 gives 48.
            for (int j = 0; j < mdt.Rows.Count; j++)
            {
                bool hasGoods = false;

                for (int k = 0; k < cusRptList.Count; k++)
                {
                    CustomerStockRpt tC = (CustomerStockRpt)cusRptList[k];
                    if (tC.ProductName == mdt.Rows[j]["ProductName"].ToString() && tC.CustomerName == customerName)
                    {
                        tC.Amount = tC.Amount + decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                        cusRptList[k] = tC;
                        hasGoods = true;
                        break;
                    }
                }
                if (!hasGoods)
                {
                    CustomerStockRpt cStock = new CustomerStockRpt();
                    cStock.ProductName = mdt.Rows[j]["ProductName"].ToString();
                    cStock.CustomerName = customerName;
                    cStock.Amount = decimal.Parse(mdt.Rows[j]["Amount"].ToString());
                    cusRptList.Add(cStock);
                }
            }

        }
        // One flat list across all selected customers, in customer order and, within a customer,
        // snapshot products first, then products first met in bills.
        return cusRptList;
    }
        /// <summary>
        /// 应收应付相关金额
        /// </summary>
        /// <param name="customerid"></param>
        /// <param name="cid"></param>
        /// <returns></returns>
        public static double[] GetMoney(string customerid, string cid)
        {
            // Returns a two-element array: index 0 is the sum of mMoney in db_cw_ysMoneyList,
            // index 1 is the cashier income minus expense for the two item IDs below, both for one
            // customer and company.
            double ysMoney = 0;
            double yfMoney = 0;
            // An aggregate without GROUP BY returns one row even when nothing matches, and ISNULL
            // turns the empty sum into 0, so the count check below normally passes.
            string sql = "Select ISNULL(SUM(mMoney),0) As m FROM db_cw_ysMoneyList WHERE CustomerID='" + SqlText(customerid) + "' And CID_Code='" + SqlText(cid) + "'";
            DataTable mdt = DBManager.SQLServer.Query(sql);
            if (mdt.Rows.Count == 1)
            {
                ysMoney = double.Parse(mdt.Rows[0]["m"].ToString());
            }
            double incomeMoney = 0;
            double outMoney = 0;
            // Income side: rows of db_szList with szType 收入 and szItemID SYS_105.
            sql = "Select ISNULL(SUM(mMoney),0) As m FROM db_szList WHERE CustomerID='" + SqlText(customerid) + "' And CID_Code='" + SqlText(cid) + "' AND szType='收入' AND szItemID='SYS_105'";
            mdt = DBManager.SQLServer.Query(sql);
            if (mdt.Rows.Count == 1)
            {
                incomeMoney = double.Parse(mdt.Rows[0]["m"].ToString());
            }
            // Expense side: rows with szType 支出 and szItemID SYS_106. Example: income 500 and
            // expense 200 give index 1 = 300.
            sql = "Select ISNULL(SUM(mMoney),0) As m FROM db_szList WHERE CustomerID='" + SqlText(customerid) + "' And CID_Code='" + SqlText(cid) + "' AND szType='支出' AND szItemID='SYS_106'";
            mdt = DBManager.SQLServer.Query(sql);
            if (mdt.Rows.Count == 1)
            {
                outMoney = double.Parse(mdt.Rows[0]["m"].ToString());
            }
            //应付款只计算出纳里面的应付款记录
            yfMoney = incomeMoney - outMoney;
            // The order { receivable sum, income minus expense } is fixed; callers read by index.
            double[] moneys = { ysMoney, yfMoney };
            return moneys;
        }

        /// <summary>
        /// 应收应付明细记录
        /// </summary>
        public struct CustomerYSYFRpt
        {
            /// <summary>
            /// Customer key used to merge the results of all seven queries.
            /// </summary>
            public string CustomerID;
            /// <summary>
            /// Never filled by GetYSMoney; it stays null.
            /// </summary>
            public string Code;
            /// <summary>
            /// FullName from the LEFT JOIN; empty text when no customer row matches the ID.
            /// </summary>
            public string CustomerName;
            /// <summary>
            /// Sum of db_cw_ysMoneyList before the first day of the month.
            /// </summary>
            public double qcMoney;
            /// <summary>
            /// Sum of 应收款核销单 write-offs of any type before the month.
            /// </summary>
            public double qcBackMoney;
            /// <summary>
            /// Computed last from the other money fields; see the formula near the end of
            /// GetYSMoney.
            /// </summary>
            public double qmMoney;
            /// <summary>
            /// Sum of db_cw_ysMoneyList within the month.
            /// </summary>
            public double fsMoney;
            /// <summary>
            /// In-month write-offs of type 款到核销 or 票到核销.
            /// </summary>
            public double skMoney;
            /// <summary>
            /// In-month write-offs of type 减免应收款.
            /// </summary>
            public double jmMoney;
            /// <summary>
            /// In-month write-offs of any other type than the four named ones.
            /// </summary>
            public double cjMoney;
            /// <summary>
            /// In-month write-offs of type 坏账.
            /// </summary>
            public double badMoney;
            /// <summary>
            /// iYear and iMonth are not set by GetYSMoney and stay 0.
            /// </summary>
            public int iYear;
            public int iMonth;
        }
        /// <summary>
        /// Builds one receivable line per customer of company cid_code for the given month. Seven
        /// grouped queries each fill one money field, merging by CustomerID, then the closing
        /// amount is computed for every line. A non-empty customerid only filters the finished
        /// list, so all customers are still queried.
        /// </summary>
        public static System.Collections.ArrayList GetYSMoney(int iYear, int iMonth, string cid_code,string customerid)
        {
            // First instant of the month; before-month queries use a strict "<" against it, so the
            // first day belongs to the month, not the opening balance.
            DateTime dateQCDate = DateTime.Parse(iYear + "-" + iMonth + "-01 00:00:00");
            // Last day comes from DaysInMonth, e.g. 30 for month 4 and 29 for month 2 of a leap
            // year; month queries use BETWEEN on both ends inclusive.
            DateTime dateQMDate = DateTime.Parse(iYear + "-" + iMonth + "-" + DateTime.DaysInMonth(iYear, iMonth) + " 23:59:59");
            string sql = "";

            System.Collections.ArrayList CusYSYFRptList = new System.Collections.ArrayList();
            #region
            //期初销售
            sql = "Select a.CustomerID,b.FullName,SUM(a.mMoney) as m FROM db_cw_ysMoneyList a LEFT JOIN BPMS_Customer b ON a.CustomerID=b.CustomerID WHERE a.CID_Code='"+SqlText(cid_code)+"' AND a.ywDate<'" + dateQCDate.ToString("yyyy-MM-dd 00:00:00") + "' GROUP BY a.CustomerID,b.FullName";
            // The result is grouped by CustomerID and FullName, so a customer normally appears
            // once per query and each field is assigned, not added to.
            DataTable mdt = DBManager.SQLServer.Query(sql);
            for (int i = 0; i < mdt.Rows.Count; i++)
            {
                //变量
                bool hasCustomer = false;
                // Linear search keyed by CustomerID; a customer first met in a later query gets a
                // new line with only that field set and the others 0.
                for (int j = 0; j < CusYSYFRptList.Count; j++)
                {
                    CustomerYSYFRpt t = (CustomerYSYFRpt)CusYSYFRptList[j];
                    if (t.CustomerID == mdt.Rows[i]["CustomerID"].ToString())
                    {
                        // Assigning rather than adding means a second row for the same ID in one
                        // query would replace the first sum.
                        t.qcMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                        CusYSYFRptList[j] = t;
                        hasCustomer = true;
                        break;
                    }
                }
                if (!hasCustomer)
                {
                    CustomerYSYFRpt t = new CustomerYSYFRpt();
                    t.CustomerID = mdt.Rows[i]["CustomerID"].ToString();
                    t.CustomerName = mdt.Rows[i]["FullName"].ToString();
                    t.qcMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                    CusYSYFRptList.Add(t);
                }
            }

            //期初核销
            sql = "Select a.CustomerID,b.FullName,SUM(a.hxMoney) as m FROM db_yskHexiao a LEFT JOIN BPMS_Customer b ON a.CustomerID=b.CustomerID WHERE a.BillName='应收款核销单' AND a.CID_Code='"+SqlText(cid_code)+"' AND a.ywDate<'" + dateQCDate.ToString("yyyy-MM-dd 00:00:00") + "' GROUP BY a.CustomerID,b.FullName";
            // Opening write-offs count every 应收款核销单 before the month, whatever its hxType, so they
            // are not split the way in-month write-offs are.
            mdt = DBManager.SQLServer.Query(sql);
            for (int i = 0; i < mdt.Rows.Count; i++)
            {
                //变量
                bool hasCustomer = false;
                for (int j = 0; j < CusYSYFRptList.Count; j++)
                {
                    CustomerYSYFRpt t = (CustomerYSYFRpt)CusYSYFRptList[j];
                    if (t.CustomerID == mdt.Rows[i]["CustomerID"].ToString())
                    {
                        t.qcBackMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                        CusYSYFRptList[j] = t;
                        hasCustomer = true;
                        break;
                    }
                }
                if (!hasCustomer)
                {
                    CustomerYSYFRpt t = new CustomerYSYFRpt();
                    t.CustomerID = mdt.Rows[i]["CustomerID"].ToString();
                    t.CustomerName = mdt.Rows[i]["FullName"].ToString();
                    t.qcBackMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                    CusYSYFRptList.Add(t);
                }
            }
            //本期发生 

            sql = "Select a.CustomerID,b.FullName,SUM(a.mMoney) as m FROM db_cw_ysMoneyList a LEFT JOIN BPMS_Customer b ON a.CustomerID=b.CustomerID WHERE a.CID_Code='"+SqlText(cid_code)+"' AND a.ywDate Between '" + dateQCDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + dateQMDate.ToString("yyyy-MM-dd 23:59:59") + "' GROUP BY a.CustomerID,b.FullName";
            // In-month receivables from the same list as the opening amount, bounded by the
            // month's first and last instants.
            mdt = DBManager.SQLServer.Query(sql);
            for (int i = 0; i < mdt.Rows.Count; i++)
            {
                //变量
                bool hasCustomer = false;
                for (int j = 0; j < CusYSYFRptList.Count; j++)
                {
                    CustomerYSYFRpt t = (CustomerYSYFRpt)CusYSYFRptList[j];
                    if (t.CustomerID == mdt.Rows[i]["CustomerID"].ToString())
                    {
                        t.fsMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                        CusYSYFRptList[j] = t;
                        hasCustomer = true;
                        break;
                    }
                }
                if (!hasCustomer)
                {
                    CustomerYSYFRpt t = new CustomerYSYFRpt();
                    t.CustomerID = mdt.Rows[i]["CustomerID"].ToString();
                    t.CustomerName = mdt.Rows[i]["FullName"].ToString();
                    t.fsMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                    CusYSYFRptList.Add(t);
                }
            }

            //核销金额

            sql = "Select a.CustomerID,b.FullName,SUM(a.hxMoney) as m FROM db_yskHexiao a LEFT JOIN BPMS_Customer b ON a.CustomerID=b.CustomerID WHERE a.BillName='应收款核销单' AND (a.hxType='款到核销' OR a.hxType='票到核销') AND a.CID_Code='"+SqlText(cid_code)+"' AND a.ywDate Between '" + dateQCDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + dateQMDate.ToString("yyyy-MM-dd 23:59:59") + "' GROUP BY a.CustomerID,b.FullName";
            // Only 款到核销 and 票到核销 count as collected here; the other write-off types go to their
            // own fields below.
            mdt = DBManager.SQLServer.Query(sql);
            for (int i = 0; i < mdt.Rows.Count; i++)
            {
                //变量
                bool hasCustomer = false;
                for (int j = 0; j < CusYSYFRptList.Count; j++)
                {
                    CustomerYSYFRpt t = (CustomerYSYFRpt)CusYSYFRptList[j];
                    if (t.CustomerID == mdt.Rows[i]["CustomerID"].ToString())
                    {
                        t.skMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                        CusYSYFRptList[j] = t;
                        hasCustomer = true;
                        break;
                    }
                }
                if (!hasCustomer)
                {
                    CustomerYSYFRpt t = new CustomerYSYFRpt();
                    t.CustomerID = mdt.Rows[i]["CustomerID"].ToString();
                    t.CustomerName = mdt.Rows[i]["FullName"].ToString();
                    t.skMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                    CusYSYFRptList.Add(t);
                }
            }

            //坏账
            sql = "Select a.CustomerID,b.FullName,SUM(a.hxMoney) as m FROM db_yskHexiao a LEFT JOIN BPMS_Customer b ON a.CustomerID=b.CustomerID WHERE a.BillName='应收款核销单' AND a.hxType='坏账' AND a.CID_Code='"+SqlText(cid_code)+"' AND a.ywDate Between '" + dateQCDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + dateQMDate.ToString("yyyy-MM-dd 23:59:59") + "' GROUP BY a.CustomerID,b.FullName";
            // Write-offs of type 坏账 within the month.
            mdt = DBManager.SQLServer.Query(sql);
            for (int i = 0; i < mdt.Rows.Count; i++)
            {
                //变量
                bool hasCustomer = false;
                for (int j = 0; j < CusYSYFRptList.Count; j++)
                {
                    CustomerYSYFRpt t = (CustomerYSYFRpt)CusYSYFRptList[j];
                    if (t.CustomerID == mdt.Rows[i]["CustomerID"].ToString())
                    {
                        t.badMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                        CusYSYFRptList[j] = t;
                        hasCustomer = true;
                        break;
                    }
                }
                if (!hasCustomer)
                {
                    CustomerYSYFRpt t = new CustomerYSYFRpt();
                    t.CustomerID = mdt.Rows[i]["CustomerID"].ToString();
                    t.CustomerName = mdt.Rows[i]["FullName"].ToString();
                    t.badMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                    CusYSYFRptList.Add(t);
                }
            }
            //减免应收款
            sql = "Select a.CustomerID,b.FullName,SUM(a.hxMoney) as m FROM db_yskHexiao a LEFT JOIN BPMS_Customer b ON a.CustomerID=b.CustomerID WHERE a.BillName='应收款核销单' AND a.hxType='减免应收款' AND a.CID_Code='"+SqlText(cid_code)+"' AND a.ywDate Between '" + dateQCDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + dateQMDate.ToString("yyyy-MM-dd 23:59:59") + "' GROUP BY a.CustomerID,b.FullName";
            // Write-offs of type 减免应收款 within the month.
            mdt = DBManager.SQLServer.Query(sql);
            for (int i = 0; i < mdt.Rows.Count; i++)
            {
                //变量
                bool hasCustomer = false;
                for (int j = 0; j < CusYSYFRptList.Count; j++)
                {
                    CustomerYSYFRpt t = (CustomerYSYFRpt)CusYSYFRptList[j];
                    if (t.CustomerID == mdt.Rows[i]["CustomerID"].ToString())
                    {
                        t.jmMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                        CusYSYFRptList[j] = t;
                        hasCustomer = true;
                        break;
                    }
                }
                if (!hasCustomer)
                {
                    CustomerYSYFRpt t = new CustomerYSYFRpt();
                    t.CustomerID = mdt.Rows[i]["CustomerID"].ToString();
                    t.CustomerName = mdt.Rows[i]["FullName"].ToString();
                    t.jmMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                    CusYSYFRptList.Add(t);
                }
            }
            //其他核销类型
            sql = "Select a.CustomerID,b.FullName,SUM(a.hxMoney) as m FROM db_yskHexiao a LEFT JOIN BPMS_Customer b ON a.CustomerID=b.CustomerID WHERE a.BillName='应收款核销单' AND a.hxType Not IN('减免应收款','坏账','款到核销','票到核销') AND a.CID_Code='"+SqlText(cid_code)+"' AND a.ywDate Between '" + dateQCDate.ToString("yyyy-MM-dd 00:00:00") + "' AND '" + dateQMDate.ToString("yyyy-MM-dd 23:59:59") + "' GROUP BY a.CustomerID,b.FullName";
            // Catch-all for in-month write-off types other than the four named above, so each
            // in-month write-off falls into exactly one of the four fields unless its hxType is
            // NULL, which NOT IN leaves out.
            mdt = DBManager.SQLServer.Query(sql);
            for (int i = 0; i < mdt.Rows.Count; i++)
            {
                //变量
                bool hasCustomer = false;
                for (int j = 0; j < CusYSYFRptList.Count; j++)
                {
                    CustomerYSYFRpt t = (CustomerYSYFRpt)CusYSYFRptList[j];
                    if (t.CustomerID == mdt.Rows[i]["CustomerID"].ToString())
                    {
                        t.cjMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                        CusYSYFRptList[j] = t;
                        hasCustomer = true;
                        break;
                    }
                }
                if (!hasCustomer)
                {
                    CustomerYSYFRpt t = new CustomerYSYFRpt();
                    t.CustomerID = mdt.Rows[i]["CustomerID"].ToString();
                    t.CustomerName = mdt.Rows[i]["FullName"].ToString();
                    t.cjMoney = double.Parse(mdt.Rows[i]["m"].ToString());
                    CusYSYFRptList.Add(t);
                }
            }

            //期末计算 qmMoney

            for (int i = 0; i < CusYSYFRptList.Count; i++)
            {
                // Closing = opening - opening write-offs + in-month - collected - reduced - bad
                // debt - other. Example: 1000 - 400 + 300 - 200 - 50 - 0 - 10 = 640.
                CustomerYSYFRpt t = (CustomerYSYFRpt)CusYSYFRptList[i];
                t.qmMoney = t.qcMoney - t.qcBackMoney
                    + t.fsMoney - t.skMoney - t.jmMoney - t.badMoney - t.cjMoney;
                CusYSYFRptList[i] = t;
            }
            //指定客户时只返回该客户
            if (customerid != "" && customerid != null)
            {
                // Walking backwards keeps RemoveAt from shifting entries not yet checked; null or
                // empty customerid keeps every customer.
                for (int i = CusYSYFRptList.Count - 1; i >= 0; i--)
                {
                    if (((CustomerYSYFRpt)CusYSYFRptList[i]).CustomerID != customerid) CusYSYFRptList.RemoveAt(i);
                }
            }

            // Customers with no rows in any of the seven queries are absent rather than listed
            // with zeros.
            return CusYSYFRptList;
        }
        #endregion
    }
}
