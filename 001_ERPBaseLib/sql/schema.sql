-- Tables and columns the ERPBaseLib library reads and writes (SQL Server and SQLite both take these types).

CREATE TABLE db_Company (
  CID_CODE varchar(50),
  CompanyName varchar(200)
);

CREATE TABLE db_User (
  Account varchar(50),
  OpenID varchar(200)
);

CREATE TABLE db_CBindUser (
  UserID varchar(50),
  CID_Code varchar(50),
  RoleCode varchar(50)
);

CREATE TABLE db_Application (
  AppID varchar(50),
  CID_Code varchar(50),
  AppStatus varchar(50)
);

CREATE TABLE db_UserRoleAppList (
  RoleCode varchar(50),
  CID_Code varchar(50),
  AppID varchar(50),
  Enabled int
);

CREATE TABLE tb_UserConfig (
  CID_Code varchar(50),
  UserName varchar(50),
  Fields varchar(50),
  Value varchar(200)
);

CREATE TABLE sys_AutoCode (
  CID_Code varchar(50),
  Name varchar(50),
  AutoValue int,
  LastCode varchar(50),
  FmtString varchar(50)
);

CREATE TABLE db_Km (
  Code varchar(50),
  Name varchar(200)
);

CREATE TABLE db_Caiwu_Account (
  CID_Code varchar(50),
  Code varchar(50),
  mMoney decimal(18,4)
);

CREATE TABLE db_KJQ (
  ID int,
  CID_Code varchar(50),
  iYear int,
  iMonth int
);

CREATE TABLE db_cw_ysMoneyList (
  IDCode varchar(50),
  ywDate datetime,
  kmCode varchar(50),
  CustomerID varchar(50),
  mMoney decimal(18,4),
  Contractid varchar(50),
  Description varchar(200),
  CID_Code varchar(50),
  bzType varchar(50),
  SRC_IDKey varchar(50),
  jzUserID varchar(50)
);

CREATE TABLE db_cw_yfMoneyList (
  IDCode varchar(50),
  ywDate datetime,
  kmCode varchar(50),
  CustomerID varchar(50),
  mMoney decimal(18,4),
  Contractid varchar(50),
  Description varchar(200),
  CID_Code varchar(50),
  bzType varchar(50),
  SRC_IDKey varchar(50),
  jzUserID varchar(50)
);

CREATE TABLE db_szList (
  IDCode varchar(50),
  CreateDate datetime,
  ywDate datetime,
  szType varchar(50),
  szItemID varchar(50),
  Description varchar(200),
  kmCode varchar(50),
  mMoney decimal(18,4),
  CustomerID varchar(50),
  Contractid varchar(50),
  CreateUserID varchar(50),
  Jinshou varchar(50),
  Status varchar(50),
  CID_Code varchar(50),
  bzType varchar(50),
  SRC_IDKey varchar(50),
  jzUserID varchar(50)
);

CREATE TABLE db_yskHexiao (
  IDCode varchar(50),
  BillName varchar(50),
  CustomerID varchar(50),
  hxType varchar(50),
  hxMoney decimal(18,4),
  ywDate datetime,
  CID_Code varchar(50)
);

CREATE TABLE db_LSZB_Stock (
  IDCode varchar(50),
  StockID varchar(50),
  ywDate datetime,
  ProductID varchar(50),
  Model varchar(50),
  Grade varchar(50),
  Unit varchar(50),
  CustomerID varchar(50),
  JsUserID varchar(50),
  Amount decimal(18,4),
  Weight decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  BillName varchar(50),
  InType varchar(50),
  PayType varchar(50),
  BillCode varchar(50),
  CID_Code varchar(50),
  CostPrice decimal(18,4),
  CostMoney decimal(18,4)
);

CREATE TABLE db_StockMonthRpt (
  CID_Code varchar(50),
  iYear int,
  iMonth int,
  StockID varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Grade varchar(50),
  Unit varchar(50),
  BatchNo varchar(50),
  qc_Amount decimal(18,4),
  qc_Money decimal(18,4),
  qc_Weight decimal(18,4),
  qc_Length decimal(18,4),
  qc_RecoveryAmount decimal(18,4)
);

