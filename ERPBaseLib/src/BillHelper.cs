/*
 * Posts and un-posts business bills for the active company. Check reads a bill's JSON layout
 * through BillFunction and loads the bill's header-plus-item rows with GetRecordSQL. It then
 * queues parameterised statements that mark the header as posted and add deposit,
 * receivable/payable or income/expense records; UnCheck deletes those linked records and clears
 * the mark. Both methods gather SQL strings and SqlParameter arrays in two parallel ArrayLists and
 * pass them to DBManager.SQLServer.BatchExecSql in a single call at the end, so an early error
 * return queues nothing for execution. Results are short JSON-like strings, with errcode 0 for
 * success and -1 otherwise.
 */
using System;
using System.Linq;
using DBManager;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Security.Cryptography;

namespace ERPBaseLib
{
    /// <summary>
    /// 单据处理类
    /// </summary>
    public class BillHelper
    {
        /// <summary>
        /// 单据记帐
        /// </summary>
        /// <param name="billid"></param>
        /// <param name="IDKey"></param>
        /// <returns></returns>
        public static string Check(string billid, string IDKey,bool IsAuoCheck)
        {
            // Fetches the bill definition as JSON. Its CheckUser, VerifyUser, HeadTableName,
            // ItemsTableName and Name values drive every step below.
            string BillFormatJson= BillFunction.GetBillFormatData(billid);
            string TempSql = "";
            BillFormat CurrBill = new BillFormat();
            try
            {
                CurrBill = JsonHelper.parse<BillFormat>(BillFormatJson);
                // An empty CheckUser list lets any user post. Otherwise the session user name must
                // equal one comma-separated entry exactly, so "u1,u2" admits "u2" but not " u2". A
                // null CheckUser throws here and is caught below.
                if (Array.IndexOf(CurrBill.CheckUser.Split(','), Auth.getUserName()) < 0 && CurrBill.CheckUser.Trim() != "")
                    return "{errcode:-1,msg:'无记账权限'}";
            }
            catch
            {
                // Any failure while parsing or reading the definition is reported as a
                // configuration error before the database is queried.
                return "{errcode:-1,msg:'单据配置错误'}";
            }
            TempSql = GetRecordSQL(CurrBill, IDKey);
            // The query joins the header and item tables, so there is one row per item line with
            // the header columns repeated. Header values are therefore always read from row 0.
            DataTable dt = DBManager.SQLServer.Query(TempSql);
            if (dt.Rows.Count <= 0)
                return "{errcode:-1,msg:'无效的单据'}";
            else
            {
                // jzUserID holds the posting user, and the query maps null to an empty string. A
                // non-empty value means the bill was already posted, which blocks a second
                // posting.
                if (dt.Rows[0]["jzUserID"].ToString() != "")
                    return "{errcode:-1,msg:'单据已记过帐了,请勿重复操作'}";
                // Counts only non-empty reviewer names. For example, "u1,,u2" counts 2, and an
                // empty VerifyUser counts 0, so the step check below then always passes.
                string[] AryVerify = CurrBill.VerifyUser.Split(',');
                int CurrVerfyCount = 0;//当前配置审核人员数量
                for (int i = 0; i < AryVerify.Length; i++)
                {
                    if(AryVerify[i]!="")
                     CurrVerfyCount++;
                }
                // SignStep must have reached the reviewer count: with 2 reviewers and SignStep 1,
                // posting is refused. Passing IsAuoCheck as true skips this check. The query's
                // ISNULL(SignStep,0) keeps int.Parse from seeing an empty value.
                if (int.Parse(dt.Rows[0]["SignStep"].ToString()) < CurrVerfyCount && !IsAuoCheck)
                {
                    return "{errcode:-1,msg:'单据还在审核中，不能入账'}";
                }
                // These two lists are parallel. Statement n runs with the parameter array at
                // position n, so every Add to ListSQL must be matched by exactly one Add to
                // ListParameters.
                ArrayList ListSQL = new ArrayList();
                ArrayList ListParameters = new ArrayList();
                string BillName = dt.Rows[0]["BillName"].ToString().Trim();         //单据名称
                string ProductID = "";//产品代码
                string ProductName = "";//产品名称
                string Model = "";
                string Unit = "";
                string Grade = "";
                string detailStr = "";
                decimal iAmount = 0;//数量
                decimal iRecoveryAmount=0;//回收数量
                decimal iWeight = 0;//重量
                decimal iPrice = 0;//单价
                decimal imMoney = 0;//总价
                // Sum of the item lines' mMoney values. It later becomes the receivable, payable
                // or income/expense amount, negated for return bills.
                decimal AllBillMoney = 0;//整张单据的总价
                // A sales order queues nothing here. It is also not one of the four bill names
                // handled further down, so its batch stays empty.
                if (BillName == "销售订单")//销售订单只保存一个表就可以了
                {

                }
                else
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ProductID = dt.Rows[i]["ProductID"].ToString();//产品代码
                        // Only the product name from this lookup is kept. The Model and Unit it
                        // returns are overwritten by the item row's own values on the next two
                        // lines.
                        ProductName = GetProductNameByID(ProductID, out Model, out Unit);//产品名称
                        Model = dt.Rows[i]["Model"].ToString().Trim();//型号
                        Unit = dt.Rows[i]["Unit"].ToString().Trim();//单位
                        Grade = dt.Rows[i]["Grade"].ToString().Trim();//品级
                        // Every query variant wraps these numeric columns in ISNULL(...,0), so
                        // empty database values parse as 0 rather than failing.
                        iAmount = decimal.Parse(dt.Rows[i]["Amount"].ToString());
                        iRecoveryAmount = decimal.Parse(dt.Rows[i]["RecoveryAmount"].ToString());
                        iWeight = decimal.Parse(dt.Rows[i]["Weight"].ToString());
                        iPrice = decimal.Parse(dt.Rows[i]["Price"].ToString());
                        imMoney = decimal.Parse(dt.Rows[i]["mMoney"].ToString());
                        AllBillMoney += imMoney;
                        //生成会计科目要记录的细节信息
                        if (BillName == "物品出租单" || BillName == "物品租借单" || BillName == "租借单" || BillName == "租赁单" || BillName == "物品租赁单")
                        {
                            // Rental lines are joined with no separator between them, each ending
                            // with its formatted quantity.
                            detailStr = detailStr + ProductName + " " + Model + " " + Grade +" 数量:"+ CommonHelper.AmountFormat(iAmount);
                        }
                        else 
                        {
                            // With more than 4 item lines the description is reset on every pass,
                            // so it ends empty. With 4 or fewer, each line adds its quantity, or
                            // its weight when quantity is 0; a line with both at 0 adds nothing.
                            if (dt.Rows.Count >4) detailStr = ""; 
                            else
                            {
                                if(iAmount != 0)
                                {
                                    detailStr = detailStr + ProductName + " " + Model + " " + Grade +" 数量" + CommonHelper.AmountFormat(iAmount) + ";";
                                }
                                else if(iWeight!=0)
                                {
                                    detailStr = detailStr + ProductName + " " + Model + " " + Grade + " 重量" + CommonHelper.AmountFormat(iWeight)  + ";";
                                }
                            }                               
                        }
                        // A disassembly bill with any line at zero or negative quantity aborts the
                        // whole posting. No statement has been executed yet, so no partial write
                        // is left behind.
                        if (BillName == "拆卸单")
                        {
                            if (iAmount <= 0)
                                return "{errcode:-1,msg:'数量不能为0'}";
                        }
                        //更新已入账标志
                        ListSQL.Add("Update " + CurrBill.HeadTableName + " SET jzUserID=@jzUserID WHERE IDKey=@IDKey AND CID_Code=@CID_Code");
                        // This header update is queued inside the item loop. A 3-line bill
                        // therefore carries three identical updates that set jzUserID for the same
                        // IDKey and company.
                        SqlParameter[] sp3 = new SqlParameter[]{
                            new SqlParameter("@jzUserID", Auth.getUserName()),
                            new SqlParameter("@IDKey",IDKey),
                            new SqlParameter("@CID_Code",Auth.getActiveCID_CODE())
                        };
                        ListParameters.Add(sp3);
                    }
                    //租借类单据生成押金记录
                    if (dt.Rows.Count > 0)
                    {
                        // Rental bills add a deposit row and a matching income row. Both use the
                        // header amount selected as yjMoney in the rental query, not AllBillMoney.
                        if (BillName == "物品出租单" || BillName == "物品租借单" || BillName == "租借单" || BillName == "租赁单" || BillName == "物品租赁单")
                        {
                            // The deposit row uses the fixed kmCode "2241". SRC_IDKey ties it back
                            // to this bill so UnCheck can delete it by the bill's IDKey.
                            ListSQL.Add("INSERT INTO db_cw_yfMoneyList(IDCode,ywDate,kmCode,CustomerID,mMoney,Contractid,Description,CID_Code,SRC_IDKey) Values(@IDCode,@ywDate,@kmCode,@CustomerID,@mMoney,@Contractid,@Description,@CID_Code,@SRC_IDKey)");
                            SqlParameter[] sp4 = new SqlParameter[]{
                                new SqlParameter("@IDCode", CommonHelper.GetGuid),
                                new SqlParameter("@ywDate",dt.Rows[0]["ywDate"].ToString()),
                                new SqlParameter("@kmCode","2241"),
                                new SqlParameter("@CustomerID",dt.Rows[0]["CustomerID"].ToString()),
                                new SqlParameter("@mMoney",dt.Rows[0]["yjMoney"].ToString()),
                                new SqlParameter("@Contractid",dt.Rows[0]["Contractid"].ToString()),
                                new SqlParameter("@Description",detailStr),
                                new SqlParameter("@CID_Code",Auth.getActiveCID_CODE()),
                                 new SqlParameter("@SRC_IDKey",dt.Rows[0]["IDKey"].ToString())
                            };
                            ListParameters.Add(sp4);
                            //如果是预收款单，则要生成一笔收支
                            ListSQL.Add("INSERT INTO db_szList(IDCode,CreateDate,ywDate,szType,szItemID,Description,kmCode,mMoney,CustomerID,Contractid,CreateUserID,Jinshou,Status,CID_Code,SRC_IDKey) Values(@IDCode,@CreateDate,@ywDate,@szType,@szItemID,@Description,@kmCode,@mMoney,@CustomerID,@Contractid,@CreateUserID,@Jinshou,@Status,@CID_Code,@SRC_IDKey)");
                            // Jinshou stores the handler's RealName when the Employee object is
                            // available, falling back to the raw jsUserID. The default payment
                            // branch further down stores the raw jsUserID instead.
                            Employee jsuser = new Employee(dt.Rows[0]["jsUserID"].ToString());
                            string JinshouName = dt.Rows[0]["jsUserID"].ToString();
                            if (jsuser != null)
                            {
                                JinshouName = jsuser.RealName;
                            }
                            // Status starts at "0", and CreateUserID is the session user.
                            // CreateDate is the server's local time, formatted as text in the
                            // current culture.
                            SqlParameter[] sp5 = new SqlParameter[]{
                                new SqlParameter("@IDCode", CommonHelper.GetGuid),
                                new SqlParameter("@CreateDate",System.DateTime.Now.ToString()),
                                new SqlParameter("@ywDate",dt.Rows[0]["ywDate"].ToString()),
                                new SqlParameter("@szType","收入"),
                                new SqlParameter("@szItemID","SYS_102"),//预收账款
                                new SqlParameter("@Description",detailStr),
                                new SqlParameter("@kmCode",dt.Rows[0]["PayType"].ToString()),
                                new SqlParameter("@mMoney",dt.Rows[0]["yjMoney"].ToString()),
                                new SqlParameter("@CustomerID",dt.Rows[0]["CustomerID"].ToString()),
                                new SqlParameter("@Contractid",dt.Rows[0]["Contractid"].ToString()),
                                new SqlParameter("@CreateUserID", Auth.getUserName()),
                                new SqlParameter("@Jinshou",JinshouName),
                                new SqlParameter("@Status","0"),
                                new SqlParameter("@CID_Code",Auth.getActiveCID_CODE()),
                                 new SqlParameter("@SRC_IDKey",dt.Rows[0]["IDKey"].ToString())
                            };
                            ListParameters.Add(sp5);
                        }
                    }
                }

