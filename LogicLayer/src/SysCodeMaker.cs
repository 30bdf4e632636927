/*
 * Issues document numbers for shops. autocode advances a per-shop counter row in mst_autocode,
 * selected by codetype 1, 2 or 4, and then reads it back. get_autocode only reads that counter,
 * and update_autocode writes a chosen value into it. GetNextWareCode instead finds the largest
 * 'WC' code across three databases' currwarecode tables and increments its trailing digits,
 * falling back to get_autocode when none exist. A code is a flag (the shop code, or 'RG'/'HX' plus
 * the shop code) followed by a zero-padded serial or by yyMMdd and a serial. Instance wrappers put
 * a produced code, or error text, in OutParameter.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using Database;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// 超市自动编码系统
    /// 意思是如果所有的流水号均指向一个地方时，将会是一个好的机制吗
    /// </summary>
    public class SysCodeMaker
    {
        /// <summary>
        /// Backing field for OutParameter. Instance methods write a new code here on success, and
        /// InitShopBillNo writes error text here on failure. The other failing paths return false
        /// without touching it, so the previous value remains.
        /// </summary>
        private string mOutParameter;

        public string OutParameter { get => mOutParameter; set => mOutParameter = value; }

        /// <summary>
        /// 供应商自动编码方式
        /// </summary>
        public enum CODE_TYPE
        {
            /// <summary>
            /// 往來編碼
            /// </summary>
            WC_CODE,
            /// <summary>
            /// 進貨編碼
            /// </summary>
            JL_CODE,
            /// <summary>
            /// 核銷編碼
            /// </summary>
            HX_CODE
        }

        #region 以下为硬编码方法

        #region 2012年4月20日前生产，对账单编码非唯一 方法

        /// <summary>
        /// 自动生成对各类数据的编码(包含对账单编码)，未考虑多用户并发访问
        /// </summary>
        /// <param name="codetype">自动编码方式</param>
        /// <param name="autocodenum">流水编码位数</param>
        /// <param name="shopcode">编码中需要包含的门店编号信息</param>
        /// <returns>返回新生成的编码</returns>
        public static string autocode(CODE_TYPE codetype, int autocodenum, string shopcode)
        {
            string newcode;  //新生成的编码

            string strQuery = "";   //查询自动生成编码sql
            string strUpdate = "";  //更新自动生成编码sql

            //根据不同类型自动生成编号
            string strFlagCode = "";  //对账单："WC"+门店编码 或 收货单为门店编码
            //初始化小码长度
            if (autocodenum < 6)
            {
                // Any length below 6, including zero or negative, selects the default 12, which is
                // the dated layout in the code-building branches further down.
                autocodenum = 12;
            }

            // Each case picks the counter row (codetype 1 for WC, 2 for JL, 4 for HX), the read
            // query, the increment statement and the flag. An enum value outside these cases
            // leaves all three strings empty.
            switch (codetype)
            {
                case CODE_TYPE.WC_CODE:  //编码类型： 对账单
                    {
                        if (autocodenum != 12)
                        {
                            // With a non-default length the read can also match the shop-0 row,
                            // while the increment below still touches only the shop's own row.
                            strQuery = @"select lastcodeid as codeno from mst_autocode where codetype = 1 and shopcode in (0,@shopcode) ";
                        }
                        else
                        {
                            strQuery = @"select lastcodeid as codeno from mst_autocode where codetype = 1 and shopcode = @shopcode ";
                        }
                        strUpdate = "update mst_autocode set lastcodeid=lastcodeid+1 where codetype = 1 and shopcode = @shopcode";
                        // Reconciliation codes use the bare shop code as their flag, unlike the
                        // 'RG' and 'HX' flags of the other two types.
                        strFlagCode = shopcode;
                        break;
                    }
                case CODE_TYPE.JL_CODE:  //编码类型: 进货单据
                    {
                        // JL and HX test autocodenum < 12 where WC tests != 12, so lengths above
                        // 12 read only the shop's own row.
                        if (autocodenum < 12)
                        {
                            strQuery = @"select lastcodeid as codeno from mst_autocode where codetype = 2 and shopcode in (0,@shopcode) ";
                        }
                        else
                        {
                            strQuery = @"select lastcodeid as codeno from mst_autocode where codetype = 2 and shopcode = @shopcode ";
                        }
                        strUpdate = "update mst_autocode set lastcodeid=lastcodeid+1 where codetype = 2 and shopcode = @shopcode";
                        strFlagCode = "RG" + shopcode;
                        break;
                    }
                case CODE_TYPE.HX_CODE:
                    {
                        if (autocodenum < 12)
                        {
                            strQuery = @"select lastcodeid as codeno from mst_autocode where codetype = 4 and shopcode in (0,@shopcode) ";
                        }
                        else
                        {
                            strQuery = @"select lastcodeid as codeno from mst_autocode where codetype = 4 and shopcode = @shopcode ";
                        }
                        strUpdate = "update mst_autocode set lastcodeid=lastcodeid+1 where codetype = 4 and shopcode = @shopcode";
                        strFlagCode = "HX" + shopcode;
                        break;
                    }
            }

            long autoid = 0;  //返回的autoid 

            SqlDB db = null;
            try
            {
                db = new Database.SqlDB();
                string strDbErr = "";
                if (!(db.OpenDB(ref strDbErr)))
                {
                    // If the connection cannot be opened, no counter is touched and an empty code
                    // is returned; the finally block still runs.
                    return string.Empty;
                }
                //获取数据库中自动编码列表
                db.SqlStr = strQuery;
                strDbErr = "";
                SqlCeParameter[] ceparamsselect = { new SqlCeParameter("@shopcode", shopcode) };
                // The stored counter is read as the existence test. Zero or below means there is
                // no counter row for this shop, or the query failed, and strDbErr tells the two
                // apart.
                autoid = db.CountNum(ceparamsselect, ref strDbErr);
                if (autoid <= 0)
                {
                    if (strDbErr != "")
                    {
                        // A read error ends the call here, before any row is inserted.
                        return string.Empty;
                    }
                    //若不存在对应记录，则先插入然后再查询
                    db.SqlStr = "insert into mst_autocode(codetype,shopcode,lastcodeid,codeend) values(@codetype,@shopcode,1,0)";
                    // Maps the enum to the stored codetype: WC to 1, JL to 2, anything else to 4,
                    // matching the codetype values in the queries above.
                    SqlCeParameter[] ceparamsinsert = { new SqlCeParameter("@codetype", codetype == CODE_TYPE.WC_CODE ? 1 : (codetype == CODE_TYPE.JL_CODE ? 2 : 4)), new SqlCeParameter("@shopcode", shopcode) };
                    db.ExecNonQuerySql(ceparamsinsert, ref strDbErr);
                    // The new row starts at 1 and the increment below raises it to 2. A brand-new
                    // counter therefore yields serial 1 for WC (after its minus one) and serial 2
                    // for JL or HX.
                    autoid = 1;
                }
                // The increment runs before the read-back, so the value used is the counter after
                // this call's own increment.
                db.SqlStr = strUpdate;
                SqlCeParameter[] ceparamsupdate = { new SqlCeParameter("@shopcode", shopcode) };
                // The counter read back after the increment replaces autoid. Anything at or below
                // zero is treated as failure and no code is issued.
                db.ExecNonQuerySql(ceparamsupdate, ref strDbErr);
                db.SqlStr = strQuery;
                autoid = db.CountNum(new SqlCeParameter[] { new SqlCeParameter("@shopcode", shopcode) }, ref strDbErr);
                if (autoid <= 0)
                {
                    return string.Empty;
                }
            }
            catch (Exception errMsg)
            {
                // Any exception is reported only on the console and produces an empty code, which
                // every caller in this class treats as failure.
                Console.WriteLine("自动编码分配出现异常：" + errMsg.Message);
                return string.Empty;
            }
            finally
            {
                if (db != null)
                {
                    // Runs on every exit from the try, including the early empty-string returns,
                    // so the connection is closed before the code is formatted.
                    db.CloseDB();
                }
            }

            //根据获取的autoid生成新的编码
            if (codetype == CODE_TYPE.WC_CODE)
            {
                // WC codes use the counter value from before this call's increment: a read-back of
                // 9 gives serial 8.
                autoid = autoid - 1;
                if (autocodenum != 12)
                {
                    int bitnum = autocodenum - strFlagCode.Length;
                    // The digit count is the length left after the flag. For example, autocodenum
                    // 10 with shop code '05' gives bitnum 8, format '{0:d8}' and, for serial 8,
                    // code '0500000008'. Nothing truncates the serial, so a value wider than
                    // bitnum makes the code longer.
                    string codeformat = string.Format("{{0:d{0}}}", bitnum);
                    newcode = strFlagCode + string.Format(codeformat, autoid);
                }
                else
                {
                    // Default WC layout is the shop code, today's yyMMdd and a four-digit serial,
                    // e.g. '05' + yyMMdd + '0008'.
                    newcode = strFlagCode + DateTime.Now.ToString("yyMMdd") + string.Format("{0:d4}", autoid);
                }
            }
            else
            {
                if (autocodenum < 12)
                {
                    int bitnum = autocodenum - strFlagCode.Length;
                    string codeformat = string.Format("{{0:d{0}}}", bitnum);
                    newcode = strFlagCode + string.Format(codeformat, autoid);
                }
                else if (autocodenum == 12)
                {
                    // At exactly 12, JL and HX codes carry a three-digit serial, e.g. 'RG05' +
                    // yyMMdd + '002'. Longer formats fall to the four-digit branch below.
                    newcode = strFlagCode + DateTime.Now.ToString("yyMMdd") + string.Format("{0:d3}", autoid);
                }
                else
                {
                    newcode = strFlagCode + DateTime.Now.ToString("yyMMdd") + string.Format("{0:d4}", autoid);
                }
            }

            return newcode;
        }

        #endregion

        #region 2012年4月20日后生产，对账单编码唯一 方法
        //生成唯一的对账单编号

        /// <summary>
        /// 自动生成对各类数据的编码(包含对账单编码)，未考虑多用户并发访问
        /// </summary>
        /// <param name="codetype">自动编码方式</param>
        /// <param name="autocodenum">流水编码位数</param>
        /// <param name="shopcode">编码中需要包含的门店编号信息</param>
        /// <returns>返回新生成的编码</returns>
        public static string get_autocode(CODE_TYPE codetype, int autocodenum, string shopcode)
        {
            string newcode;  //新生成的编码

            string strQuery = "";   //查询自动生成编码sql

            //根据不同类型自动生成编号
            string strFlagCode = "";  //对账单："WC"+门店编码 或 收货单为门店编码
            //初始化小码长度
            if (autocodenum < 6)
            {
                autocodenum = 12;
            }

            // Unlike autocode, every read here matches only the shop's own row, and no increment
            // statement is prepared; lastcodeid is read without being advanced.
            switch (codetype)
            {
                case CODE_TYPE.WC_CODE:  //编码类型： 对账单
                    {
                        strFlagCode = shopcode;
                        if (autocodenum != 12)
                        {
                            strQuery = @"select  lastcodeid as codeno from mst_autocode where codetype = 1 and shopcode = @shopcode";
                        }
                        else
                        {
                            if (strFlagCode.Length == 2)
                                strQuery = @"select  lastcodeid as codeno from mst_autocode where codetype = 1 and shopcode = @shopcode";
                            else
                                strQuery = @"select  lastcodeid as codeno from mst_autocode where codetype = 1 and shopcode = @shopcode";
                        }
                        break;
                    }
                case CODE_TYPE.JL_CODE:  //编码类型: 进货单据
                    {
                        strFlagCode = "RG" + shopcode;
                        if (autocodenum < 12)
                        {
                            strQuery = @"select  lastcodeid as codeno from mst_autocode where codetype = 2 and shopcode = @shopcode";
                        }
                        else
                        {
                            if (strFlagCode.Length == 3)
                                strQuery = @"select  lastcodeid as codeno from mst_autocode where codetype = 2 and shopcode = @shopcode";
                            else
                                strQuery = @"select  lastcodeid as codeno from mst_autocode where codetype = 2 and shopcode = @shopcode";
                        }
                        break;
                    }
                case CODE_TYPE.HX_CODE:  //编码类型: 核销
                    {
                        strFlagCode = "HX" + shopcode;  //核销单 "HX"+门店编码
                        if (autocodenum < 12)
                        {
                            strQuery = @"select  lastcodeid as codeno from mst_autocode where codetype = 4 and shopcode = @shopcode";
                        }
                        else
                        {
                            if (strFlagCode.Length == 3)
                                strQuery = @"select  lastcodeid as codeno from mst_autocode where codetype = 4 and shopcode = @shopcode";
                            else
                                strQuery = @"select  lastcodeid as codeno from mst_autocode where codetype = 4 and shopcode = @shopcode";
                        }
                        break;
                    }
            }

            long autoid = -1;  //返回的autoid 

            SqlDB db = null;
            try
            {
                db = new SqlDB();
                string strDbErr = "";
                if (!(db.OpenDB(ref strDbErr)))
                {
                    return string.Empty;
                }
                SqlCeParameter[] ceparams ={
                                           new SqlCeParameter ("@shopcode", shopcode)
                                       };
                SqlCeParameter[] ceparamsselect ={
                                           new SqlCeParameter ("@shopcode", shopcode)
                                       };

                //获取数据库中自动编码列表
                db.SqlStr = strQuery;
                // Any result at or below zero, from a missing row or a failed read, takes the
                // insert path and uses serial 1.
                autoid = db.CountNum(ceparamsselect, ref strDbErr);
                if (autoid <= 0)
                {
                    //若不存在对应记录，则先插入然后再查询
                    string tmpstr = "insert into mst_autocode(codetype,shopcode,lastcodeid,codeend) values(1,@shopcode,1,0)";
                    db.SqlStr = tmpstr;
                    db.ExecNonQuerySql(ceparams, ref strDbErr);
                    autoid = 1;
                }
            }
            catch (Exception)
            {
                // An exception yields an empty code with no message.
                return string.Empty;
            }
            finally
            {
                if (db != null)
                {
                    db.CloseDB();
                }
            }

            //根据获取的autoid生成新的编码
            if (codetype == CODE_TYPE.WC_CODE)
            {
                if (autocodenum != 12)
                {
                    int bitnum = autocodenum - strFlagCode.Length;
                    //转换为范围以内大小的流水号
                    autoid = (int)(autoid % Math.Pow(10, bitnum));
                    // After the modulo, the serial always fits the bitnum width: with bitnum 8,
                    // counter 123456789 becomes 23456789 and is formatted as '{0:d8}'.
                    string codeformat = string.Format("{{0:d{0}}}", bitnum);
                    newcode = strFlagCode + string.Format(codeformat, autoid);
                }
                else
                {
                    //转换为范围以内大小的流水号
                    autoid = (int)(autoid % Math.Pow(10, 4));

                    // The serial was wrapped to four digits just above, so counter 10007 gives
                    // 0007; every flag length here produces flag + yyMMdd + four digits.
                    if (strFlagCode.Length == 2)
                    {
                        newcode = strFlagCode + DateTime.Now.ToString("yyMMdd") + string.Format("{0:d4}", autoid);
                    }
                    else if (strFlagCode.Length == 3)
                    {
                        newcode = strFlagCode + DateTime.Now.ToString("yyMMdd") + string.Format("{0:d4}", autoid);
                    }
                    else
                    {
                        newcode = strFlagCode + DateTime.Now.ToString("yyMMdd") + string.Format("{0:d4}", autoid);
                    }
                }
            }
            else
            {
                if (autocodenum < 12)
                {
                    int bitnum = autocodenum - strFlagCode.Length;
                    //转换为范围以内大小的流水号
                    autoid = (int)(autoid % Math.Pow(10, bitnum));
                    string codeformat = string.Format("{{0:d{0}}}", bitnum);
                    newcode = strFlagCode + string.Format(codeformat, autoid);
                }
                else if (autocodenum == 12)
                {
                    //转换为范围以内大小的流水号
                    autoid = (int)(autoid % Math.Pow(10, 3));
                    // Three-digit wrap: counter 1234 gives 234, so 12-digit JL and HX serials
                    // cycle through 000 to 999.
                    if (strFlagCode.Length == 3)
                    {
                        newcode = strFlagCode + DateTime.Now.ToString("yyMMdd") + string.Format("{0:d3}", autoid);
                    }
                    else if (strFlagCode.Length == 4)
                    {
                        newcode = strFlagCode + DateTime.Now.ToString("yyMMdd") + string.Format("{0:d3}", autoid);
                    }
                    else
                    {
                        newcode = strFlagCode + DateTime.Now.ToString("yyMMdd") + string.Format("{0:d3}", autoid);
                    }
                }
                else
                {
                    //转换为范围以内大小的流水号
                    autoid = (int)(autoid % Math.Pow(10, 4));
                    // Lengths above 12 wrap to four digits, e.g. 'HX05' + yyMMdd + '0007'.
                    newcode = strFlagCode + DateTime.Now.ToString("yyMMdd") + string.Format("{0:d4}", autoid);
                }
            }

            return newcode;
        }

        /// <summary>
        /// 更新数据库原有的自动编码系统
        /// </summary>
        /// <param name="codetype">之前自动编码方式</param>
        /// <param name="autocodenum">流水编码类型位数</param>
        /// <param name="shopcode">门店编码</param>
        /// <returns></returns>
        public static bool update_autocode(CODE_TYPE codetype, int lastid, int autocodenum, string shopcode)
        {
            //初始化小码长度
            if (autocodenum < 6)
            {
                autocodenum = 12;
            }

            string strFlagCode = "";  //编号校验
            string strUpdate = ""; //需要执行SQL

            // Each case chooses the UPDATE for that type's counter row. For WC and JL at the
            // default 12 it also stores the unwrapped id in truecodeid, while HX only ever sets
            // lastcodeid.
            switch (codetype)
            {
                case CODE_TYPE.WC_CODE:  //编码类型： 对账单
                    {
                        if (autocodenum != 12)
                        {
                            strUpdate = @"update mst_autocode set lastcodeid=@lastid where codetype = 1 and shopcode = @shopcode";
                        }
                        else
                        {
                            strUpdate = @"update mst_autocode set lastcodeid=@lastid , truecodeid = @lastid2 where codetype = 1 and shopcode = @shopcode";
                        }
                        strFlagCode = shopcode;
                        break;
                    }
                case CODE_TYPE.JL_CODE:  //编码类型: 进货单据
                    {
                        if (autocodenum < 12)
                        {
                            strUpdate = @"update mst_autocode set lastcodeid=@lastid where codetype = 2 and shopcode = @shopcode";
                        }
                        else
                        {
                            strUpdate = @"update mst_autocode set lastcodeid=@lastid , truecodeid = @lastid2 where codetype = 2 and shopcode = @shopcode";
                        }
                        strFlagCode = "RG" + shopcode;
                        break;
                    }
                case CODE_TYPE.HX_CODE:
                    {
                        if (autocodenum < 12)
                        {
                            strUpdate = @"update mst_autocode set lastcodeid=@lastid where codetype = 4 and shopcode = @shopcode";
                        }
                        else
                        {
                            strUpdate = @"update mst_autocode set lastcodeid=@lastid  where codetype = 4 and shopcode = @shopcode";
                        }
                        strFlagCode = "HX" + shopcode;
                        break;
                    }
            }

            // truelastid keeps the caller's value before wrapping; only the @lastid2 parameter
            // uses it.
            int truelastid = lastid;
            //转换为范围以内大小的流水号
            if (autocodenum != 12)
            {
                // Non-default lengths keep bitnum digits, e.g. autocodenum 10 with shop '05' keeps
                // eight. Unlike get_autocode, every type at 12 wraps to four digits here: lastid
                // 123456 stores lastcodeid 3456 and, for WC or JL, truecodeid 123456.
                int bitnum = autocodenum - strFlagCode.Length;
                //转换为范围以内大小的流水号
                lastid = (int)(lastid % Math.Pow(10, bitnum));
            }
            else
            {
                //转换为范围以内大小的流水号
                lastid = (int)(lastid % Math.Pow(10, 4));
            }

            SqlCeParameter[] ceparams ={
                                           new SqlCeParameter ("@lastid", lastid),
                                           new SqlCeParameter ("@lastid2", truelastid),
                                           new SqlCeParameter ("@shopcode", shopcode)
                                       };

            long autoid = 0;  //返回的autoid 

            SqlDB db = null;
            try
            {
                db = new SqlDB();
                string strDbErr = "";
                if (!(db.OpenDB(ref strDbErr)))
                {
                    return false;
                }


                SqlCeParameter[] ceparamsadd ={
                                           new SqlCeParameter ("@shopcode", shopcode)
                                          };
                //更新数据库自动编码表
                db.SqlStr = strUpdate;

                strDbErr = "";
                // A result at or below zero with no error text leads to inserting a fresh counter
                // row that starts at 1; in that case the requested lastid is not written.
                autoid = db.ExecNonQuerySql(ceparams, ref strDbErr);
                if (autoid <= 0)
                {
                    if (strDbErr != "")
                    {
                        return false;
                    }
                    string tmpstr = "insert into mst_autocode(codetype,shopcode,lastcodeid,codeend) values(1,@shopcode,1,0)";
                    db.SqlStr = tmpstr;
                    db.ExecNonQuerySql(ceparamsadd, ref strDbErr);
                }
            }
            catch (Exception)
            {
                // Any exception during open, update or insert gives false.
                return false;
            }
            finally
            {
                if (db != null)
                {
                    db.CloseDB();
                }
            }

            return true;
        }

        /// <summary>
        /// 生成供应商对账单编号
        /// </summary>
        /// <param name="shopcode">门店编号</param>
        /// <param name="autocodenum">编号格式</param>
        /// <returns>自动生产的供应商对账单编号</returns>
        public bool GetAutoWareCode(string shopcode, int autocodenum)
        {
            // 生成新的对账单编码
            string newcode = GetNextWareCode(shopcode, autocodenum);
            // An empty result is reported as false and leaves OutParameter unchanged. This
            // includes a largest code without trailing digits and a failed fallback.
            if (newcode == string.Empty)
            {
                return false;
            }
            else
            {
                OutParameter = newcode;
                return true;
            }
        }

        #endregion

        #region 1月6日检验新的方法是否有误

        /// <summary>
        /// 获取local下一个不重复的供应商对帐单编号
        /// </summary>
        /// <param name="shopcode">门店编号</param>
        /// <param name="autocodenum">流水编码位数</param>
        /// <returns>返回新对帐单编码，如果返回空则为获取编号失败</returns>
        public string GetNextWareCode(string shopcode, int autocodenum)
        {

            string strErr = "";
            //查询currwarecode表中最大的对帐单编码，共计查询40个
            string QuerySql = @"select top(40)warecode from (
                                select (direct+warecode) as warecode from shoplocal.dbo.currwarecode where direct = 'WC'
                                union 
                                select (direct+warecode) as warecode from shopserver.dbo.currwarecode where direct = 'WC'
                                union
                                select (direct+warecode) as warecode from centerserver.dbo.currwarecode where direct = 'WC'
                                ) as X 
                                order by warecode desc";

            // The union merges the 'WC' rows of shoplocal, shopserver and centerserver, prefixing
            // each code with its direct value. Ordering is by string, so the first row is the
            // lexically largest code, and only that row is used.
            Database.SqlDB op_db = new Database.SqlDB();

            DataTable alldt = op_db.ExecQuerySqlLocal(QuerySql, null, ref strErr);
            //若对账单编码无记录，则生成全新对账单编码
            if ((alldt == null) || (alldt.Rows.Count == 0))
            {
                // With no existing codes, or a null table, the first code comes from the
                // mst_autocode counter, which get_autocode reads without advancing.
                string firstwarecode = SysCodeMaker.get_autocode(SysCodeMaker.CODE_TYPE.WC_CODE, autocodenum, shopcode);
                return firstwarecode;
            }

            string maxwarecode = alldt.Rows[0]["warecode"].ToString(); //获取到所有数据库中最大的对帐单编号

            string strHeadCode = string.Empty;  //流水号部分编码Head
            string strTailCode = string.Empty;  //流水号部分编码Tail

            //从后往前分析出整数部分，后面整数部分-》strHeadCode，前面部分-》strTailCode
            Utility.StringDealer.ExtraNum(maxwarecode, ref strHeadCode, ref strTailCode);

            // Stays 0 when the largest code ends in a non-digit; that case returns an empty string
            // below.
            long tailnum = 0;
            if (strHeadCode.Length > 0)
            {
                tailnum = Utility.StringConvert.str2int64(strHeadCode);
            }

            //若没有流水编号则返回空
            string newcode;
            if (strHeadCode.Length == 0)
            {
                newcode = string.Empty;
            }
            else
            {
                //自动生成下一个流水号
                tailnum++;
                string tailformatnum;  //新的流水跟0合并后的字符串
                // Zero-padding keeps the digit width: digits '0099' give tailnum 100, padded to
                // '0100'. When the increment outgrows the width, e.g. '9999' to 10000, the else
                // branch leaves the number unpadded and the code grows by one character.
                if (strHeadCode.Length > tailnum.ToString().Length)
                {
                    tailformatnum = tailnum.ToString().PadLeft(strHeadCode.Length, '0');
                }
                else
                {
                    tailformatnum = tailnum.ToString().PadLeft(tailnum.ToString().Length, '0');
                }
                //拼接新编码
                newcode = strTailCode + tailformatnum;
            }

            // The prefix is reused unchanged, and this method only returns the new code; it
            // records nothing in currwarecode or mst_autocode.
            return newcode;

        }

        // 更新编号信息
        public bool UpdateAutoWareCode(string lastid, int autocodenum, string shopcode)
        {
            // The string id is converted with StringConvert.str2int32 and always goes to the WC
            // counter row (codetype 1), wrapped as in update_autocode.
            return update_autocode(CODE_TYPE.WC_CODE, StringConvert.str2int32(lastid), autocodenum, shopcode);
        }

        #endregion

        /// <summary>
        /// 自动生成单据编号
        /// </summary>
        /// <param name="shopcode">门店编号</param>
        /// <param name="autocodenum">编号格式</param>
        /// <returns>自动生产的单据编号</returns>
        public bool AutoMakeWareCode(string shopcode, int autocodenum)
        {
            // 生成新的单据编码
            string newcode = autocode(CODE_TYPE.WC_CODE, autocodenum, shopcode);
            // Uses autocode, so each successful call advances the shop's WC counter; on failure
            // OutParameter is left as it was.
            if (newcode == string.Empty)
            {
                return false;
            }
            else
            {
                OutParameter = newcode;
                return true;
            }
        }

        /// <summary>
        /// 生成旧版单据编码(1号缓存编码，用于进货，退货，促销单2，3，4)
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="autocodenum"></param>
        /// <returns></returns>
        public bool AutoMakeOldCode(string shopcode, int autocodenum)
        {
            // Delegates to SysBillMaker with bill type 16 and today's date as yyyyMMdd. Its
            // OutParameter holds the code, and an empty one is treated as failure.
            SysBillMaker op_sysbill = new SysBillMaker();
            //使用1进货类型
            op_sysbill.MakeBillnum(16, System.DateTime.Now.ToString("yyyyMMdd"), shopcode);

            //现在编码
            string oldcodenew = op_sysbill.OutParameter;
            if (oldcodenew == string.Empty)
            {
                return false;
            }
            OutParameter = oldcodenew;
            return true;
        }

        /// <summary>
        /// 生成旧版核销编码，（3号缓存编码，用于核销编码）
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="autocodenum"></param>
        /// <returns></returns>
        public bool AutoMakeOldHxCode(string shopcode, int autocodenum)
        {
            SysBillMaker op_sysbill = new SysBillMaker();
            // Same flow as AutoMakeOldCode, but with bill type 17.
            op_sysbill.MakeBillnum(17, System.DateTime.Now.ToString("yyyyMMdd"), shopcode);

            //现在编码
            string oldcodenew = op_sysbill.OutParameter;
            if (oldcodenew == string.Empty)
            {
                return false;
            }
            OutParameter = oldcodenew;
            return true;
        }

        /// <summary>
        /// 初始化门店流水号表和流水对应表，注意，仅在门店基础资料下载时复合使用
        /// </summary>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool InitShopBillNo(string shopcode)
        {
            //先判断流水号是否存在
            string strSql = @"select autoid,codetype,shopcode,lastcodeid,codeend from mst_autocode where shopcode =  @shopcode ";
            SqlCeParameter[] ceparams ={
                                           new SqlCeParameter ("@shopcode", shopcode)
                                       };

            SqlCeParameter[] ceparamssql ={
                                           new SqlCeParameter ("@shopcode", shopcode)
                                       };
            // Seeds only the reconciliation counter: codetype 1, lastcodeid 1 and truecodeid 0,
            // written to shopserver.dbo.mst_autocode.
            string strInsert = @"INSERT shopserver.dbo.mst_autocode (codetype, shopcode, lastcodeid, truecodeid, codeend)  VALUES (1, @shopcode, 1, 0, 0)";
            string strerr = null;
            Database.SqlDB op_db = new Database.SqlDB();
            DataTable dt = op_db.ExecQuerySqlLocal(strSql, ceparams, ref strerr);
            // Any existing row for the shop, of any codetype, counts as already initialised, and
            // nothing is inserted.
            if (dt != null && dt.Rows.Count >= 1)
            {
                return true;
            }

            //插入初始流水号
            int irtnz = op_db.ExecNonQuerySql(strInsert, ceparamssql, ref strerr);
            // One or more affected rows counts as success; otherwise the error text goes to
            // OutParameter and false is returned.
            if (irtnz >= 1)
            {
                return true;
            }

            OutParameter = strerr;
            return false;

        }
        #endregion
    }
}
