/*
 * Keeps the settings for turning VIP points into cash in config_VipScore2Cash. Update counts the
 * table's rows: if any exist it rewrites them with an UPDATE that has no WHERE clause, and
 * otherwise it inserts one row. Both paths parse the same six-field string with
 * StringDealer.ParseStringParam_sx, in the order score2cash, money2cash, lowerlimit, upperlimit,
 * discount, opcode. Get returns every row through OutParameter.
 */
using System;
using Database;
using Utility;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    /// <summary>
    /// 积分兑换金额。兑换金额系数设置
    /// </summary>
    public class VipScore2Cash : BussLogicBase
    {
        /// <summary>
        /// 新增标准积分兑换
        /// </summary>
        /// <param name="strConfigInfo"></param>
        /// <returns></returns>
        private bool InsertStandardValue(string strConfigInfo)
        {
            bool bSuccess = false;
            string strMsg = "";

            try
            {
                string[] props_sx = StringDealer.ParseStringParam_sx(strConfigInfo);
                // Fewer than six fields is rejected before any SQL runs, and the raw input is
                // echoed in the message.
                if (props_sx == null || props_sx.Length < 6)
                {
                    this.OutParameter = "无效的参数，传入参数为：" + strConfigInfo;
                    return false;
                }

                string strSql = @"INSERT INTO config_VipScore2Cash(score2cash,money2cash,lowerlimit,upperlimit,discount,opcode)
                                        VALUES(@score2cash,@money2cash,@lowerlimit,@upperlimit,@discount,@OpCode)";

                // The fields are converted to different widths: 8-bit for score2cash, 32-bit for
                // money2cash and lowerlimit, 16-bit for upperlimit, and double for discount;
                // opcode stays as text.
                SqlCeParameter[] parameters = 
                    {
                        new SqlCeParameter("@score2cash", StringConvert.str2int8(props_sx[0])),
                        new SqlCeParameter("@money2cash", StringConvert.str2int32(props_sx[1])),
                        new SqlCeParameter("@lowerlimit", StringConvert.str2int32(props_sx[2])),
                        new SqlCeParameter("@upperlimit", StringConvert.str2int16(props_sx[3])),
                        new SqlCeParameter("@discount", StringConvert.str2double(props_sx[4])),
                        new SqlCeParameter("@OpCode", props_sx[5])
                    };

                SqlDB db = new SqlDB();

                // Only a written row counts as success; OutParameter then holds the message from
                // ExecNonQuerySql.
                if (db.ExecNonQuerySql(strSql, parameters, ref strMsg) >= 1)
                {
                    this.OutParameter = strMsg;
                    bSuccess = true;
                }
            }
            catch (Exception ex)
            {
                // Parse or database exceptions are returned as text in OutParameter, along with
                // false.
                this.OutParameter = ex.ToString();
                return false;
            }

            return bSuccess;
        }

        /// <summary>
        /// 更新积分兑换设置
        /// </summary>
        /// <param name="strConfigInfo"></param>
        /// <returns></returns>
        public bool Update(string strConfigInfo)
        {
            // ExistDataInVipScore2Cash also returns false when the database cannot be opened or
            // the count fails, and in that case an insert is attempted.
            bool bSuccess = false;
            //如果配置表中存在，则执行更新动作，否则新增
            if (ExistDataInVipScore2Cash())
            {
                bSuccess = InsertOrUpdateScore2Cash(strConfigInfo);
            }
            else
            {
                bSuccess = InsertStandardValue(strConfigInfo);
            }
            return bSuccess;
        }

        /// <summary>
        /// 更新积分兑换
        /// </summary>
        /// <param name="strConfigInfo"></param>
        /// <returns></returns>
        private bool InsertOrUpdateScore2Cash(string strConfigInfo)
        {
            bool bSuccess = false;
            string strMsg = "";

            try
            {
                string[] props_sx = StringDealer.ParseStringParam_sx(strConfigInfo);
                if (props_sx == null || props_sx.Length < 6)
                {
                    this.OutParameter = "无效的参数，传入参数为：" + strConfigInfo;
                    return false;
                }


                // With no WHERE clause, every row in the table receives these values.
                string strSql = @"UPDATE config_VipScore2Cash SET Score2Cash = @score2cash,Money2Cash=@money2cash,LowerLimit=@lowerlimit,UpperLimit=@upperlimit,Discount=@discount,OpCode=@OpCode";

                SqlCeParameter[] parameters = 
                    {
                        new SqlCeParameter("@score2cash", StringConvert.str2int8(props_sx[0])),
                        new SqlCeParameter("@money2cash", StringConvert.str2int32(props_sx[1])),
                        new SqlCeParameter("@lowerlimit", StringConvert.str2int32(props_sx[2])),
                        new SqlCeParameter("@upperlimit", StringConvert.str2int16(props_sx[3])),
                        new SqlCeParameter("@discount", StringConvert.str2double(props_sx[4])),
                        new SqlCeParameter("@OpCode", props_sx[5])
                    };

                SqlDB db = new SqlDB();

                // Zero affected rows, such as a table emptied after the existence check, returns
                // false.
                if (db.ExecNonQuerySql(strSql, parameters, ref strMsg) >= 1)
                {
                    this.OutParameter = strMsg;
                    bSuccess = true;
                }
            }
            catch (Exception ex)
            {
                this.OutParameter = ex.ToString();
                return false;
            }

            return bSuccess;
        }

        /// <summary>
        /// 判断积分兑换表中是否存在数据
        /// </summary>
        /// <returns></returns>
        private bool ExistDataInVipScore2Cash()
        {
            bool bSuccess = false;
            Database.SqlDB db = null;
            try
            {
                // This check opens the connection itself before CountNum runs db.SqlStr; the
                // finally block closes it on every path, early returns included.
                db = new Database.SqlDB();
                string strErrMsg = "";

                if (!db.OpenDB(ref strErrMsg))
                {
                    Console.WriteLine(ProjectConst.STRING_OPEN_ERROR);
                    return false;
                }
                string strSql = @"SELECT COUNT(*) FROM config_VipScore2Cash ";
                db.SqlStr = strSql;
                // Any count above zero means the update path is taken.
                if (db.CountNum(null, ref strErrMsg) > 0)
                {
                    return true;
                }
                else return false;
            }
            catch (Exception e_)
            {
                // Failures are only written to the console; the method then returns false.
                Console.WriteLine("读取异常:" + e_.ToString());
                bSuccess = false;
            }
            finally
            {
                if (db != null)
                {
                    db.CloseDB();
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// 获取积分兑换设置
        /// </summary>
        /// <returns></returns>
        public bool Get()
        {
            bool getSuccess = false;

            string sqlXml = "";
            string strSql = @"SELECT * FROM config_VipScore2Cash";
            SqlDB db = new SqlDB();
            // Null parameters return every row of the table, in the format chosen by the inherited
            // bXmlFormat and bWithSchema flags.
            getSuccess = db.ExecQuerySql(strSql, null, ref sqlXml, bXmlFormat, bWithSchema);

            this.OutParameter = sqlXml;

            return getSuccess;
        }
    }
}
