/*
 * Maps one row of the BPMS_Organization table to an object and back, building SQL text by string
 * concatenation and running it through SQLServer.Query and SQLServer.ExecSql. Loading, through the
 * key constructor or GetModel, fills every public property from the row by reflection. Save
 * inserts or updates depending on whether OrganizationId is empty, and Delete removes the row only
 * when no child organization or employee points at it. GetList returns filtered rows as a
 * DataTable. Rows whose DeleteMark is 1 are skipped by loading and listing but not by Delete's
 * checks.
 */
using System;
using System.Linq;
using System.Data;
using DBManager;

namespace ERPBaseLib
{
    public class Organization
    {
        /// <summary>
        /// Row key used by every query here; Save fills it with a new 32-character lowercase hex
        /// GUID when it is null or empty.
        /// </summary>
        public string OrganizationId { get; set; }

        /// <summary>
        /// Written only on insert; on update it is not changed but is part of the WHERE match.
        /// </summary>
        public string CID_Code { get; set; }
    
        /// <summary>
        /// Id of the parent organization; Delete refuses while any row names this organization
        /// here.
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 组织编号
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 组织简称
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// 组织全称
        /// </summary>
        public string FullName { get; set; }

        public string Category { get; set; }

        public Int32 IsInnerOrganize { get; set; }

        public string Manager { get; set; }
 
        public string AssistantManager { get; set; }

        /// <summary>
        /// 外线电话
        /// </summary>
        public string OuterPhone { get; set; }


        /// <summary>
        /// 内线电话
        /// </summary>
        public string InnerPhone { get; set; }

        /// <summary>
        /// 传真
        /// </summary>
        public string Fax { get; set; }

        /// <summary>
        /// 邮政编码
        /// </summary>
        public string Postalcode { get; set; }

        public string Address { get; set; }
 
        public string Web { get; set; }

        public string Description { get; set; }
        
        public Int32 Enabled { get; set; }
  
        public Int32 SortCode { get; set; }

        /// <summary>
        /// Soft-delete flag: a value of 1 hides the row from loading and GetList. Save writes it
        /// only on insert.
        /// </summary>
        public Int32 DeleteMark { get; set; }

        /// <summary>
        /// Set by the database through getdate() on insert, not from this property.
        /// </summary>
        public DateTime CreateDate { get; set; }

        public string CreateUserId { get; set; }

        public DateTime ModifyDate { get; set; }

