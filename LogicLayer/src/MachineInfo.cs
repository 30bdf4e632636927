/*
 * Keeps machine registration records in a local SQL CE database. It registers, updates,
 * unregisters and reassigns machines against shop codes, enforces registered-count limits, flags
 * and clears download updates, and reads or sets the per-shop netmode and allowjr values. Each
 * public method other than the constructor builds parameterized SQL, runs it through its own SqlDB
 * and returns a bool; most methods put their text result or error in the inherited OutParameter.
 * RegisterMachine and RegisterMachineV3 look up regshop first and hand existing registrations to
 * UpdateMachine or UpdateMachineV2. Otherwise they check the signed limit, queue the insert and
 * its side updates, and commit them in one ExecSQLTran call. SystemConfig.unittype selects
 * branches throughout, with "0" skipping the limit checks and side updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Utility;
using Database;
using SystemConfignamespace;
using System.Data.SqlServerCe;
using System.Data;
using Win32API;
using RemoteClassAgent;
using SystemDicts;
using Newtonsoft.Json;

namespace LogicLayer
{
    /// <summary>
    /// Holds no state of its own beyond what BussLogicBase supplies. Every method creates a new
    /// SqlDB, so statements queued with AddSQL in one call never carry over to another call,
    /// including nested calls such as RegisterMachine into UpdateMachine.
    /// </summary>
    public class MachineInfo : BussLogicBase
    {
        public MachineInfo()
        {

        }

        /// <summary>
        /// Derives the value stored in regshop.cryptoinfo. It AES-encrypts pwdStr under key with
        /// AESCrypto.AESEncrypt, then hashes the encrypted text with HashCode.StrToMD5.
        /// Registration passes the machine code as pwdStr and the MD5 of the shop code as key, so
        /// the stored value changes when either input changes.
        /// </summary>
        private string getpwd(string pwdStr,string key)
        {
            string cryptoinf = AESCrypto.AESEncrypt(pwdStr,key);
            key = "";
            return HashCode.StrToMD5(cryptoinf);
        }

        /// <summary>
        /// Returns the machineinfo query result through ExecQuerySql, formatted by the inherited
        /// bXmlFormat and bWithSchema flags. Only the error text is copied into OutParameter here.
        /// </summary>
        public bool GetMachineInfo()
        {
            bool b = false;
            string errinfo = "";
            string sql ="select * from machineinfo";
            SqlDB sqldb = new SqlDB();
            b = sqldb.ExecQuerySql(sql, null, ref errinfo, bXmlFormat,bWithSchema);
            this.OutParameter = errinfo;
            return b;


        }

        /// <summary>
        /// The return value only says whether the lookup ran without an exception. The registration
        /// answer itself is in OutParameter, as "1\r\n" when a regshop row exists for the code and
        /// "0\r\n" otherwise, so callers must read OutParameter rather than the bool.
        /// </summary>
        public bool MachineIsRegister(string machinecode)
        {
            try
            {
                string errinfo = "";
                this.OutParameter = "";
                string sql ="select * from regshop where machinecode=@machinecode";
                SqlCeParameter[] param ={ new SqlCeParameter("@machinecode",machinecode)};

                SqlDB sqldb = new SqlDB();
                DataTable dt = sqldb.ExecQuerySqlLocal(sql, param, ref errinfo);

                // A null table, which means the query failed, is reported as "not registered"
                // because errinfo is never checked.
                if (dt != null && dt.Rows.Count > 0)
                {
                    this.OutParameter = "1" + "\r\n";
                    Console.WriteLine(string.Format("机器号码为[{0}]已经登记", machinecode));
                    return true;
                }
                else
                {
                    this.OutParameter = "0" + "\r\n";
                    Console.WriteLine(string.Format("机器号码为[{0}]没有登记", machinecode));
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Only an exception yields false, with an ERROR= prefixed message that callers can
                // tell apart from the 1 or 0 answer.
                this.OutParameter = string.Format("ERROR=程序遇到错误[{0}]" + "\r\n",ex.Message);
                return false;
            }


        }

        /// <summary>
        /// Outputs regcnt from the first systemconfig row through SetOutValue. When there is no
        /// row, or the query fails, the output stays "0" and the method still returns true.
        /// </summary>
        public bool GetRegUserNum()
        {
            try
            {
                string errinfo = "";
                string sql = "select regcnt from systemconfig";
                SqlDB sqldb = new SqlDB();
                int nregusernum=0;
                DataTable dt = sqldb.ExecQuerySqlLocal(sql,null, ref errinfo);

                if (dt != null && dt.Rows.Count > 0)
                {
                    nregusernum = StringConvert.str2int32(dt.Rows[0][0].ToString());
                }

                this.SetOutValue(nregusernum.ToString());
                return true;
            }
            catch (Exception ex)
            {
                this.SetOutValue(ex.Message);
                return false;
            }
        
        }

        /// <summary>
        /// Called by RegIsLegal when a count breaks its limit. It removes the
        /// SystemConfig.dbbackpath directory and DBSet\Config.ini under the application base
        /// directory. An exception here, for example a missing DBSet directory for File.Delete,
        /// reaches the caller's catch and turns its result into false.
        /// </summary>
        private void delMarkFile()
        {
            CommonUtil.DelectDir(SystemConfig.dbbackpath);
            File.Delete(AppDomain.CurrentDomain.BaseDirectory + "\\DBSet\\Config.ini");
        }


        /// <summary>
        /// 查询机器是否合法
        /// </summary>
        /// <returns></returns>
        public bool RegIsLegal()
        {
            // Runs three limit checks in order and stops at the first one that fails. Each breach
            // writes cryptoinfo='1' into systemconfig, calls delMarkFile and returns false. True
            // is returned only when all three pass.
            try
            {
                string errinfo = "";

                //统计当前机器注册的人数
                string sql = "select regcnt from systemconfig";
                SqlDB sqldb = new SqlDB();
                int nregnum = 0;
                DataTable dt = sqldb.ExecQuerySqlLocal(sql, null, ref errinfo);

                // An empty or failed systemconfig query returns false without marking anything or
                // deleting files.
                if (dt != null && dt.Rows.Count > 0)
                {
                    nregnum = StringConvert.str2int32(dt.Rows[0][0].ToString());
                    // The test is strictly greater than. For example, regcnt 5 with usernumber 5
                    // passes, while regcnt 6 triggers the marking.
                    if (nregnum > SystemConfig.usernumber)
                    {
                        string delsql = "update systemconfig set cryptoinfo='1'";
                        string errinfo2 = "";
                        // The result and errinfo2 are ignored, so delMarkFile runs even if this
                        // update failed.
                        sqldb.ExecNonQuerySql(delsql, null, ref errinfo2);
                        delMarkFile();
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                //统计当前店机器注册台数
                sql = "select count(*) from uregedshop";
                // count(*) always yields one row, so the else branch below is reached only when
                // the query itself fails and dt is null.
                dt = sqldb.ExecQuerySqlLocal(sql, null, ref errinfo);
                if (dt != null && dt.Rows.Count > 0)
                {
                    nregnum = StringConvert.str2int32(dt.Rows[0][0].ToString());
                    // uregedshop rows are compared against SystemConfig.appnumber, with equality
                    // still allowed.
                    if (nregnum > SystemConfig.appnumber)
                    {
                        string delsql = "update systemconfig set cryptoinfo='1'";
                        string errinfo3 = "";
                        sqldb.ExecNonQuerySql(delsql, null, ref errinfo3);
                        delMarkFile();
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                //统计当前台机器注册台数
                sql = "select count(*) from cregedshop";
                // cregedshop is checked against the same appnumber limit, not a separate one.
                dt = sqldb.ExecQuerySqlLocal(sql, null, ref errinfo);
                if (dt != null && dt.Rows.Count > 0)
                {
                    nregnum = StringConvert.str2int32(dt.Rows[0][0].ToString());
                    if (nregnum > SystemConfig.appnumber)
                    {
                        string delsql = "update systemconfig set cryptoinfo='1'";
                        string errinfo4 = "";
                        sqldb.ExecNonQuerySql(delsql, null, ref errinfo4);

                        delMarkFile();
                        return false;
                    }
                }
                else
                {
                    return false;
                }


            }
            catch (Exception ex)
            {
                this.OutParameter = ex.Message;
                return false;
            }

            return true;
        }



        /// <summary>
        /// 单店机器注册
        /// </summary>
        /// <param name="strMachineCode"></param>
        /// <param name="strRemark"></param>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool RegisterMachine(string strMachineCode, string strRemark, string shopcode,string localinfo)
        {
            // Registers strMachineCode for shopcode. Existing registrations are routed to
            // UpdateMachine, and new ones are inserted into regshop together with side updates in
            // one ExecSQLTran call. It returns false with a message in OutParameter on rejection,
            // failure or exception.
            bool b = false;
            string errinfo = "";
            try
            {
                //验证识记号与店代码
                string regdate = StringDealer.GetSubItemValue_sx(localinfo,0);
                string machinetype = StringDealer.GetSubItemValue_sx(localinfo, 1);
                //2为后台 1为其它
                int nmachinetype = 1;
                // Only shop code "00" produces machine type 2. Every other code, "99" included, is
                // type 1. The type decides which limit and count are used further down.
                if (shopcode.Equals("00"))
                {
                    nmachinetype = 2;
                }
                else
                {
                    nmachinetype = 1;
                }
                string md5shopcode = HashCode.StrToMD5(shopcode);
                // Worked order: shopcode "12" is hashed to MD5 first, and that hash is the AES key
                // applied to the machine code before the final MD5.
                string cryptoinfo = getpwd(strMachineCode, md5shopcode);
                SqlDB sqldb = new SqlDB();
                // The per-shop check is skipped for "00" and "99". Only the first regshop row for
                // the shop is compared.
                if (!shopcode.Equals("00") && !shopcode.Equals("99"))
                {
                    string sql2 = "select cryptoinfo,machinecode from regshop where shopcode=@shopcode";
                    SqlCeParameter[] sqlparam ={ new SqlCeParameter("@shopcode",shopcode)};

                    DataTable dt2= sqldb.ExecQuerySqlLocal(sql2, sqlparam, ref errinfo);
                    if (dt2 != null && dt2.Rows.Count >= 1)
                    {
                        // When the shop already has a different machine, only unittype "1" rejects
                        // the request; other unit types fall through and may add a second machine
                        // for the shop. When the shop's machine is the same one, the call becomes
                        // an update.
                        if (dt2.Rows[0]["machinecode"].ToString() != strMachineCode)
                        {
                            if (SystemConfig.unittype == "1")
                            {
                                this.OutParameter = string.Format("店号为[{0}]的客户端已经登记过,不能再次登记", shopcode);
                                return false;
                            }
                        }
                        else
                        {
                            return UpdateMachine(strMachineCode, strRemark, shopcode,regdate);
                        }

                    }
                }

                //如果已经注册了则修改
                string sql3 = "select cryptoinfo from regshop where machinecode=@machinecode";
                SqlCeParameter[] param ={ new SqlCeParameter("@machinecode",strMachineCode) };

                DataTable dt = sqldb.ExecQuerySqlLocal(sql3, param, ref errinfo);

                if (dt != null && dt.Rows.Count >= 1)
                {
                    return UpdateMachine(strMachineCode, strRemark, shopcode,regdate);
                }

                // The limit check applies to every unit type except "0".
                if (SystemConfig.unittype != "0")
                {
                    int nregtype=2;
                    int nregnum = 0;
                    string updatetm = "";
                    if (nmachinetype == 1)
                    {
                        // md5shopcode is reused here to hold the stored signature that ValidateMd5
                        // checks together with the limit and updatetm. Type 1 machines use
                        // shopregsv and regcnt; type 2 uses adminregsv and appnumber.
                        md5shopcode = SystemConfig.shopregsv;
                        nregtype = 2;
                        sql3 = "select regcnt,updatetm from systemconfig";
                    }
                    else
                    {
                        md5shopcode = SystemConfig.adminregsv;
                        nregtype = 1;
                        sql3 = "select appnumber,updatetm from systemconfig";
                    }

                    DataTable dt3 = sqldb.ExecQuerySqlLocal(sql3, null, ref errinfo);

                    if (dt3 != null && dt3.Rows.Count >= 1)
                    {
                        // nregtype now holds the limit read from systemconfig, which replaces the
                        // defaults set above. A missing row makes the limit 0 with an empty
                        // updatetm.
                        nregtype = StringConvert.str2int32(dt3.Rows[0][0].ToString());
                        updatetm =dt3.Rows[0]["updatetm"].ToString();
                    }
                    else
                    {
                        nregtype = 0;
                        updatetm = "";
                    }

                    if (nmachinetype == 1)
                    {
                        // Type 1 counts all regshop rows; type 2 counts uregedshop rows.
                        sql3 = "select count(*) from regshop";
                    }
                    else
                    {
                        sql3 = "select count(*) from uregedshop";
                    }

                    DataTable dt4= sqldb.ExecQuerySqlLocal(sql3, null, ref errinfo);

                    if (dt4 != null && dt4.Rows.Count >= 1)
                    {
                        nregnum = StringConvert.str2int32(dt4.Rows[0][0].ToString());
                    }

                    // The signature is checked before the count, so a tampered limit is reported
                    // even when the count is below it.
                    if (!SystemConfigMd5.ValidateMd5(md5shopcode, nregtype.ToString(),updatetm))
                    {
                        OutParameter = string.Format("注册码被修改{0}", "");
                        return false;
                    }

                    // Greater-or-equal leaves no room once the count reaches the limit. For
                    // example, a limit of 3 with 3 rows rejects, while 2 rows allows a fourth
                    // registration.
                    if (nregnum >= nregtype)
                    {
                        OutParameter = string.Format("系统注册台数为{0},不能再注册", nregtype);
                        return false;
                    }
                }

                // Returns 0 when shopsv2 has no row for the shop.
                long sysshopid = GetShopMainId(shopcode);

                // softver and dbver are inserted as the fixed literals '0.0.0' and '0'.
                // RegisterMachineV3 stores the supplied values instead.
                sql3 = "insert into regshop (machinecode,cryptoinfo,remark,shopcode,machinetype,netmode,softver,dbver) values(@machinecode,@cryptoinfo,@remark,@shopcode,@machinetype,@netmode,'0.0.0','0')";


                SqlCeParameter[] param3 =
			    {
				    new SqlCeParameter("@machinecode",strMachineCode),
                    new SqlCeParameter("@cryptoinfo",cryptoinfo),
                    new SqlCeParameter("@remark",strRemark),
                    new SqlCeParameter("@shopcode",shopcode),
                    new SqlCeParameter("@machinetype",nmachinetype),
                    new SqlCeParameter("@netmode",StringConvert.str2int8(machinetype))
			    };

                // Nothing has been written yet. This insert and the updates queued below are all
                // executed together at ExecSQLTran.
                sqldb.AddSQL(sql3, param3);

                if (SystemConfig.unittype != "0")
                {
                    string getipsql = "";
                    SqlCeParameter[] existparam ={ new SqlCeParameter("@machinecode",strMachineCode) };
                    // IsExistRecord runs immediately, outside the queued batch. If a row for the
                    // machine has netmode other than 1, only netmode is set. Otherwise cryptoinfo
                    // is also set to '1'.
                    if (CommonTool.IsExistRecord("select * from shopbase where netmode<>1 and machinecode=@machinecode", existparam))
                    {
                        getipsql = "update shopbase set netmode=1 where machinecode=@machinecode";
                    }
                    else
                    {
                        getipsql = "update shopbase set netmode=1,cryptoinfo='1' where machinecode=@machinecode";
                    }

                 

                    SqlCeParameter[] sqlparam4 ={ 
                                              new SqlCeParameter("@shopcode",shopcode),
                                              new SqlCeParameter("@machinecode",strMachineCode),
                                              new SqlCeParameter("@sysshopid",sysshopid),
                                              new SqlCeParameter("@localip",regdate)
                                          };

                    sqldb.AddSQL(getipsql, sqlparam4);



               



                    // Resets adnum to 0 on the shreginfo row of this shop.
                    string getipsql2 = "update shreginfo set adnum=0 where shopcode=@shopcode";
                    SqlCeParameter[] sqlparam5 ={ new SqlCeParameter("@shopcode",shopcode) };
                    sqldb.AddSQL(getipsql2, sqlparam5);


                    // The server address is refreshed only outside the trial version, and only
                    // when the machine being registered is the local one.
                    if (!SystemConfig.IsTrialVersion() && strMachineCode ==MachineCode.GetLocalMachineCode())
                    {
                        string retinfo = "";
                        // Returning here skips ExecSQLTran, so the regshop insert and every other
                        // queued statement are discarded.
                        if (!UserAPI.getwarename(out retinfo))
                        {
                            OutParameter = "设置服务器IP表失败";
                            Log.Error("SP", "设置服务器IP表失败");
                            return false;
                        }


                        string getipsql3 = "update svrinfo set svripaddr=@svripaddr where machinecode=@machinecode";
                        SqlCeParameter[] sqlparam6 ={ 
                                              new SqlCeParameter("@svripaddr",retinfo),
                                              new SqlCeParameter("@machinecode",strMachineCode)
                                          };
                        sqldb.AddSQL(getipsql3, sqlparam6);
                    }
                }

                  // The queued statements are executed together, and on failure the error text
                  // goes to OutParameter.
                  b = sqldb.ExecSQLTran(ref errinfo);
                if (!b)
                {
                    this.OutParameter = errinfo;
                    Console.WriteLine("注册失败:{0}", errinfo);
                }
                else
                {
                    Console.WriteLine("注册成功");
                }



            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                Console.WriteLine("注册失败:{0}", OutParameter);
                b = false;
            }

            return b;
        }

        /// <summary>
        /// 获取门店系统ID
        /// </summary>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        private long GetShopMainId(string shopcode)
        {
           string strerr="";  
        
           string getsql = "select sysshopid from shopsv2 where shopcode=@shopcode";
           SqlCeParameter[] param ={ new SqlCeParameter("@shopcode",shopcode) };
           SqlDB sqldb = new SqlDB();
           DataTable dt = sqldb.ExecQuerySqlLocal(getsql, param, ref strerr);

           if (dt == null ||dt.Rows.Count == 0)
           {
               return 0;
           }

           return StringConvert.str2int64(dt.Rows[0]["sysshopid"].ToString());

                
        }

        /// <summary>
        /// 获取机器ID
        /// </summary>
        /// <returns></returns>
        public bool GetMachineId()
        {
            string errinfo = "";
            string getsql = string.Format("select * from machineinfo");
            SqlDB sqldb = new SqlDB();
            DataTable dt = sqldb.ExecQuerySqlLocal(getsql, null, ref errinfo);

            if (dt == null || dt.Rows.Count == 0)
            {
                OutParameter="";
                return false;
            }

            OutParameter = dt.Rows[0]["machinecode"].ToString();
            return true;

        }


        /// <summary>
        /// 单店机器注册
        /// </summary>
        /// <param name="strMachineCode"></param>
        /// <param name="strRemark"></param>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool RegisterMachineV2(string strMachineCode, string strRemark, string shopcode, string strLocalIp,string softVer,string dbVer)
        {
            // Always passes bMultReg true, so the unittype "1" one-machine-per-shop rejection
            // never applies on this path. strLocalIp is handed on as localinfo and split into
            // items 0 and 1 there.
            return RegisterMachineV3(strMachineCode, strRemark, shopcode, strLocalIp, softVer, dbVer, true);
        }

        /// <summary>
        /// Follows the same flow as RegisterMachine, with three differences. An unitopen row is
        /// required for ordinary shop codes, bMultReg controls the one-machine-per-shop rejection,
        /// and the supplied softVer and dbVer are stored through the insert or through
        /// UpdateMachineV2.
        /// </summary>
        public bool RegisterMachineV3(string strMachineCode, string strRemark, string shopcode, string localinfo, string softVer, string dbVer,bool bMultReg = true)
        {
            bool b = false;
            string errinfo = "";
            try
            {
                //验证识记号与店代码
                string regdate = StringDealer.GetSubItemValue_sx(localinfo, 0);
                string machinetype = StringDealer.GetSubItemValue_sx(localinfo, 1);
                //2为后台 1为其它
                int nmachinetype = 1;
                if (shopcode.Equals("00"))
                {
                    nmachinetype = 2;
                }
                else
                {
                    nmachinetype = 1;
                }
                string md5shopcode = HashCode.StrToMD5(shopcode);
                string cryptoinfo = getpwd(strMachineCode, md5shopcode);
                SqlDB sqldb = new SqlDB();

                //电店判断是否已经开通
                if (!shopcode.Equals("00") && !shopcode.Equals("99"))
                {
                    // For unit types other than "0", a shop code other than "00" or "99" needs an
                    // unitopen row before any regshop lookup is made.
                    if (SystemConfig.unittype != "0")
                    {
                        string opensql = "select * from unitopen where shopcode=@shopcode";
                        SqlCeParameter[] openparam ={ new SqlCeParameter("@shopcode",shopcode) };
                        if (!CommonTool.IsExistRecord(opensql, openparam))
                        {
                            OutParameter = string.Format("未开通电店:[{0}]", shopcode);
                            return false;
                        }
                    }

                    string selmachinesql = "select cryptoinfo,machinecode from regshop where shopcode=@shopcode";
                    SqlCeParameter[] sqlparam ={ new SqlCeParameter("@shopcode",shopcode)};

                    DataTable dt2 = sqldb.ExecQuerySqlLocal(selmachinesql, sqlparam, ref errinfo);
                    if (dt2 != null && dt2.Rows.Count >= 1)
                    {
                        if (dt2.Rows[0]["machinecode"].ToString() != strMachineCode)
                        {
                            // With the default bMultReg of true this branch never rejects, so a
                            // shop may gain additional machines.
                            if (SystemConfig.unittype == "1" && !bMultReg)
                            {
                                this.OutParameter = string.Format("店号为[{0}]的客户端已经登记过,不能再次登记", shopcode);
                                return false;
                            }
                        }
                        else
                        {
                            // A re-registration of the same machine updates the version columns
                            // through UpdateMachineV2 instead of inserting a row.
                            return UpdateMachineV2(strMachineCode, strRemark, shopcode, regdate, softVer, dbVer);
                        }

                    }
                }

                //如果已经注册了则修改
                string sql3 = "select cryptoinfo from regshop where machinecode=@machinecode";
                SqlCeParameter[] param ={ new SqlCeParameter("@machinecode",strMachineCode) };

                DataTable dt = sqldb.ExecQuerySqlLocal(sql3, param, ref errinfo);

                if (dt != null && dt.Rows.Count >= 1)
                {
                    return UpdateMachineV2(strMachineCode, strRemark, shopcode, regdate, softVer, dbVer);
                }

                if (SystemConfig.unittype != "0")
                {
                    int nregtype = 2;
                    int nregnum = 0;
                    string updatetm = "";
                    if (nmachinetype == 1)
                    {
                        // The limit logic matches RegisterMachine: type 1 uses shopregsv, regcnt
                        // and the regshop count, and type 2 uses adminregsv, appnumber and the
                        // uregedshop count.
                        md5shopcode = SystemConfig.shopregsv;
                        nregtype = 2;
                        sql3 = "select regcnt,updatetm from systemconfig";
                    }
                    else
                    {
                        md5shopcode = SystemConfig.adminregsv;
                        nregtype = 1;
                        sql3 = "select appnumber,updatetm from systemconfig";
                    }

                    DataTable dt3 = sqldb.ExecQuerySqlLocal(sql3, null, ref errinfo);

                    if (dt3 != null && dt3.Rows.Count >= 1)
                    {
                        nregtype = StringConvert.str2int32(dt3.Rows[0][0].ToString());
                        updatetm = dt3.Rows[0]["updatetm"].ToString();
                    }
                    else
                    {
                        nregtype = 0;
                        updatetm = "";
                    }

                    if (nmachinetype == 1)
                    {
                        sql3 = "select count(*) from regshop";
                    }
                    else
                    {
                        sql3 = "select count(*) from uregedshop";
                    }

                    DataTable dt4 = sqldb.ExecQuerySqlLocal(sql3, null, ref errinfo);

                    if (dt4 != null && dt4.Rows.Count >= 1)
                    {
                        nregnum = StringConvert.str2int32(dt4.Rows[0][0].ToString());
                    }

                    if (!SystemConfigMd5.ValidateMd5(md5shopcode, nregtype.ToString(), updatetm))
                    {
                        OutParameter = string.Format("注册码被修改{0}", "");
                        return false;
                    }

                    // Worked example: appnumber 1 with one uregedshop row blocks a second "00"
                    // registration.
                    if (nregnum >= nregtype)
                    {
                        OutParameter = string.Format("系统注册台数为{0},不能再注册", nregtype);
                        return false;
                    }
                }

                long sysshopid = GetShopMainId(shopcode);

                // Unlike RegisterMachine, this insert stores the caller's softVer and dbVer.
                sql3 = "insert into regshop (machinecode,cryptoinfo,remark,shopcode,machinetype,netmode,softver,dbver) values(@machinecode,@cryptoinfo,@remark,@shopcode,@machinetype,@netmode,@softver,@dbver)";


                SqlCeParameter[] param3 =
			    {
				    new SqlCeParameter("@machinecode",strMachineCode),
                    new SqlCeParameter("@cryptoinfo",cryptoinfo),
                    new SqlCeParameter("@remark",strRemark),
                    new SqlCeParameter("@shopcode",shopcode),
                    new SqlCeParameter("@machinetype",nmachinetype),
                    new SqlCeParameter("@softver",softVer),
                    new SqlCeParameter("@dbver",dbVer),
                    new SqlCeParameter("@netmode",StringConvert.str2int8(machinetype))
			    };

                sqldb.AddSQL(sql3, param3);

                if (SystemConfig.unittype != "0")
                {
                    string getipsql = "";
                    SqlCeParameter[] existparam ={ new SqlCeParameter("@machinecode",strMachineCode) };
                    if (CommonTool.IsExistRecord("select * from shopbase where netmode<>1 and machinecode=@machinecode", existparam))
                    {
                        getipsql = "update shopbase set netmode=1 where machinecode=@machinecode";
                    }
                    else
                    {
                        getipsql = "update shopbase set netmode=1,cryptoinfo='1' where machinecode=@machinecode";
                    }



                    SqlCeParameter[] sqlparam4 ={ 
                                              new SqlCeParameter("@shopcode",shopcode),
                                              new SqlCeParameter("@machinecode",strMachineCode),
                                              new SqlCeParameter("@localip",regdate),
                                              new SqlCeParameter("@sysshopid",sysshopid)
                                          };

                    sqldb.AddSQL(getipsql, sqlparam4);


                    string getipsql2 = "update shreginfo set adnum=0 where shopcode=@shopcode";
                    SqlCeParameter[] sqlparam5 ={ new SqlCeParameter("@shopcode",shopcode) };
                    sqldb.AddSQL(getipsql2, sqlparam5);


                    // A failure of getwarename returns before ExecSQLTran, so none of the queued
                    // statements is written.
                    if (!SystemConfig.IsTrialVersion() && strMachineCode == MachineCode.GetLocalMachineCode())
                    {
                        string retinfo = "";
                        if (!UserAPI.getwarename(out retinfo))
                        {
                            OutParameter = "设置服务器IP表失败";
                            Log.Error("SP", "设置服务器IP表失败");
                            return false;
                        }


                        string getipsql3 = "update svrinfo set svripaddr=@svripaddr where machinecode=@machinecode";
                        SqlCeParameter[] sqlparam6 ={ 
                                              new SqlCeParameter("@svripaddr",retinfo),
                                              new SqlCeParameter("@machinecode",strMachineCode)
                                          };
                        sqldb.AddSQL(getipsql3, sqlparam6);
                    }
                }

                // Commits the insert and side updates together, and on failure copies errinfo into
                // OutParameter.
                b = sqldb.ExecSQLTran(ref errinfo);
                if (!b)
                {
                    this.OutParameter = errinfo;
                    Console.WriteLine("注册失败:{0}", errinfo);
                }
                else
                {
                    Console.WriteLine("注册成功");
                }
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                Console.WriteLine("注册失败:{0}", OutParameter);
                b = false;
            }

            return b;
        }

        /// <summary>
        /// 修改机器信息
        /// </summary>
        /// <param name="strMachineCode"></param>
        /// <param name="strRemark"></param>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool UpdateMachine(string strMachineCode, string strRemark, string shopcode,string strLocalIp)
        {
            bool b = false;
            string errinfo = "";
            try
            {
                SqlDB sqldb = new SqlDB();
                string sql = "update machineinfo set machinecode= @machinecode,remark=@remark,shopcode=@shopcode";
                SqlCeParameter[] param ={ 
                                          new SqlCeParameter("@machinecode",strMachineCode),
                                          new SqlCeParameter("@remark",strRemark),
                                          new SqlCeParameter("@shopcode",shopcode)};

                sqldb.AddSQL(sql, param);

                string sql2 = "update shopbase set machinecode=@machinecode,localip=@localip where shopcode=@shopcode";
                SqlCeParameter[] params2 ={
                                          new SqlCeParameter("@shopcode",shopcode), 
                                          new SqlCeParameter("@machinecode",strMachineCode),
                                          new SqlCeParameter("@localip",strLocalIp)
                                          };

                sqldb.AddSQL(sql2, params2);

                b = sqldb.ExecSQLTran(ref errinfo);
                if (!b)
                {
                    this.OutParameter = errinfo;
                }
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                b = false;
            }

            return b;
        }

        /// <summary>
        /// Same as UpdateMachine, but the machineinfo update also writes softver and dbver. It also
        /// has no WHERE clause, so it affects every machineinfo row.
        /// </summary>
        public bool UpdateMachineV2(string strMachineCode, string strRemark, string shopcode, string strLocalIp, string softVer, string dbVer)
        {
            bool b = false;
            string errinfo = "";
            try
            {
                SqlDB sqldb = new SqlDB();
                string sql = "update machineinfo set machinecode= @machinecode,remark=@remark,shopcode=@shopcode,softver=@softver,dbver=@dbver";
                SqlCeParameter[] param ={ 
                                          new SqlCeParameter("@machinecode",strMachineCode),
                                          new SqlCeParameter("@remark",strRemark),
                                          new SqlCeParameter("@softver",softVer),
                                          new SqlCeParameter("@dbver",dbVer),
                                          new SqlCeParameter("@shopcode",shopcode)};

                sqldb.AddSQL(sql, param);

                string sql2 = "update shopbase set machinecode=@machinecode,localip=@localip where shopcode=@shopcode";
                SqlCeParameter[] params2 ={
                                          new SqlCeParameter("@shopcode",shopcode), 
                                          new SqlCeParameter("@machinecode",strMachineCode),
                                          new SqlCeParameter("@localip",strLocalIp)
                                          };

                sqldb.AddSQL(sql2, params2);

                b = sqldb.ExecSQLTran(ref errinfo);
                if (!b)
                {
                    this.OutParameter = errinfo;
                }
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                b = false;
            }

            return b;
        }



        /// <summary>
        /// Unlike the update methods above, this targets only the machineinfo rows whose
        /// machinecode matches, and changes nothing but the two version columns.
        /// </summary>
        public bool UpdateVersion(string strMachineCode,  string softVer, string dbVer)
        {
            bool b = false;
            string errinfo = "";
            try
            {
                SqlDB sqldb = new SqlDB();
                string sql = "update machineinfo set softver=@softver,dbver=@dbver where machinecode=@machinecode";
                SqlCeParameter[] param ={ 
                                          new SqlCeParameter("@machinecode",strMachineCode),
                                          new SqlCeParameter("@softver",softVer),
                                          new SqlCeParameter("@dbver",dbVer)};

                sqldb.AddSQL(sql, param);

                b = sqldb.ExecSQLTran(ref errinfo);
                if (!b)
                {
                    this.OutParameter = errinfo;
                }
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                b = false;
            }

            return b;
        }


        /// <summary>
        /// 反注册门店
        /// </summary>
        /// <param name="strMachineCode"></param>
        /// <returns></returns>
        public bool UnRegisterMachine(string strMachineCode)
        {
            bool b = false;
            string errinfo = "";
            try
            {
                SqlDB sqldb = new SqlDB();
                string sql = "delete from regshop where machinecode=@machinecode";
                SqlCeParameter[] param ={ new SqlCeParameter("@machinecode",strMachineCode)};

                sqldb.AddSQL(sql, param);

                string sql2 = "update shopbase set machinecode=''  where machinecode=@machinecode";
                SqlCeParameter[] param2 ={ new SqlCeParameter("@machinecode",strMachineCode)};

                sqldb.AddSQL(sql2, param2);

                b = sqldb.ExecSQLTran(ref errinfo);
                if (!b)
                {
                    this.OutParameter = errinfo;
                }
            }
            catch (Exception ex)
            {
                // ex.ToString() places the full exception text, stack trace included, in
                // OutParameter, while most other methods use only ex.Message.
                OutParameter = ex.ToString();
                b = false;
            }

            return b;
        }


        /// <summary>
        /// 更换门店
        /// </summary>
        /// <param name="strMachineCode"></param>
        /// <returns></returns>
        public bool ChangeMachine(string shopcode, string strMachineCode)
        {
            bool b = false;
            string errinfo = "";
            try
            {
                SqlDB sqldb = new SqlDB();

                string sql = "update shopbase set machinecode='' where shopcode=@shopcode";
                SqlCeParameter[] param0 ={ new SqlCeParameter("@shopcode",shopcode)};
                sqldb.AddSQL(sql, param0);
                sql = "delete from regshop where machinecode=@machinecode";
                SqlCeParameter[] param ={ new SqlCeParameter("@machinecode",strMachineCode)};
                sqldb.AddSQL(sql, param);

                string sql2 = "update shopbase set machinecode=''  where machinecode=@machinecode";
                SqlCeParameter[] param2 ={ new SqlCeParameter("@machinecode",strMachineCode)};
                sqldb.AddSQL(sql2, param2);

                b = sqldb.ExecSQLTran(ref errinfo);


                if (!b)
                {
                    this.OutParameter = errinfo;
                }
            }
            catch (Exception ex)
            {
                OutParameter = ex.ToString();
                b = false;
            }

            return b;
        }


        /// <summary>
        /// 重新装店
        /// </summary>
        /// <param name="strMachineCode"></param>
        /// <returns></returns>
        public bool ReInstallShop(string  machinecode, string shopcode)
        {
            bool b = false;
            string errinfo = "";
            try
            {
                SqlDB sqldb = new SqlDB();
                if (SystemConfig.unittype != "0")
                {
                    string sql = "delete from regshop where machinecode=@machinecode";
                    SqlCeParameter[] param ={ new SqlCeParameter("@machinecode",machinecode)};
                    sqldb.AddSQL(sql, param);


                    string sql2 = "update shopbase set machinecode=''  where shopcode=@shopcode";
                    SqlCeParameter[] param2 ={ new SqlCeParameter("@shopcode", shopcode) };
                    sqldb.AddSQL(sql2, param2);

                    b = sqldb.ExecSQLTran(ref errinfo);
                    if (!b)
                    {
                        this.OutParameter = errinfo;
                    }
                }
                else
                {
                    // For unittype "0" it only logs and returns true, leaving the database
                    // unchanged.
                    Log.Error("SP", "不应执行这条语句");
                    return true;
                }

            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                b = false;
            }

            return b;
        }



        /// <summary>
        /// Sets downupdate to 1 and, after a successful commit, may notify the UI. IsCanUpdate and
        /// SetUpdateFinish read and clear downupdate in regshop, not in the table written here.
        /// </summary>
        public bool SetUpdate()
        {
            bool b = false;
            string errinfo = "";
            try
            {
                SqlDB sqldb = new SqlDB();
                string sql = "";

                // Standalone units flag updates in shopbase and others in machineinfo. Setting
                // downupdate to 1 here covers every row in the chosen table.
                if ( SystemConfig.unittype =="0")
                {
                    sql = "update shopbase set downupdate=1";
                }
                else
                {
                    sql = "update machineinfo set downupdate=1";
                }
                sqldb.AddSQL(sql, null);
                b = sqldb.ExecSQLTran(ref errinfo);
                if (!b)
                {
                    this.OutParameter = errinfo;
                }
                else
                {
                    if ((SystemConfig.unittype == "0"
                      || (SystemConfig.unittype == "1" && !SystemConfig.serverip.Equals("127.0.0.1"))))
                    {
                        Xml2Map xmlMap = new Xml2Map();
                        xmlMap.SetValue("FuncPara", "SendUpDateMsg");
                        CommonTool.UiSendData(xmlMap.ToXml());
                    }
                }
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                b = false;
            }

            return b;

        }
        /// <summary>
        /// True only when a regshop row for the machine has downupdate=1. A failed query also gives
        /// false, and OutParameter is not touched.
        /// </summary>
        public bool IsCanUpdate(string machinecode)
        {
            string errinfo = "";
            string sql = "SELECT * FROm regshop WHERE downupdate=1 AND machinecode=@machinecode";
            SqlCeParameter[] param ={ new SqlCeParameter("@machinecode",machinecode)};
            SqlDB sqldb = new SqlDB();
            DataTable dt = sqldb.ExecQuerySqlLocal(sql, param, ref errinfo);

            if (dt != null && dt.Rows.Count >= 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the regshop downupdate flag for one machine, so a later IsCanUpdate for that
        /// machine returns false.
        /// </summary>
        public bool SetUpdateFinish(string machinecode)
        {
            bool b = false;
            string errinfo = "";
            try
            {
                SqlDB sqldb = new SqlDB();
                string sql = "";

                sql = "update regshop set downupdate=0 where machinecode=@machinecode";

                SqlCeParameter[] param ={ new SqlCeParameter("@machinecode",machinecode)};

                sqldb.AddSQL(sql, param);
                b = sqldb.ExecSQLTran(ref errinfo);
                if (!b)
                {
                    this.OutParameter = errinfo;
                }

 
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                b = false;
            }

            return b;
        }

        /// <summary>
        /// A null or empty shopcode drops the WHERE clause, so allowjr is written to every shopbase
        /// row.
        /// </summary>
        public bool SetShopjrRight(string shopcode, string allowjr)
        {
            bool b = false;
            string errinfo = "";
            try
            {
                SqlDB sqldb = new SqlDB();
                string sql = "";
                List<SqlCeParameter> paramlist = new List<SqlCeParameter>();
                sql = "update shopbase set allowjr=@allowjr";
                paramlist.Add(new SqlCeParameter("@allowjr", allowjr));
                if (!string.IsNullOrEmpty(shopcode))
                {
                    sql += " where shopcode=@shopcode";
                    paramlist.Add(new SqlCeParameter("@shopcode", shopcode));
                }

                sqldb.AddSQL(sql, paramlist.ToArray());
                b = sqldb.ExecSQLTran(ref errinfo);
                if (!b)
                {
                    this.OutParameter = errinfo;
                }
                else
                {
                    // The UI is told about the new allowjr value only for unittype "0", and only
                    // after the commit succeeds.
                    if (SystemConfig.unittype == "0")
                    {
                        Xml2Map xmlMap = new Xml2Map();
                        xmlMap.SetValue("FuncPara", "allowjr");
                        xmlMap.SetValue("allowjr", allowjr);
                        CommonTool.UiSendData(xmlMap.ToXml());
                    }
                }
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                b = false;
            }

            return b;

        }

        /// <summary>
        /// A null or empty shopcode updates netmode on every shopbase row. For unittype "0", a
        /// second statement restamps cryptoinfo, and the batch is committed together.
        /// </summary>
        public bool SetShopNetMode(string shopcode, string netmode)
        {
            bool b = false;
            string errinfo = "";
            try
            {
                SqlDB sqldb = new SqlDB();
                string sql = "";
                List<SqlCeParameter> paramlist = new List<SqlCeParameter>();
                sql = "update shopbase set netmode=@netmode";
                paramlist.Add(new SqlCeParameter("@netmode", netmode));
                if (!string.IsNullOrEmpty(shopcode))
                {
                    sql += " where shopcode=@shopcode";
                    paramlist.Add(new SqlCeParameter("@shopcode", shopcode));
                }

                sqldb.AddSQL(sql, paramlist.ToArray());
                // The netmode update is queued first, so the cryptoinfo statement sees the new
                // values. Netmode "2" stamps rows with netmode=2 using the value made from
                // "0\r\n", and netmode "1" stamps rows with netmode=1 using "1\r\n". These stamps
                // cover every row with that netmode, not just the given shop. Any other netmode
                // value gets no cryptoinfo statement.
                if (SystemConfig.unittype == "0")
                {
                    if (netmode.Equals("2"))
                    {
                        string cryptoinfo = SystemConfigMd5.MakeValueMd5("netmode", "0" + "\r\n");
                        sql = string.Format("update shopbase set cryptoinfo='{0}' where netmode=2 ", cryptoinfo);
                        sqldb.AddSQL(sql, null);
                    }
                    else if (netmode.Equals("1"))
                    {
                        string cryptoinfo = SystemConfigMd5.MakeValueMd5("netmode", "1" + "\r\n");
                        sql = string.Format("update shopbase set cryptoinfo='{0}' where netmode=1 ", cryptoinfo);
                        sqldb.AddSQL(sql, null);
                    }
                }



                b = sqldb.ExecSQLTran(ref errinfo);
                if (!b)
                {
                    this.OutParameter = errinfo;
                }
                else
                {
                    // As with SetShopjrRight, the UI message is sent only for unittype "0" after a
                    // successful commit.
                    if (SystemConfig.unittype == "0")
                    {
                        Xml2Map xmlMap = new Xml2Map();
                        xmlMap.SetValue("FuncPara", "SetShopNetMode");
                        xmlMap.SetValue("SetShopNetMode", netmode);
                        CommonTool.UiSendData(xmlMap.ToXml());
                    }
                }
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                b = false;
            }

            return b;

        }



        /// <summary>
        /// Always returns true. OutParameter holds the shop's netmode, or "0" when there is no row
        /// or the query fails.
        /// </summary>
        public bool GetNetmodeByShop(string shopcode)
        {
            string errinfo = "";
  
            string sql = "select netmode from shopbase where shopcode=@shopcode";
            SqlCeParameter[] param ={ new SqlCeParameter("@shopcode",shopcode) };
            SqlDB sqldb = new SqlDB();
            DataTable dt = sqldb.ExecQuerySqlLocal(sql, param, ref errinfo);

            if (dt == null || dt.Rows.Count == 0)
            {
                this.OutParameter = "0";
            }
            else
            {
                OutParameter = dt.Rows[0]["netmode"].ToString();
            }

            return true;
        }


        /// <summary>
        /// Always returns true. OutParameter is netmode and allowjr joined by "\r\n", for example
        /// "1\r\n0", and defaults to "0\r\n0" when no row is found. The selected cryptoinfo column
        /// is not part of the output.
        /// </summary>
        public bool GetCtrlInfoByShop(string shopcode)
        {
            string errinfo = "";

            string sql = "select cryptoinfo,netmode,allowjr from shopbase where shopcode=@shopcode";
            SqlCeParameter[] param ={ new SqlCeParameter("@shopcode",shopcode) };
            SqlDB sqldb = new SqlDB();
            DataTable dt = sqldb.ExecQuerySqlLocal(sql, param, ref errinfo);

            if (dt == null || dt.Rows.Count == 0)
            {
                this.OutParameter = "0\r\n0";
            }
            else
            {
                OutParameter = dt.Rows[0]["netmode"].ToString() + "\r\n" + dt.Rows[0]["allowjr"].ToString();
            }

            return true;
        }
        

    }




}
