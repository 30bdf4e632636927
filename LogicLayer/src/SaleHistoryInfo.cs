/*
 * Records and reworks sales bills against a local SQL Server Compact database. Add and Edit both
 * parse the bill header, member and line XML into fields and tables, open an SqlDB and load
 * dictionary settings into m_tbSaleHis. They then queue per-line and bill-level statements on that
 * SqlDB, hand them to ExecSQLTran at the end, and report the bill number or an error message
 * through OutParameter. Before queuing the new data, Edit queues a reversal of the stored bill
 * through SaleRed and deletes its history rows. The bill number that Add or Edit leaves in
 * m_strBillNum is also what the parameterless GetShopcodeByBillnum looks up.
 */
using System;
using System.Linq;
using System.Data;
using Database;
using System.Data.SqlServerCe;
using Utility;
using RemoteClassAgent;
using ApServer4Udp;
using Win32API;

namespace LogicLayer
{
    public partial class SaleHistoryInfo : BussLogicBase
    {
        /// <summary>
        /// Set from the Billnum value of the bill XML by Add and Edit, and read by
        /// GetShopcodeByBillnum() and SaveOldDataToTrans.
        /// </summary>
        String m_strBillNum;            // 单据编号
        /// <summary>
        /// Six column names, indexed 0 to 5 by GetField.
        /// </summary>
        String[] m_strFields = {"PhyStoreID","Billnum","FormatID","SaleDate","PayDate","Plan_person"};
        /// <summary>
        /// Advanced once before each sale line in Add and Edit and not reset by either, so a fresh
        /// instance numbers a three-line bill 1, 2, 3.
        /// </summary>
        int m_iSerialNum;                // 流水号
        /// <summary>
        /// Dictionary rows loaded by GetBaseInfo and searched by GetBaseInfoValue.
        /// SaveOldDataToTrans declares a local of the same name that leaves this field alone.
        /// </summary>
        DataTable m_tbSaleHis;  //基本信息
        private Xml2Map m_xmWareInfo;//整单信息
        private Xml2Map m_xmVipInfo;//会员信息
        private DataTable m_tbWareInfo;      // 商品信息
        private DateTime m_RQ; //业务日期
        private DataTable m_tbSaleBills;  //销售明细
        string m_strOldDate; //原开单日期
        string m_strVIPNO; //会员卡号
        string m_strVIPName; //会员名字
        string m_strVIPMobile; //会员电话
        double m_dblBailcash; //应收
        double m_dblSHOUTPURITY; //收料费
        /// <summary>
        /// Taken from the first bill line flagged IsDevTransfer. It is empty when no line is
        /// flagged or there is no line table.
        /// </summary>
        string DateString;
        double m_dblSHOUTWEIGHT; //收料工
        double m_dVouchNo; //剪口
        double m_dQualityPrice; //质检
        double m_dIdentificationPrice; //含金检测
        int m_intVipWareStoreID;
        string m_strOrderName;//订金条号
        private DataTable m_tbSalHistory;  // 实物仓库信息
        double m_dblReceiveTotal;
        double m_dblPayTotal;
        /// <summary>
        /// Edit starts it as true, while Add leaves whatever value it already holds.
        /// </summary>
        bool m_blIsStockOver; //此单商品是否有库存不足
        int m_iBilltype;//单据类型
        string m_strCaller;/*呼叫者信息*/
        /// <summary>
        /// Holds the raw RQ text, while m_RQ is parsed from BillTime instead.
        /// </summary>
        string OriSale;
        bool m_b_WareIsLock; //商品是否锁定
        bool m_blLockWare;

        public SaleHistoryInfo()
        {
            // Both maps are created here because Add and Edit call FromXml on them directly.
            m_xmWareInfo = new Xml2Map();
            m_xmVipInfo = new Xml2Map();
        }
        /// <summary>
        /// Passes the output format flags to the base class; bXmlFormat and bWithSchema are later
        /// handed to ExecQuerySql to shape the text placed in OutParameter.
        /// </summary>
        public SaleHistoryInfo(String bXmlFormat, String bWithSchema)
            : base(bXmlFormat, bWithSchema)
        {
            m_xmWareInfo = new Xml2Map();
            m_xmVipInfo = new Xml2Map();
        }