                //生成应收应付款
                if (BillName == "采购入库单" || BillName == "采购退货单" || BillName == "销售出库单" || BillName == "销售退货单")
                {
                    // For these bills the default query returns ISNULL(PayType,0), so a missing
                    // PayType arrives as "0" and falls to the default branch.
                    switch (dt.Rows[0]["PayType"].ToString())
                    {
                        case "1": //收款方式
                            // Purchase bills map to the payable table, sales bills to the
                            // receivable table, and any other name to "", which skips the insert.
                            string BillYsOrYf = GetYsOrYfByBillName(BillName);

                            if (BillYsOrYf != "")
                            {
                                // "退货" sits at index 2 in both return bill names, so returns post
                                // negative amounts. For example, purchase-return lines of 100 and
                                // 50 give -150 in db_cw_yfMoneyList with kmCode 2202.
                                if (BillName.IndexOf("退货") > 0)
                                    AllBillMoney = AllBillMoney * -1;
                                string kmCode_Str = "";
                                // The account code follows the target table, compared
                                // case-insensitively: the payable table gets 2202 and the
                                // receivable table gets 1122.
                                if (BillYsOrYf.ToLower() == "db_cw_yfmoneylist")
                                    kmCode_Str = "2202";
                                else
                                    kmCode_Str = "1122";
                                // A zero total writes nothing, here and in every branch below.
                                if (AllBillMoney != 0)
                                {
                                    ListSQL.Add("INSERT INTO " + BillYsOrYf + "(IDCode,ywDate,kmCode,CustomerID,mMoney,Contractid,Description,CID_Code,bzType,SRC_IDKey) Values(@IDCode,@ywDate,@kmCode,@CustomerID,@mMoney,@Contractid,@Description,@CID_Code,@bzType,@SRC_IDKey)");
                                    SqlParameter[] sp = new SqlParameter[]{
                                        new SqlParameter("@IDCode", CommonHelper.GetGuid),
                                        new SqlParameter("@ywDate",dt.Rows[0]["ywDate"].ToString()),
                                        new SqlParameter("@kmCode",kmCode_Str),
                                        new SqlParameter("@CustomerID",dt.Rows[0]["CustomerID"].ToString()),
                                        new SqlParameter("@mMoney",AllBillMoney.ToString()),
                                        new SqlParameter("@Contractid",dt.Rows[0]["Contractid"].ToString()),
                                        new SqlParameter("@Description",detailStr),
                                        new SqlParameter("@CID_Code",Auth.getActiveCID_CODE()),
                                        new SqlParameter("@bzType",dt.Rows[0]["bzType"].ToString()),
                                         new SqlParameter("@SRC_IDKey",dt.Rows[0]["IDKey"].ToString())
                                        };
                                    ListParameters.Add(sp);
                                }
                            }
                            break;
                        // PayType "1122" always writes to db_cw_ysMoneyList with kmCode 1122,
                        // whether the bill is a purchase or a sale. Returns are still negated.
                        case "1122":
                            if (BillName.IndexOf("退货") > 0)
                                AllBillMoney = AllBillMoney * -1;
                            if (AllBillMoney != 0)
                            {
                                ListSQL.Add("INSERT INTO db_cw_ysMoneyList(IDCode,ywDate,kmCode,CustomerID,mMoney,Contractid,Description,CID_Code,bzType,SRC_IDKey) Values(@IDCode,@ywDate,@kmCode,@CustomerID,@mMoney,@Contractid,@Description,@CID_Code,@bzType,@SRC_IDKey)");
                                SqlParameter[] sp = new SqlParameter[]{
                                    new SqlParameter("@IDCode", CommonHelper.GetGuid),
                                    new SqlParameter("@ywDate",dt.Rows[0]["ywDate"].ToString()),
                                    new SqlParameter("@kmCode","1122"),
                                    new SqlParameter("@CustomerID",dt.Rows[0]["CustomerID"].ToString()),
                                    new SqlParameter("@mMoney",AllBillMoney.ToString()),
                                    new SqlParameter("@Contractid",dt.Rows[0]["Contractid"].ToString()),
                                    new SqlParameter("@Description",detailStr),
                                    new SqlParameter("@CID_Code",Auth.getActiveCID_CODE()),
                                    new SqlParameter("@bzType",dt.Rows[0]["bzType"].ToString()),
                                     new SqlParameter("@SRC_IDKey",dt.Rows[0]["IDKey"].ToString())
                                    };
                                ListParameters.Add(sp);
                            }
                            break;
                        // PayType "2202" always writes to db_cw_yfMoneyList with kmCode 2202, with
                        // the same negation for returns.
                        case "2202":
                            if (BillName.IndexOf("退货") > 0)
                                AllBillMoney = AllBillMoney * -1;
                            if (AllBillMoney != 0)
                            {
                                ListSQL.Add("INSERT INTO db_cw_yfMoneyList(IDCode,ywDate,kmCode,CustomerID,mMoney,Contractid,Description,CID_Code,bzType,SRC_IDKey) Values(@IDCode,@ywDate,@kmCode,@CustomerID,@mMoney,@Contractid,@Description,@CID_Code,@bzType,@SRC_IDKey)");
                                SqlParameter[] sp = new SqlParameter[]{
                                    new SqlParameter("@IDCode", CommonHelper.GetGuid),
                                    new SqlParameter("@ywDate",dt.Rows[0]["ywDate"].ToString()),
                                    new SqlParameter("@kmCode","2202"),
                                    new SqlParameter("@CustomerID",dt.Rows[0]["CustomerID"].ToString()),
                                    new SqlParameter("@mMoney",AllBillMoney.ToString()),
                                    new SqlParameter("@Contractid",dt.Rows[0]["Contractid"].ToString()),
                                    new SqlParameter("@Description",detailStr),
                                    new SqlParameter("@CID_Code",Auth.getActiveCID_CODE()),
                                    new SqlParameter("@bzType",dt.Rows[0]["bzType"].ToString()),
                                     new SqlParameter("@SRC_IDKey",dt.Rows[0]["IDKey"].ToString())
                                    };
                                ListParameters.Add(sp);
                            }
                            break;
                        // Any other PayType, including "0" and "2", records an income or expense
                        // entry in db_szList instead of a receivable or payable row.
                        default:
                            if (AllBillMoney != 0)
                            {
                                string szType_Str = "";//收支类别
                                string szItemID_Str = "";
                                // Here the sign is flipped per bill name rather than through
                                // IndexOf, with the same effect: both return bills post negative
                                // amounts. Purchases use SYS_101 as expense and sales use SYS_100
                                // as income.
                                if (BillName == "采购入库单")
                                {
                                    szType_Str = "支出";
                                    szItemID_Str = "SYS_101";
                                }
                                else if (BillName == "采购退货单")
                                {
                                    szType_Str = "支出";
                                    AllBillMoney = AllBillMoney * -1;
                                    szItemID_Str = "SYS_101";
                                }
                                else if (BillName == "销售出库单")
                                {
                                    szType_Str = "收入";
                                    szItemID_Str = "SYS_100";
                                }
                                else if (BillName == "销售退货单")
                                {
                                    szType_Str = "收入";
                                    AllBillMoney = AllBillMoney * -1;
                                    szItemID_Str = "SYS_100";
                                }
                                string n_kmCode = dt.Rows[0]["PayType"].ToString();
                                
                                // PayType "2" is stored as account code 1001; every other value is
                                // stored unchanged as the account code.
                                if (n_kmCode == "2") n_kmCode = "1001";
                                ListSQL.Add("INSERT INTO db_szList(IDCode,CreateDate,ywDate,szType,szItemID,Description,kmCode,mMoney,CustomerID,Contractid,CreateUserID,Jinshou,Status,CID_Code,bzType,SRC_IDKey) Values(@IDCode,@CreateDate,@ywDate,@szType,@szItemID,@Description,@kmCode,@mMoney,@CustomerID,@Contractid,@CreateUserID,@Jinshou,@Status,@CID_Code,@bzType,@SRC_IDKey)");
                                SqlParameter[] sp = new SqlParameter[]{
                                    new SqlParameter("@IDCode", CommonHelper.GetGuid),
                                    new SqlParameter("@CreateDate",System.DateTime.Now.ToString()),
                                    new SqlParameter("@ywDate",dt.Rows[0]["ywDate"].ToString()),
                                    new SqlParameter("@szType",szType_Str),
                                    new SqlParameter("@szItemID",szItemID_Str),
                                    new SqlParameter("@Description",detailStr),
                                    new SqlParameter("@kmCode",n_kmCode),
                                    new SqlParameter("@mMoney",AllBillMoney.ToString()),
                                    new SqlParameter("@CustomerID",dt.Rows[0]["CustomerID"].ToString()),
                                    new SqlParameter("@Contractid",dt.Rows[0]["Contractid"].ToString()),
                                    new SqlParameter("@CreateUserID", Auth.getUserName()),
                                    new SqlParameter("@Jinshou",dt.Rows[0]["jsUserID"].ToString()),
                                    new SqlParameter("@Status","0"),
                                    new SqlParameter("@CID_Code",Auth.getActiveCID_CODE()),
                                    new SqlParameter("@bzType",dt.Rows[0]["bzType"].ToString()),
                                     new SqlParameter("@SRC_IDKey",dt.Rows[0]["IDKey"].ToString())
                                };
                                ListParameters.Add(sp);
                            }
                            break;
                    }
                }
                 