CREATE TABLE db_CustomerStockDay (
  CID_Code varchar(50),
  CustomerID varchar(50),
  CloseDate datetime,
  ProductID varchar(50),
  Model varchar(50),
  Grade varchar(50),
  Unit varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  RecoveryAmount decimal(18,4)
);

-- Bill header/line pairs: a bill format file names them as HeadTableName/ItemsTableName.
-- Lines hold no column of the header's names but BillKey, so BillHelper's unqualified columns stay unambiguous.

CREATE TABLE db_Caigou_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Caigou (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

CREATE TABLE db_Chongzhuang_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Chongzhuang (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

CREATE TABLE db_Chuku_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Chuku (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

CREATE TABLE db_DayRpt_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_DayRpt (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

CREATE TABLE db_Ruku_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Ruku (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

CREATE TABLE db_Shouhou_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Shouhou (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

CREATE TABLE db_ShouhouOut_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_ShouhouOut (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

CREATE TABLE db_TouliaoPlan_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_TouliaoPlan (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

CREATE TABLE db_Xiaoshou_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Xiaoshou (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

CREATE TABLE db_tiaozheng_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_tiaozheng (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

CREATE TABLE db_yicang_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_yicang (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

-- 组装单: the header carries the assembled product.

CREATE TABLE db_Zhuzhuang_Index (
  IDKey varchar(50),
  BillCode varchar(50),
  BillName varchar(50),
  ywDate datetime,
  CID_Code varchar(50),
  CustomerID varchar(50),
  StockID varchar(50),
  ToStockID varchar(50),
  SRCStockID varchar(50),
  jsUserID varchar(50),
  fhUser varchar(50),
  jzUserID varchar(50),
  SignStep int,
  bzType varchar(50),
  PayType varchar(50),
  InType varchar(50),
  ContractID varchar(50),
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int,
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  RecoveryAmount decimal(18,4)
);

CREATE TABLE db_Zhuzhuang (
  IDCode varchar(50),
  BillKey varchar(50),
  ProductID varchar(50),
  Model varchar(50),
  Unit varchar(50),
  Grade varchar(50),
  BatchNo varchar(50),
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50),
  CLFS varchar(50)
);

CREATE TABLE BPMS_Customer (
  CustomerID varchar(50),
  CategoryID varchar(50),
  Code varchar(50),
  FullName varchar(200),
  Spell varchar(200),
  Lxr varchar(50),
  Mobile varchar(50),
  Email varchar(50),
  Tel varchar(50),
  Fax varchar(50),
  Address varchar(200),
  OwnerEmployeeId varchar(50),
  abc int,
  Credit int,
  Integrate int,
  Balance decimal(18,4),
  ParentID varchar(50),
  Enabled int,
  IsPublic int,
  SortCode int,
  CType varchar(50),
  AuthList varchar(200),
  CID_Code varchar(50),
  Description varchar(200)
);

CREATE TABLE BPMS_CustomerCategory (
  CategoryID varchar(50),
  CID_Code varchar(50),
  ParentId varchar(50),
  Code varchar(50),
  FullName varchar(200),
  Enabled int,
  SortCode int,
  CreateDate datetime,
  CreateUserId varchar(50)
);

CREATE TABLE BPMS_Employee (
  EmployeeId varchar(50),
  CID_Code varchar(50),
  UserId varchar(50),
  Code varchar(50),
  RealName varchar(50),
  Spell varchar(50),
  Alias varchar(50),
  Gender varchar(50),
  SubCompanyId varchar(50),
  CompanyId varchar(50),
  DepartmentId varchar(50),
  WorkgroupId varchar(50),
  DutyId varchar(50),
  IDCard varchar(50),
  BankCode varchar(50),
  Email varchar(50),
  Mobile varchar(50),
  ShortNumber varchar(50),
  Telephone varchar(50),
  OICQ varchar(50),
  OfficePhone varchar(50),
  OfficeZipCode varchar(50),
  OfficeAddress varchar(200),
  OfficeFax varchar(50),
  Age int,
  Birthday datetime,
  Education varchar(50),
  School varchar(50),
  Major varchar(50),
  Degree varchar(50),
  GraduationDate datetime,
  TitleId varchar(50),
  TitleDate datetime,
  TitleLevel varchar(50),
  WorkingDate varchar(50),
  JoinInDate datetime,
  HomeZipCode varchar(50),
  HomeAddress varchar(200),
  HomePhone varchar(50),
  HomeFax varchar(50),
  Province varchar(50),
  City varchar(50),
  Area varchar(50),
  NativePlace varchar(50),
  Party varchar(50),
  Nation varchar(50),
  Nationality varchar(50),
  WorkingProperty varchar(50),
  Competency varchar(50),
  EmergencyContact varchar(50),
  IsDimission int,
  DimissionDate datetime,
  DimissionCause varchar(200),
  DimissionWhither varchar(200),
  Description varchar(200),
  Enabled int,
  SortCode int,
  DeleteMark int,
  CreateDate datetime,
  CreateUserId varchar(50),
  CreateUserName varchar(50),
  ModifyDate datetime,
  ModifyUserId varchar(50),
  ModifyUserName varchar(50)
);

CREATE TABLE BPMS_Organization (
  OrganizationId varchar(50),
  CID_Code varchar(50),
  ParentId varchar(50),
  Code varchar(50),
  ShortName varchar(50),
  FullName varchar(200),
  Category varchar(50),
  IsInnerOrganize int,
  Manager varchar(50),
  AssistantManager varchar(50),
  OuterPhone varchar(50),
  InnerPhone varchar(50),
  Fax varchar(50),
  Postalcode varchar(50),
  Address varchar(200),
  Web varchar(200),
  Description varchar(200),
  Enabled int,
  SortCode int,
  DeleteMark int,
  CreateDate datetime,
  CreateUserId varchar(50),
  ModifyDate datetime,
  ModifyUserId varchar(50)
);

CREATE TABLE db_ProductCategory (
  IDCode varchar(50),
  CID_Code varchar(50),
  ParentId varchar(50),
  Code varchar(50),
  Name varchar(200),
  Enabled int,
  SortCode int,
  ModifyDate datetime,
  ModifyUserId varchar(50)
);

CREATE TABLE db_Product (
  IDCode varchar(50),
  CID_Code varchar(50),
  CategoryCode varchar(50),
  Code varchar(50),
  UnionCode varchar(50),
  qrCode varchar(50),
  ProductName varchar(200),
  Pinying varchar(200),
  Model varchar(50),
  Unit varchar(50),
  Unit2 varchar(50),
  U1ToU2 decimal(18,4),
  MadeInCompany varchar(200),
  LogoUrlIDCode varchar(50),
  BatchCode varchar(50),
  CostType varchar(50),
  StockID varchar(50),
  StockArea varchar(50),
  cgPrice decimal(18,4),
  cgPrice2 decimal(18,4),
  cgPrice3 decimal(18,4),
  xsPrice decimal(18,4),
  xsPrice2 decimal(18,4),
  xsPrice3 decimal(18,4),
  backPrice decimal(18,4),
  cbPrice decimal(18,4),
  curr_xsPrice decimal(18,4),
  vipPrice decimal(18,4),
  Enabled int,
  SortCode int,
  inMobile int,
  MaxAmount int,
  MinAmount int,
  Material varchar(50),
  Color varchar(50),
  Size varchar(50),
  Container varchar(50)
);

CREATE TABLE db_ProductImage (
  IDCode varchar(50),
  ProductIDCode varchar(50),
  ImageUrl varchar(200),
  ImagePath varchar(200),
  ImageFLag varchar(50)
);

CREATE TABLE db_ProductExtFields (
  IDCode varchar(50),
  ProductIDCode varchar(50),
  FieldName varchar(50),
  FieldValue varchar(200)
);

CREATE TABLE db_Stock (
  IDCode varchar(50),
  CID_Code varchar(50),
  ParentId varchar(50),
  Code varchar(50),
  StockName varchar(200),
  Enabled int,
  SortCode int,
  inMobile int,
  AutoCheck int,
  Tel varchar(50),
  Meminfo varchar(200),
  uList varchar(200),
  LessZero int
);
