/*
 * Plain data holders with public fields and no behavior: BillFormat describes a document type by
 * its name, head and item table names, verify and check users, stock and edit rules, and its head
 * and item columns, each column described by a dbfield.
 */
using System.Web;
using System.Data.SqlClient;
using System.Web.Security;
using DBManager;

namespace ERPBaseLib
{
    public class dbfield
    {
        public string Caption;
        public string DBField;
        public string TextAlign;
        public string ColWidth;
        public int DBtype;
        public int IsNotNULL;
        public int IsKey;
        public string Formula;
        public string Format;
        public string AllowUsers;
        public string CSS;
    }
    public class BillFormat
    {
        public string Name;
        public string HeadTableName;
        public string ItemsTableName;
        public string VerifyUser;
        public string CheckUser;
        public string AllowStock;//0~允许所有仓库，1~允许非负库存仓库，2~专属仓库过滤，AllowStock表中指定仓库
        public string AllowEditor;//null~必填记录，create~新建模式下只读，edit~编辑模式下只读
        public string Desc;
        public dbfield[] Header;
        public dbfield[] Items;

    }
}
