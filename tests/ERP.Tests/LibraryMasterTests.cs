// One test a library job (L11-L19 of JOBS.md), as a logged-in user of C01 on the example's demo rows.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using ERPBaseLib;
using Xunit;
using static ERP.Tests.LibrarySite;
using static ERPBaseLib.iChartData;

namespace ERP.Tests
{
    [Collection("Library")]
    public class LibraryMasterTests
    {
        /// <summary>
        /// Each test gets a fresh database seeded from demo.sql and an admin login for C01.
        /// </summary>
        public LibraryMasterTests()
        {
            Open(File.ReadAllText(Path.Combine(Root, "ERPBaseLib/example/demo.sql")));
            Login("admin");
        }

        [Fact]
        public void L11_Customers()
        {
            // Expected parts: the reloaded name, the spell DFFD, credit 3 and enabled 1; then the
            // code with two counts written back to back (2 and 2) and an OR filter count of 1;
            // then 0 rows after Delete.
            Assert.Equal("东方饭店 DFFD 3 1|3-4-5 22 1|0", Call(a =>
            {
                Customer c = new Customer { Code = "3-4-5", FullName = "东方饭店", Credit = 3 };
                // Save on a new object inserts it and fills CustomerID, which the next line
                // reloads by.
                c.Save();
                Customer b = new Customer(c.CustomerID);
                string r = b.FullName + " " + b.Spell + " " + b.Credit + " " + b.Enabled;
                b.FullName = "西湖宾馆";
                // Saving an object that has an id updates the row, so no second customer appears.
                b.Save();
                Customer m = new Customer();
                m.GetModel(c.CustomerID);
                // The filter with a leading " and" is accepted, and the OR filter matches only the
                // new customer.
                r += "|" + m.Code + " " + new Customer().GetList("", "Enabled=1", "Code").Rows.Count + new Customer().GetList("", " and CID_Code='C01'", "").Rows.Count + " " + new Customer().GetList("", "Code='3-4-5' or FullName='band'", "").Rows.Count;
                m.Delete();
                // The lookup uses the renamed full name and a lower-case column name and finds
                // nothing after Delete.
                return r + "|" + new Customer().GetList("CustomerID", "fullname='西湖宾馆'", "").Rows.Count;
            }));
        }

        [Fact]
        public void L13_CustomerCategories()
        {
            // Expected parts: the name, enabled 1 and a creation year of at least 2026; then the
            // renamed name with a count of 1; then -1; then 0 and 0.
            Assert.Equal("饭店 1 2026|宾馆 1|-1|0 0", Call(a =>
            {
                CustomerCategory c = new CustomerCategory { CID_Code = "C01", Code = "01", FullName = "饭店", Enabled = 1 };
                c.Save();
                CustomerCategory b = new CustomerCategory(c.CategoryID);
                // Only the year of CreateDate is checked, and only against a lower bound, since
                // the date is set at save time.
                string r = b.FullName + " " + b.Enabled + " " + (b.CreateDate.Year >= 2026 ? "2026" : "old");
                b.FullName = "宾馆";
                b.Save();
                CustomerCategory m = new CustomerCategory();
                m.GetModel(c.CategoryID);
                r += "|" + m.FullName + " " + new CustomerCategory().GetList("", "", "code").Rows.Count;
                new Customer { Code = "K9", FullName = "x", CategoryID = c.CategoryID }.Save();
                // While a customer still uses the category, Delete returns -1 and keeps it.
                r += "|" + m.Delete();
                DBManager.SQLServer.ExecSql("DELETE FROM BPMS_Customer WHERE Code='K9'");
                // With the customer removed by SQL, Delete returns 0 and no categories remain.
                return r + "|" + m.Delete() + " " + new CustomerCategory().GetList("Code", "", "").Rows.Count;
            }));
        }