                // All queued statements go to BatchExecSql in one call. Any result above 0 is
                // reported as a successful posting.
                int res = DBManager.SQLServer.BatchExecSql(ListSQL.ToArray(), ListParameters.ToArray());
                if (res > 0)
                {
                    return "{errcode:0,msg:'记账成功'}";
                }
                else
                {
                    return "{errcode:-1,msg:'记账失败'}";
                }
            }

        }


        /// <summary>
        /// 取消记帐
        /// </summary>
        /// <param name="billid"></param>
        /// <param name="IDKey"></param>
        /// <returns></returns>
        public static string UnCheck(string billid, string IDKey)
        {
            // Same definition load and CheckUser permission test as in Check. There is no SignStep
            // test when unposting.
            string BillFormatJson = BillFunction.GetBillFormatData(billid);
            string TempSql = "";
            BillFormat CurrBill = new BillFormat();
            try
            {
                CurrBill = JsonHelper.parse<BillFormat>(BillFormatJson);
                if (Array.IndexOf(CurrBill.CheckUser.Split(','), Auth.getUserName()) < 0 && CurrBill.CheckUser.Trim() != "")
                    return "{errcode:-1,msg:'无记账权限'}";
            }
            catch
            {
                return "{errcode:-1,msg:'单据配置错误'}";
            }
            TempSql = GetRecordSQL(CurrBill, IDKey);
            // Uses the same joined query as Check, so header values again come from row 0.
            DataTable dt = DBManager.SQLServer.Query(TempSql);
            if (dt.Rows.Count <= 0)
                return "{errcode:-1,msg:'无效的单据'}";
            else
            {
                // The reverse of Check's guard: only a bill whose jzUserID is set can be unposted.
                if (dt.Rows[0]["jzUserID"].ToString() == "")
                    return "{errcode:-1,msg:'单据还未记账,无需取消'}";
                ArrayList ListSQL = new ArrayList();
                ArrayList ListParameters = new ArrayList();
                string BillName = dt.Rows[0]["BillName"].ToString().Trim();         //单据名称
                //先删除应付
                ListSQL.Add("Delete FROM db_cw_yfMoneyList Where SRC_IDKey=@SRC_IDKey AnD CID_Code=@CID_Code AND ISNULL(jzUserID,'')=''");
                    // Linked payable rows are found by SRC_IDKey equal to this bill's IDKey within
                    // the active company. Rows that carry their own non-empty jzUserID are kept
                    // rather than deleted.
                    SqlParameter[] sp = new SqlParameter[]{
                        new SqlParameter("@CID_Code",Auth.getActiveCID_CODE()),
                        new SqlParameter("@SRC_IDKey", IDKey)
                    };
                ListParameters.Add(sp);
                //再删除应收
                ListSQL.Add("Delete FROM db_cw_ysMoneyList Where SRC_IDKey=@SRC_IDKey AnD CID_Code=@CID_Code AND ISNULL(jzUserID,'')=''");
                // Same SRC_IDKey and company match, with the same jzUserID filter, for receivable
                // rows.
                SqlParameter[] sp2 = new SqlParameter[]{
                        new SqlParameter("@CID_Code",Auth.getActiveCID_CODE()),
                        new SqlParameter("@SRC_IDKey", IDKey)
                    };
                ListParameters.Add(sp2);

                ListSQL.Add("DELETE FROM db_szList WHERE SRC_IDKey=@SRC_IDKey And CID_Code=@CID_Code AND ISNULL(jzUserID,'')=''");
                        // Same rule for income/expense rows in db_szList, which covers the rows
                        // Check writes for rental bills and for the default payment branch.
                        SqlParameter[] sp4 = new SqlParameter[]{
                            new SqlParameter("@CID_Code",Auth.getActiveCID_CODE()),
                            new SqlParameter("@SRC_IDKey", IDKey)
                        };
                    ListParameters.Add(sp4);

                    // Stock ledger rows are matched by the bill's BillCode rather than SRC_IDKey,
                    // and are deleted with no jzUserID filter.
                    ListSQL.Add("Delete FROM db_LSZB_Stock WHERE BillCode=@BillCode AND CID_Code=@CID_Code");
                    SqlParameter[] sp5 = new SqlParameter[]{
                        new SqlParameter("@BillCode",dt.Rows[0]["BillCode"].ToString()),
                        new SqlParameter("@CID_Code",Auth.getActiveCID_CODE())
                    };
                    ListParameters.Add(sp5);
                //更新已入账标志
                ListSQL.Add("Update " + CurrBill.HeadTableName + " SET jzUserID='' WHERE IDKey=@IDKey AND CID_Code=@CID_Code");
                // Resets jzUserID to an empty string, which is exactly the value Check requires
                // before it allows posting again.
                SqlParameter[] sp3 = new SqlParameter[]{
                    new SqlParameter("@IDKey",IDKey),
                    new SqlParameter("@CID_Code",Auth.getActiveCID_CODE())
                };
                ListParameters.Add(sp3);
                // All deletes and the header reset are submitted together. A result above 0 counts
                // as success.
                int res = DBManager.SQLServer.BatchExecSql(ListSQL.ToArray(), ListParameters.ToArray());
                if (res > 0)
                {
                    return "{errcode:0,msg:'取消记账成功'}";
                }
                else
                {
                    return "{errcode:-1,msg:'取消记账失败'}";
                }
            }

        }

        /// <summary>
        /// 获取单据保存序号
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="cid"></param>
        /// <returns></returns>
        public static int GetSortCode(string tablename, string cid, string where)
        {
            // Next sort number is the company's current maximum plus 1: existing values 1, 2 and 7
            // give 8, and no matching rows give 1. The where text is appended raw after the
            // company filter, so it must be empty or start with a connective such as " AND ".
            string sql = "Select (ISNULL(MAX(SortCode),0)+1) AS iSort FROM " + tablename + " WHERE  CID_Code='" + EscapeSql(cid) + "' " + where;
            DataTable dtt = DBManager.SQLServer.Query(sql);
            if (dtt.Rows.Count == 1)
            {
                return int.Parse(dtt.Rows[0][0].ToString());
            }
            else
            {
                // Reached only when the query does not yield exactly one row; the caller then
                // receives 0.
                return 0;
            }
        }

        /// <summary>
        /// Builds one insert into the stock ledger table db_LSZB_Stock from a bill row plus
        /// caller-supplied values. The statement and parameters are returned through out parameters
        /// so the caller can append them to its parallel lists.
        /// </summary>
        private static void MakeSQLAndParameter(DataRow dtRow,string ProductID,string Model,string Grade,string Unit,string CustomerID,string StockID, string BillName, decimal Amount,  string PayType,decimal CostPrice,decimal CostMoney,out string SQL, out SqlParameter[] sp)
        {
            SQL = "Insert into db_LSZB_Stock(IDCode,StockID,ywDate,ProductID,Model,Grade,Unit,CustomerID,JsUserID,Amount,Weight,Price,mMoney,BillName,InType,PayType,BillCode,CID_Code,CostPrice,CostMoney) Values(@IDCode,@StockID,@ywDate,@ProductID,@Model,@Grade,@Unit,@CustomerID,@JsUserID,@Amount,@Weight,@Price,@mMoney,@BillName,@InType,@PayType,@BillCode,@CID_Code,@CostPrice,@CostMoney)";
            // The Price and mMoney columns receive the cost values, duplicating CostPrice and
            // CostMoney. Weight, ywDate, jsUserID, InType and BillCode are taken from the row, and
            // a new GUID keys each ledger entry.
            SqlParameter[] sp2 = new SqlParameter[]{
                new SqlParameter("@IDCode", CommonHelper.GetGuid),
                new SqlParameter("@StockID", StockID),
                new SqlParameter("@ywDate",dtRow["ywDate"].ToString()),
                new SqlParameter("@ProductID",ProductID),
                new SqlParameter("@Model",Model),
                new SqlParameter("@Grade",Grade),
                new SqlParameter("@Unit",Unit),
                new SqlParameter("@CustomerID",CustomerID),
                new SqlParameter("@jsUserID",dtRow["jsUserID"].ToString()),
                new SqlParameter("@Amount",Amount.ToString()),
                new SqlParameter("@Weight",dtRow["Weight"].ToString()),
                new SqlParameter("@mMoney",CostMoney),
                new SqlParameter("@Price",CostPrice),
                new SqlParameter("@BillName",BillName),
                new SqlParameter("@InType",dtRow["InType"].ToString()),
                new SqlParameter("@PayType",PayType),
                new SqlParameter("@BillCode",dtRow["BillCode"].ToString()),
                new SqlParameter("@CID_Code",Auth.getActiveCID_CODE()),
                new SqlParameter("@CostPrice", CostPrice),
                new SqlParameter("@CostMoney",CostMoney)
            };
            sp = sp2;
        }

        /// <summary>
        /// 出库单据需要检查库存数量
        /// </summary>
        /// <param name="BillName"></param>
        /// <returns></returns>
        private static bool IsCheckStockAmount(string BillName)
        {
            // Returns true only for these nine bill names. Every other name, rental bills
            // included, returns false.
            if (BillName == "销售出库单" || BillName == "出库单" || BillName == "调拨单"
                  || BillName == "移仓单" || BillName == "拆卸单" || BillName == "组装单" || BillName == "领料单"
                  || BillName == "采购退货单" || BillName == "售后出库单")
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 获取相应的查询SQL
        /// </summary>
        /// <param name="CurrBill"></param>
        /// <param name="IDKey"></param>
        /// <returns></returns>
        private static string GetRecordSQL(BillFormat CurrBill, string IDKey)
        {
            // The default query serves most bills. Nullable columns are wrapped in ISNULL, so
            // callers can parse or compare them without null checks. IDKey passes through
            // EscapeSql, and the company code comes from the session.
            string TempSql = "Select ISNULL(jzUserID,'') As jzUserID,ISNULL(SignStep,0) As SignStep,ywDate,ISNULL(jsUserID,'') As jsUserID,ISNULL(bzType,'人民币') As bzType,BillName,StockID,CustomerID,ISNULL(PayType,0) As PayType,ISNULL(InType,'') AS InType,IDKey,BillCode,ContractID,ISNULL(AllMoney,0) As AllMoney,ISNULL(jianMoney,0) As jianMoney,ProductID,Model,Unit,Grade,ISNULL(Amount,0) AS Amount,ISNULL(RecoveryAmount,0) AS RecoveryAmount,ISNULL(Weight,0) AS Weight,ISNULL(Price,0) AS Price,ISNULL(mMoney,0) AS mMoney FROM "
                + CurrBill.HeadTableName + " a INNER JOIN " + CurrBill.ItemsTableName + " b ON a.IDKey=b.BillKey WHERE IDKey='" + EscapeSql(IDKey) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "'";
            // The transfer variant adds toStockID and leaves out CustomerID, PayType, ContractID
            // and bzType, so code reading those columns must not run for this bill.
            if (CurrBill.Name == "移仓单")
            {
                TempSql = "Select ISNULL(jzUserID,'') As jzUserID,ISNULL(SignStep,0) As SignStep,ywDate,jsUserID,BillName,StockID,toStockID,ISNULL(InType,'') AS InType,IDKey,BillCode,ProductID,Model,Unit,Grade,ISNULL(Amount,0) AS Amount,ISNULL(RecoveryAmount,0) AS RecoveryAmount,ISNULL(Weight,0) AS Weight,ISNULL(Price,0) AS Price,ISNULL(mMoney,0) AS mMoney FROM "
                + CurrBill.HeadTableName + " a INNER JOIN " + CurrBill.ItemsTableName + " b ON a.IDKey=b.BillKey WHERE IDKey='" + EscapeSql(IDKey) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "'";
            }
            // This if/else chain is separate from the transfer test above. Because the names
            // differ, at most one override applies. Assembly and disassembly expose the header's
            // product columns with a z prefix beside the item columns.
            if (CurrBill.Name == "拆卸单" || CurrBill.Name == "组装单")
            {
                TempSql = "Select ISNULL(jzUserID,'') As jzUserID,ISNULL(SignStep,0) As SignStep,ywDate,jsUserID,BillName,StockID,ISNULL(InType,'') AS InType,IDKey,BillCode,a.ProductID As zProductID,a.Model As zModel,a.Unit as zUnit,a.Grade as zGrade,ISNULL(a.Amount,0) AS zAmount,b.ProductID,b.Model,b.Unit,b.Grade,ISNULL(b.Amount,0) AS Amount,ISNULL(b.RecoveryAmount,0) AS RecoveryAmount,ISNULL(b.Weight,0) AS Weight,ISNULL(b.Price,0) AS Price,ISNULL(mMoney,0) AS mMoney FROM "
                + CurrBill.HeadTableName + " a INNER JOIN " + CurrBill.ItemsTableName + " b ON a.IDKey=b.BillKey WHERE IDKey='" + EscapeSql(IDKey) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "'";
            }
            else if (CurrBill.Name == "调整单")
            {
                // The adjustment variant keeps ContractID but drops CustomerID, PayType and
                // bzType.
                TempSql = "Select ISNULL(jzUserID,'') As jzUserID,ISNULL(SignStep,0) As SignStep,ywDate,jsUserID,BillName,StockID,ISNULL(InType,'') AS InType,IDKey,BillCode,ContractID,ProductID,Model,Unit,Grade,ISNULL(Amount,0) AS Amount,ISNULL(RecoveryAmount,0) AS RecoveryAmount,ISNULL(Weight,0) AS Weight,ISNULL(Price,0) AS Price,ISNULL(mMoney,0) AS mMoney FROM "
                + CurrBill.HeadTableName + " a INNER JOIN " + CurrBill.ItemsTableName + " b ON a.IDKey=b.BillKey WHERE IDKey='" + EscapeSql(IDKey) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "'";
            }
            else if (CurrBill.Name == "物品出租单" || CurrBill.Name == "物品租借单" || CurrBill.Name == "租借单" || CurrBill.Name == "租赁单" || CurrBill.Name == "物品租赁单")
            {
                // The rental variant exposes the header mMoney as yjMoney for the deposit and the
                // item mMoney as mMoney. BackAmount is renamed to RecoveryAmount and Grade
                // defaults to an empty string.
                TempSql = "Select ISNULL(jzUserID,'') As jzUserID,ISNULL(SignStep,0) As SignStep,ywDate,jsUserID,CustomerID,PayType,BillName,StockID,ISNULL(InType,'') AS InType,IDKey,BillCode,ContractID,ISNULL(a.mMoney,0) As yjMoney,ProductID,Model,Unit,ISNULL(Grade,'') As Grade,ISNULL(Amount,0) AS Amount,ISNULL(Weight,0) AS Weight,ISNULL(BackAmount,0) AS RecoveryAmount,ISNULL(Price,0) AS Price,ISNULL(b.mMoney,0) AS mMoney FROM "
                + CurrBill.HeadTableName + " a INNER JOIN " + CurrBill.ItemsTableName + " b ON a.IDKey=b.BillKey WHERE IDKey='" + EscapeSql(IDKey) + "' AND CID_Code='" + Auth.getActiveCID_CODE() + "'";
            }
            return TempSql;
        }

        /// <summary>
        /// 获取产品资料中的产品名称
        /// </summary>
        /// <param name="productID"></param>
        /// <returns></returns>
        private static string GetProductNameByID(string productID, out string Model, out string Unit)
        {
            // Requires exactly one product with this IDCode. Zero or several matches yield an
            // empty name, model and unit.
            DataTable proTable = DBManager.SQLServer.Query("Select ProductName,Model,Unit FROM db_Product Where IDCode='" + EscapeSql(productID) + "'");
            if (proTable.Rows.Count == 1)
            {
                Model = proTable.Rows[0]["Model"].ToString().Trim();
                Unit = proTable.Rows[0]["Unit"].ToString().Trim();
                return proTable.Rows[0]["ProductName"].ToString().Trim();
            }
            else
            {
                Model = "";
                Unit = "";
                return "";
            }
        }

        /// <summary>
        /// 通过单据名称获取应收或应付的表名
        /// </summary>
        /// <param name="billName"></param>
        /// <returns></returns>
        private static string GetYsOrYfByBillName(string billName)
        {
            // Purchase bills map to the payable table and sales bills to the receivable table. An
            // empty result makes Check skip the receivable/payable insert.
            if (billName == "采购入库单" || billName == "采购退货单")
            {
                return "db_cw_yfMoneyList";
            }
            else if (billName == "销售出库单" || billName == "销售退货单")
            {
                return "db_cw_ysMoneyList";
            } 
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value fits inside a single-quoted SQL literal, so
            // a'b becomes a''b. Null becomes an empty string.
            return (value ?? "").Replace("'", "''");
        }
    }
}
