/*
 * Stores, looks up, marks and deletes command records in the local sendcmdtobasehall table, which
 * holds commands going in both directions, told apart by cmd_direct and matched by last_id.
 * SendUpCmd inserts one command with direction 1, while PutDownCmd takes a Base64-encoded XML
 * batch and inserts or updates rows with direction 2. QueryCmd selects pending rows (cmd_result
 * NULL); FailCmd, DelCmd and DelCmdV2 take rows out of that pending set. Each method builds its
 * own SqlDB, returns a bool, and reports error text through OutParameter, which persists between
 * calls on the same instance.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using Database;
using Utility;

namespace UpCmdLogicLayer
{
    //加载还没有完成交互的指令
    public class TempCmdBackup
    {
        /// <summary>
        /// Written only on some outcomes, so after a call it may still hold text from an earlier
        /// call.
        /// </summary>
        private string _OutParameter;
        public string OutParameter
        {
            get { return _OutParameter; }
            set { _OutParameter = value; }
        }

        /// <summary>
        /// cmdclass and cmdparam arrive Base64-encoded and are decoded before storage, and lastid
        /// arrives as text and is converted to a 64-bit value. Returns true when at least one row
        /// was inserted; otherwise the error text goes to OutParameter.
        /// </summary>
        public bool SendUpCmd(string cmdclass, string cmdparam,string lastid)
        {
            string sql = "INSERT INTO sendcmdtobasehall(cmd_class, cmd_param,cmd_direct,last_id) VALUES(@cmd_class, @cmd_param,@cmd_direct,@last_id)";
            SqlCeParameter[] _sqlcep = new SqlCeParameter[4]
            {
                new SqlCeParameter("@cmd_class",Base64Code.Base64Decode(cmdclass)),
                new SqlCeParameter("@cmd_param",Base64Code.Base64Decode(cmdparam)),
                new SqlCeParameter("@cmd_direct",1),
                new SqlCeParameter("@last_id",StringConvert.str2int64(lastid))
            };

            string esql = "";
            SqlDB db = new SqlDB();
            int ret = db.ExecNonQuerySql(sql, _sqlcep, ref esql);
            if (ret >= 1)
                return true;
            else
                OutParameter = esql;
            return false;
        }

        //判断指令是否已经被主站接受
        bool IsCmdExistInDb(long last_id)
        {
            string e = "";
            // last_id is a long, so formatting it straight into the SQL yields only digits. A null
            // table or an empty one both count as not found.
            string strSQL = String.Format("select * from sendcmdtobasehall where last_id={0}", last_id);
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(strSQL, null, ref e);
            if (dt != null && dt.Rows.Count > 0)
                return true;
            else
                return false;
        }

        //主站下发指令
        public bool PutDownCmd(string strXmlCmdInfos)
        {
            // The decoded XML must produce rows with lastid, cmdclass and cmdparam columns. Any
            // exception along the way, such as bad input or a missing column, is caught and its
            // message returned through OutParameter.
            DataTable dtCmdInfos;
            string e = "";
            try
            {
                strXmlCmdInfos = Base64Code.Base64Decode(strXmlCmdInfos);
                dtCmdInfos = XMLDataSetConverter.XMLToDataTable(strXmlCmdInfos);
                if (dtCmdInfos == null || dtCmdInfos.Rows.Count == 0)
                {
                    OutParameter = "[指令]下发指令为空！";
                    return false;
                }
                string sql = "INSERT INTO sendcmdtobasehall(cmd_class, cmd_param,cmd_direct,last_id) VALUES(@cmd_class, @cmd_param,@cmd_direct,@last_id)";
                // The update path marks a replaced row with cmd_origin=2 and keeps its last_id. An
                // existing row therefore gets new content instead of a second row with the same
                // id.
                string sql2 = "update sendcmdtobasehall set cmd_class=@cmd_class,cmd_param=@cmd_param,cmd_origin=2,last_id=@last_id where last_id=@last_id";
                SqlDB o = new SqlDB();

                //更新模式替换插入成功的指令，避免重复指令
                long id = 0;
                // Existence is checked against the table as it stands before any queued statement
                // runs, so each row's choice of insert or update ignores the other rows in the
                // same batch.
                foreach (DataRow dr in dtCmdInfos.Rows)
                {
                    id = StringConvert.str2int64(dr["lastid"].ToString());
                    if (IsCmdExistInDb(id))
                    {
                        SqlCeParameter[] _sqlcep = new SqlCeParameter[3]
                        {
                            new SqlCeParameter("@cmd_class",dr["cmdclass"]),
                            new SqlCeParameter("@cmd_param",dr["cmdparam"]),
                            new SqlCeParameter("@last_id",id)
                        };
                        o.AddSQL(sql2, _sqlcep);
                    }
                    else
                    {
                        SqlCeParameter[] _sqlcep = new SqlCeParameter[4]
                        {
                            new SqlCeParameter("@cmd_class",dr["cmdclass"]),
                            new SqlCeParameter("@cmd_param",dr["cmdparam"]),
                            new SqlCeParameter("@cmd_direct",2),
                            new SqlCeParameter("@last_id",id)
                        };
                        o.AddSQL(sql, _sqlcep);
                    }

                }
                // Statements are only queued by AddSQL and run here in one ExecSQLTran call. Its
                // error text becomes OutParameter when it reports failure.
                if (o.ExecSQLTran(ref e) == false)
                {
                    OutParameter = e;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Both branches build the same SQL. The age window comes from the intervalday value read
        /// from VWithoutDel and not from cmdvaliddays. Only rows with no cmd_result count as
        /// pending. The method returns the bool from ExecQuerySql and always overwrites
        /// OutParameter with its error text.
        /// </summary>
        public bool QueryCmd(int cmdvaliddays,int cmddirect)
        {
            bool result = false;
            string e = "";
            string sql = "";
            //cmddirect==1为表示下发指令，cmddirect==2表示基站上级指令。
            if (cmddirect == 1)
            {
                sql = "select cmd_class,cmd_param,convert(bigint,last_id) as last_id from sendcmdtobasehall where cmd_direct=@cmd_direct and cmddatetime>=(select GETDATE() - intervalday from VWithoutDel) and cmd_result is NULL";
            }
            else
            {
                sql = "select cmd_class,cmd_param,convert(bigint,last_id) as last_id from sendcmdtobasehall where cmd_direct=@cmd_direct and cmddatetime>= (select GETDATE() - intervalday from VWithoutDel) and cmd_result is NULL";
            }

            SqlDB o = new SqlDB();
            SqlCeParameter[] _sqlcep = new SqlCeParameter[2]
            {
              new SqlCeParameter("@cmd_direct",cmddirect),
              new SqlCeParameter("@intervalday",cmdvaliddays)
            };
            result= o.ExecQuerySql(sql, _sqlcep, ref e, true, false);

            OutParameter = e;

            return result;
        }

        /// <summary>
        /// For direction 2 the delete also filters on cmd_direct. For any other value it removes
        /// every row with that last_id, whatever its direction. OutParameter is set only when a row
        /// was deleted; on zero rows it keeps its earlier value.
        /// </summary>
        public bool DelCmd(string lastid, int cmddirect)
        {
            bool result = false;
            string e = "";
            string sql = "";
            SqlCeParameter[] _sqlcep = new SqlCeParameter[2];
            //cmddirect==1为表示下发指令，cmddirect==2表示基站上级指令。
            if (cmddirect == 2)
            {
                sql = "delete from sendcmdtobasehall where last_id=@last_id AND cmd_direct=@cmd_direct";
                _sqlcep[0] = new SqlCeParameter("@last_id", StringConvert.str2int64(lastid));
                _sqlcep[1] = new SqlCeParameter("@cmd_direct", cmddirect);
            }
            else
            {
                sql = "delete from sendcmdtobasehall where last_id=@last_id";
                _sqlcep[0] = new SqlCeParameter("@last_id", StringConvert.str2int64(lastid));
                _sqlcep[1] = new SqlCeParameter("@cmd_direct", cmddirect);
            }

            SqlDB o = new SqlDB();
            if (o.ExecNonQuerySql(sql, _sqlcep, ref e) >= 1)
            {
                OutParameter = e;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// With realDel false, rows are kept but marked with chat_flag=1 and the current time.
        /// Outside direction 2, last_id is also set to 0. For example, lastid "42" with cmddirect 1
        /// rewrites every row having last_id 42 to last_id 0, so IsCmdExistInDb(42) and later
        /// deletes by 42 no longer find it.
        /// </summary>
        public bool DelCmdV2(string lastid, int cmddirect, bool realDel = false)
        {
            bool result = false;
            string e = "";
            string sql = "";
            SqlCeParameter[] _sqlcep = new SqlCeParameter[2];
            //cmddirect==1为表示下发指令，cmddirect==2表示基站上级指令。
            if (cmddirect == 2)
            {
                if (realDel)
                    sql = "delete from sendcmdtobasehall where last_id=@last_id AND cmd_direct=@cmd_direct";
                else
                    sql = "update sendcmdtobasehall set chat_flag=1,chat_datetime=GETDATE() where last_id=@last_id AND cmd_direct=@cmd_direct";
                _sqlcep[0] = new SqlCeParameter("@last_id", StringConvert.str2int64(lastid));
                _sqlcep[1] = new SqlCeParameter("@cmd_direct", cmddirect);
            }
            else
            {
                if (realDel)
                    sql = "delete from sendcmdtobasehall where last_id=@last_id";
                else
                    sql = "update sendcmdtobasehall set last_id=0,chat_flag=1,chat_datetime=GETDATE() where last_id=@last_id";
                _sqlcep[0] = new SqlCeParameter("@last_id", StringConvert.str2int64(lastid));
                _sqlcep[1] = new SqlCeParameter("@cmd_direct", cmddirect);
            }

            SqlDB o = new SqlDB();
            if (o.ExecNonQuerySql(sql, _sqlcep, ref e) >= 1)
            {
                OutParameter = e;
                result = true;
            }
            return result;
        }

        //清除n天前的指令
        public bool ClearExpiredCmd(int nExpireDays) {
            // Clears rows of direction 1 and direction 2 whose cmddatetime is at or before
            // GETDATE() minus nExpireDays, using two statements that share one parameter array.
            bool bRet = false;
            string e = "";
            string sql_1d = " DELETE FROM sendcmdtobasehall WHERE cmd_direct=1 AND cmddatetime<=(select GETDATE() - @nExpireDays) ";
            SqlCeParameter[] _sqlcep = new SqlCeParameter[1]
            {
                new SqlCeParameter("@nExpireDays",nExpireDays)
            };

            SqlDB sdb = new SqlDB();
            if (sdb.ExecNonQuerySql(sql_1d, _sqlcep, ref e) >= 1)
                bRet = true;
            else
                bRet = false;

            string sql_2d = " DELETE FROM sendcmdtobasehall WHERE cmd_direct=2 AND cmddatetime<=(select GETDATE() - @nExpireDays) ";
            // Whatever this second delete does, the value returned is bRet from the first delete.
            // If direction 1 had no old rows, the result is false even when direction 2 rows were
            // removed.
            if (sdb.ExecNonQuerySql(sql_2d, _sqlcep, ref e) >= 1)
            {
                if (bRet == true)
                    return true;
            }
            return bRet;
        }

        /// <summary>
        /// Runs a trivial "select 1" through ExecNonQuerySql and returns true when the reported
        /// count is zero or more.
        /// </summary>
        public bool ReDocmd() {
            bool bRet = false;
            string e = "";
            string sql = " select 1";
            SqlDB sdb = new SqlDB();
            if (sdb.ExecNonQuerySql(sql, null, ref e) >= 0)
                bRet = true;
            else
                bRet = false;

            return bRet;
        }

        public bool FailCmd(string lastid, int cmddirect)
        {
            bool result = false;
            string e = "";
            string sql = "";
            // The third slot is filled after the branch because both SQL texts use @cmd_result.
            SqlCeParameter[] _sqlcep = new SqlCeParameter[3];
            //cmddirect==1为表示下发指令，cmddirect==2表示基站上级指令。
            if (cmddirect == 2)
            {
                sql = "update sendcmdtobasehall set cmd_result=@cmd_result where last_id=@last_id AND cmd_direct=@cmd_direct";
                _sqlcep[0] = new SqlCeParameter("@last_id", StringConvert.str2int64(lastid));
                _sqlcep[1] = new SqlCeParameter("@cmd_direct", cmddirect);
            }
            else
            {
                sql = "update sendcmdtobasehall set cmd_result=@cmd_result where last_id=@last_id";
                _sqlcep[0] = new SqlCeParameter("@last_id", StringConvert.str2int64(lastid));
                _sqlcep[1] = new SqlCeParameter("@cmd_direct", cmddirect);
            }
            // Setting cmd_result to -1 makes the row non-NULL, so QueryCmd, which selects only
            // rows with cmd_result NULL, no longer returns it.
            _sqlcep[2] = new SqlCeParameter("@cmd_result", -1);


            SqlDB o = new SqlDB();
            // As in DelCmd, the match is by last_id alone unless cmddirect is 2. OutParameter
            // changes only when a row was updated.
            if (o.ExecNonQuerySql(sql, _sqlcep, ref e) >= 1)
            {
                OutParameter = e;
                result = true;
            }
            return result;
        }
    }
}
