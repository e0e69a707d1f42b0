-- Rows the example works on: company C01, its admin, a customer, a product and one sale (BillCode XS001, IDKey bill1) paid on account.
INSERT INTO db_Company(CID_CODE,CompanyName) VALUES('C01','示例燃气公司');
INSERT INTO db_CBindUser(UserID,CID_Code,RoleCode) VALUES('admin','C01','R1');
INSERT INTO db_Application(AppID,CID_Code,AppStatus) VALUES('sale','SYSTEM','1');
INSERT INTO sys_AutoCode(CID_Code,Name,AutoValue,LastCode,FmtString) VALUES('C01','XS',7,'','XS{0:0000}');
INSERT INTO db_Km(Code,Name) VALUES('1001','库存现金');
INSERT INTO BPMS_Customer(CustomerID,Code,FullName,Enabled,CID_Code) VALUES('cus1','K01','东方饭店',1,'C01');
INSERT INTO db_Product(IDCode,CID_Code,Code,ProductName,Model,Unit) VALUES('p1','C01','1','液化气','15kg','瓶');
INSERT INTO db_Xiaoshou_Index(IDKey,BillCode,BillName,ywDate,CID_Code,CustomerID,StockID,jsUserID,PayType,SignStep) VALUES('bill1','XS001','销售出库单','2026-03-05 10:00:00','C01','cus1','s1','admin','1122',0);
INSERT INTO db_Xiaoshou(IDCode,BillKey,ProductID,Model,Unit,Grade,Amount,Price,mMoney) VALUES('l1','bill1','p1','15kg','瓶','',2,120,240);
INSERT INTO db_Xiaoshou_Index(IDKey,BillCode,BillName,ywDate,CID_Code,CustomerID,StockID,jsUserID,PayType,SignStep) VALUES('bill2','XS002','销售出库单','2026-03-06 09:30:00','C01','cus1','s1','admin','2',0);
INSERT INTO db_Xiaoshou(IDCode,BillKey,ProductID,Model,Unit,Grade,Amount,Price,mMoney) VALUES('l2','bill2','p1','15kg','瓶','',1,120,120);