        String GetField(int position)
        {
            // Out-of-range positions give an empty string, e.g. GetField(1) returns "Billnum"
            // while GetField(6) and GetField(-1) return "".
            if (position >= 0 && position < m_strFields.Length)
            {
                return m_strFields[position];
            }
            return string.Empty;
        }


        //增加收款记录
        private void AddReceivement(ref SqlDB sqldb, String paytype, String receivenum, String orderbillnum)
        {
            // Only queues the insert on sqldb, so nothing runs until the caller's batch is
            // executed. paytype becomes RecordType, receivenum the current bill and orderbillnum
            // the linked order bill.
            string strSql = "INSERT INTO Receivement(RecordType,ReceiveNum,OrderBillNum) VALUES(@RecordType,@ReceiveNum,@OrderBillNum)";
            SqlCeParameter[] param = new SqlCeParameter[]{
                    new SqlCeParameter("@RecordType", paytype),     //业务类型
                    new SqlCeParameter("@ReceiveNum",receivenum),   //当前单号
                    new SqlCeParameter("@OrderBillNum",orderbillnum)//洽谈单号
            };
            sqldb.AddSQL(strSql, param);
        }

        /// <summary>
        /// 根据单号获取店铺编号
        /// </summary> 
        public bool GetShopcodeByBillnum()
        {
            try
            {
                // Uses m_strBillNum, so it only finds a bill once Add or Edit has set that field
                // on this instance. The query text goes to OutParameter and the return value is
                // ExecQuerySql's success flag.
                string ret = "";
                string strSql = "SELECT Shopcode FROM SaleHistory Where BillNum=@BillNum";
                SqlCeParameter[] parm = new SqlCeParameter[]{
                    new SqlCeParameter("@BillNum", m_strBillNum)
                };
                SqlDB sqldb = new SqlDB();
                bool bResult = sqldb.ExecQuerySql(strSql, parm, ref ret, bXmlFormat, bWithSchema);
                this.OutParameter = ret; //填充返回数据
                return bResult;
            }
            catch (Exception ex)
            {
                // On an exception the message goes to the console and OutParameter keeps its
                // earlier value.
                Console.WriteLine("GetDataByXml错误：" + ex.Message);
                return false;
            }
        }
        public bool GetShopcodeByBillnum(string salebillnum)
        {
            try
            {
                // Runs the same query for a caller-supplied bill number and leaves m_strBillNum
                // untouched.
                string ret = "";
                string strSql = "SELECT Shopcode FROM SaleHistory Where BillNum=@BillNum";
                SqlCeParameter[] parm = new SqlCeParameter[]{
                    new SqlCeParameter("@BillNum", salebillnum)
                };
                SqlDB sqldb = new SqlDB();
                bool bResult = sqldb.ExecQuerySql(strSql, parm, ref ret, bXmlFormat, bWithSchema);
                this.OutParameter = ret; //填充返回数据
                return bResult;
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetDataByXml错误：" + ex.Message);
                return false;
            }
        }
        //获取基本信息
        private DataTable GetBaseInfo(ref SqlDB sqldb)
        {
            string strErrorMsg = null;
            //获取基本信息
            string strSql = "SELECT * FROM SoftDictionary where DictNo in (select DictValue from SoftConfig where ConfigName in ('CompanyID','OrderPayType','ShopCode' )) or DictName in ('CompanyName')";
            // Stored in the field as well as returned, because GetBaseInfoValue reads the field;
            // Add and Edit ignore the returned table.
            m_tbSaleHis = sqldb.ExecQuerySqlLocalLong(strSql, null, ref strErrorMsg);
            return m_tbSaleHis;
        }
        //根据键名称获取信息
        private String GetBaseInfoValue(String value)
        {
            // An unloaded or empty table and an empty key both yield an empty string.
            if (m_tbSaleHis == null || m_tbSaleHis.Rows.Count == 0)
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }
            // Matches the key against either DictNo or DictName and takes DictValue from the first
            // match, e.g. the key CompanyName yields that row's DictValue.
            DataRow[] rows = m_tbSaleHis.Select(string.Format("DictNo='{0}' OR DictName='{0}'", value));
            if (rows.Length == 0)
            {
                return string.Empty;
            }
            return rows[0]["DictValue"].ToString();
        }
        //添加商品记录
        public bool Add(String strXmlWareInfo, String strXmlVipInfo, String strXmlSaledInfo)
        {
            bool bResult = false;
            SqlDB sqldb = new SqlDB();
            try
            {
                m_xmWareInfo.FromXml(strXmlWareInfo);//生成订单    
                string strRQ = m_xmWareInfo.GetValue("RQ") + "";
                string strSaleTime = m_xmWareInfo.GetValue("BillTime") + "";
                m_strBillNum = m_xmWareInfo.GetValue("Billnum") + "";
                m_strOrderName = m_xmWareInfo.GetValue("OrderName") + "";//订金条号

                // m_tbSalHistory is only replaced when PhyStorageID is present; otherwise the
                // table from an earlier call on this instance, or null, stays.
                string strPhyStorageID = m_xmWareInfo.GetValue("PhyStorageID") + "";  //实物仓库
                if (!string.IsNullOrEmpty(strPhyStorageID))
                {
                    m_tbSalHistory = XMLDataSetConverter.XMLToDataTable(strPhyStorageID);
                }
                string strAssistanceID = m_xmWareInfo.GetValue("AssistanceID") + "";
                // AssistanceID carries the line XML, whose IsDevTransfer and DateString columns
                // are read below.
                m_tbWareInfo = XMLDataSetConverter.XMLToDataTable(strAssistanceID);//商品明细
                m_dblBailcash = GetApplyMoney("BailCash");//应收
                m_dblSHOUTPURITY = GetApplyMoney("SHOUTPURITYPrice");//收料费
                // This value is set to zero in the block below when no line is flagged for
                // device transfer.
                m_dblSHOUTWEIGHT = GetApplyMoney("SHOUTWEIGHTRulPrice");//收料工
                m_dblReceiveTotal = GetReceiveTotal();
                m_dblPayTotal = GetPayTotal();
                // A missing line table and a table with no flagged lines are handled alike.
                if (m_tbWareInfo == null)
                {
                    DateString = "";
                    m_dblSHOUTWEIGHT = 0;
                }
                else
                {
                    // Only the first line whose IsDevTransfer is true supplies DateString; the
                    // weight keeps the bill's charge.
                    DataRow[] dataRow = m_tbWareInfo.Select("IsDevTransfer=True");
                    if (dataRow.Length == 0)
                    {
                        DateString = "";
                        m_dblSHOUTWEIGHT = 0;
                    }
                    else
                    {
                        DateString = dataRow[0]["DateString"].ToString();
                        m_dblSHOUTWEIGHT = GetApplyMoney("SHOUTWEIGHTRulPrice");//收料工
                    }
                }
                m_dVouchNo = GetApplyMoney("VouchNoPrice");//剪口
                m_dQualityPrice = GetApplyMoney("QualityPrice");//质检                                                           
                m_dIdentificationPrice = GetApplyMoney("IdentificationPrice");//含金检测
                //客户信息
                m_xmVipInfo.FromXml(strXmlVipInfo);//客户信息       
                m_tbSaleBills = XMLDataSetConverter.XMLToDataTable(strXmlSaledInfo);//销售明细      
                // A bill without sale lines is rejected before the database is opened, and the
                // finally block still calls CloseDB.
                if (m_tbSaleBills == null || m_tbSaleBills.Rows.Count == 0)
                {
                    this.OutParameter = "数据错误" + "|";
                    return false;
                }
                // OriSale keeps the RQ text, while m_RQ is parsed from BillTime.
                OriSale = strRQ;
                m_RQ = Utility.StringConvert.Str2Date(strSaleTime);
                m_strOldDate = string.Concat(m_xmWareInfo.GetValue("OldDate"));//原开单日期
                m_strVIPNO = string.Concat(m_xmVipInfo.GetValue("VIPNO"));//会员卡号
                m_strVIPName = string.Concat(m_xmVipInfo.GetValue("VIPName"));//会员名字
                m_strVIPMobile = string.Concat(m_xmVipInfo.GetValue("VIPMobile"));//会员电话
                m_intVipWareStoreID = Utility.StringConvert.str2int32(string.Concat(m_xmVipInfo.GetValue("VIPTypeID")));

                // The bill number is put in OutParameter early; later failure paths that set a
                // message overwrite it.
                this.OutParameter = m_strBillNum;
                string strErrorMsg = "";
                // If opening fails, nothing has been queued yet, and the error text is prefixed
                // for the caller.
                if (!sqldb.OpenDB(ref strErrorMsg))
                {
                    this.OutParameter = "打开数据失败" + strErrorMsg;
                    return false;
                }

                // Must run before the per-line steps so that m_tbSaleHis holds current settings
                // for GetBaseInfoValue.
                GetBaseInfo(ref sqldb);
                // When IsAddBill reports false, Add stops before any line work is queued.
                if (!IsAddBill(ref sqldb))
                {
                    return false;
                }

                // Each sale line is handled in turn: the serial number advances, then the stock
                // and history step and the delivery detail step run for that row.
                for (int i = 0; i < m_tbSaleBills.Rows.Count; i++)
                {
                    m_iSerialNum++;
                    this.WareSearchstockwt(ref sqldb, m_tbSaleBills.Rows[i]);//商品明细修改商品表.历史订单
                    this.AddToRecipientDetail(ref sqldb, m_tbSaleBills.Rows[i]);//新增到收发货明细表
                }

                //判断此单是否有库存数量不足商品
                this.SaleAdd_Stock(ref sqldb);
                // A false result from UpdateCounterWare ends Add before the payment, commission
                // and integral steps are queued.
                if (!UpdateCounterWare(ref sqldb))
                {
                    return false;
                }

                this.UpdateShopPayMode(ref sqldb);

                //公司付款
                this.UPDateCompanyFK(ref sqldb);

                //售货员员工提成表
                this.SalesCommision_Declaration(ref sqldb);

                //采购员员工提成表
                this.PurchaseCommision_Declaration(ref sqldb);
               
                //积分装置黄金转积分结余修改
                this.ChangeVipIntegral(ref sqldb);

                // ExecSQLTran runs after CloseDB; on failure its error text replaces the bill
                // number in OutParameter.
                sqldb.CloseDB();
                string strMsg = "";
                bResult = sqldb.ExecSQLTran(ref strMsg);

                if (bResult)
                {
                    this.OutParameter = m_strBillNum;
                }
                else
                {
                    this.OutParameter = strMsg;              //填充返回数据
                }
                return bResult;
            }
            catch (Exception ex)
            {
                // Any exception replaces OutParameter with its message, and the finally block
                // calls CloseDB on every exit path.
                this.OutParameter = ex.Message;              //填充返回数据
                bResult = false;
            }
            finally
            {
                sqldb.CloseDB();
            }
            return bResult;
        }
        //修改时保存历史数据为红冲数据，并增加积分明细
        private bool SaveOldDataToTrans(ref SqlDB sqldb, out string ErrMsg)
        {
            // Reads every stored row of the bill, then queues reversals for payments, old-material
            // balance, stock and member points, and finally queues deletes of SaleHistory and
            // SaleHistoryDetail. The reads use the tables loaded here, so queuing the deletes last
            // does not affect them.
            ErrMsg = "";
            string strSql = "SELECT * FROM SaleHistory Where BillNum=@BillNum";
            SqlCeParameter[] parm = new SqlCeParameter[]{
                new SqlCeParameter("@BillNum", m_strBillNum)
            };
            // This local shadows the m_tbSaleHis field, and the full table, BillType 6 and 8 rows
            // included, is passed to the SaleRed calls.
            DataTable m_tbSaleHis = sqldb.ExecQuerySqlLocal(strSql, parm, ref ErrMsg);
            if (m_tbSaleHis == null || m_tbSaleHis.Rows.Count == 0)
            {
                ErrMsg = "单号不存在" + m_strBillNum;
                Log.Error("从历史记录取数据", this.OutParameter);
                return false;
            }
            // Rows of BillType 6 or 8 are left out, and if every row has one of those types the
            // bill counts as a return and cannot be edited. For example, rows of types 1 and 6
            // leave only the type 1 row to reverse.
            DataRow[] drSaleHis = m_tbSaleHis.Select("BillType<>6 AND BillType<>8");
            if (drSaleHis.Length == 0)
            {
                ErrMsg = "退货单无法修改";
                return false;
            }
            DataTable tbSaleHis = CommonUtil.CopyRowsToTable(drSaleHis);
            SaleRed SaRe = new SaleRed();
            // Payment reversal runs once for the whole bill, while the steps below run once per
            // kept row.
            SaRe.RedPayMoney(ref sqldb, m_tbSaleHis, m_strBillNum);             //支付记录红冲
            for (int i = 0; i < tbSaleHis.Rows.Count; i++)
            {
                SaRe.RedOldGoldLeftWeight(ref sqldb, m_tbSaleHis, tbSaleHis.Rows[i], m_strBillNum);//计算旧料结存
                // The first row whose stock reversal fails stops the method, and statements
                // already queued for earlier rows stay on sqldb.
                if (!SaRe.RedModifyWareKC(ref sqldb, m_tbSaleHis, tbSaleHis.Rows[i], m_strBillNum))
                {
                    ErrMsg = "修改单据更新数据出错";
                    return false;
                }
                if (m_tbSaleHis.Columns.Contains("checkWeightID"))
                {
                    string strPiId = tbSaleHis.Rows[i]["checkWeightID"].ToString();
                    // Only piece ids starting with 00 have their CheckWeight HasPick flag cleared.
                    if (!string.IsNullOrEmpty(strPiId)&&strPiId.Substring(0,2)=="00")
                    {
                        string strSql1 = "Update CheckWeight Set HasPick=0 Where PieceID=@PieceID";
                        SqlCeParameter[] parm1 = new SqlCeParameter[]{
                            new SqlCeParameter("@PieceID", strPiId)
                        };
                        sqldb.AddSQL(strSql1, parm1);
                    }

                }
            }

            // Points are reversed after the loop, using both the filtered and the full tables.
            SaRe.RedVipScore(ref sqldb, tbSaleHis, m_tbSaleHis, m_strBillNum);  //会员积分
            // The deletes cover every row of the bill, including those of BillType 6 or 8.
            string strSql2 = "DELETE FROM SaleHistory Where BillNum=@BillNum";
            SqlCeParameter[] parm2 = new SqlCeParameter[]{
                new SqlCeParameter("@BillNum", m_strBillNum)
            };
            sqldb.AddSQL(strSql2, parm2);
            string strSql3 = "DELETE FROM SaleHistoryDetail Where BillNum=@BillNum";
            SqlCeParameter[] parm3 = new SqlCeParameter[]{
                new SqlCeParameter("@BillNum", m_strBillNum)
            };
            sqldb.AddSQL(strSql3, parm3);
            return true;
        }
        //修改单据信息
        public bool Edit(String strXmlWareInfo, String strXmlVipInfo, String strXmlSaledInfo)
        {
            bool bResult = false;
            SqlDB sqldb = new SqlDB();
            try
            {
                m_blIsStockOver = true;//修改单默认库存为不足状态
                m_xmWareInfo.FromXml(strXmlWareInfo);//生成订单    
                string strRQ = m_xmWareInfo.GetValue("RQ") + "";
                string strSaleTime = m_xmWareInfo.GetValue("BillTime") + "";
                m_strBillNum = m_xmWareInfo.GetValue("Billnum") + "";
                m_strOrderName = m_xmWareInfo.GetValue("OrderName") + "";//订金条号
                string strPhyStorageID = m_xmWareInfo.GetValue("PhyStorageID") + "";  //实物仓库
                if (!string.IsNullOrEmpty(strPhyStorageID))
                {
                    m_tbSalHistory = XMLDataSetConverter.XMLToDataTable(strPhyStorageID);
                }
                string strAssistanceID = m_xmWareInfo.GetValue("AssistanceID") + "";
                m_tbWareInfo = XMLDataSetConverter.XMLToDataTable(strAssistanceID);//商品明细
                m_dblBailcash = GetApplyMoney("BailCash");//应收
                m_dblSHOUTPURITY = GetApplyMoney("SHOUTPURITYPrice");//收料费
                m_dblSHOUTWEIGHT = GetApplyMoney("SHOUTWEIGHTRulPrice");//收料工
                m_dblReceiveTotal = GetReceiveTotal();
                m_dblPayTotal = GetPayTotal();
                if (m_tbWareInfo == null)
                {
                    DateString = "";
                    m_dblSHOUTWEIGHT = 0;
                }
                else
                {
                    DataRow[] dataRow = m_tbWareInfo.Select("IsDevTransfer=True");
                    if (dataRow.Length == 0)
                    {
                        DateString = "";
                        m_dblSHOUTWEIGHT = 0;
                    }
                    else
                    {
                        DateString = dataRow[0]["DateString"].ToString();
                        m_dblSHOUTWEIGHT = GetApplyMoney("SHOUTWEIGHTRulPrice");//收料工
                    }
                }

                m_dVouchNo = GetApplyMoney("VouchNoPrice");//剪口
                m_dQualityPrice = GetApplyMoney("QualityPrice");//质检                                                           
                m_dIdentificationPrice = GetApplyMoney("IdentificationPrice");//含金检测

                //客户信息
                m_xmVipInfo.FromXml(strXmlVipInfo);//客户信息       
                m_tbSaleBills = XMLDataSetConverter.XMLToDataTable(strXmlSaledInfo);//销售明细      
                if (m_tbSaleBills == null || m_tbSaleBills.Rows.Count == 0)
                {
                    this.OutParameter = "数据错误" + "|";
                    return false;
                }
                OriSale = strRQ;
                m_RQ = Utility.StringConvert.Str2Date(strSaleTime);
                m_strOldDate = string.Concat(m_xmWareInfo.GetValue("OldDate"));//原开单日期
                m_strVIPNO = string.Concat(m_xmVipInfo.GetValue("VIPNO"));//会员卡号
                m_strVIPName = string.Concat(m_xmVipInfo.GetValue("VIPName"));//会员名字
                m_strVIPMobile = string.Concat(m_xmVipInfo.GetValue("VIPMobile"));//会员电话

                string strErrorMsg = "";
                if (!sqldb.OpenDB(ref strErrorMsg))
                {
                    this.OutParameter = "打开数据失败" + strErrorMsg;
                    return false;
                }

                GetBaseInfo(ref sqldb);         //获取基本信息
                //修改单时，先红冲旧单据数据
                if (!SaveOldDataToTrans(ref sqldb, out strErrorMsg))
                {
                    this.OutParameter = "红冲旧数据失败" + strErrorMsg;
                    return false;
                }
                // Runs after SaveOldDataToTrans, so the new rows' statements follow the old bill's
                // reversal and deletes in the queue.
                for (int i = 0; i < m_tbSaleBills.Rows.Count; i++)
                {
                    m_iSerialNum++;
                    this.WareSearchstockwt(ref sqldb, m_tbSaleBills.Rows[i]);        //商品明细修改商品表.历史订单
                    this.AddToRecipientDetail(ref sqldb, m_tbSaleBills.Rows[i]);//新增到收发货明细表
                }

                //判断此单是否有库存数量不足商品
                this.SaleAdd_Stock(ref sqldb);
                // As in Add, a false result ends the method before the payment and integral steps
                // are queued.
                if (!UpdateCounterWare(ref sqldb))
                {
                    return false;
                }

                this.UpdateShopPayMode(ref sqldb);

                //公司付款
                this.UPDateCompanyFK(ref sqldb);

                //采购员员工提成表
                this.PurchaseCommision_Declaration(ref sqldb);

                //积分装置黄金转积分结余修改
                this.ChangeVipIntegral(ref sqldb);

                sqldb.CloseDB();
                // The transaction's error text replaces the bill number in OutParameter only when
                // the transaction fails.
                bResult = sqldb.ExecSQLTran(ref strErrorMsg);
                if (!bResult)
                {
                    this.OutParameter = strErrorMsg;              //填充返回数据
                }
                else
                {
                    this.OutParameter = m_strBillNum;
                }
                return bResult;
            }
            catch (Exception ex)
            {
                // An exception reports its message, and the finally block closes the database on
                // every exit.
                this.OutParameter = ex.Message;              //填充返回数据
                bResult = false;
            }
            finally               //关闭数据库
            {
                sqldb.CloseDB();
            }
            return bResult;
        }
    }
}
