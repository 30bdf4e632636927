/*
 * Covers three jobs around a sale bill: queuing a templated SMS notice, looking up a bill's guid
 * by its bill number, and building the saleflow header row from the bill's detail rows.
 * QueueSmsNotice runs a chain of checks (phone format, template lookup, template status, tag
 * table) before it builds the message, counts SMS segments, saves a pending record and signals the
 * sender. IsAddBill hands its statements to the caller's SqlDB through AddSQL and executes nothing
 * here, so the caller must run that batch. GetShopCodeByCounterOrOPCode writes its result into
 * billShopCode, which IsAddBill later writes to the saleflow row.
 */
using System;
using System.Linq;

using System.Data;
using Database;
using Utility;
using System.Data.SqlServerCe;
using SystemConfignamespace;

namespace LogicLayer
{
    public partial class SaleHistoryInfo : BussLogicBase
    {
        #region 发送短信
        /// <summary>
        /// Each failed check returns quietly with nothing saved; only a failed save shows a dialog.
        /// A null phone is checked as an empty string, so it fails validation instead of throwing.
        /// </summary>
        private void QueueSmsNotice(string shopcode, SmsTask task)
        {
            if (!ValidationRegex.ValidatePhone(task.TelPhone ?? ""))
            {
                return;
            }

            SmsModelConfig smsModel = new SmsModelConfig();
            // On success the template comes back as XML in OutParameter; its first row supplies
            // both the status flag and the message text used below.
            bool SuccessFlag = smsModel.GetSmsModelConfigById(task.ModelId);
            if (!SuccessFlag)
            {
                return;
            }

            DataTable g_dt = XMLDataSetConverter.XMLToDataTable(smsModel.OutParameter);

            #region 短信发送状态控制
            DataRow g_dr = g_dt.Rows[0];
            string g_status = g_dr["status"].ToString();
            // A template whose status is "1" stops the send here; any other value lets it
            // continue.
            if (g_status == "1")
            {
                return;
            }
            #endregion

            // This second lookup reuses smsModel and replaces OutParameter, which is why the
            // template row g_dr has to be taken from the first result before this call.
            SuccessFlag = smsModel.GetSmsInsertDict(task.ModelId.ToString());

            if (!SuccessFlag)
            {
                return;
            }

            DataTable g_dtTag = XMLDataSetConverter.XMLToDataTable(smsModel.OutParameter);
            // Without tag rows no message is built, because BuildSmsContent fills the template
            // from this table.
            if (g_dtTag == null || g_dtTag.Rows.Count == 0)
                return;

            string inparam = g_dr["message"].ToString();
            // The signature name stays empty if the shop lookup fails or returns no rows; the
            // message is still built.
            string g_company = "";
            int m_signlen = 0;

            //需求:短信签名使用门店的简写
            ShopInfo Shop = new ShopInfo();
            if (Shop.Get(shopcode))
            {
                DataTable dtShopInfo = XMLDataSetConverter.XMLToDataTable(Shop.OutParameter);
                if (dtShopInfo != null && dtShopInfo.Rows.Count > 0)
                {
                    g_company = dtShopInfo.Rows[0]["ShopShotName"].ToString();
                }
            }

            //获取短信的签名长度
            SmsPlatformConfig SmsPlat = new SmsPlatformConfig();
            // If the platform config can't be read, m_signlen stays 0 and only the message text is
            // counted.
            if (SmsPlat.GetSmsConfig())          //获取短信相关配置信息
            {
                DataTable SmsPlatConfig = XMLDataSetConverter.XMLToDataTable(SmsPlat.OutParameter);
                if ((SmsPlatConfig != null) && (SmsPlatConfig.Rows.Count > 0))       // 判断当前数据是否合法
                {
                    string g_AccountSign = SmsPlatConfig.Rows[0]["accountsign"].ToString();         // 从数据表中取出公司账户
                    string g_FreeSignContent = SmsPlatConfig.Rows[0]["freesigncontent"].ToString(); // 从数据表中取出签名内容

                    m_signlen = g_AccountSign.Length + g_FreeSignContent.Length;                    // 计算短信签名总长度
                }
            }

            string m_message = task.BuildSmsContent(inparam, g_dtTag, g_company, SystemConfig.companyname);

            // The signature length is added before counting segments. For example, a 60-character
            // message with a 4-character account sign and a 6-character free sign gives g_len 70
            // for CalSmsNum.
            int g_len = m_message.Length + m_signlen;
            int m_smsnumber = CommonUtil.CalSmsNum(g_len);


            Xml2Map g_xmlSmsSave = new Xml2Map();
            g_xmlSmsSave.SetValue("modelid", task.ModelId);
            g_xmlSmsSave.SetValue("telephone", task.TelPhone);
            // The record is saved as status 0 with number 1; "bytes" holds the segment count from
            // CalSmsNum, not a byte length.
            g_xmlSmsSave.SetValue("status", 0);
            g_xmlSmsSave.SetValue("message", m_message);
            g_xmlSmsSave.SetValue("number", 1);
            g_xmlSmsSave.SetValue("bytes", m_smsnumber);
            g_xmlSmsSave.SetValue("shopcode", shopcode);
            string xmlSmsSave = g_xmlSmsSave.ToXml();

            SmsHistoryInfo g_sms = new SmsHistoryInfo();
            bool issaved = g_sms.Save(xmlSmsSave);
            if (!issaved)
            {
                DialogUtil.Show("短信保存失败");
                return;
            }

            // The sender is signalled only after the record has been stored.
            CommonTool.NotifySendSms();

        }
        /// <summary>
        /// 查询（按小票id）
        /// </summary>
        /// <param name="strbillnum">小票id</param>
        /// <returns>guid</returns>
        public bool GetGuidByBillnum(string strbillnum)
        {
            // On success, the query rows are left in OutParameter in the shape chosen by
            // bXmlFormat and bWithSchema. Any exception is written to the console and gives false.
            try
            {
                //验证参数
                if (string.IsNullOrEmpty(strbillnum))
                {
                    // A null or empty bill number is rejected with code 100002 before any database
                    // work.
                    OutParameter = "100002:小票id=" + strbillnum;
                    return false;
                }               

                string outparam = "";
                // The bill number is bound as a parameter, and every matching saleflow row is
                // returned.
                string sql = @"select [guid] from saleflow where [billnum] = @billnum";
                
                SqlCeParameter[] parms = new SqlCeParameter[]
                {
                    new SqlCeParameter("@billnum", strbillnum)
                };
              
                SqlDB db = new SqlDB();
                bool success = db.ExecQuerySql(sql, parms, ref outparam, bXmlFormat, bWithSchema);
                OutParameter = outparam;

                return success;
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetGuidByBillnum():" + ex.Message);
                return false;
            }
        }
        #endregion

