/*
 * Generates bill numbers for a shop: each bill type supplies its SQL text, a printed prefix and a
 * type code, then a per-shop counter is read through Database.SqlDB and formatted into the number.
 * billnum opens the connection and runs a query. If that reports nothing and gives no error, it
 * inserts a row. It then takes the count used as the sequence number and closes the connection in
 * every case. MakeBillnum is a wrapper that takes an int code and a date string and reports only
 * success or failure.
 */
using System;
using System.Linq;
using System.Data.SqlServerCe;
using System.Runtime.CompilerServices;
using LogicLayer;

namespace LogicLayer
{
    /// <summary>
    /// Relies on members inherited from BussLogicBase, such as OutParameter, which receives each
    /// generated number.
    /// </summary>
    public class SysBillMaker : BussLogicBase
    {
       [MethodImpl(MethodImplOptions.NoInlining)] 
        public string billnum(BILL_TYPE billtype, DateTime dt, string shopcode)
        {
            string str3;
            string selectstr = "";
            // Template for the counter row written for every type except XS_BILL; {0} takes the
            // shop code and {1} the type code from str7.
            string insertstr = "insert 悠引瞬佬??(买傻驴拿怯秆籍屡笆,聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(0,@脖巴柯钵,@陆城,'{0}','{1}')";
            // Row template used only for XS_BILL; it has no format placeholders and binds the shop
            // and date as parameters instead.
            string str4 = "insert 悠引瞬佬??(买傻驴拿怯秆籍屡笆,聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(0,@脖巴柯钵,@陆城,'悠引单呵')";
            string str5 = "";
            string str6 = "到";
            string str7 = "";
            // Each case sets the query (selectstr), the count statement (str5), the printed prefix
            // (str6) and the stored code (str7). PN_BILL and WC_CODE set an empty prefix, so their
            // numbers begin directly with the shop code.
            switch (billtype)
            {
                case BILL_TYPE.RK_BILL:
                    selectstr = "select cast(max(#)";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "RK";
                    str7 = "RK";
                    break;
                case BILL_TYPE.PN_BILL:
                    selectstr = "select cast(max(#)";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "";
                    str7 = "PN";
                    break;
                case BILL_TYPE.CW_BILL:
                    selectstr = "select cast(max(#)";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "CW";
                    str7 = "CW";
                    break;
                case BILL_TYPE.DB_BILL:
                    selectstr = "select cast(max(#)";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "DB";
                    str7 = "DB";
                    break;
                case BILL_TYPE.TC_BILL:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "TC";
                    str7 = "TC";
                    break;
                case BILL_TYPE.BS_BILL:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "BS";
                    str7 = "BS";
                    break;
                case BILL_TYPE.YK_BILL:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "YK";
                    str7 = "YK";
                    break;
                case BILL_TYPE.JJ_BILL:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "JJ";
                    str7 = "JJ";
                    break;
                case BILL_TYPE.XC_BILL:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "XC";
                    str7 = "XC";
                    break;
                case BILL_TYPE.XR_BILL:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "XR";
                    str7 = "XR";
                    break;
                case BILL_TYPE.HB_BILL:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "HB";
                    str7 = "HB";
                    break;
                case BILL_TYPE.XS_BILL:
                    selectstr = "select cast(max(#)";
                    str5 = "insert into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "XS";
                    str7 = "XS";
                    break;
                case BILL_TYPE.DD_BILL:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "DD";
                    str7 = "DD";
                    break;
                case BILL_TYPE.SM_BILL:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "SM";
                    str7 = "SM";
                    break;
                case BILL_TYPE.CR_BILL:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "CR";
                    str7 = "CR";
                    break;
                case BILL_TYPE.SJ_BILL:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "SJ";
                    str7 = "SJ";
                    break;
                case BILL_TYPE.JL_CODE:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "JL";
                    str7 = "JL";
                    break;
                case BILL_TYPE.HX_CODE:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "HX";
                    str7 = "HX";
                    break;
                case BILL_TYPE.WC_CODE:
                    selectstr = "select cast(max(@脖巴柯钵))as BIGINT) as 买傻驴拿??呛屡 from 悠引瞬佬??where 聚李脖巴柯钵=#";
                    str5 = "insert # into 悠引瞬佬??(聚李脖巴柯钵,聚李陆城,悠引屡笆,悠引谋檬) values(@脖巴柯钵,@陆城,'#)";
                    str6 = "";
                    str7 = "WC";
                    break;
            }
            // Holds the first step's result and is then replaced by the count that becomes the
            // sequence part.
            long num = -1L;
            Database.SqlDB sqlDB = null;
            try
            {
                sqlDB = new Database.SqlDB();
                string errinfo = "";
                SqlCeParameter[] parmlist;
                // On an early return the finally block still runs, so CloseDB is called even when
                // opening failed.
                if (!sqlDB.OpenDB(ref errinfo))
                {
                    return string.Empty;
                }
                else
                {
                    parmlist = new SqlCeParameter[]
                    {
                        new SqlCeParameter("@脖巴柯钵", shopcode),
                        new SqlCeParameter("@陆城", dt)
                    };
                    // A second array with new parameter objects, so the later count command does
                    // not reuse parameters already attached to the first command.
                    SqlCeParameter[] parmlistR = new SqlCeParameter[]
                    {
                        new SqlCeParameter("@脖巴柯钵", shopcode),
                        new SqlCeParameter("@陆城", dt)
                    };
                    sqlDB.SqlStr = selectstr;
                    errinfo = "";
                    num = sqlDB.ExecNonQuerySql(parmlist, ref errinfo);
                    // When the query returns zero or less, errinfo decides the path: a message
                    // means failure, and an empty one leads to inserting a row before counting.
                    if (num <= 0L)
                    {
                        if (errinfo != "")
                        {
                            return string.Empty;
                        }
                        else if (billtype == BILL_TYPE.XS_BILL)
                        {
                            // Formatting with no arguments leaves str4 unchanged; any brace added
                            // to the template would make string.Format throw.
                            selectstr = string.Format(str4, new object[0]);
                            sqlDB.SqlStr = selectstr;
                            SqlCeParameter[] parmlistcw = new SqlCeParameter[]
                            {
                                new SqlCeParameter("@脖巴柯钵", shopcode),
                                new SqlCeParameter("@陆城", dt)
                            };
                            sqlDB.ExecNonQuerySql(parmlistcw, ref errinfo);
                        }
                        else
                        {
                            // Single quotes in the shop code are doubled because the value is
                            // spliced into a SQL literal, and a null shop code becomes empty. For
                            // example, O'K is written as O''K.
                            selectstr = string.Format(insertstr, (shopcode ?? "").Replace("'", "''"), str7);
                            sqlDB.SqlStr = selectstr;
                            // This insert binds no parameters, since the values are already in the
                            // text.
                            sqlDB.ExecNonQuerySql(ref errinfo);
                        }
                    }
                    // The count must follow the insert so that a freshly created row is included.
                    // A result of zero or less makes the method return string.Empty.
                    sqlDB.SqlStr = str5;
                    num = sqlDB.CountNum(parmlistR, ref errinfo);
                    if (num <= 0L)
                    {
                        return string.Empty;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors go only to the console, and the caller sees just the empty return value.
                System.Console.WriteLine("error : " + e.Message);
                return string.Empty;
            }
            finally
            {
                if (sqlDB != null)
                {
                    sqlDB.CloseDB();
                }
            }
            // The layout is prefix, shop code, eight-digit yyyyMMdd date, then the count padded to
            // at least six digits. Only XS_BILL uses the supplied dt; every other type uses the
            // current clock date. For example, RK_BILL, shop S01 and count 42 give RK + S01 +
            // today's date + 000042. A count of 1234567 keeps all seven digits.
            string str = billtype == BILL_TYPE.XS_BILL ? str6 + shopcode + dt.ToString("yyyyMMdd") + string.Format("{0:D6}", num) : str6 + shopcode + System.DateTime.Now.ToString("yyyyMMdd") + string.Format("{0:D6}", num);
            // The number is also stored in OutParameter because MakeBillnum discards the string
            // and returns only a bool.
            OutParameter = str;
            str3 = str;
            return str3;
        }

        /// <summary>
        /// Members take implicit values in declaration order, from RK_BILL = 0 to WC_CODE = 18, and
        /// MakeBillnum casts raw ints to this enum. Reordering or inserting members changes which
        /// bill type an existing int code selects.
        /// </summary>
        public enum BILL_TYPE
        {
            RK_BILL,
            DB_BILL,
            TC_BILL,
            BS_BILL,
            YK_BILL,
            JJ_BILL,
            XC_BILL,
            XR_BILL,
            HB_BILL,
            XS_BILL,
            DD_BILL,
            SM_BILL,
            CR_BILL,
            SJ_BILL,
            PN_BILL,
            CW_BILL,
            JL_CODE,
            HX_CODE,
            WC_CODE
        }

      [MethodImpl(MethodImplOptions.NoInlining)] 
        public bool MakeBillnum(int billtype, string billtime, string shopcode)
        {
            try
            {
                // The string-to-date conversion is inside the try block, so a conversion exception
                // yields false instead of propagating to the caller.
                DateTime d_dt = Utility.StringConvert.Str2Date(billtime);
                // An int outside 0 to 18 matches no switch case in billnum, so the SQL and code
                // strings keep their initial values.
                if (string.IsNullOrEmpty(billnum((BILL_TYPE)billtype, d_dt, shopcode)))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
