/*
 * Reads and replaces per-shop score rules in t_score_set. Save turns three flag strings into bytes
 * held in fields and converts the rule XML into a DataTable. It then calls SaveScoreInfo for each
 * target shop on one shared SqlDB, and SaveScoreInfo reads those fields, so it depends on Save
 * having set them first. All delete and insert statements go to that SqlDB and run through a
 * single ExecSQLTran call. Its error text, like any exception message, ends up in OutParameter.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Utility;
using Database;
using SystemConfignamespace;

namespace LogicLayer
{
    public class ScoreRuleSet : BussLogicBase
    {
        /// <summary>
        /// Only Save sets these three flags and only SaveScoreInfo reads them, so every row written
        /// in one Save call carries the same three values, for every shop.
        /// </summary>
        private byte stopFlag;
        private byte isFee;
        private byte birthToScore;

        /// <summary>
        /// 取积分规则时必须要增加一个专卖店的条件
        /// </summary>
        public bool Get(string shopcode)
        {
            bool blSuccess = false;
            string strErr = "";
            string sql = @"SELECT * FROM t_score_set WHERE shopcode = @shopcode";
            SqlCeParameter[] parameters = new SqlCeParameter[]
                {
                    new SqlCeParameter("@shopcode", shopcode)
                };
            SqlDB db = new SqlDB();
            blSuccess = db.ExecQuerySql(sql, parameters, ref strErr, bXmlFormat, bWithSchema);
            this.OutParameter = strErr;
            return blSuccess;

        }

        /// <summary>
        /// Adds a delete of every rule row for the shop, then one insert per DataTable row, so a
        /// table with no rows leaves the shop with no rules. A null or empty shop code adds
        /// nothing, not even the delete.
        /// </summary>
        private void SaveScoreInfo(ref SqlDB db, string shopcode, ref DataTable dt)
        {
            if (String.IsNullOrEmpty(shopcode)) return;

            string sqldel = @"DELETE FROM t_score_set WHERE shopcode=@shopcode";
            SqlCeParameter[] paramsdel = new SqlCeParameter[]
                {
                    new SqlCeParameter("@shopcode", shopcode)
                };
            db.AddSQL(sqldel, paramsdel);

            //插入数据
            string sql = @"INSERT INTO t_score_set(shopcode,scoretypecode,ruleparam,bstopflag,bisfee,bbirth2score)
                                        VALUES(@shopcode,@scoretypecode,@ruleparam,@bstopflag,@bisfee,@bbirth2score)";

            for (int i = 0; i < dt.Rows.Count; i++)
            {
               
                SqlCeParameter[] Parms = new SqlCeParameter[]
            {                
                new SqlCeParameter("@shopcode",shopcode),
                new SqlCeParameter("@scoretypecode",StringConvert.str2int16(dt.Rows[i]["ruleType"].ToString())),
                new SqlCeParameter("@ruleparam",StringConvert.str2double(dt.Rows[i]["ruleCondit"].ToString())),
                new SqlCeParameter("@bstopflag",stopFlag),
                new SqlCeParameter("@bisfee",isFee),
                new SqlCeParameter("@bbirth2score",birthToScore)
            };
                db.AddSQL(sql, Parms);
            }
        }

        public bool Save(string shopcodes, string bstopflag, string bisfee,string bbirth2score, string strXmlScoreRuleInfo)
        {
            try
            {
                // Only the exact lowercase text "false" gives 0; "False", "0", an empty string or
                // null all give 1. The two flags below follow the same rule.
                if (bstopflag == "false")
                {
                    stopFlag = 0;
                }
                else
                {
                    stopFlag = 1;
                }

                if (bisfee == "false")
                {
                    isFee = 0;
                }
                else
                {
                    isFee = 1;
                }

                if (bbirth2score == "false")
                {
                    birthToScore = 0;
                }
                else
                {
                    birthToScore = 1;
                }

                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlScoreRuleInfo);

                if (dt == null)
                {
                    this.OutParameter = strXmlScoreRuleInfo + "不能转换为dataTable";
                    return false;
                }
                string[] shopcodes2 = StringDealer.ParseStringParam_sx(shopcodes);

                SqlDB dbScore = new SqlDB();
                // On a unit whose type is "2" the shopcodes argument is ignored and only the
                // configured shop code is written. Otherwise each code parsed from shopcodes gets
                // the same rules.
                if (SystemConfig.unittype == "2")            //门店电脑
                {
                    SaveScoreInfo(ref dbScore, SystemConfig.shopcode, ref dt);
                }
                else     //总部电脑
                {
                    for (int i = 0; i < shopcodes2.Length; i++)
                    {
                        SaveScoreInfo(ref dbScore, shopcodes2[i], ref dt);
                    }
                }


                string strErr = "";
                bool blSuccess = dbScore.ExecSQLTran(ref strErr);
                if (!blSuccess)
                {
                    this.OutParameter = strErr;
                    return false;
                }

                return blSuccess;

            }
            catch (Exception ex)
            {
                this.OutParameter = ex.Message;
                return false;
            }
        }
    }
}