        #region 保存销售流水
        /// <summary>
        /// Totals the detail rows into header figures, derives the flags and card fields, and
        /// queues the insert. It returns true in every path that gets through; whether the row is
        /// stored depends on the caller running the SqlDB batch.
        /// </summary>
        private bool IsAddBill(ref SqlDB sqldb)
        {
            double g_sumPrice = 0;
            double g_sumDisrate = 0;
            double g_sumCost = 0;
            double g_sumMoney = 0;
            double g_sumRealMoney = 0;
            double g_sumDiff = 0;
            double g_sumOutvat = 0;
            double g_sumIndvat = 0;
            double g_sumReturnMoney = 0;
            double g_sumReturnCost = 0;
            // Bit set of the sale types present: 1 for type 2, 2 for type 3, 4 for type 4 and 8
            // for type 5. Each test adds its bit only once, so repeated rows can't carry into the
            // next bit. For example, rows of types 2, 2 and 5 give 1 + 8 = 9.
            byte g_saleFlags = 0;

            for (int i = 0; i < saleDetailTable.Rows.Count; i++)
            {
                byte g_saletype = Utility.StringConvert.str2int8(saleDetailTable.Rows[i]["saletype"].ToString());
                if (g_saletype == 2)
                {
                    if ((g_saleFlags & 1) != 1)
                    {
                        g_saleFlags += 1;
                    }
                }
                else if (g_saletype == 3)
                {
                    if ((g_saleFlags & 2) != 2)
                    {
                        g_saleFlags += 2;
                    }
                }
                else if (g_saletype == 4)
                {
                    if ((g_saleFlags & 4) != 4)
                    {
                        g_saleFlags += 4;
                    }
                }
                else if (g_saletype == 5)
                {
                    if ((g_saleFlags & 8) != 8)
                    {
                        g_saleFlags += 8;
                    }
                }

                string g_realsalekind = saleDetailTable.Rows[i]["realsalekind"].ToString();
                // Because && binds tighter than ||, this matches type 2, type 3, or type 4 whose
                // realsalekind is not "N". Type 4 rows marked "N" fall into the adding branch.
                // Matched rows are subtracted, realmoney as its absolute value so its stored sign
                // doesn't matter, and price is left out.
                if (g_saletype == 2 || g_saletype == 3 || g_saletype == 4 && g_realsalekind != "N")
                {
                    g_sumCost -= Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["cost"].ToString());
                    g_sumDisrate -= Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["disrate"].ToString());
                    g_sumMoney -= Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["money"].ToString());
                    g_sumRealMoney -= Math.Abs(Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["realmoney"].ToString()));
                    g_sumOutvat -= Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["outvat"].ToString());
                    g_sumIndvat -= Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["indvat"].ToString());
                    if (g_saletype == 2 || g_saletype == 3)
                    {
                        // Only types 2 and 3 feed the return totals, which add realmoney and cost
                        // with their stored sign and use str2double rather than str2double2.
                        g_sumReturnMoney += Utility.StringConvert.str2double(saleDetailTable.Rows[i]["realmoney"].ToString());
                        g_sumReturnCost += Utility.StringConvert.str2double(saleDetailTable.Rows[i]["cost"].ToString());
                    }
                }
                else
                {
                    g_sumPrice += Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["price"].ToString());
                    g_sumCost += Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["cost"].ToString());
                    g_sumDisrate += Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["disrate"].ToString());
                    g_sumMoney += Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["money"].ToString());
                    g_sumRealMoney += Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["realmoney"].ToString());
                    g_sumOutvat += Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["outvat"].ToString());
                    g_sumIndvat += Utility.StringConvert.str2double2(saleDetailTable.Rows[i]["indvat"].ToString());
                }
            }
            // The difference is worked out from the money and realmoney totals after every row has
            // been counted.
            g_sumDiff = Utility.StringConvert.Diff(g_sumMoney, g_sumRealMoney);

            byte g_partingType = Utility.StringConvert.str2int8(string.Concat(billHead.GetValue("partingtype")));
            string g_partingRemark = string.Concat(billHead.GetValue("partingremark"));
            string g_cardcode = cardCode;
            double g_partingRate = Utility.StringConvert.str2double2(string.Concat(billHead.GetValue("partingrate")));
            string g_cardno = string.Concat(billHead.GetValue("cardno"));
            string g_cardname = string.Concat(billHead.GetValue("cardname"));
            string g_cardmoney = string.Concat(billHead.GetValue("cardmoney"));
            string g_cardremark = string.Concat(billHead.GetValue("cardremark"));
            int g_hascard = 0;
            // A card number alone sets hascard. A cardcode is composed only when none was set and
            // the card money is above zero; for example, card number "A1", name "Gold" and money
            // "50" give "A1:Gold:50".
            if (!string.IsNullOrEmpty(g_cardno))
            {
                g_hascard = 1;
                if (string.IsNullOrEmpty(g_cardcode) && Utility.StringConvert.str2double2(g_cardmoney) > 0)
                {
                    g_cardcode = string.Format("{0}:{1}:{2}", g_cardno, g_cardname, g_cardmoney);
                }
            }

            string g_guid = "";
            g_guid = string.Concat(billHead.GetValue("guid"));
            // An existing guid in the bill head is kept, so a rewritten bill keeps it; otherwise a
            // new one is made.
            if (string.IsNullOrEmpty(g_guid))
            {
                g_guid = Guid.NewGuid().ToString();
            }

            // When rewriting, the delete is queued ahead of the insert so the bill ends up with
            // only the new row. A null billNumber is bound as "" here but as-is in the insert.
            if (replaceOldRows)
            {
                string g_delSql = "delete from saleflow where [billnum] = @billnum";
                sqldb.AddSQL(g_delSql, new SqlCeParameter[] { new SqlCeParameter("@billnum", billNumber ?? "") });
            }

            string g_sql = @"insert into saleflow ([billnum], [shopcode], [date], [receiver], [recvtel], [recvaddress], [countercode], [diff], [recvpay], 
                [paykind1], [paymoney1], [paykind2], [paymoney2], [point], [cardcode], [recvmoney], [recvzone], [recvarrps], [paykind3], [paymoney3], 
                [paykind4], [paymoney4], [cashier], [salecode], [guider], [arrears], [paytotal], [price], [disrate], [cost], [money], [realmoney], 
                [partingtype], [partingremark], [hascard], [cardno], [partingrate], [cardremark], [cardmoney], [outvat], [indvat], [returnmoney], 
                [returncost], [guid], [saleflags], [cardclass]) 
                values (@billnum, @shopcode, @date, @receiver, @recvtel, @recvaddress, @countercode, @diff, @recvpay, 
                @paykind1, @paymoney1, @paykind2, @paymoney2, @point, @cardcode, @recvmoney, @recvzone, @recvarrps, @paykind3, @paymoney3, 
                @paykind4, @paymoney4, @cashier, @salecode, @guider, @arrears, @paytotal, @price, @disrate, @cost, @money, @realmoney, 
                @partingtype, @partingremark, @hascard, @cardno, @partingrate, @cardremark, @cardmoney, @outvat, @indvat, @returnmoney, 
                @returncost, @guid, @saleflags, @cardclass)";
            // Code "2" fills the cash slot and "N" the bank slot. paytotal adds only these two,
            // leaving out deposit and other payments.
            double g_payMoney1 = GetApplyMoney("2");
            double g_payMoney2 = GetApplyMoney("N");
            double g_payTotal = g_payMoney1 + g_payMoney2;

            // Only outvat and returnmoney go through ToMoney4Yuan with a five-decimal format; the
            // other sums are bound as computed.
            SqlCeParameter[] g_parms = new SqlCeParameter[]
            {
                new SqlCeParameter("@billnum", billNumber),
                new SqlCeParameter("@shopcode", billShopCode),
                new SqlCeParameter("@date", saleDate),
                new SqlCeParameter("@receiver", string.Concat(billHead.GetValue("receiver"))),
                new SqlCeParameter("@recvtel", string.Concat(billHead.GetValue("recvtel"))),
                new SqlCeParameter("@recvaddress", string.Concat(billHead.GetValue("recvaddress"))),
                new SqlCeParameter("@countercode", counterCode),
                new SqlCeParameter("@diff", g_sumDiff),
                new SqlCeParameter("@recvpay", receivePay),
                new SqlCeParameter("@paykind1", "cash"),
                new SqlCeParameter("@paymoney1", g_payMoney1),
                new SqlCeParameter("@paykind2", "bank"),
                new SqlCeParameter("@paymoney2", g_payMoney2),
                new SqlCeParameter("@point", billPoints),
                new SqlCeParameter("@cardcode", g_cardcode),
                new SqlCeParameter("@recvmoney", receiveMoney),
                new SqlCeParameter("@recvzone", receiveZone),
                new SqlCeParameter("@recvarrps", arrears),
                new SqlCeParameter("@paykind3", "deposit"),
                new SqlCeParameter("@paymoney3", depositMoney),
                new SqlCeParameter("@paykind4", "other"),
                new SqlCeParameter("@paymoney4", otherPayMoney),
                new SqlCeParameter("@cashier", MEZVm3vPiZ),
                new SqlCeParameter("@salecode", billSaleCode),
                new SqlCeParameter("@guider", B5eVb6Vgdf),
                new SqlCeParameter("@arrears", arrears),
                new SqlCeParameter("@paytotal", g_payTotal),
                new SqlCeParameter("@price", g_sumPrice),
                new SqlCeParameter("@disrate", g_sumDisrate),
                new SqlCeParameter("@cost", g_sumCost),
                new SqlCeParameter("@money", g_sumMoney),
                new SqlCeParameter("@realmoney", g_sumRealMoney),
                new SqlCeParameter("@partingtype", g_partingType),
                new SqlCeParameter("@partingremark", g_partingRemark),
                new SqlCeParameter("@hascard", g_hascard),
                new SqlCeParameter("@cardno", g_cardno),
                new SqlCeParameter("@partingrate", g_partingRate),
                new SqlCeParameter("@cardremark", g_cardremark),
                new SqlCeParameter("@cardmoney", g_cardmoney),
                new SqlCeParameter("@outvat", SystemConfig.ToMoney4Yuan(g_sumOutvat, "0.00000")),
                new SqlCeParameter("@indvat", g_sumIndvat),
                new SqlCeParameter("@returnmoney", SystemConfig.ToMoney4Yuan(g_sumReturnMoney, "0.00000")),
                new SqlCeParameter("@returncost", g_sumReturnCost),
                new SqlCeParameter("@guid", g_guid),
                new SqlCeParameter("@saleflags", g_saleFlags),
                new SqlCeParameter("@cardclass", cardClass)
            };
            // Queued after any delete above, so it runs in that order when the caller executes the
            // batch.
            sqldb.AddSQL(g_sql, g_parms);

            return true;
        }
        #endregion

        #region 单据重获保存
        /// <summary>
        /// Tries the counter's shop first, then the operator's shop, then strDefault. Whichever
        /// value wins is also stored in billShopCode as a side effect.
        /// </summary>
        private string GetShopCodeByCounterOrOPCode(string countercode, string opcode, string strDefault)
        {
            CounterInfo counter = new CounterInfo();
            String retval = counter.GetShopByCounterLocal(countercode);
            if (string.IsNullOrEmpty(retval))
            {
                EmployeeInfo empInfo = new EmployeeInfo();
                DataTable shopTable = empInfo.GetShopcodeByOpCodeLocal(opcode);
                if (shopTable != null && shopTable.Rows.Count > 0)
                {
                    // If the operator maps to several shops, the first row is used.
                    retval = shopTable.Rows[0]["shopcode"].ToString();
                }
                else
                {
                    retval = strDefault;
                }
            }

            this.billShopCode = retval;
            return retval;
        }
        #endregion
    }
}