        [Fact]
        public void L14_Employees()
        {
            // Expected parts: the name, the spell ZS, age 30 and birthday; then the renamed name,
            // its new spell LS, and counts of 1 and 1; then 0 after Delete.
            Assert.Equal("张三 ZS 30 1990-05-01|李四 LS 1 1|0", Call(a =>
            {
                Employee e = new Employee { CID_Code = "C01", Code = "E1", RealName = "张三", Age = 30, Birthday = new DateTime(1990, 5, 1) };
                e.Save();
                Employee b = new Employee(e.EmployeeId);
                string r = b.RealName + " " + b.Spell + " " + b.Age + " " + b.Birthday.Value.ToString("yyyy-MM-dd");
                b.RealName = "李四";
                b.Save();
                Employee m = new Employee();
                m.GetModel(e.EmployeeId);
                // The spell changes to LS with the rename, so Save derives it again each time.
                r += "|" + m.RealName + " " + m.Spell + " " + new Employee().GetList("", "", "").Rows.Count + " " + new Employee().GetList("", "Code='E1' or Alias='band'", "").Rows.Count;
                // SQLite's quote() shows how the dates are stored: Birthday as text with a time
                // part, and the unset TitleDate as NULL.
                string dates = DBManager.SQLServer.Query("SELECT quote(Birthday)||quote(TitleDate) FROM BPMS_Employee").Rows[0][0].ToString();
                // If the stored form differs, the raw string is returned, so the failed assertion
                // shows it.
                if (dates != "'1990-05-01 00:00:00'NULL") return dates;
                m.Delete();
                return r + "|" + new Employee().GetList("", "", "").Rows.Count;
            }));
        }

        [Fact]
        public void L15_Organizations()
        {
            // Expected parts: the root's name, short name and enabled flag; then the child's name
            // with a count of 2; then -1; then 0 and 0.
            Assert.Equal("总部 HQ 1|销售部 2|-1|0 0", Call(a =>
            {
                Organization o = new Organization { Code = "01", FullName = "总部", ShortName = "HQ", Enabled = 1 };
                o.Save();
                Organization b = new Organization(o.OrganizationId);
                string r = b.FullName + " " + b.ShortName + " " + b.Enabled;
                Organization d = new Organization { Code = "0101", FullName = "销售部", ParentId = o.OrganizationId };
                d.Save();
                Organization m = new Organization();
                m.GetModel(d.OrganizationId);
                // The root still has a child, so Delete returns -1 and keeps it.
                r += "|" + m.FullName + " " + new Organization().GetList("", "", "").Rows.Count + "|" + o.Delete();
                m.Delete();
                // Once the child is deleted, the root deletes with 0 and no organizations remain.
                return r + "|" + o.Delete() + " " + new Organization().GetList("", "", "").Rows.Count;
            }));
        }

        [Fact]
        public void L17_ProductCategories()
        {
            // Expected parts: the name, enabled 1 and the first two digits of ModifyDate's year;
            // then the child's name, a count of 2 and an OR count of 1; then -1; then 0 and 1.
            Assert.Equal("液化气 1 20|钢瓶 2 1|-1|0 1", Call(a =>
            {
                ProductCategory c = new ProductCategory { Code = "01", Name = "液化气" };
                c.Save();
                ProductCategory b = new ProductCategory(c.IDCode);
                // Only the first two year digits are compared, since ModifyDate is set at save
                // time.
                string r = b.Name + " " + b.Enabled + " " + b.ModifyDate.Value.ToString("yyyy").Substring(0, 2);
                ProductCategory d = new ProductCategory { Code = "0101", Name = "钢瓶", ParentId = c.IDCode };
                d.Save();
                ProductCategory m = new ProductCategory();
                m.GetModel(d.IDCode);
                r += "|" + m.Name + " " + new ProductCategory().GetList("", "", "").Rows.Count + " " + new ProductCategory().GetList("", "Name='钢瓶' or Code='band'", "").Rows.Count + "|" + c.Delete();
                // Deleting the child returns 0. The parent, refused above, remains as the single
                // row.
                return r + "|" + m.Delete() + " " + new ProductCategory().GetList("", "", "").Rows.Count;
            }));
        }

