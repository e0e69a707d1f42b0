// One test a library job (L1-L10 of JOBS.md), each on the example's demo rows (ERPBaseLib/example/demo.sql).
using System;
using System.IO;
using System.Web;
using ERPBaseLib;
using Xunit;
using static ERP.Tests.LibrarySite;

namespace ERP.Tests
{
    [Collection("Library")]
    public class LibraryJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a fresh database
        /// seeded from demo.sql, with no login cookie.
        /// </summary>
        public LibraryJobTests()
        {
            Open(File.ReadAllText(Path.Combine(Root, "ERPBaseLib/example/demo.sql")));
        }

        [Fact]
        public void L1_LoginAndSession()
        {
            // Before any Login the call carries an empty cookie, so isLogin is False and the user
            // name is empty.
            Assert.Equal("False|", Call(a => Auth.isLogin() + "|" + Auth.getUserName()));
            Login("admin");
            // The true name "admin name" is the one Login writes. getRoleID gives R1 even though
            // Login puts R9 into the cookie, so the role here does not come from the cookie's
            // value.
            Assert.Equal("True|admin|admin name|C01|R1|GAS", Call(a => Auth.isLogin() + "|" + Auth.getUserName() + "|" + Auth.getTrueName() + "|" + Auth.getActiveCID_CODE() + "|" + Auth.getRoleID() + "|" + Auth.getHyCode()));
            // logOut returns nothing, so the lambda returns an empty string. The cookie that Call
            // keeps from this response is what the next call sends.
            Call(a => { Auth.logOut(); return ""; });
            Assert.Equal("False", Call(a => Auth.isLogin().ToString()));
        }

        [Fact]
        public void L2_AppStatus()
        {
            Login("admin");
            // A known app gives 1 and an unknown app id gives -1.
            Assert.Equal("1|-1", Call(a => Auth.GetAppStatus("sale") + "|" + Auth.GetAppStatus("none")));
        }

        [Fact]
        public void L3_UserData()
        {
            Rows("INSERT INTO db_User(Account,OpenID) VALUES('admin','wx1');INSERT INTO tb_UserConfig(CID_Code,UserName,Fields,Value) VALUES('C01','admin','Stock','all')");
            Login("admin");
            // Trace: the OpenID is wx1, and the role is R1 with or without the company. After
            // setRoleID the role reads R2. The Stock node is "all" by default and for C01, and
            // empty for C02, which has no row.
            Assert.Equal("wx1|R1|R1|R2|all|all|", Call(a =>
            {
                string r = Auth.getOpenid("admin") + "|" + Auth.getRoleID("admin") + "|" + Auth.getRoleID("admin", "C01");
                Auth.setRoleID("C01", "admin", "R2");
                return r + "|" + Auth.getRoleID("admin") + "|" + Auth.getConfigNode("Stock") + "|" + Auth.getConfigNode("Stock", "C01", "admin") + "|" + Auth.getConfigNode("Stock", "C02", "admin");
            }));
        }

        [Fact]
        public void L4_CompanyName()
        {
            // A company code with no company row yields an empty name.
            Assert.Equal("示例燃气公司|", Call(a => GlobalVariables.getCompany("C01") + "|" + GlobalVariables.getCompany("C02")));
        }

        [Fact]
        public void L5_AutoCode()
        {
            Login("admin");
            // Trace: the first code is XS0008 with value 8. After UpdateCode to 9, the next code
            // is XS0010 with 10, one above the stored value.
            Assert.Equal("XS0008 8|XS0010 10", Call(a =>
            {
                int v;
                string r = AutoCode.getCode("XS", out v) + " " + v;
                AutoCode.UpdateCode("XS", 9);
                return r + "|" + AutoCode.getCode("XS", out v, "C01") + " " + v;
            }));
            Call(a => { AutoCode.UpdateCode("XS", 41, "C01"); return ""; });
            // A bare "41" means sys_AutoCode holds a single row, and the company-specific
            // UpdateCode wrote to it.
            Assert.Equal("41", Rows("SELECT AutoValue FROM sys_AutoCode"));
        }

