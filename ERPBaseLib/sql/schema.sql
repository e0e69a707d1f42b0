-- The SQLite database that the DBManager stand-in runs the ERPBaseLib library on: the tables and columns the library reads and writes, with text compared case-insensitively as SQL Server's default collation does.

CREATE TABLE db_Company (
  CID_CODE varchar(50) COLLATE NOCASE,
  CompanyName varchar(200) COLLATE NOCASE
);

CREATE TABLE db_User (
  Account varchar(50) COLLATE NOCASE,
  OpenID varchar(200) COLLATE NOCASE
);

CREATE TABLE db_CBindUser (
  UserID varchar(50) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  RoleCode varchar(50) COLLATE NOCASE
);

CREATE TABLE db_Application (
  AppID varchar(50) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  AppStatus varchar(50) COLLATE NOCASE
);

CREATE TABLE db_UserRoleAppList (
  RoleCode varchar(50) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  AppID varchar(50) COLLATE NOCASE,
  Enabled int
);

CREATE TABLE tb_UserConfig (
  CID_Code varchar(50) COLLATE NOCASE,
  UserName varchar(50) COLLATE NOCASE,
  Fields varchar(50) COLLATE NOCASE,
  Value varchar(200) COLLATE NOCASE
);

CREATE TABLE sys_AutoCode (
  CID_Code varchar(50) COLLATE NOCASE,
  Name varchar(50) COLLATE NOCASE,
  AutoValue int,
  LastCode varchar(50) COLLATE NOCASE,
  FmtString varchar(50) COLLATE NOCASE
);

CREATE TABLE db_Km (
  Code varchar(50) COLLATE NOCASE,
  Name varchar(200) COLLATE NOCASE
);

CREATE TABLE db_Caiwu_Account (
  CID_Code varchar(50) COLLATE NOCASE,
  Code varchar(50) COLLATE NOCASE,
  mMoney decimal(18,4)
);

CREATE TABLE db_KJQ (
  ID int,
  CID_Code varchar(50) COLLATE NOCASE,
  iYear int,
  iMonth int
);

CREATE TABLE db_cw_ysMoneyList (
  IDCode varchar(50) COLLATE NOCASE,
  ywDate datetime,
  kmCode varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  mMoney decimal(18,4),
  Contractid varchar(50) COLLATE NOCASE,
  Description varchar(200) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  bzType varchar(50) COLLATE NOCASE,
  SRC_IDKey varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE
);

CREATE TABLE db_cw_yfMoneyList (
  IDCode varchar(50) COLLATE NOCASE,
  ywDate datetime,
  kmCode varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  mMoney decimal(18,4),
  Contractid varchar(50) COLLATE NOCASE,
  Description varchar(200) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  bzType varchar(50) COLLATE NOCASE,
  SRC_IDKey varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE
);

CREATE TABLE db_szList (
  IDCode varchar(50) COLLATE NOCASE,
  CreateDate datetime,
  ywDate datetime,
  szType varchar(50) COLLATE NOCASE,
  szItemID varchar(50) COLLATE NOCASE,
  Description varchar(200) COLLATE NOCASE,
  kmCode varchar(50) COLLATE NOCASE,
  mMoney decimal(18,4),
  CustomerID varchar(50) COLLATE NOCASE,
  Contractid varchar(50) COLLATE NOCASE,
  CreateUserID varchar(50) COLLATE NOCASE,
  Jinshou varchar(50) COLLATE NOCASE,
  Status varchar(50) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  bzType varchar(50) COLLATE NOCASE,
  SRC_IDKey varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE
);

CREATE TABLE db_yskHexiao (
  IDCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  hxType varchar(50) COLLATE NOCASE,
  hxMoney decimal(18,4),
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE
);

CREATE TABLE db_LSZB_Stock (
  IDCode varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ywDate datetime,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  JsUserID varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  Weight decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  BillName varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  CostPrice decimal(18,4),
  CostMoney decimal(18,4)
);