        // A closed February (db_KJQ) with 50 bottles of p1 at its start in s1, and stock movements on both sides of 1 February.
        const string Stock = "INSERT INTO db_KJQ(ID,CID_Code,iYear,iMonth) VALUES(1,'C01',2025,12),(2,'C01',2026,2);" +
            "INSERT INTO db_StockMonthRpt(CID_Code,iYear,iMonth,StockID,ProductID,Model,Grade,Unit,qc_Amount,qc_Money) VALUES('C01',2026,2,'s1','p1','15kg','','瓶',50,5000);" +
            "INSERT INTO db_LSZB_Stock(CID_Code,StockID,ProductID,Model,Grade,Unit,BillName,Amount,CostMoney,ywDate) VALUES('C01','s1','p1','15kg','','瓶','销售出库单',4,400,'2026-01-31 23:59:59')," +
            "('C01','s1','p1','15kg','','瓶','销售出库单',3,300,'2026-02-01 00:00:00'),('C01','s1','p1','15kg','','瓶','采购入库单',10,1000,'2026-03-01 08:00:00');" +
            "INSERT INTO db_Caigou_Index(IDKey,BillName,ywDate,CID_Code,CustomerID,StockID) VALUES('c1','采购入库单','2026-02-10 08:00:00','C01','cus1','s1'),('c0','采购入库单','2026-01-20 08:00:00','C01','cus1','s1');" +
            "INSERT INTO db_Caigou(BillKey,ProductID,Model,Unit,Grade,Amount) VALUES('c1','p1','15kg','瓶','',10),('c0','p1','15kg','瓶','',7);";

        [Fact]
        public void L16_Products()
        {
            // qc_Money is lowered to 3860 so the cost of the stock works out to a whole unit
            // price.
            Rows(Stock + "UPDATE db_StockMonthRpt SET qc_Money=3860");
            Assert.Equal("液化气 YHQ 2.5.1 120 a.png b.png|颜色=红|钢瓶 GP 3 a.png 0 c.png|2|57 80", Call(a =>
            {
                Product p = new Product { CID_Code = "C01", Code = "2", ProductName = "液化气", Model = "2.5.1", Unit = "瓶", xsPrice = 120 };
                p.ProductImages = new System.Collections.Generic.List<Product.TProductImage> { new Product.TProductImage { Url = "a.png", Flag = 0 }, new Product.TProductImage { Url = "b.png", Flag = 1 } };
                p.ExtFields = new System.Collections.Generic.List<Product.TExtField> { new Product.TExtField { FieldName = "颜色", FieldValue = "红" } };
                // Adds p with two images and one extra field.
                p.AddProduct();
                // q's single image shows that updating p later leaves other products' images
                // alone.
                Product q = new Product { CID_Code = "C01", Code = "3", ProductName = "阀门", ProductImages = new System.Collections.Generic.List<Product.TProductImage> { new Product.TProductImage { Url = "c.png" } } };
                q.AddProduct();
                Product b = new Product(p.IDCode);
                string r = b.ProductName + " " + b.Pinying + " " + b.Model + " " + b.xsPrice.ToString("0") + " " + string.Join(" ", b.ProductImages.Select(i => i.Url)) + "|" + b.ExtFields[0].FieldName + "=" + b.ExtFields[0].FieldValue;
                b.ProductName = "钢瓶";
                b.ProductImages.RemoveAt(1);
                b.ExtFields.Clear();
                // AddProduct on a loaded product updates it. The count stays 2, the images shrink
                // to a.png, and the extra fields go to 0.
                b.AddProduct();
                Product m = new Product();
                m.GetModel(p.IDCode);
                r += "|" + m.ProductName + " " + m.Pinying + " " + new Product().GetList("", "", "").Rows.Count + " " + string.Join(" ", m.ProductImages.Select(i => i.Url)) + " " + m.ExtFields.Count + " " + new Product(q.IDCode).ProductImages[0].Url;
                m.Delete();
                decimal cost;
                // Trace: 50 at the start of the month report, minus the 3 sold on its first day,
                // plus the 10 bought gives 57. The 4 sold the second before the start is excluded.
                // The money is 3860 - 300 + 1000 = 4560, and 4560 / 57 = 80.
                return r + "|" + new Product().GetList("", "", "").Rows.Count + "|" + new Product().GetStockAmount("s1", "p1", "15kg", "瓶", "", out cost) + " " + cost.ToString("0");
            }));
        }

