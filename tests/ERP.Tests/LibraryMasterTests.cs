// One test a library job (L11-L19 of JOBS.md), as a logged-in user of C01 on the example's demo rows.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using ERPBaseLib;
using Xunit;
using static ERP.Tests.LibrarySite;

namespace ERP.Tests
{
    [Collection("Library")]
    public class LibraryMasterTests
    {
        public LibraryMasterTests()
        {
            Open(File.ReadAllText(Path.Combine(Root, "001_ERPBaseLib/example/demo.sql")));
            Login("admin");
        }

        [Fact]
        public void L11_Customers()
        {
            Assert.Equal("东方饭店 DFFD 3 1|K02 2|0", Call(a =>
            {
                Customer c = new Customer { Code = "K02", FullName = "东方饭店", Credit = 3 };
                c.Save();
                Customer b = new Customer(c.CustomerID);
                string r = b.FullName + " " + b.Spell + " " + b.Credit + " " + b.Enabled;
                b.FullName = "西湖宾馆";
                b.Save();
                Customer m = new Customer();
                m.GetModel(c.CustomerID);
                r += "|" + m.Code + " " + new Customer().GetList("", "Enabled=1", "Code").Rows.Count;
                m.Delete();
                return r + "|" + new Customer().GetList("CustomerID", "fullname='西湖宾馆'", "").Rows.Count;
            }));
        }

        [Fact]
        public void L13_CustomerCategories()
        {
            Assert.Equal("饭店 1 2026|宾馆 1|-1|0 0", Call(a =>
            {
                CustomerCategory c = new CustomerCategory { CID_Code = "C01", Code = "01", FullName = "饭店", Enabled = 1 };
                c.Save();
                CustomerCategory b = new CustomerCategory(c.CategoryID);
                string r = b.FullName + " " + b.Enabled + " " + (b.CreateDate.Year >= 2026 ? "2026" : "old");
                b.FullName = "宾馆";
                b.Save();
                CustomerCategory m = new CustomerCategory();
                m.GetModel(c.CategoryID);
                r += "|" + m.FullName + " " + new CustomerCategory().GetList("", "", "code").Rows.Count;
                new Customer { Code = "K9", FullName = "x", CategoryID = c.CategoryID }.Save();
                r += "|" + m.Delete();
                DBManager.SQLServer.ExecSql("DELETE FROM BPMS_Customer WHERE Code='K9'");
                return r + "|" + m.Delete() + " " + new CustomerCategory().GetList("Code", "", "").Rows.Count;
            }));
        }

        [Fact]
        public void L14_Employees()
        {
            Assert.Equal("张三 ZS 30 1990-05-01|李四 LS 1|0", Call(a =>
            {
                Employee e = new Employee { CID_Code = "C01", Code = "E1", RealName = "张三", Age = 30, Birthday = new DateTime(1990, 5, 1) };
                e.Save();
                Employee b = new Employee(e.EmployeeId);
                string r = b.RealName + " " + b.Spell + " " + b.Age + " " + b.Birthday.Value.ToString("yyyy-MM-dd");
                b.RealName = "李四";
                b.Save();
                Employee m = new Employee();
                m.GetModel(e.EmployeeId);
                r += "|" + m.RealName + " " + m.Spell + " " + new Employee().GetList("", "", "").Rows.Count;
                m.Delete();
                return r + "|" + new Employee().GetList("", "", "").Rows.Count;
            }));
        }

        [Fact]
        public void L15_Organizations()
        {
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
                r += "|" + m.FullName + " " + new Organization().GetList("", "", "").Rows.Count + "|" + o.Delete();
                m.Delete();
                return r + "|" + o.Delete() + " " + new Organization().GetList("", "", "").Rows.Count;
            }));
        }

        [Fact]
        public void L17_ProductCategories()
        {
            Assert.Equal("液化气 1|钢瓶 2|-1|0 1", Call(a =>
            {
                ProductCategory c = new ProductCategory { Code = "01", Name = "液化气" };
                c.Save();
                ProductCategory b = new ProductCategory(c.IDCode);
                string r = b.Name + " " + b.Enabled;
                ProductCategory d = new ProductCategory { Code = "0101", Name = "钢瓶", ParentId = c.IDCode };
                d.Save();
                ProductCategory m = new ProductCategory();
                m.GetModel(d.IDCode);
                r += "|" + m.Name + " " + new ProductCategory().GetList("", "", "").Rows.Count + "|" + c.Delete();
                return r + "|" + m.Delete() + " " + new ProductCategory().GetList("", "", "").Rows.Count;
            }));
        }
    }
}