        [Fact]
        public void L6_BillFormatFile()
        {
            // Parses bill format 1 for the current login and reports its name, head table, and how
            // many header and item fields it has.
            Func<string, string> read = a =>
            {
                BillFormat b = JsonHelper.parse<BillFormat>(BillFunction.GetBillFormatData("1"));
                return b.Name + " " + b.HeadTableName + " " + b.Header.Length + " " + b.Items.Length;
            };
            Login("admin");
            Assert.Equal("销售出库单 db_Xiaoshou_Index 2 2", Call(read));
            Login("boss");
            Assert.Equal("销售出库单 db_Xiaoshou_Index 3 2", Call(read));
            // A name inside an allowed name is not that user; the file's tabs are dropped, not kept as NULs.
            Login("bos");
            Assert.Equal("销售出库单 db_Xiaoshou_Index 2 2", Call(read));
            // The format text returned contains no NUL characters.
            Assert.Equal("False", Call(a => BillFunction.GetBillFormatData("1").Contains("\0").ToString()));
            Assert.Equal("True", Call(a => BillFunction.GetString(HttpRuntime.AppDomainAppPath + "System/Config/C01/BILL1.txt").Contains("\"AllowUsers\":\"boss\"").ToString()));
        }

        [Fact]
        public void L7_PostAndUndoBill()
        {
            Login("admin");
            Assert.Equal("{errcode:0,msg:'记账成功'}", Call(a => BillHelper.Check("1", "bill1", false)));
            Assert.Equal("{errcode:0,msg:'记账成功'}", Call(a => BillHelper.Check("1", "bill2", false)));
            // Posting stamps the logged-in user on both headers.
            Assert.Equal("admin;admin", Rows("SELECT jzUserID FROM db_Xiaoshou_Index ORDER BY IDKey"));
            // Posting bill1 writes one receivable row: account 1122, customer cus1, 240, with
            // source bill1.
            Assert.Equal("2026-03-05 10:00:00|1122|cus1|240|bill1", Rows("SELECT ywDate||'',kmCode,CustomerID,mMoney,SRC_IDKey FROM db_cw_ysMoneyList"));
            // Posting bill2 writes one income row instead, 120 on account 1001, with source bill2.
            Assert.Equal("2026-03-06 09:30:00|收入|SYS_100|1001|120|bill2", Rows("SELECT ywDate||'',szType,szItemID,kmCode,mMoney,SRC_IDKey FROM db_szList"));
            Assert.Equal("{errcode:0,msg:'取消记账成功'}", Call(a => BillHelper.UnCheck("1", "bill1")));
            Assert.Equal("{errcode:0,msg:'取消记账成功'}", Call(a => BillHelper.UnCheck("1", "bill2")));
            // SQLite's group_concat skips NULLs, so ";" means both jzUserID values became empty
            // strings rather than NULL. Both ledger tables are empty again.
            Assert.Equal(";|0|0", Rows("SELECT group_concat(jzUserID,';'),(SELECT count(*) FROM db_cw_ysMoneyList),(SELECT count(*) FROM db_szList) FROM db_Xiaoshou_Index"));
            Rows("UPDATE db_Xiaoshou_Index SET SortCode=4 WHERE IDKey='bill1'");
            // With bill1's SortCode at 4, the next sort code for that table, company and filter is
            // 5.
            Assert.Equal("5", Call(a => BillHelper.GetSortCode("db_Xiaoshou_Index", "C01", "AND BillName='销售出库单'").ToString()));
            // 组装单: the header and its lines both carry the product columns.
            File.WriteAllText(Dir + "/System/Config/C01/BILL27.txt", "{\"Name\":\"组装单\",\"HeadTableName\":\"db_Zhuzhuang_Index\",\"ItemsTableName\":\"db_Zhuzhuang\",\"VerifyUser\":\"\",\"CheckUser\":\"\"}");
            // Inserts an assembly header and one line, both carrying product and amount columns.
            Rows("INSERT INTO db_Zhuzhuang_Index(IDKey,BillName,ywDate,CID_Code,StockID,ProductID,Amount,RecoveryAmount) VALUES('zz-1','组装单','2026-03-07 09:00:00','C01','s1','p1',1,0);" +
                "INSERT INTO db_Zhuzhuang(IDCode,BillKey,ProductID,Amount,RecoveryAmount) VALUES('z1','zz-1','p1',2,0)");
            Assert.Equal("{errcode:0,msg:'记账成功'}", Call(a => BillHelper.Check("27", "zz-1", false)));
            Assert.Equal("admin", Rows("SELECT jzUserID FROM db_Zhuzhuang_Index"));
            // 租赁单 reads its deposit (the header's mMoney) like the other lease bills.
            File.WriteAllText(Dir + "/System/Config/C01/BILL30.txt", "{\"Name\":\"租赁单\",\"HeadTableName\":\"db_Chuku_Index\",\"ItemsTableName\":\"db_Chuku\",\"VerifyUser\":\"\",\"CheckUser\":\"\"}");
            // Adds the mMoney column to db_Chuku_Index, then inserts a lease bill with a deposit
            // of 300 and one line.
            Rows("ALTER TABLE db_Chuku_Index ADD mMoney decimal(18,4);INSERT INTO db_Chuku_Index(IDKey,BillName,ywDate,CID_Code,CustomerID,StockID,PayType,mMoney) VALUES('zl1','租赁单','2026-03-08 10:00:00','C01','cus1','s1','1001',300);" +
                "INSERT INTO db_Chuku(IDCode,BillKey,ProductID,Amount) VALUES('zl-l1','zl1','p1',1)");
            Assert.Equal("{errcode:0,msg:'记账成功'}", Call(a => BillHelper.Check("30", "zl1", false)));
            // Posting the lease bill writes one payables row on account 2241 for the 300 deposit.
            Assert.Equal("2241|300|zl1", Rows("SELECT kmCode,mMoney,SRC_IDKey FROM db_cw_yfMoneyList"));
        }