        [Fact]
        public void L18_StockHouses()
        {
            // Adds the Stock rows, store s1 for C01 with uList admin,boss, and day reports: two
            // grade lines under d1 for C01, and a line of 100 under d2 for C02.
            Rows(Stock + "INSERT INTO db_Stock(IDCode,CID_Code,Code,StockName,Enabled,uList) VALUES('s1','C01','01','一号库',1,'admin,boss');" +
                "INSERT INTO db_DayRpt_Index(IDKey,ywDate,StockID,CID_Code) VALUES('d1','2026-03-02 08:00:00','s1','C01'),('d2','2026-03-02 08:00:00','s1','C02');" +
                "INSERT INTO db_DayRpt(BillKey,ProductID,Model,Grade,Unit,Amount,RecoveryAmount) VALUES('d1','p1','15kg','A','瓶',6,5),('d1','p1','15kg','B','瓶',2,0),('d2','p1','15kg','A','瓶',100,0)");
            // Expected parts: store 02 with enabled 1, LessZero 0 and an OR count of 1; then 1
            // child; then -1; then 0 and 2 stores; then s1 stock 50 + 10 - 3 = 57; then the first
            // day row as 6 full, 5 empty, grade A, with 2 rows over all stores; then 2 and 0
            // stores by user, written together as 20.
            Assert.Equal("二号库 1 0 1|1|-1|0 2|50 10 3 57|6 5 A 2|20", Call(a =>
            {
                StockHouse h = new StockHouse { Code = "02", StockName = "二号库", Enabled = 1, uList = "boss" };
                h.Save();
                StockHouse b = new StockHouse(h.IDCode);
                string r = b.StockName + " " + b.Enabled + " " + b.LessZero + " " + new StockHouse().GetList("", "Code='02' or StockName='band'", "").Rows.Count;
                StockHouse c = new StockHouse { Code = "0201", StockName = "货架", ParentId = h.IDCode, inMobile = 1, AutoCheck = 1 };
                c.Save();
                StockHouse m = new StockHouse();
                m.GetModel(c.IDCode);
                // h still has its shelf child, so its Delete returns -1 and h stays.
                r += "|" + new StockHouse().GetList("", "ParentId='" + h.IDCode + "'", "").Rows.Count + "|" + h.Delete();
                // After the shelf goes, s1 and h remain, so the count is 2.
                r += "|" + m.Delete() + " " + new StockHouse().GetList("", "", "").Rows.Count;
                StockHouse.TRowsData t = (StockHouse.TRowsData)StockHouse.GetStock(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), "s1")[0];
                StockHouse.TRowsData d = (StockHouse.TRowsData)StockHouse.GetRptDayAmount(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), "s1")[0];
                // boss is in both s1's and h's uList, which gives 2. clerk is in neither, which
                // gives 0.
                return r + "|" + t.qc_Amount + " " + t.cg_Amount + " " + t.xs_Amount + " " + t.jc_Amount + "|" + d.jc_Amount + " " + d.jc_EmptyAmount + " " + d.Grade + " " + StockHouse.GetRptDayAmount(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), "").Count + "|" + StockHouse.getUserStockList("C01", "boss").Rows.Count + StockHouse.getUserStockList("C01", "clerk").Rows.Count;
            }));
        }

        [Fact]
        public void L12_CustomerReports()
        {
            // Seeds two day closes and a purchase for cus1, a receivable of 70 for cus2, and two
            // write-offs for cus1 of 30 and 20.
            Rows("INSERT INTO db_CustomerStockDay(CID_Code,CustomerID,CloseDate,ProductID,Model,Grade,Unit,Amount) VALUES('C01','cus1','2026-02-28 00:00:00','p1','15kg','','瓶',5),('C01','cus1','2026-01-31 00:00:00','p1','15kg','','瓶',3);" +
                "INSERT INTO db_Caigou_Index(IDKey,BillName,ywDate,CID_Code,CustomerID) VALUES('c1','采购入库单','2026-02-10 08:00:00','C01','cus1');INSERT INTO db_Caigou(BillKey,ProductID,Model,Unit,Grade,Amount) VALUES('c1','p1','15kg','瓶','',4);" +
                "INSERT INTO db_cw_ysMoneyList(CID_Code,CustomerID,kmCode,mMoney,ywDate) VALUES('C01','cus2','1122',70,'2026-03-03 08:00:00');" +
                "INSERT INTO db_yskHexiao(BillName,CustomerID,hxType,hxMoney,ywDate,CID_Code) VALUES('应收款核销单','cus1','减免应收款',30,'2026-03-10 08:00:00','C01'),('应收款核销单','cus1','冲减',20,'2026-03-11 08:00:00','C01')");
            // Posts demo bill1, which adds a receivable of 240 for cus1, as L7 shows.
            Call(a => BillHelper.Check("1", "bill1", false));
            // Trace: day stock for cus1 is 8 in a single company row, and GetMoney gives 240 and
            // 0. For March: 240 arose, 30 waived, 20 offset, and 240 - 30 - 20 = 190 at the end.
            // cus2's 70 does not count.
            Assert.Equal("东方饭店 液化气 8|1|240 0|240 30 20 190 1", Call(a =>
            {
                Customer.CustomerStockRpt c = (Customer.CustomerStockRpt)Customer.GetDayStock(new DateTime(2026, 3, 31), "cus1", "", "", "", "", "", "C01")[0];
                Customer.CustomerYSYFRpt y = (Customer.CustomerYSYFRpt)Customer.GetYSMoney(2026, 3, "C01", "cus1")[0];
                double[] m = Customer.GetMoney("cus1", "C01");
                return c.CustomerName + " " + c.ProductName + " " + c.Amount + "|" + Customer.GetCustomerDayStockInCompany(new DateTime(2026, 3, 31), "cus1", "", "", "", "", "", "C01").Count + "|" + m[0] + " " + m[1] + "|" + y.fsMoney + " " + y.jmMoney + " " + y.cjMoney + " " + y.qmMoney + " " + Customer.GetYSMoney(2026, 3, "C01", "cus1").Count;
            }));
        }

        [Fact]
        public void L19_SaleCharts()
        {
            // Sale bills at the last second before and the last second of the year checked: the
            // first must stay out and the second must count.
            Rows("INSERT INTO db_Xiaoshou_Index(IDKey,BillName,ywDate,CID_Code,StockID) VALUES('b0','销售出库单','2025-12-31 23:59:59','C01','s1'),('b9','销售出库单','2026-12-31 23:59:59','C01','s1');" +
                "INSERT INTO db_Xiaoshou(BillKey,ProductID,Model,Unit,Amount) VALUES('b0','p1','15kg','瓶',9),('b9','p1','15kg','瓶',4)");
            string y = Call(a => SaleProductYearAmountChart("s1", "p1", "15kg", "瓶", 2026));
            // Counting "name:" splits gives one entry per month, so 12.
            Assert.Equal(12, y.Split(new[] { "name:" }, StringSplitOptions.None).Length - 1);
            // Months without sales appear as an unquoted 0, and months with sales as a quoted
            // amount.
            Assert.Contains("{name:'1月',value:0,color:'#9f7961'},{name:'2月',value:0,", y);
            Assert.Contains("{name:'3月',value:'3',color:'#bc6666'}", y);
            // December holds the 4 from the year's last second. The 9 from the year before is not
            // added anywhere.
            Assert.Contains("{name:'12月',value:'4',", y);
            string m = Call(a => SaleProductMonthAmountChart("", "", "", "", 2026, 3));
            // With empty filters over March, there is one entry per day, so 31.
            Assert.Equal(31, m.Split(new[] { "name:" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("{name:'03-05',value:'2',color:'#bc6666'},{name:'03-06',value:'1',", m);
        }
    }
}