        public string ModifyUserId { get; set; }
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public Organization()
        {
        }
        /// <summary>
        /// Loads the row with this key, the same way GetModel does; if no row or more than one
        /// matches, every property keeps its default.
        /// </summary>
        public Organization(string key)
        {
            string sqlwhere = "Select * FROM BPMS_Organization Where OrganizationId='" + EscapeSql(key) + "' AND ISNULL(DeleteMark,0)<>1";
            DataTable dt = SQLServer.Query(sqlwhere);
            if (dt != null)
            {
                if (dt.Rows.Count == 1)
                {
                     System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
                     foreach (System.Reflection.PropertyInfo PI in properties)
                     {
                         // Each public property must have a column of the same name in the row, or
                         // the DataRow indexer throws.
                         if (PI.PropertyType.Name.ToLower() == "int32")
                         {
                             int ic = 0 ;
                             // A NULL column gives an empty string, so TryParse fails and the
                             // property gets 0.
                             int.TryParse(dt.Rows[0][PI.Name].ToString() ,out ic  );
                             PI.SetValue(this, ic, null);
                         }
                         else if (PI.PropertyType.Name.ToLower() == "double")
                         {
                             double dc  = 0 ;
                             double.TryParse(dt.Rows[0][PI.Name].ToString(), out dc );
                             PI.SetValue(this, dc, null);
                         }
                         else if (PI.PropertyType.Name.ToLower() == "decimal")
                         {
                             decimal dec = 0;
                             decimal.TryParse(dt.Rows[0][PI.Name].ToString(), out dec );
                             PI.SetValue(this, dec, null);
                         }
                         else if (PI.PropertyType.Name.ToLower() == "datetime")
                         {
                             DateTime datec ;
                             // On a failed parse, for example a NULL CreateDate, the property
                             // becomes DateTime.MinValue.
                             DateTime.TryParse(dt.Rows[0][PI.Name].ToString(), out datec);
                             PI.SetValue(this, datec, null);
                         }
                         else if (PI.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                         {
                             continue;
                         }
                         else
                         {
                             // Any other type is assigned as the column's text; a NULL column
                             // becomes an empty string.
                             PI.SetValue(this, dt.Rows[0][PI.Name].ToString(), null);
                         }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Reloads this instance from the database by key; the property body repeats the key
        /// constructor's.
        /// </summary>
        public void GetModel(string key)
        {
            string sqlwhere = "Select * FROM BPMS_Organization Where OrganizationId='" + EscapeSql(key) + "' AND ISNULL(DeleteMark,0)<>1";
            DataTable dt = SQLServer.Query(sqlwhere);
            if (dt != null)
            {
                if (dt.Rows.Count == 1)
                {
                     System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
                     foreach (System.Reflection.PropertyInfo PI in properties)
                     {
                         if (PI.PropertyType.Name.ToLower() == "int32")
                         {
                             int ic = 0 ;
                             int.TryParse(dt.Rows[0][PI.Name].ToString() ,out ic  );
                             PI.SetValue(this, ic, null);
                         }
                         else if (PI.PropertyType.Name.ToLower() == "double")
                         {
                             double dc  = 0 ;
                             double.TryParse(dt.Rows[0][PI.Name].ToString(), out dc );
                             PI.SetValue(this, dc, null);
                         }
                         else if (PI.PropertyType.Name.ToLower() == "decimal")
                         {
                             decimal dec = 0;
                             decimal.TryParse(dt.Rows[0][PI.Name].ToString(), out dec );
                             PI.SetValue(this, dec, null);
                         }
                         else if (PI.PropertyType.Name.ToLower() == "datetime")
                         {
                             DateTime datec ;
                             DateTime.TryParse(dt.Rows[0][PI.Name].ToString(), out datec);
                             PI.SetValue(this, datec, null);
                         }
                         else if (PI.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                         {
                             continue;
                         }
                         else
                         {
                             PI.SetValue(this, dt.Rows[0][PI.Name].ToString(), null);
                         }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts or updates this organization. Returns -1 without touching the database when
        /// ParentId equals OrganizationId, otherwise whatever SQLServer.ExecSql returns.
        /// </summary>
        public int Save()
        {
            Boolean isadd = true;
            string sql = "";
            if (OrganizationId == "" || OrganizationId == null)
            {
                // Example: a GUID such as "1A2B…-…" is reduced to lowercase hex without dashes
                // before use as the key.
                OrganizationId = Guid.NewGuid().ToString().Replace("-", "").ToLower();
                isadd = true;
            }
            else
            {
                isadd = false;
            }
            // The self-parent check runs after the key is assigned, so it compares against the
            // final OrganizationId.
            if(ParentId
                ==OrganizationId )
            {
                return  -1;
            }
            if (isadd)
            {
                sql = "Insert into BPMS_Organization(OrganizationId,CID_Code,ParentId,Code,ShortName,FullName,Category,IsInnerOrganize,Manager,AssistantManager,OuterPhone,InnerPhone,Fax,Postalcode,Address,Web,Description,Enabled,SortCode,DeleteMark,CreateDate,CreateUserId,ModifyDate,ModifyUserId)";
                // Numeric fields are written unquoted, except IsInnerOrganize, which is quoted and
                // left for SQL Server to convert. Both user ids are written as empty strings and
                // both dates come from getdate().
                sql = sql + " VALUES('"+EscapeSql(OrganizationId)+"','"+EscapeSql(CID_Code)+"','"+EscapeSql(ParentId)+"','"+EscapeSql(Code)+"','"+EscapeSql(ShortName)+"','"+EscapeSql(FullName)+"','"+EscapeSql(Category)+"','"+IsInnerOrganize+"','"+EscapeSql(Manager)+"','"+EscapeSql(AssistantManager)+"','"+EscapeSql(OuterPhone)+"','"+EscapeSql(InnerPhone)+"','"+EscapeSql(Fax)+"','"+EscapeSql(Postalcode)+"','"+EscapeSql(Address)+"','"+EscapeSql(Web)+"','"+EscapeSql(Description)+"',"+Enabled+","+SortCode+","+DeleteMark+",getdate(),'',getdate(),'')";
            }
            else
            {
                // The update leaves CID_Code, DeleteMark and the create fields alone. The
                // ISNULL(CID_Code,'') match means a null CID_Code here updates only rows whose
                // CID_Code is NULL or empty, because a null escapes to null and concatenates as
                // ''.
                sql = "Update BPMS_Organization Set ParentId='" + EscapeSql(ParentId) + "',Code='" + EscapeSql(Code) + "',ShortName='" + EscapeSql(ShortName) + "',FullName='" + EscapeSql(FullName) + "',Category='" + EscapeSql(Category) + "',IsInnerOrganize='" + IsInnerOrganize + "',Manager='" + EscapeSql(Manager) + "',AssistantManager='" + EscapeSql(AssistantManager) + "',OuterPhone='" + EscapeSql(OuterPhone) + "',InnerPhone='" + EscapeSql(InnerPhone) + "',Fax='" + EscapeSql(Fax) + "',Postalcode='" + EscapeSql(Postalcode) + "',Address='" + EscapeSql(Address) + "',Web='" + EscapeSql(Web) + "',Description='" + EscapeSql(Description) + "',Enabled=" + Enabled + ",SortCode=" + SortCode + ",ModifyDate=getdate(),ModifyUserId='' WHERE OrganizationId='" + EscapeSql(OrganizationId)+"' AND ISNULL(CID_Code,'')='"+EscapeSql(CID_Code)+"'";
            }


            int result = SQLServer.ExecSql (sql );
            return result;
        }

        /// <summary>
        /// Hard-deletes this organization. Returns -1 if it still has child organizations or
        /// employees, otherwise 0 regardless of the delete's outcome.
        /// </summary>
        public int Delete()
        { 
            string strsql = "";
            // No DeleteMark filter here, so soft-deleted children also block the delete.
            strsql = "Select code from BPMS_Organization Where ParentId='" + EscapeSql(OrganizationId) +"'" ;
            DataTable dt = SQLServer.Query(strsql);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    return -1;
                }
            }
            // An employee referring to this organization as company, department or workgroup
            // blocks deletion.
            strsql = "Select code from BPMS_Employee Where CompanyId='" + EscapeSql(OrganizationId) + "' OR DepartmentId='" + EscapeSql(OrganizationId) + "' OR WorkgroupId='" + EscapeSql(OrganizationId) + "'";
            dt = SQLServer.Query(strsql);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    return -1;
                }
            }

            strsql = "Delete FROM BPMS_Organization WHERE OrganizationId='" + EscapeSql(OrganizationId) + "'";
            SQLServer.ExecSql(strsql);
            return 0;
        }

        /// <summary>
        /// Returns the undeleted rows with optional columns, filter and ordering. Pass empty
        /// strings rather than null: null WhereSql or strOrder throws at ToLower, and null
        /// strFields takes the column-list branch.
        /// </summary>
        public DataTable GetList(string strFields, string WhereSql, string strOrder)
        {
            string strsql = "";
            // An empty field list selects every column.
            if (strFields == "")
            {
                strsql = "Select * FROM BPMS_Organization Where ISNULL(DeleteMark,0)<>1 ";
            }
            else
            {
                strsql = "Select " + strFields + " FROM BPMS_Organization Where ISNULL(DeleteMark,0)<>1 ";
            }

            // The whole filter and order text is lowercased, including any quoted literal values
            // inside it. All three arguments are inserted verbatim, without EscapeSql.
            WhereSql = WhereSql.ToLower();
            strOrder = strOrder.ToLower();
            if (WhereSql != "")
            {
                // The filter is appended after the DeleteMark condition, so it must be a bare
                // condition without WHERE.
                WhereSql = " and " + WhereSql;
            }
            if (strOrder != "")
            {
                // Example: "SortCode asc" becomes " order by sortcode asc", while text already
                // containing "order" is used as given.
                if (strOrder.IndexOf("order") < 0) strOrder = " order by " + strOrder;
            }

            strsql = strsql + WhereSql + strOrder;
            DataTable dt = SQLServer.Query(strsql);
            return dt;
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal, for example
        /// "O'Neil" becomes "O''Neil"; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