        [Fact]
        public void L8_Finance()
        {
            Rows("INSERT INTO db_Caiwu_Account(CID_Code,Code,mMoney) VALUES('C01','1001',500);INSERT INTO db_KJQ(ID,CID_Code,iYear,iMonth) VALUES(1,'C01',2026,2);" +
                "INSERT INTO db_szList(CID_Code,kmCode,szType,mMoney,ywDate) VALUES('C01','1001','收入',100,'2026-02-20 08:00:00'),('C01','1001','收入',70,'2026-03-02 08:00:00'),('C01','1001','支出',30,'2026-03-31 18:00:00'),('C01','1001','支出',9,'2026-04-01 00:00:00')");
            Login("admin");
            // Trace for 1001 in March: the start is 600, the opening 500 plus the 100 income
            // booked before March. Income is 70 and outgo is 30. The 9 booked on the first of
            // April falls outside the window. February is closed and March is not.
            Assert.Equal("600 70 30|库存现金|现金|True|False", Call(a =>
            {
                double s, i, o;
                CaiWu.getKMFSE("1001", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), out s, out i, out o);
                return s + " " + i + " " + o + "|" + CaiWu.getKmName("1001") + "|" + CaiWu.getKmName("2") + "|" + CaiWu.IsClose(2026, 2) + "|" + CaiWu.IsClose(2026, 3);
            }));
        }

        [Fact]
        public void L9_CommonHelpers()
        {
            // The three AmountFormat results are joined with no separator, giving 12.430.
            // ExistsInTable gives 1 for the schema-qualified bracketed name and 0 for the code
            // with a quote. The last three values are the in-bill and out-bill checks for purchase
            // and sale bill names.
            Assert.Equal("32|2026|12|0|12.430|1|0|True|True|False", Call(a => CommonHelper.GetGuid.Length + "|" + CommonHelper.ToDateTime("2026-03-05").Value.Year + "|" + CommonHelper.ToInt32("12") + "|" + CommonHelper.GetInt("x") + "|" + CommonHelper.AmountFormat("12.40") + CommonHelper.AmountFormat("3.00") + CommonHelper.AmountFormat("x") + "|"
                + CommonHelper.ExistsInTable("dbo.[db_Company]", "CID_CODE", "C01") + "|" + CommonHelper.ExistsInTable("[db_Company]", "CID_CODE", "C0'1") + "|" + CommonHelper.IsInBill("采购入库单") + "|" + CommonHelper.IsOutBill("销售出库单") + "|" + CommonHelper.IsInBill("销售出库单")));
        }

        [Fact]
        public void L10_Settings()
        {
            // The old value is read before SetValue stores one with surrounding spaces.
            Assert.Equal("ERP example|saved", Call(a => { string r = ConfigHelper.GetValue("SiteName"); ConfigHelper.SetValue("SiteName", " Renamed "); return r + "|saved"; }));
            Restart();
            // After Restart, a new application domain, the value reads back trimmed as "Renamed",
            // so SetValue persisted it outside the old domain.
            Assert.Equal("Renamed", Call(a => ConfigHelper.GetValue("SiteName")));
        }

        // The branches these jobs rest on.
        [Fact]
        public void CheckRefusals()
        {
            Login("clerk");
            // clerk may not post bill 1.
            Assert.Equal("{errcode:-1,msg:'无记账权限'}", Call(a => BillHelper.Check("1", "bill1", false)));
            Login("bos");
            // "bos" is only part of the allowed name boss, so both posting and undoing are
            // refused.
            Assert.Equal("{errcode:-1,msg:'无记账权限'}|{errcode:-1,msg:'无记账权限'}", Call(a => BillHelper.Check("1", "bill1", false) + "|" + BillHelper.UnCheck("1", "bill1")));
            Login("boss");
            // In one request: bill type 9 has a config error, an unknown key is invalid, the first
            // post succeeds, and the repeat is refused because the first already posted.
            Assert.Equal("{errcode:-1,msg:'单据配置错误'}|{errcode:-1,msg:'无效的单据'}|{errcode:0,msg:'记账成功'}|{errcode:-1,msg:'单据已记过帐了,请勿重复操作'}",
                Call(a => BillHelper.Check("9", "bill1", false) + "|" + BillHelper.Check("1", "nobill", false) + "|" + BillHelper.Check("1", "bill1", false) + "|" + BillHelper.Check("1", "bill1", false)));
        }

        [Fact]
        public void AppStatusByRole()
        {
            Rows("INSERT INTO db_CBindUser(UserID,CID_Code,RoleCode) VALUES('clerk','C01','R2');INSERT INTO db_UserRoleAppList(RoleCode,CID_Code,AppID,Enabled) VALUES('R1','C01','sale',1),('R2','C01','sale',0);" +
                "INSERT INTO db_Application(AppID,CID_Code,AppStatus) VALUES('old','C01','2'),('buy','C01','1')");
            Login("clerk");
            // clerk is bound with R2, which disables sale, so sale gives 0. buy gives 0 despite
            // its AppStatus of 1, old gives its AppStatus 2, and an unknown id gives -1.
            Assert.Equal("0|0|2|-1", Call(a => Auth.GetAppStatus("sale") + "|" + Auth.GetAppStatus("buy") + "|" + Auth.GetAppStatus("old") + "|" + Auth.GetAppStatus("none")));
            Rows("UPDATE db_CBindUser SET RoleCode='R1' WHERE UserID='clerk'");
            // The same cookie now gets 1, so the binding is read again on each request.
            Assert.Equal("1", Call(a => Auth.GetAppStatus("sale")));
        }

        [Fact]
        public void AutoCodeFormat()
        {
            Rows("INSERT INTO sys_AutoCode(CID_Code,Name,AutoValue,FmtString) VALUES('C01','KH',NULL,'KH-{0:000}')");
            Login("admin");
            // With a NULL AutoValue, the format KH-{0:000} gives KH-001 and value 1. An unknown
            // name gives an empty code and 0, hence "| 0".
            Assert.Equal("KH-001 1| 0", Call(a => { int v, w; return AutoCode.getCode("KH", out v) + " " + v + "|" + AutoCode.getCode("none", out w) + " " + w; }));
        }
    }
}
