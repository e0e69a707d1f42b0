/*
 * Maps one row of the BPMS_Employee table to an object with one nullable property per column, and
 * reads, writes, deletes and lists those rows through the SQLServer helper. Loading, through the
 * keyed constructor or GetModel, selects a row by EmployeeId and copies each column into the
 * property of the same name by reflection. Save chooses between INSERT and UPDATE by whether
 * EmployeeId is empty. It builds the statement by concatenating values escaped with SqlText and
 * sends the DateTime? columns as SqlParameters, so unset dates become NULL. Delete removes a row
 * by EmployeeId within the active CID_Code, and GetList returns rows not marked deleted, filtered
 * and ordered by SQL fragments that the caller supplies.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using DBManager;
namespace ERPBaseLib
{
	/// <summary>
	/// Loading reflects over every public property and reads the column with the same name, so any
	/// property added here needs a matching BPMS_Employee column, or the DataRow lookup throws on
	/// the unknown column name.
	/// </summary>
	public class Employee
	{

		    /// <summary>
		    /// Primary key. When it is null or empty, Save generates a new 32-character lowercase
		    /// hex id and inserts. Any other value makes Save update the row that has this id.
		    /// </summary>
		    private string _EmployeeId=null;
        	public  string EmployeeId { get{return _EmployeeId;} set{_EmployeeId=value;}}
        
    	    /// <summary>
    	    /// Written on both insert and update. Delete does not read this property: it matches
    	    /// the column against Auth.getActiveCID_CODE().
    	    /// </summary>
    	    private string _CID_Code=null;
        	public  string CID_Code { get{return _CID_Code;} set{_CID_Code=value;}}
        
    	    private string _UserId=null;
        	public  string UserId { get{return _UserId;} set{_UserId=value;}}
        
    	    private string _Code=null;
        	public  string Code { get{return _Code;} set{_Code=value;}}
        
    	    private string _RealName=null;
        	public  string RealName { get{return _RealName;} set{_RealName=value;}}
        
    	    /// <summary>
    	    /// Save never writes this value. The Spell column is filled from
    	    /// CnPingyin.PinyinString(RealName) on both insert and update, so a value set here is
    	    /// replaced by that result on the next save and reload.
    	    /// </summary>
    	    private string _Spell=null;
        	public  string Spell { get{return _Spell;} set{_Spell=value;}}
        
    	    private string _Alias=null;
        	public  string Alias { get{return _Alias;} set{_Alias=value;}}
        
    	    private string _Gender=null;
        	public  string Gender { get{return _Gender;} set{_Gender=value;}}
        
    	    private string _SubCompanyId=null;
        	public  string SubCompanyId { get{return _SubCompanyId;} set{_SubCompanyId=value;}}
        
    	    private string _CompanyId=null;
        	public  string CompanyId { get{return _CompanyId;} set{_CompanyId=value;}}
        
    	    private string _DepartmentId=null;
        	public  string DepartmentId { get{return _DepartmentId;} set{_DepartmentId=value;}}
        
    	    private string _WorkgroupId=null;
        	public  string WorkgroupId { get{return _WorkgroupId;} set{_WorkgroupId=value;}}
        
    	    private string _DutyId=null;
        	public  string DutyId { get{return _DutyId;} set{_DutyId=value;}}
        
    	    private string _IDCard=null;
        	public  string IDCard { get{return _IDCard;} set{_IDCard=value;}}
        
    	    private string _BankCode=null;
        	public  string BankCode { get{return _BankCode;} set{_BankCode=value;}}
        
    	    private string _Email=null;
        	public  string Email { get{return _Email;} set{_Email=value;}}
        
    	    private string _Mobile=null;
        	public  string Mobile { get{return _Mobile;} set{_Mobile=value;}}
        
    	    private string _ShortNumber=null;
        	public  string ShortNumber { get{return _ShortNumber;} set{_ShortNumber=value;}}
        
    	    private string _Telephone=null;
        	public  string Telephone { get{return _Telephone;} set{_Telephone=value;}}
        
    	    private string _OICQ=null;
        	public  string OICQ { get{return _OICQ;} set{_OICQ=value;}}
        
    	    private string _OfficePhone=null;
        	public  string OfficePhone { get{return _OfficePhone;} set{_OfficePhone=value;}}
        
    	    private string _OfficeZipCode=null;
        	public  string OfficeZipCode { get{return _OfficeZipCode;} set{_OfficeZipCode=value;}}
        
    	    private string _OfficeAddress=null;
        	public  string OfficeAddress { get{return _OfficeAddress;} set{_OfficeAddress=value;}}
        
    	    private string _OfficeFax=null;
        	public  string OfficeFax { get{return _OfficeFax;} set{_OfficeFax=value;}}
        
    	    /// <summary>
    	    /// Concatenated into the SQL as a bare number rather than a quoted string, which is why
    	    /// Save turns a null into 0 before building the statement.
    	    /// </summary>
    	    private int? _Age=null;
        	public  int? Age { get{return _Age;} set{_Age=value;}}
        
    	    private DateTime? _Birthday=null;
        	public  DateTime? Birthday { get{return _Birthday;} set{_Birthday=value;}}
        
    	    private string _Education=null;
        	public  string Education { get{return _Education;} set{_Education=value;}}
        
    	    private string _School=null;
        	public  string School { get{return _School;} set{_School=value;}}
        
    	    private DateTime? _GraduationDate=null;
        	public  DateTime? GraduationDate { get{return _GraduationDate;} set{_GraduationDate=value;}}
        
    	    private string _Major=null;
        	public  string Major { get{return _Major;} set{_Major=value;}}
        
    	    private string _Degree=null;
        	public  string Degree { get{return _Degree;} set{_Degree=value;}}
        
    	    private string _TitleId=null;
        	public  string TitleId { get{return _TitleId;} set{_TitleId=value;}}
        
    	    private DateTime? _TitleDate=null;
        	public  DateTime? TitleDate { get{return _TitleDate;} set{_TitleDate=value;}}
        
    	    private string _TitleLevel=null;
        	public  string TitleLevel { get{return _TitleLevel;} set{_TitleLevel=value;}}
        
    	    /// <summary>
    	    /// Held as a string, unlike the other date fields, so Save quotes it into the SQL text
    	    /// instead of binding it as a parameter. A null is therefore stored as an empty string,
    	    /// not as NULL.
    	    /// </summary>
    	    private string _WorkingDate=null;
        	public  string WorkingDate { get{return _WorkingDate;} set{_WorkingDate=value;}}
        
    	    private DateTime? _JoinInDate=null;
        	public  DateTime? JoinInDate { get{return _JoinInDate;} set{_JoinInDate=value;}}
        
    	    private string _HomeZipCode=null;
        	public  string HomeZipCode { get{return _HomeZipCode;} set{_HomeZipCode=value;}}
        
    	    private string _HomeAddress=null;
        	public  string HomeAddress { get{return _HomeAddress;} set{_HomeAddress=value;}}
        
    	    private string _HomePhone=null;
        	public  string HomePhone { get{return _HomePhone;} set{_HomePhone=value;}}
        
    	    private string _HomeFax=null;
        	public  string HomeFax { get{return _HomeFax;} set{_HomeFax=value;}}
        
    	    private string _Province=null;
        	public  string Province { get{return _Province;} set{_Province=value;}}
        
    	    private string _City=null;
        	public  string City { get{return _City;} set{_City=value;}}
        
    	    private string _Area=null;
        	public  string Area { get{return _Area;} set{_Area=value;}}
        
    	    private string _NativePlace=null;
        	public  string NativePlace { get{return _NativePlace;} set{_NativePlace=value;}}
        
    	    private string _Party=null;
        	public  string Party { get{return _Party;} set{_Party=value;}}
        
    	    private string _Nation=null;
        	public  string Nation { get{return _Nation;} set{_Nation=value;}}
        
    	    private string _Nationality=null;
        	public  string Nationality { get{return _Nationality;} set{_Nationality=value;}}
        
    	    private string _WorkingProperty=null;
        	public  string WorkingProperty { get{return _WorkingProperty;} set{_WorkingProperty=value;}}
        
    	    private string _Competency=null;
        	public  string Competency { get{return _Competency;} set{_Competency=value;}}
        
    	    private string _EmergencyContact=null;
        	public  string EmergencyContact { get{return _EmergencyContact;} set{_EmergencyContact=value;}}
        
    	    /// <summary>
    	    /// Inserted bare like Age. Save defaults a null to 0.
    	    /// </summary>
    	    private int? _IsDimission=null;
        	public  int? IsDimission { get{return _IsDimission;} set{_IsDimission=value;}}
        
    	    private DateTime? _DimissionDate=null;
        	public  DateTime? DimissionDate { get{return _DimissionDate;} set{_DimissionDate=value;}}
        
    	    private string _DimissionCause=null;
        	public  string DimissionCause { get{return _DimissionCause;} set{_DimissionCause=value;}}
        
    	    private string _DimissionWhither=null;
        	public  string DimissionWhither { get{return _DimissionWhither;} set{_DimissionWhither=value;}}
        
    	    private string _Description=null;
        	public  string Description { get{return _Description;} set{_Description=value;}}
        
    	    /// <summary>
    	    /// Save fills a null with 1. It is the only numeric field defaulted to something other
    	    /// than 0, so a new employee saved without setting it is enabled.
    	    /// </summary>
    	    private int? _Enabled=null;
        	public  int? Enabled { get{return _Enabled;} set{_Enabled=value;}}
        
    	    private int? _SortCode=null;
        	public  int? SortCode { get{return _SortCode;} set{_SortCode=value;}}
        
    	    /// <summary>
    	    /// GetList skips rows where this column is 1. Save fills a null with 0, so a newly
    	    /// saved employee appears in lists unless the mark is set explicitly.
    	    /// </summary>
    	    private int? _DeleteMark=null;
        	public  int? DeleteMark { get{return _DeleteMark;} set{_DeleteMark=value;}}
        
    	    /// <summary>
    	    /// Sent only by the insert. The update statement leaves CreateDate, CreateUserId and
    	    /// CreateUserName as they are in the table.
    	    /// </summary>
    	    private DateTime? _CreateDate=null;
        	public  DateTime? CreateDate { get{return _CreateDate;} set{_CreateDate=value;}}
        
    	    private string _CreateUserId=null;
        	public  string CreateUserId { get{return _CreateUserId;} set{_CreateUserId=value;}}
        
    	    private string _CreateUserName=null;
        	public  string CreateUserName { get{return _CreateUserName;} set{_CreateUserName=value;}}
        
    	    /// <summary>
    	    /// Bound as a parameter on insert. On update the column is set from the server's
    	    /// getdate(), and this property's value is not used.
    	    /// </summary>
    	    private DateTime? _ModifyDate=null;
        	public  DateTime? ModifyDate { get{return _ModifyDate;} set{_ModifyDate=value;}}
        
    	    private string _ModifyUserId=null;
        	public  string ModifyUserId { get{return _ModifyUserId;} set{_ModifyUserId=value;}}
        
    	    /// <summary>
    	    /// Written by the insert only. The update statement sets ModifyUserId but leaves this
    	    /// column unchanged.
    	    /// </summary>
    	    private string _ModifyUserName=null;
        	public  string ModifyUserName { get{return _ModifyUserName;} set{_ModifyUserName=value;}}
        

		/// <summary>
        /// 创建实体对象
        /// </summary>
        public Employee()
        {


        }

        /// <param name="key"></param>
        public Employee(string key)
        {
            
            // Same lookup as GetModel. SqlText doubles quotes in the key, so a key ab'c appears in
            // the query as 'ab''c'.
            string sSQL = "Select * FROM BPMS_Employee Where EmployeeId='" + SqlText(key) + "'";
            DataTable dt = SQLServer.Query(sSQL);
            // A null result leaves every property at its null default.
            if (dt == null) return;
            // Only an exact single match is copied. Zero or several matching rows also leave the
            // object empty, without an error.
            if (dt.Rows.Count == 1)
            {
                // The branch is picked by the property's CLR type name. With the types declared
                // here, string properties reach the last branch, and int? and DateTime? properties
                // report Nullable`1 and reach the DbReader branch.
                System.Reflection.PropertyInfo[] props = this.GetType().GetProperties();
                foreach (System.Reflection.PropertyInfo prog in props)
                {
                    //判断类型
                    if (prog.PropertyType.Name.ToLower() == "int32")
                    {
                        // TryParse leaves 0 when the text does not parse. This includes a NULL
                        // column, whose DBNull ToString is empty, so the result is 0 rather than
                        // an exception.
                        int outer = 0;
                        int.TryParse(dt.Rows[0][prog.Name].ToString(), out outer);
                        prog.SetValue(this, outer, null);

                    }
                    else if (prog.PropertyType.Name.ToLower() == "double")
                    {
                        // Same pattern as the int branch: unparsable or NULL text becomes 0.
                        double outer = 0;
                        double.TryParse(dt.Rows[0][prog.Name].ToString(), out outer);
                        prog.SetValue(this, outer, null);
                    }
                    else if (prog.PropertyType.Name.ToLower() == "decimal")
                    {

                        // Same pattern for decimal: a failed parse stores 0.
                        decimal dToV = 0;
                        decimal.TryParse(dt.Rows[0][prog.Name].ToString(), out dToV);
                        prog.SetValue(this, dToV, null);


                    }
                    else if (prog.PropertyType.Name.ToLower() == "datetime")
                    {

                        // When TryParse fails, outer holds DateTime.MinValue, so an empty or NULL
                        // cell yields that minimum date rather than null.
                        DateTime outer;
                        DateTime.TryParse(dt.Rows[0][prog.Name].ToString(), out outer);
                        prog.SetValue(this, outer, null);


                    }
                    else if (prog.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                    {
                        // Properties whose type name starts with list are skipped and keep their
                        // current value.
                        continue;
                    }
                    else if (prog.PropertyType.Name.ToLower() == "nullable`1")
                    {

                        // The raw cell, DBNull included, is passed unconverted to
                        // DbReader.HackType together with the target property type, and its result
                        // is assigned directly.
                        prog.SetValue(this, DbReader.HackType(dt.Rows[0][prog.Name], prog.PropertyType), null);

                    }
                    else
                    {
                        // DBNull.ToString() is the empty string, so a NULL text column loads as ""
                        // rather than null. Save then writes it back as ''.
                        prog.SetValue(this, dt.Rows[0][prog.Name].ToString(), null);


                    }


                }
            }
        }

        /// <summary>
        /// 重载方法
        /// </summary>
        /// <param name="key"></param>
        public void GetModel(string key)
        {
             // Repeats the keyed constructor's load on an existing instance. Properties are
             // overwritten only when exactly one row matches. With no match or several matches,
             // the values the object already held are kept, not cleared.
             string sSQL = "Select * FROM BPMS_Employee Where EmployeeId='" + SqlText(key) + "'";
            DataTable dt = SQLServer.Query(sSQL);
            if (dt == null) return;
            if (dt.Rows.Count == 1)
            {
                // Same reflection mapping and per-type branches as the constructor above.
                System.Reflection.PropertyInfo[] props = this.GetType().GetProperties();
                foreach (System.Reflection.PropertyInfo prog in props)
                {
                    //判断类型
                    if (prog.PropertyType.Name.ToLower() == "int32")
                    {
                        int outer = 0;
                        int.TryParse(dt.Rows[0][prog.Name].ToString(), out outer);
                        prog.SetValue(this, outer, null);

                    }
                    else if (prog.PropertyType.Name.ToLower() == "double")
                    {
                        double outer = 0;
                        double.TryParse(dt.Rows[0][prog.Name].ToString(), out outer);
                        prog.SetValue(this, outer, null);
                    }
                    else if (prog.PropertyType.Name.ToLower() == "decimal")
                    {

                        decimal dToV = 0;
                        decimal.TryParse(dt.Rows[0][prog.Name].ToString(), out dToV);
                        prog.SetValue(this, dToV, null);


                    }
                    else if (prog.PropertyType.Name.ToLower() == "datetime")
                    {

                        DateTime outer;
                        DateTime.TryParse(dt.Rows[0][prog.Name].ToString(), out outer);
                        prog.SetValue(this, outer, null);


                    }
                    else if (prog.PropertyType.Name.ToLower().Substring(0, 4) == "list")
                    {
                        continue;
                    }
                    else if (prog.PropertyType.Name.ToLower() == "nullable`1")
                    {

                        prog.SetValue(this, DbReader.HackType(dt.Rows[0][prog.Name], prog.PropertyType), null);

                    }
                    else
                    {
                        prog.SetValue(this, dt.Rows[0][prog.Name].ToString(), null);


                    }


                }
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns></returns>
		public int Save()
        {
            // The value set here is replaced by one of the branches below. Insert or update
            // depends only on EmployeeId.
            bool isNew = true;
            string strSql = "";

            // An empty or null id means insert. For example, the Guid
            // 6f9619ff-8b86-d011-b42d-00c04fc964ff becomes 6f9619ff8b86d011b42d00c04fc964ff. The
            // new id stays on the object, so a second Save on the same instance updates instead of
            // inserting again.
            if (EmployeeId == "" || EmployeeId == null)
            {
                EmployeeId = Guid.NewGuid().ToString().Replace("-", "").ToLower(); 
                isNew = true;
            }
            else
            {
                isNew = false;
            }

            // These int? values are concatenated bare into the SQL. A null would concatenate as
            // nothing and leave an empty slot such as ",," in the statement. Each gets a default
            // first, and the defaults remain on the object after Save returns.
            if (Age == null) Age = 0;
            if (IsDimission == null) IsDimission = 0;
            if (SortCode == null) SortCode = 0;
            if (DeleteMark == null) DeleteMark = 0;
            if (Enabled == null) Enabled = 1;

           

            if (isNew)
            {
            	// The column list and the VALUES list pair up by position, so any column added or
            	// moved must be changed in both at the same place.
            	strSql = "Insert into BPMS_Employee(EmployeeId,UserId,Code,RealName,Spell,Alias,Gender,SubCompanyId,CompanyId,DepartmentId,WorkgroupId,DutyId,IDCard,BankCode,Email,Mobile,ShortNumber,Telephone,OICQ,OfficePhone,OfficeZipCode,OfficeAddress,OfficeFax,Age,Birthday,Education,School,GraduationDate,Major,Degree,TitleId,TitleDate,TitleLevel,WorkingDate,JoinInDate,HomeZipCode,HomeAddress,HomePhone,HomeFax,Province,City,Area,NativePlace,Party,Nation,Nationality,WorkingProperty,Competency,EmergencyContact,IsDimission,DimissionDate,DimissionCause,DimissionWhither,Description,Enabled,SortCode,DeleteMark,CreateDate,CreateUserId,CreateUserName,ModifyDate,ModifyUserId,ModifyUserName,CID_Code)";
            	// Strings are escaped and quoted, and the int? fields go in bare. The seven
            	// DateTime? columns are @ placeholders bound below. A null string passes through
            	// SqlText as null and concatenates as nothing, so a null Email produces '' in the
            	// values.
            	strSql += " VALUES('"+ SqlText(EmployeeId)+"','"+ SqlText(UserId)+"','"+ SqlText(Code)+"','"+ SqlText(RealName)+"','"+SqlText(CnPingyin.PinyinString(RealName))+"','"+ SqlText(Alias)+"','"+ SqlText(Gender)+"','"+ SqlText(SubCompanyId)+"','"+ SqlText(CompanyId)+"','"+ SqlText(DepartmentId)+"','"+ SqlText(WorkgroupId)+"','"+ SqlText(DutyId)+"','"+ SqlText(IDCard)+"','"+ SqlText(BankCode)+"','"+ SqlText(Email)+"','"+ SqlText(Mobile)+"','"+ SqlText(ShortNumber)+"','"+ SqlText(Telephone)+"','"+ SqlText(OICQ)+"','"+ SqlText(OfficePhone)+"','"+ SqlText(OfficeZipCode)+"','"+ SqlText(OfficeAddress)+"','"+ SqlText(OfficeFax)+"',"+ Age+",@Birthday,'"+ SqlText(Education)+"','"+ SqlText(School)+"',@GraduationDate,'"+ SqlText(Major)+"','"+ SqlText(Degree)+"','"+ SqlText(TitleId)+"',@TitleDate,'"+ SqlText(TitleLevel)+"','"+ SqlText(WorkingDate)+"',@JoinInDate,'"+ SqlText(HomeZipCode)+"','"+ SqlText(HomeAddress)+"','"+ SqlText(HomePhone)+"','"+ SqlText(HomeFax)+"','"+ SqlText(Province)+"','"+ SqlText(City)+"','"+ SqlText(Area)+"','"+ SqlText(NativePlace)+"','"+ SqlText(Party)+"','"+ SqlText(Nation)+"','"+ SqlText(Nationality)+"','"+ SqlText(WorkingProperty)+"','"+ SqlText(Competency)+"','"+ SqlText(EmergencyContact)+"',"+ IsDimission+",@DimissionDate,'"+ SqlText(DimissionCause)+"','"+ SqlText(DimissionWhither)+"','"+ SqlText(Description)+"',"+ Enabled+","+ SortCode+","+ DeleteMark+",@CreateDate,'"+ SqlText(CreateUserId)+"','"+ SqlText(CreateUserName)+"',@ModifyDate,'"+ SqlText(ModifyUserId)+"','"+ SqlText(ModifyUserName)+"','" +SqlText(CID_Code)+ "')";
            }
            else
            {
            	// The WHERE clause uses EmployeeId alone. An id that has no row therefore updates
            	// nothing, and no insert happens in its place. Spell is recomputed from RealName
            	// here as well.
            	strSql = "Update BPMS_Employee Set UserId='"+ SqlText(UserId)+"',Code='"+ SqlText(Code)+"',RealName='"+ SqlText(RealName)+"',Spell='"+SqlText(CnPingyin.PinyinString(RealName))+"',Alias='"+ SqlText(Alias)+"',Gender='"+ SqlText(Gender)+"',SubCompanyId='"+ SqlText(SubCompanyId)+"',CompanyId='"+ SqlText(CompanyId)+"',DepartmentId='"+ SqlText(DepartmentId)+"',WorkgroupId='"+ SqlText(WorkgroupId)+"',DutyId='"+ SqlText(DutyId)+"',IDCard='"+ SqlText(IDCard)+"',BankCode='"+ SqlText(BankCode)+"',Email='"+ SqlText(Email)+"',Mobile='"+ SqlText(Mobile)+"',ShortNumber='"+ SqlText(ShortNumber)+"',Telephone='"+ SqlText(Telephone)+"',Enabled="+ Enabled+",SortCode="+ SortCode+",OICQ='"+ SqlText(OICQ)+"',OfficePhone='"+ SqlText(OfficePhone)+"',OfficeZipCode='"+ SqlText(OfficeZipCode)+"',OfficeAddress='"+ SqlText(OfficeAddress)+"',OfficeFax='"+ SqlText(OfficeFax)+"',Age="+ Age+",Birthday=@Birthday,Education='"+ SqlText(Education)+"',School='"+ SqlText(School)+"',GraduationDate=@GraduationDate,Major='"+ SqlText(Major)+"',Degree='"+ SqlText(Degree)+"',TitleId='"+ SqlText(TitleId)+"',TitleDate=@TitleDate,TitleLevel='"+ SqlText(TitleLevel)+"',WorkingDate='"+ SqlText(WorkingDate)+"',JoinInDate=@JoinInDate,HomeZipCode='"+ SqlText(HomeZipCode)+"',HomeAddress='"+ SqlText(HomeAddress)+"',HomePhone='"+ SqlText(HomePhone)+"',HomeFax='"+ SqlText(HomeFax)+"',Province='"+ SqlText(Province)+"',City='"+ SqlText(City)+"',Area='"+ SqlText(Area)+"',NativePlace='"+ SqlText(NativePlace)+"',Party='"+ SqlText(Party)+"',Nation='"+ SqlText(Nation)+"',Nationality='"+ SqlText(Nationality)+"',WorkingProperty='"+ SqlText(WorkingProperty)+"',Competency='"+ SqlText(Competency)+"',EmergencyContact='"+ SqlText(EmergencyContact)+"',IsDimission="+ IsDimission+",DimissionDate=@DimissionDate,DimissionCause='"+ SqlText(DimissionCause)+"',DimissionWhither='"+ SqlText(DimissionWhither)+"',Description='"+ SqlText(Description)+"',DeleteMark="+ DeleteMark+",ModifyDate=getdate(),ModifyUserId='"+ SqlText(ModifyUserId)+"',CID_Code='"+ SqlText(CID_Code)+"' WHERE EmployeeId='"+ SqlText(EmployeeId)+ "'";
            }

            //日期参数,未设置的日期保存为NULL
            SqlParameter[] dates = new SqlParameter[]{
                new SqlParameter("@Birthday", (object)Birthday ?? DBNull.Value),
                new SqlParameter("@GraduationDate", (object)GraduationDate ?? DBNull.Value),
                new SqlParameter("@TitleDate", (object)TitleDate ?? DBNull.Value),
                new SqlParameter("@JoinInDate", (object)JoinInDate ?? DBNull.Value),
                new SqlParameter("@DimissionDate", (object)DimissionDate ?? DBNull.Value),
                new SqlParameter("@CreateDate", (object)CreateDate ?? DBNull.Value),
                new SqlParameter("@ModifyDate", (object)ModifyDate ?? DBNull.Value)
            };
            // Both statements share one parameter array. The update text refers only to @Birthday,
            // @GraduationDate, @TitleDate, @JoinInDate and @DimissionDate. The statement and its
            // parameters go to BatchExecSql as parallel one-element arrays.
            int intR = SQLServer.BatchExecSql(new object[] { strSql }, new object[] { dates });

            // The batch call's result is returned unchanged to the caller.
            return intR;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public int Delete()
        {
            string strSql = "";
            //删除主表
            strSql = "Delete FROM BPMS_Employee WHERE EmployeeId='" + SqlText(EmployeeId) + "' AND CID_Code='"+Auth.getActiveCID_CODE()+"'";
            // The row is matched on both EmployeeId and the active CID_Code from
            // Auth.getActiveCID_CODE(), so an employee stored under another code is left in place.
            // Only EmployeeId passes through SqlText.
            SQLServer.ExecSql(strSql);
            // The result is 0 whatever ExecSql does, so callers cannot tell from it whether a row
            // was removed.
            return 0;
        }


        /// <summary>
        /// Gets a list of all employees that are not marked as deleted.
        /// </summary>
        /// <param name="strFields"></param>
        /// <param name="WhereSql"></param>
        /// <param name="strOrder"></param>
        /// <returns></returns>
        public DataTable GetList(string strFields, string WhereSql, string strOrder)
        {
            string strSql = "";
            // Only an exact empty string selects all columns. Any other value, including null, is
            // concatenated verbatim as the column list.
            if (strFields == "")
            {
                // ISNULL maps a NULL DeleteMark to 0, so only rows whose mark is exactly 1 are
                // excluded. Rows with NULL, 0 or any other value are returned.
                strSql = "Select * FROM BPMS_Employee Where ISNULL(DeleteMark,0)<>1 ";
            }
            else
            {
                strSql = "Select " + strFields + " FROM BPMS_Employee Where ISNULL(DeleteMark,0)<>1 ";
            }
            // Both fragments must be non-null because ToLower is called on them, so pass "" for
            // none. Lowercasing lets the checks below match any letter case, and it also
            // lowercases any literal inside the fragments before the query runs.
            WhereSql = WhereSql.ToLower();
            strOrder = strOrder.ToLower();
            if (WhereSql != "")
            {
                // A filter that does not already start with the word "and" gets one prepended. For
                // example, "DepartmentId='d1'" becomes " and departmentid='d1'", while " AND
                // Enabled=1" is only lowercased.
                if (!System.Text.RegularExpressions.Regex.IsMatch(WhereSql, @"^\s*and\b")) WhereSql = " and " + WhereSql;
            }
            if (strOrder != "")
            {
                // A fragment containing "order" anywhere is used as it stands. Otherwise the
                // prefix is added, so "SortCode desc" becomes " order by sortcode desc".
                if (strOrder.IndexOf("order") < 0) strOrder = " order by " + strOrder;
            }
            // The filter goes before the ordering, following SQL clause order. The base condition
            // ends with a space, so a filter that starts with "and" joins it cleanly.
            strSql += WhereSql + strOrder;

            DataTable dt = SQLServer.Query(strSql);

            // The table from SQLServer.Query is returned unchanged.
            return dt;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value fits inside a '...' literal: ab'c becomes
            // ab''c. Null stays null, and the callers' string concatenation then turns it into an
            // empty literal.
            return value == null ? null : value.Replace("'", "''");
        }

	}
}