CREATE TABLE db_StockMonthRpt (
  CID_Code varchar(50) COLLATE NOCASE,
  iYear int,
  iMonth int,
  StockID varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  qc_Amount decimal(18,4),
  qc_Money decimal(18,4),
  qc_Weight decimal(18,4),
  qc_Length decimal(18,4),
  qc_RecoveryAmount decimal(18,4)
);

CREATE TABLE db_CustomerStockDay (
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  CloseDate datetime,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  RecoveryAmount decimal(18,4)
);

-- Bill header/line pairs: a bill format file names them as HeadTableName/ItemsTableName.
-- Lines hold no column of the header's names but BillKey, so BillHelper's unqualified columns stay unambiguous.

CREATE TABLE db_Caigou_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Caigou (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

CREATE TABLE db_Chongzhuang_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Chongzhuang (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

CREATE TABLE db_Chuku_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Chuku (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

CREATE TABLE db_DayRpt_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_DayRpt (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

CREATE TABLE db_Ruku_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Ruku (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

CREATE TABLE db_Shouhou_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Shouhou (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

CREATE TABLE db_ShouhouOut_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_ShouhouOut (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

CREATE TABLE db_TouliaoPlan_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_TouliaoPlan (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

CREATE TABLE db_Xiaoshou_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_Xiaoshou (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

CREATE TABLE db_tiaozheng_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_tiaozheng (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

CREATE TABLE db_yicang_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int
);

CREATE TABLE db_yicang (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

-- 组装单: the header carries the assembled product.

CREATE TABLE db_Zhuzhuang_Index (
  IDKey varchar(50) COLLATE NOCASE,
  BillCode varchar(50) COLLATE NOCASE,
  BillName varchar(50) COLLATE NOCASE,
  ywDate datetime,
  CID_Code varchar(50) COLLATE NOCASE,
  CustomerID varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  ToStockID varchar(50) COLLATE NOCASE,
  SRCStockID varchar(50) COLLATE NOCASE,
  jsUserID varchar(50) COLLATE NOCASE,
  fhUser varchar(50) COLLATE NOCASE,
  jzUserID varchar(50) COLLATE NOCASE,
  SignStep int,
  bzType varchar(50) COLLATE NOCASE,
  PayType varchar(50) COLLATE NOCASE,
  InType varchar(50) COLLATE NOCASE,
  ContractID varchar(50) COLLATE NOCASE,
  AllMoney decimal(18,4),
  jianMoney decimal(18,4),
  Status int,
  SortCode int,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  RecoveryAmount decimal(18,4)
);

CREATE TABLE db_Zhuzhuang (
  IDCode varchar(50) COLLATE NOCASE,
  BillKey varchar(50) COLLATE NOCASE,
  ProductID varchar(50) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Grade varchar(50) COLLATE NOCASE,
  BatchNo varchar(50) COLLATE NOCASE,
  Amount decimal(18,4),
  RecoveryAmount decimal(18,4),
  BackAmount decimal(18,4),
  Weight decimal(18,4),
  Length decimal(18,4),
  Price decimal(18,4),
  mMoney decimal(18,4),
  NoBack int,
  OutGrade varchar(50) COLLATE NOCASE,
  CLFS varchar(50) COLLATE NOCASE
);

CREATE TABLE BPMS_Customer (
  CustomerID varchar(50) COLLATE NOCASE,
  CategoryID varchar(50) COLLATE NOCASE,
  Code varchar(50) COLLATE NOCASE,
  FullName varchar(200) COLLATE NOCASE,
  Spell varchar(200) COLLATE NOCASE,
  Lxr varchar(50) COLLATE NOCASE,
  Mobile varchar(50) COLLATE NOCASE,
  Email varchar(50) COLLATE NOCASE,
  Tel varchar(50) COLLATE NOCASE,
  Fax varchar(50) COLLATE NOCASE,
  Address varchar(200) COLLATE NOCASE,
  OwnerEmployeeId varchar(50) COLLATE NOCASE,
  abc int,
  Credit int,
  Integrate int,
  Balance decimal(18,4),
  ParentID varchar(50) COLLATE NOCASE,
  Enabled int,
  IsPublic int,
  SortCode int,
  CType varchar(50) COLLATE NOCASE,
  AuthList varchar(200) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  Description varchar(200) COLLATE NOCASE
);

CREATE TABLE BPMS_CustomerCategory (
  CategoryID varchar(50) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  ParentId varchar(50) COLLATE NOCASE,
  Code varchar(50) COLLATE NOCASE,
  FullName varchar(200) COLLATE NOCASE,
  Enabled int,
  SortCode int,
  CreateDate datetime,
  CreateUserId varchar(50) COLLATE NOCASE
);

CREATE TABLE BPMS_Employee (
  EmployeeId varchar(50) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  UserId varchar(50) COLLATE NOCASE,
  Code varchar(50) COLLATE NOCASE,
  RealName varchar(50) COLLATE NOCASE,
  Spell varchar(50) COLLATE NOCASE,
  Alias varchar(50) COLLATE NOCASE,
  Gender varchar(50) COLLATE NOCASE,
  SubCompanyId varchar(50) COLLATE NOCASE,
  CompanyId varchar(50) COLLATE NOCASE,
  DepartmentId varchar(50) COLLATE NOCASE,
  WorkgroupId varchar(50) COLLATE NOCASE,
  DutyId varchar(50) COLLATE NOCASE,
  IDCard varchar(50) COLLATE NOCASE,
  BankCode varchar(50) COLLATE NOCASE,
  Email varchar(50) COLLATE NOCASE,
  Mobile varchar(50) COLLATE NOCASE,
  ShortNumber varchar(50) COLLATE NOCASE,
  Telephone varchar(50) COLLATE NOCASE,
  OICQ varchar(50) COLLATE NOCASE,
  OfficePhone varchar(50) COLLATE NOCASE,
  OfficeZipCode varchar(50) COLLATE NOCASE,
  OfficeAddress varchar(200) COLLATE NOCASE,
  OfficeFax varchar(50) COLLATE NOCASE,
  Age int,
  Birthday datetime,
  Education varchar(50) COLLATE NOCASE,
  School varchar(50) COLLATE NOCASE,
  Major varchar(50) COLLATE NOCASE,
  Degree varchar(50) COLLATE NOCASE,
  GraduationDate datetime,
  TitleId varchar(50) COLLATE NOCASE,
  TitleDate datetime,
  TitleLevel varchar(50) COLLATE NOCASE,
  WorkingDate varchar(50) COLLATE NOCASE,
  JoinInDate datetime,
  HomeZipCode varchar(50) COLLATE NOCASE,
  HomeAddress varchar(200) COLLATE NOCASE,
  HomePhone varchar(50) COLLATE NOCASE,
  HomeFax varchar(50) COLLATE NOCASE,
  Province varchar(50) COLLATE NOCASE,
  City varchar(50) COLLATE NOCASE,
  Area varchar(50) COLLATE NOCASE,
  NativePlace varchar(50) COLLATE NOCASE,
  Party varchar(50) COLLATE NOCASE,
  Nation varchar(50) COLLATE NOCASE,
  Nationality varchar(50) COLLATE NOCASE,
  WorkingProperty varchar(50) COLLATE NOCASE,
  Competency varchar(50) COLLATE NOCASE,
  EmergencyContact varchar(50) COLLATE NOCASE,
  IsDimission int,
  DimissionDate datetime,
  DimissionCause varchar(200) COLLATE NOCASE,
  DimissionWhither varchar(200) COLLATE NOCASE,
  Description varchar(200) COLLATE NOCASE,
  Enabled int,
  SortCode int,
  DeleteMark int,
  CreateDate datetime,
  CreateUserId varchar(50) COLLATE NOCASE,
  CreateUserName varchar(50) COLLATE NOCASE,
  ModifyDate datetime,
  ModifyUserId varchar(50) COLLATE NOCASE,
  ModifyUserName varchar(50) COLLATE NOCASE
);

CREATE TABLE BPMS_Organization (
  OrganizationId varchar(50) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  ParentId varchar(50) COLLATE NOCASE,
  Code varchar(50) COLLATE NOCASE,
  ShortName varchar(50) COLLATE NOCASE,
  FullName varchar(200) COLLATE NOCASE,
  Category varchar(50) COLLATE NOCASE,
  IsInnerOrganize int,
  Manager varchar(50) COLLATE NOCASE,
  AssistantManager varchar(50) COLLATE NOCASE,
  OuterPhone varchar(50) COLLATE NOCASE,
  InnerPhone varchar(50) COLLATE NOCASE,
  Fax varchar(50) COLLATE NOCASE,
  Postalcode varchar(50) COLLATE NOCASE,
  Address varchar(200) COLLATE NOCASE,
  Web varchar(200) COLLATE NOCASE,
  Description varchar(200) COLLATE NOCASE,
  Enabled int,
  SortCode int,
  DeleteMark int,
  CreateDate datetime,
  CreateUserId varchar(50) COLLATE NOCASE,
  ModifyDate datetime,
  ModifyUserId varchar(50) COLLATE NOCASE
);

CREATE TABLE db_ProductCategory (
  IDCode varchar(50) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  ParentId varchar(50) COLLATE NOCASE,
  Code varchar(50) COLLATE NOCASE,
  Name varchar(200) COLLATE NOCASE,
  Enabled int,
  SortCode int,
  ModifyDate datetime,
  ModifyUserId varchar(50) COLLATE NOCASE
);

CREATE TABLE db_Product (
  IDCode varchar(50) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  CategoryCode varchar(50) COLLATE NOCASE,
  Code varchar(50) COLLATE NOCASE,
  UnionCode varchar(50) COLLATE NOCASE,
  qrCode varchar(50) COLLATE NOCASE,
  ProductName varchar(200) COLLATE NOCASE,
  Pinying varchar(200) COLLATE NOCASE,
  Model varchar(50) COLLATE NOCASE,
  Unit varchar(50) COLLATE NOCASE,
  Unit2 varchar(50) COLLATE NOCASE,
  U1ToU2 decimal(18,4),
  MadeInCompany varchar(200) COLLATE NOCASE,
  LogoUrlIDCode varchar(50) COLLATE NOCASE,
  BatchCode varchar(50) COLLATE NOCASE,
  CostType varchar(50) COLLATE NOCASE,
  StockID varchar(50) COLLATE NOCASE,
  StockArea varchar(50) COLLATE NOCASE,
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
  Material varchar(50) COLLATE NOCASE,
  Color varchar(50) COLLATE NOCASE,
  Size varchar(50) COLLATE NOCASE,
  Container varchar(50) COLLATE NOCASE
);

CREATE TABLE db_ProductImage (
  IDCode varchar(50) COLLATE NOCASE,
  ProductIDCode varchar(50) COLLATE NOCASE,
  ImageUrl varchar(200) COLLATE NOCASE,
  ImagePath varchar(200) COLLATE NOCASE,
  ImageFLag varchar(50) COLLATE NOCASE
);

CREATE TABLE db_ProductExtFields (
  IDCode varchar(50) COLLATE NOCASE,
  ProductIDCode varchar(50) COLLATE NOCASE,
  FieldName varchar(50) COLLATE NOCASE,
  FieldValue varchar(200) COLLATE NOCASE
);

CREATE TABLE db_Stock (
  IDCode varchar(50) COLLATE NOCASE,
  CID_Code varchar(50) COLLATE NOCASE,
  ParentId varchar(50) COLLATE NOCASE,
  Code varchar(50) COLLATE NOCASE,
  StockName varchar(200) COLLATE NOCASE,
  Enabled int,
  SortCode int,
  inMobile int,
  AutoCheck int,
  Tel varchar(50) COLLATE NOCASE,
  Meminfo varchar(200) COLLATE NOCASE,
  uList varchar(200) COLLATE NOCASE,
  LessZero int
);
