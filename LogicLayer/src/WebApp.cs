/*
 * Answers a mobile app's requests for login, password change, device registration and a set of
 * sales, cash, stock and loss reports. Each public method opens a SqlDB, runs parameterized SQL
 * Server Compact queries, checks the returned DataTable, and writes a serialized JObject to the
 * inherited OutParameter. That object holds a result code and an info text, and on success a data
 * object under NetConstant.Datatable. Most reports share one filter rule: an empty shop code or
 * the configured manager shop code leaves the query unscoped, while any other code adds a shop
 * condition and its parameter. Callers should read the result code, because AppRegister, and the
 * failed-query paths of GetWareInClassSum and GetGoldPrice, still return true.
 */
using System;
using System.Linq;
using System.Data.SqlServerCe;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Database;
using Property;
using SystemConfignamespace;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// Declares no fields of its own. Every public method builds its reply from scratch and assigns
    /// OutParameter before returning, so a caller must read OutParameter right after the call that
    /// produced it and before making the next call on the same instance.
    /// </summary>
    public class WebApp : BussLogicBase
    {
        /// <summary>
        /// Both constructors only forward to BussLogicBase. The two-string overload passes its
        /// arguments to the base unchanged, and this class adds no setup of its own.
        /// </summary>
        public WebApp() : base() { }
        public WebApp(string bXmlFormat, string bWithSchema) : base(bXmlFormat, bWithSchema) { }
        /// <summary>
        /// Returns the shops a login name may see, as rows of Code, Name and ShopCode. The literal
        /// "admin" skips the entering lookup and gets every shop of users in the fixed BelongSys
        /// group. Any other name first reads its buildingsite value from entering, and gets null
        /// when no entering row exists. Value "2" matches users whose GroupName equals the name.
        /// Value "3" and every other value match the user's own username, so those two branches run
        /// the same statement.
        /// </summary>
        private DataTable GetShopByOpcode(string username) {
            string errinfo = "";
            SqlDB db = new SqlDB();
            string sql = "";
            SqlCeParameter[] parms;
            if (username == "admin") {
                sql = "select sp.Code,sp. Name,sp.ShopCode from entering as ent left join sys_user as usr on ent.username=usr.Username left join smp_Shop as sp on sp.code=usr.shopcode where usr.BelongSys='elvavia'  group by sp.Code,sp. Name,sp.ShopCode";
                // The admin query takes no parameters. Its group by folds the joined entering and
                // user rows down to one row per shop, so a shop with many users appears once.
                return db.ExecQuerySqlLocal(sql, null, ref errinfo);
            }
            // This lookup decides which of the three shop queries runs. Only the buildingsite
            // column is read from its result.
            string sql_jdr = @"select buildingsite from entering where username=@username";
            SqlCeParameter[] pars_jdr = new SqlCeParameter[] { new SqlCeParameter("@username", username) };
            DataTable dt_jdr = db.ExecQuerySqlLocal(sql_jdr, pars_jdr, ref errinfo);
            // A missing entering row and a null table both return null. Login4App treats null the
            // same as an empty table and falls back to the user's own shop.
            if (dt_jdr == null || dt_jdr.Rows.Count == 0) {
                return null;
            }
            // Only the first entering row decides the scope, even when several rows share the
            // name.
            string type = dt_jdr.Rows[0]["buildingsite"].ToString();
            // In the "2" branch the name is bound as @pgroupname and compared with GroupName, so
            // every shop whose users carry that group name is returned.
            if (type == "2") {
                sql = @"select sp.Code,sp. Name,sp.ShopCode from entering as ent left join sys_user as usr on ent.username=usr.Username left join smp_Shop as sp on sp.code=usr.shopcode where GroupName=@pgroupname and usr.BelongSys='elvavia' group by sp.Code,sp.Name,sp.ShopCode";
                parms = new SqlCeParameter[] { new SqlCeParameter("@pgroupname", username) };
            } else if (type == "3") {
                sql = @"select sp.Code,sp. Name,sp.ShopCode from entering as ent left join sys_user as usr on ent.username=usr.Username left join smp_Shop as sp on sp.code=usr.shopcode where usr.username=@username and usr.BelongSys='elvavia' group by sp.Code,sp.Name,sp.ShopCode";
                parms = new SqlCeParameter[] { new SqlCeParameter("@username", username) };
            } else {
                sql = @"select sp.Code,sp. Name,sp.ShopCode from entering as ent left join sys_user as usr on ent.username=usr.Username left join smp_Shop as sp on sp.code=usr.shopcode where usr.username=@username and usr.BelongSys='elvavia' group by sp.Code,sp.Name,sp.ShopCode";
                parms = new SqlCeParameter[] { new SqlCeParameter("@username", username) };
            }
            // The query's errinfo stays local, so a caller can tell a failure from an empty result
            // only by checking for null or zero rows.
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errinfo);
            return dt;
        }
        /// <summary>
        /// App登录
        /// </summary>
        /// <param name="opcode">Opcode</param>
        /// <param name="password">使用明文密码</param>
        /// <returns>成功或失败</returns>
        public bool Login4App(string opcode, string password)
        {
            // Looks up entering by opcode and plain password together. A wrong opcode and a wrong
            // password therefore give the same empty result and the same error reply, and the
            // reply does not say which one was wrong.
            bool bRet = false;
            string errInfo = "";
            Console.WriteLine("--------Login4App--------opcode:"+opcode);
            // select * is needed because later steps read the state, username, shopcode,
            // buildingsite and shopname columns of the matched row. A narrower column list must
            // keep all five.
            string sql = "select * from entering where opcode=@opcode and Password=@password";
            SqlCeParameter[] parms ={
                                   new SqlCeParameter("@opcode",opcode),
                                   new SqlCeParameter("@password",password)
                                   };
            SqlDB db = new SqlDB();
            JObject jObj = new JObject();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errInfo);
            // No matching row and a null table both land here. The reply carries NetConstant.Error
            // as the result code and as the start of the info text, followed by errInfo, and no
            // user data is attached.
            if (dt == null || dt.Rows.Count < 1)
            {
                bRet = false;
                Console.WriteLine("--------Login4App End Error = "+errInfo);
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error + errInfo);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return bRet;
            }
            // A state value of "0" marks a disabled account. The password matched, yet login is
            // refused with a fixed message, bRet stays false, and no user data is attached.
            if (dt.Rows[0]["state"].ToString() == "0")
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, "该用户已停用！");
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            // From here on the login has succeeded. The success header is added before the user
            // data so the JSON key order is result code, info, then data.
            bRet = true;
            Console.WriteLine("--------Login4App End Success!!");
            jObj.Add(NetConstant.ResultCode, NetConstant.Success);
            jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            // userdata copies four columns from the first matched row, even if the opcode and
            // password match several rows.
            JObject userdata = new JObject();
            System.Data.DataRow dr = dt.Rows[0];
            userdata.Add(new JProperty("username", dr["username"]));
            userdata.Add(new JProperty("shopcode", dr["shopcode"]));
            userdata.Add(new JProperty("buildingsite", dr["buildingsite"]));
            userdata.Add(new JProperty("shopname", dr["shopname"]));
            JArray shoplist = new JArray();
            // The opcode is passed as the name for the shop lookup, so the buildingsite branch
            // taken there depends on entering rows whose username equals the opcode.
            DataTable shoptb = GetShopByOpcode(opcode);
            // When the lookup gives null or no rows, the list holds exactly one entry built from
            // the user's own shopcode and shopname. The app therefore always receives a list with
            // at least one shop.
            if (shoptb == null || shoptb.Rows.Count == 0) {
                JObject shopjson = new JObject();
                shopjson.Add(new JProperty("shopcode", dr["shopcode"]));
                shopjson.Add(new JProperty("shopname", dr["shopname"]));
                shoplist.Add(shopjson);

            } else {
                // Adds one list entry per shop row, in the order the query returned them, each
                // holding a shopcode and a shopname property.
                for (int i = 0; i < shoptb.Rows.Count; i++) {
                    JObject shopjson = new JObject();
                    DataRow drshop = shoptb.Rows[i];
                    shopjson.Add(new JProperty("shopcode", drshop["shopcode"]));
                    shopjson.Add(new JProperty("shopname", drshop["shopname"]));
                    shoplist.Add(shopjson);
                }
            }

            // Final shape: the result code and info at the top, and under NetConstant.Datatable an
            // object with username, shopcode, buildingsite, shopname and the shoplist array.
            userdata.Add(new JProperty("shoplist",shoplist));
            jObj.Add(NetConstant.Datatable, userdata);
            OutParameter = JsonConvert.SerializeObject(jObj);
            return bRet;
        }

        //修改密码
        public bool ChangePassword(string opcode, string oldpwd, string newpwd)
        {
            // Verifies the old password with the same opcode-and-password match that Login4App
            // uses before anything is written. A wrong old password and a null table both return
            // false with a fixed error message, and the update is never attempted.
            string errInfo = "";
            string sql = "select * from entering where opcode=@opcode and Password=@oldpwd";
            SqlCeParameter[] parms ={
                                   new SqlCeParameter("@opcode",opcode),
                                   new SqlCeParameter("@oldpwd",oldpwd)
                                   };
            // One SqlDB instance serves both the check and the update that follows.
            SqlDB db = new SqlDB();
            JObject jObj = new JObject();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errInfo);
            if (dt == null||dt.Rows.Count==0) {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, "密码错误！");
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            // The update keys on opcode alone, so every entering row with that opcode receives the
            // new password, not only the row that matched the old one.
            string sql1 = @"update entering set Password=@newpwd where opcode=@opcode";
            SqlCeParameter[] pars ={
                                   new SqlCeParameter("@opcode",opcode),
                                   new SqlCeParameter("@newpwd",newpwd)
                                   };
            int rowcount = db.ExecNonQuerySql(sql1, pars, ref errInfo);
            // Success needs at least one changed row. Any count below one gives an error reply
            // whose info text is NetConstant.Error followed by errInfo, and the method returns
            // false.
            if (rowcount >= 1)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return true;
            }
            else
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error+errInfo);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
        }
        /// <summary>
        /// Totals payment-like ware codes from sales bills over a date range and reports income,
        /// cost and their difference. Six fixed warecode values each feed their own bucket. Income
        /// is xianjin plus weixin plus shuike, cost is zhuanrufu plus jixiaocheng plus
        /// pingtairuzhang, and maoli is income minus cost. Rows with any other warecode are read
        /// but add to no bucket.
        /// </summary>
        public bool GetSaleMaoli(string shopcode, string startdate, string enddate)
        {
            string errinfo = "";
            string condshop = "";
            string condbill = "";
            // An empty code or the manager shop code leaves condshop and condbill empty, so the
            // report spans all shops. Otherwise both add an @companycode match, and condbill also
            // requires a bill code whose first character is, as text, greater than '0' and less
            // than '9'.
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                condshop = " and cbd.CompanyCode=@companycode";
                condbill = @"and left(Code,1) > '0' and left(code,1) < '9' and shopcode=@companycode ";
            }
            // condshop goes into both halves of the union and condbill only into the second. The
            // first half takes sales lines of bills dated within the inclusive range whose trimmed
            // code starts with a digit and whose Qty and TrueQty are positive. The outer query
            // sums trueqty and truetotal per warecode and warename.
            string sql = string.Format(@"select warecode,warename,sum(trueqty)trueqty,sum(truetotal)truetotal from (
                            select b.Code,bd.warecode,bd.warename,bd.trueqty,bd.truetotal from  bill b 
                            left join billdtl bd on b.code=bd.code where b.date between @startdate and @enddate and left(trim(b.code),1)<='9' and left(trim(b.code),1)>='0' and bd.Qty>0 and bd.TrueQty>0 {0}
                            union all
	            select b.Code,b.Date,b.PayType,b.PayTotal  from castbilldtl as cbd left join bill b on b.code=cbd.billcode where b.date between @startdate and @enddate {0} {1}
                            )as tmp group by warecode,warename", condshop, condbill);
            SqlCeParameter pcompanycode = null;
            if (shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                pcompanycode = new SqlCeParameter("@companycode", shopcode);
            }
            SqlCeParameter[] parms ={
                                   new SqlCeParameter("@startdate",startdate),
                                   new SqlCeParameter("@enddate",enddate),
                                   pcompanycode
                                   };
            JObject jObj = new JObject();
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errinfo);
            // Only a null table counts as failure. An empty table goes on and produces a reply in
            // which every total is zero.
            if (dt == null)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error + errinfo);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            // All nine totals start at zero, so codes that never occur still appear in the reply
            // as 0.00000000.
            double zongshouru = 0.00000000;
            double xianjin = 0.00000000;
            double shuike = 0.00000000;
            double weixin = 0.00000000;
            double zongchengben = 0.00000000;
            double zhuanrufu = 0.00000000;
            double jixiaocheng = 0.00000000;
            double pingtairuzhang = 0.00000000;
            double maoli = 0.00000000;
            // Each row is compared against six fixed codes, with "99999" feeding jixiaocheng. For
            // example, xj 100, wx 50 and hb 20 give zongshouru 170, and bz 30 with pt 10 give
            // zongchengben 40, so maoli is 130.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each branch parses the row's truetotal text with str2double2 and adds it to its
                // bucket, so repeated rows with one code accumulate.
                if (dt.Rows[i]["warecode"].ToString() == "xj")
                {
                    xianjin += StringConvert.str2double2(dt.Rows[i]["truetotal"].ToString());
                }
                else if (dt.Rows[i]["warecode"].ToString() == "wx")
                {
                    weixin += StringConvert.str2double2(dt.Rows[i]["truetotal"].ToString());
                }
                else if (dt.Rows[i]["warecode"].ToString() == "hb")
                {
                    shuike += StringConvert.str2double2(dt.Rows[i]["truetotal"].ToString());
                }
                else if (dt.Rows[i]["warecode"].ToString() == "bz")
                {
                    zhuanrufu += StringConvert.str2double2(dt.Rows[i]["truetotal"].ToString());
                }
                else if (dt.Rows[i]["warecode"].ToString() == "99999")
                {
                    jixiaocheng += StringConvert.str2double2(dt.Rows[i]["truetotal"].ToString());
                }
                else if (dt.Rows[i]["warecode"].ToString() == "pt")
                {
                    pingtairuzhang += StringConvert.str2double2(dt.Rows[i]["truetotal"].ToString());
                }
            }
            // These three sums run only after the loop has finished, so each bucket already holds
            // its full total when it is combined.
            zongshouru = xianjin + weixin + shuike;
            zongchengben = zhuanrufu + jixiaocheng + pingtairuzhang;
            maoli = zongshouru - zongchengben;
            JObject elem = new JObject();
            elem.Add(NetConstant.ResultCode, NetConstant.Success);
            elem.Add(NetConstant.ErrorInfo, NetConstant.Success);
            JObject elhelem = new JObject();
            // Every amount goes out as a string fixed at eight decimal places; for example, 130
            // becomes "130.00000000". Clients should parse the strings rather than expect JSON
            // numbers.
            elhelem.Add("zongshouru", zongshouru.ToString("0.00000000"));
            elhelem.Add("xianjin", xianjin.ToString("0.00000000"));
            elhelem.Add("shuike", shuike.ToString("0.00000000"));
            elhelem.Add("weixin", weixin.ToString("0.00000000"));
            elhelem.Add("zongchengben", zongchengben.ToString("0.00000000"));
            elhelem.Add("zhuanrufu", zhuanrufu.ToString("0.00000000"));
            elhelem.Add("jixiaocheng", jixiaocheng.ToString("0.00000000"));
            elhelem.Add("pingtairuzhang", pingtairuzhang.ToString("0.00000000"));
            elhelem.Add("maoli", maoli.ToString("0.00000000"));
            elem.Add(NetConstant.Datatable, elhelem);
            OutParameter = JsonConvert.SerializeObject(elem);
            return true;
        }
        //现金流水
        public bool GetCashFlow(String shopcode)
        {
            // Groups castpaymentmaster rows with billflag '2' by company code, paytype and shop
            // name. paytotal is summed into jin or chu according to the paytype text. Because
            // paytype is part of the grouping, one company can appear on more than one row.
            string errinfo = "";
            string condshop = "";
            SqlCeParameter[] parms = null;
            // An unscoped call leaves parms null, because the statement then contains no
            // placeholder. A scoped call adds a CompanyCode match bound to @shopcode.
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                condshop = @" and cpm.CompanyCode=@shopcode";
                parms = new SqlCeParameter[] { new SqlCeParameter("@shopcode", shopcode) };
            }
            string sql = string.Format(@"select cpm.CompanyCode,sp.name as companyname,sum(case when billflag='1' then 1 else 0 end)amt,sum(case when cpm.paytype='进' then cpm.paytotal else 0 end)as jin,sum(case when cpm.paytype='出' then cpm.paytotal else 0 end)as chu from castpaymentmaster as cpm left join smp_shop as sp on sp.code=cpm.companycode where  cpm.billflag='2' {0} group by cpm.CompanyCode,cpm.paytype,sp.Name", condshop);
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errinfo);
            // A null table returns false with NetConstant.Error followed by errinfo. An empty
            // table still returns success with an empty liushuimingxi array.
            if (dt == null)
            {
                JObject jobjerr = new JObject();
                jobjerr.Add(NetConstant.ResultCode, NetConstant.Error);
                jobjerr.Add(NetConstant.ErrorInfo, NetConstant.Error + errinfo);
                OutParameter = JsonConvert.SerializeObject(jobjerr);
                return false;
            }
            JObject jobj = new JObject();
            jobj.Add(NetConstant.ResultCode, NetConstant.Success);
            jobj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            JArray jarr = new JArray();
            double maoli = 0.00000000;
            // Each result row becomes one entry of the liushuimingxi array. maoli is recomputed
            // for every row, not accumulated, and is sent as liuyinglirun with eight decimals.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow dr = dt.Rows[i];
                JObject elem = new JObject();
                elem.Add(new JProperty("companyname", dr["companyname"]));
                elem.Add(new JProperty("amt", dr["amt"]));
                elem.Add(new JProperty("jin", Utility.StringConvert.dstr2fstr2(dr["jin"].ToString(), "0.00000000")));
                elem.Add(new JProperty("chu", Utility.StringConvert.dstr2fstr2(dr["chu"].ToString(), "0.00000000")));
                elem.Add(new JProperty("liushui", Utility.StringConvert.dstr2fstr(dr["liushui"].ToString(), "0.00000000")));
                elem.Add(new JProperty("maoli", Utility.StringConvert.dstr2fstr2(dr["Maoli"].ToString(), "0.00000000")));
                maoli = Utility.StringConvert.str2double2(dr["jin"].ToString())
                    + Utility.StringConvert.str2double2(dr["chu"].ToString())
                    - Utility.StringConvert.str2double2(dr["liushui"].ToString())
                    - Utility.StringConvert.str2double2(dr["Maoli"].ToString());
                elem.Add(new JProperty("liuyinglirun", maoli.ToString("0.00000000")));
                jarr.Add(elem);
            }
            // The array is wrapped in an object under the key liushuimingxi, and that object is
            // placed under NetConstant.Datatable.
            JObject jobjects = new JObject();
            jobjects.Add("liushuimingxi", jarr);
            jobj.Add(NetConstant.Datatable, jobjects);
            OutParameter = JsonConvert.SerializeObject(jobj);
            return true;
        }
        //收支比汇总
        public bool GetPaySum(string shopcode, string startdate, string enddate)
        {
            // Sums castpaymentdtl amounts by payment method for masters dated within an inclusive
            // range, then gives each method's share of the grand total as a percentage string.
            string errinfo = "";
            string condshop = "";
            SqlCeParameter pshopcode = null;
            // A scoped call adds a CompanyCode match and also requires the master code's first
            // character to be, as text, above '9' and below 'a'. An unscoped call applies neither
            // condition.
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                condshop = @" and castpaymentmaster.CompanyCode=@shopcode and left(castpaymentmaster.Code,1) > '9' and left(castpaymentmaster.Code,1) < 'a'";
                pshopcode = new SqlCeParameter("@shopcode", shopcode);
            }
            // The inner join drops masters without detail rows. SMP_Payment is joined on the first
            // character of the method, so methods that share a first character share a payment
            // name. Rows are grouped per name and method.
            string sql = string.Format(@"select cpd.method,sp.Name,sum(cpd.amount)amount from castpaymentmaster
inner join castpaymentdtl cpd on castpaymentmaster.Code = cpd.PaymentCode
left join SMP_Payment as sp on sp.ev=left(cpd.Method,1)
where castpaymentmaster.Date >= @startdate and castpaymentmaster.Date <= @enddate {0} group by sp.name,cpd.Method", condshop);
            
            SqlCeParameter[] parms ={
                                      new SqlCeParameter("@startdate",startdate),
                                      new SqlCeParameter("@enddate",enddate),
                                      pshopcode
                                      };
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errinfo);
            // A null table returns false. An empty table succeeds with an empty array, since
            // neither loop body runs.
            if (dt == null)
            {
                JObject jobjerr = new JObject();
                jobjerr.Add(NetConstant.ResultCode, NetConstant.Error);
                jobjerr.Add(NetConstant.ErrorInfo, NetConstant.Error + errinfo);
                OutParameter = JsonConvert.SerializeObject(jobjerr);
                return false;
            }
            JObject jobj = new JObject();
            jobj.Add(NetConstant.ResultCode, NetConstant.Success);
            jobj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            JArray jarr = new JArray();
            // basicjine must hold the grand total of all rows before the second loop starts,
            // because every share is divided by it.
            double basicjine = 0.00000000;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                basicjine += Utility.StringConvert.str2double2(dt.Rows[i]["amount"].ToString());
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                JObject elem = new JObject();
                elem.Add(new JProperty("method", dr["method"]));
                elem.Add(new JProperty("paymentname", dr["Name"]));
                elem.Add(new JProperty("amount", Utility.StringConvert.dstr2fstr2(dr["amount"].ToString(), "0.00000000")));
                // For example, amounts 30 and 70 give a total of 100, so the rows get 30.00000000%
                // and 70.00000000%. If the amounts sum to zero, double division returns infinity
                // or NaN instead of throwing, and that value is formatted into the string.
                double bfb = Utility.StringConvert.str2double2(dt.Rows[i]["amount"].ToString())*100 / basicjine;
                elem.Add("bfb", string.Format("{0}%", bfb.ToString("0.00000000")));
                jarr.Add(elem);
            }
            JObject jobjects = new JObject();
            jobjects.Add("liushuimingxi", jarr);
            jobj.Add(NetConstant.Datatable, jobjects);
            OutParameter = JsonConvert.SerializeObject(jobj);
            return true;
        }
        //日销售汇总
        public bool GetDayReport(string shopcode, string startdate,string enddate,string type)
        {
            // Counts bills and sums sfpaytotal per bill date over an inclusive date range, then
            // shapes each row according to type.
            JObject jObj = new JObject();
            string errInfo = "";

            string condition = @" where b.date>=@startdate and b.date<=@enddate ";
            SqlCeParameter pshopcode = null;
            // Only a scoped call appends the Shopcode match and creates @shopcode. Otherwise the
            // third array element stays null.
            if( !string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode) {
                condition = condition + @" and Shopcode=@shopcode";
                pshopcode = new SqlCeParameter("@shopcode", shopcode);
            }
            SqlCeParameter[] pars ={
                                      new SqlCeParameter("@startdate",startdate),
                                      new SqlCeParameter("@enddate",enddate),
                                      pshopcode
                                      };
            if (!string.IsNullOrEmpty(condition))
            {
                condition = condition.Replace("left(b.code,1)", "left(bill.code,1)");
            }
            string selFields = "";
            string groupFields = "";
            string orderFields = ""; 
            // The select, group by and order by all use the bill date alone, so the result has one
            // row per distinct date value in ascending order.
            selFields = @"b.date";
            groupFields = @"b.Date";
            orderFields = @"b.Date";

            // billcount and bmoney are the only aggregates. Every type branch below reads one of
            // these two columns together with date.
            string sql = string.Format(@"select {0},count(*) as billcount,sum(b.sfpaytotal)as bmoney from Bill as b {1} group by {2} order by {3}",
                 selFields, condition, groupFields, orderFields);
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, pars, ref errInfo);
            // A null table returns false before any type check. An unknown type is therefore
            // detected only after the query has run.
            if (dt == null)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error + errInfo);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            JObject elemem = new JObject();
            elemem.Add(NetConstant.ResultCode, NetConstant.Success);
            elemem.Add(NetConstant.ErrorInfo, NetConstant.Success);
            JArray jarrs = new JArray();
            // Types "1", "3" and "4" put the summed amount bmoney into both count and zheka. Type
            // "2" puts the bill count into both instead. The comparisons are exact and
            // case-sensitive, and a null type throws before any branch is chosen.
            if (type.Equals("1"))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    JObject jerr = new JObject();
                    jerr.Add(new JProperty("date", dr["date"]));
                    // Values pass through dstr2fstr2 with an eight-decimal format, so in type "2"
                    // a bill count of 5 is sent in that same fixed-decimal form. The date is
                    // copied as the raw cell.
                    jerr.Add(new JProperty("count", Utility.StringConvert.dstr2fstr2(dr["bmoney"].ToString(), "0.00000000")));
                    jerr.Add(new JProperty("zheka", Utility.StringConvert.dstr2fstr2(dr["bmoney"].ToString(), "0.00000000")));
                    jarrs.Add(jerr);
                }
            }
            else if (type.Equals("2"))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    JObject jerr = new JObject();
                    jerr.Add(new JProperty("date", dr["date"]));
                    jerr.Add(new JProperty("count", Utility.StringConvert.dstr2fstr2(dr["billcount"].ToString(), "0.00000000")));
                    jerr.Add(new JProperty("zheka", Utility.StringConvert.dstr2fstr2(dr["billcount"].ToString(), "0.00000000")));
                    jarrs.Add(jerr);
                }
            }
            else if (type.Equals("3"))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    JObject jerr = new JObject();
                    jerr.Add(new JProperty("date", dr["date"]));
                    jerr.Add(new JProperty("count", Utility.StringConvert.dstr2fstr2(dr["bmoney"].ToString(), "0.00000000")));
                    jerr.Add(new JProperty("zheka", Utility.StringConvert.dstr2fstr2(dr["bmoney"].ToString(), "0.00000000")));
                    jarrs.Add(jerr);
                }
            }
            else if (type.Equals("4"))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    JObject jerr = new JObject();
                    jerr.Add(new JProperty("date", dr["date"]));
                    jerr.Add(new JProperty("count", Utility.StringConvert.dstr2fstr2(dr["bmoney"].ToString(), "0.00000000")));
                    jerr.Add(new JProperty("zheka", Utility.StringConvert.dstr2fstr2(dr["bmoney"].ToString(), "0.00000000")));
                    jarrs.Add(jerr);
                }
            }
            else {
                // The success header was already added, so the indexer overwrites both keys.
                // JObject.Add would throw on a key that is already present.
                elemem[NetConstant.ResultCode] = NetConstant.Error;
                elemem[NetConstant.ErrorInfo] = "没有搜索到数据"+type;
                OutParameter = JsonConvert.SerializeObject(elemem);
                return false;
            }
            // All accepted types end here with the rows in a listArray object under
            // NetConstant.Datatable.
            JObject jobjects = new JObject();
            jobjects.Add("listArray", jarrs);
            elemem.Add(NetConstant.Datatable, jobjects);
            OutParameter = JsonConvert.SerializeObject(elemem);
            return true;
        }
        public bool GetEmpSaleTopN(string topN, string shopcode, string startdate, string enddate)
        {
            // Ranks buyers by summed TrueTotal, then TrueQty, over an inclusive date range and
            // keeps the first topN groups. Both union halves drop bills listed by the flag '2'
            // subquery (code between '0' and '9' as text, not starting with '-' or 'Y') and bills
            // that have any billdtl line with giveaway '1'. The date range and the optional shop
            // filter apply outside the union.
            string errinfo = "";
            string condshop = "";
            SqlCeParameter pshopcode = null;
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                condshop = @"and bill.shopcode=@shopcode";
                pshopcode = new SqlCeParameter("@shopcode", shopcode);
            }
            // topN is turned into an int by str2int32 and written into the text, because the TOP
            // count is part of the statement rather than a bound parameter.
            string sql = string.Format(@"select top {0} buyerCode,buyerName,sum(TrueQty) as TrueQty,sum(TrueTotal)as TrueTotal from (select b1.Buyer as buyerCode,b1.BuyerName,bd.Qty,b1.Date,b1.Shopcode,bd.Giveaway,bd.WareCode,bd.WareName,bd.TrueTotal,bd.TrueQty from bill as b1 left join billdtl as bd on b1.code=bd.code
 where b1.code not in(select code from bill where bill.flag='2' and bill.code >='0' and bill.code <='9' and left(bill.Code,1)<> '-' and left(bill.Code,1)<> 'Y' order by code) 
and   b1.code not in(select distinct(code) from billdtl where billdtl.giveaway='1') 
union all
select b2.Buyer as buyerCode,b2.BuyerName,bda.qty,b2.Date,b2.Shopcode,bda.GiveAway,bda.WareCode,bda.WareName,bda.TrueTotal,bda.TrueQty from Bill as b2 left join billdtl as bda
 on b2.code=bda.code where b2.code not in(select code from Bill  where Bill.flag='2' and Bill.code >='0' and Bill.code <='9' and left(Bill.Code,1)<> '-' and left(Bill.Code,1)<> 'Y') 
and   b2.code not in(select distinct(code) from billdtl where billdtl.giveaway='1'))as bill where date>= @startdate and date<= @enddate {1} 
group by buyerCode,buyerName order by TrueTotal desc,TrueQty desc", StringConvert.str2int32(topN), condshop);
            SqlCeParameter[] parms ={
                                      new SqlCeParameter("@startdate",startdate),
                                      new SqlCeParameter("@enddate",enddate),
                                      pshopcode
                                      };
            JObject jObj = new JObject();
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errinfo);
            // A null table returns false. Otherwise the success code and info are both added
            // before the rows are read.
            if (dt == null)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error +errinfo);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            else
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            }
            JArray jarr = new JArray();
            // Each group becomes one entry. TrueQty and TrueTotal go out as eight-decimal strings,
            // while codes and names are copied as raw cells.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow dr = dt.Rows[i];
                JObject container = new JObject();
                container.Add(new JProperty("buyerCode", dr["buyerCode"]));
                container.Add(new JProperty("buyerName", dr["buyerName"]));
                container.Add(new JProperty("shopcode", dr["shopcode"]));
                container.Add(new JProperty("shopname", dr["shopname"]));
                container.Add(new JProperty("TrueQty", Utility.StringConvert.dstr2fstr2(dr["TrueQty"].ToString(), "0.00000000")));
                container.Add(new JProperty("TrueTotal", Utility.StringConvert.dstr2fstr2(dr["TrueTotal"].ToString(), "0.00000000")));
                jarr.Add(container);
            }
            // The same rows appear under both listArray and list inside the data object.
            JObject jobjects = new JObject();
            jobjects.Add("listArray", jarr);
            jobjects.Add("list", jarr);
            jObj.Add(NetConstant.Datatable, jobjects);
            OutParameter = JsonConvert.SerializeObject(jObj);
            return true;
        }
        public bool GetStyleSaleTopN(string topN, string shopcode, string startdate, string enddate)
        {
            // Uses the same exclusions, date range and ordering as GetEmpSaleTopN, but groups by
            // WareCode and WareName. It returns WareName with the raw summed TrueQty and TrueTotal
            // cells instead of formatted strings.
            string errinfo = "";
            string condshop = "";
            SqlCeParameter pshopcode = null;
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                condshop = @" and bill.shopcode=@shopcode";
                pshopcode = new SqlCeParameter("@shopcode", shopcode);
            }
            string sql = string.Format(@"select top {0} WareCode,WareName,sum(TrueQty) as TrueQty,sum(TrueTotal)as TrueTotal from (select bd.Qty,b1.Date,b1.Shopcode,bd.Giveaway,bd.WareCode,bd.WareName,bd.TrueTotal,bd.TrueQty from bill as b1 left join billdtl as bd on b1.code=bd.code
 where b1.code not in(select code from bill where bill.flag='2' and bill.code >='0' and bill.code <='9' and left(bill.Code,1)<> '-' and left(bill.Code,1)<> 'Y' order by code) 
and   b1.code not in(select distinct(code) from billdtl where billdtl.giveaway='1') 
union all
select bda.qty,b2.Date,b2.Shopcode,bda.GiveAway,bda.WareCode,bda.WareName,bda.TrueTotal,bda.TrueQty from Bill as b2 left join billdtl as bda
 on b2.code=bda.code where b2.code not in(select code from Bill where Bill.flag='2' and Bill.code >='0' and Bill.code <='9' and left(Bill.Code,1)<> '-' and left(Bill.Code,1)<> 'Y' order by code) 
and   b2.code not in(select distinct(code) from billdtl where billdtl.giveaway='1'))as bill where date>= @startdate and date<= @enddate {1} 
group by WareCode,wareName order by TrueTotal desc,TrueQty desc", StringConvert.str2int32(topN), condshop);
            SqlCeParameter[] parms ={
                                      new SqlCeParameter("@startdate",startdate),
                                      new SqlCeParameter("@enddate",enddate),
                                      pshopcode
                                      };
            JObject jObj = new JObject();
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errinfo);
            if (dt == null)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error+errinfo);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            else
            {
                // ErrorInfo is added after the if/else. It is reached only on the success path,
                // since the error branch has already returned with its own info.
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
            }
            jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            JArray jarr = new JArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow dr = dt.Rows[i];
                JObject container = new JObject();
                container.Add(new JProperty("WareName", dr["WareName"]));
                container.Add(new JProperty("TrueQty", dr["TrueQty"]));
                container.Add(new JProperty("TrueTotal", dr["TrueTotal"]));
                jarr.Add(container);
            }
            JObject jobjects = new JObject();
            jobjects.Add("listArray", jarr);
            jobjects.Add("list", jarr);
            jObj.Add(NetConstant.Datatable, jobjects);
            OutParameter = JsonConvert.SerializeObject(jObj);
            return true;
        }
        public bool GetMonthSaleSum(string shopcode, string year)
        {
            // Builds twelve monthly TrueTotal sums for one year from bills whose code starts with
            // a digit, returned as a single row. A scoped call adds a shopcode match to the inner
            // query and passes @shopcode. An unscoped call passes a null parameter array.
            string errinfo = "";
            string condshop = "";
            string condsql = "";
            SqlCeParameter[] parms = null;
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                condshop = @" and shopcode=@shopcode";
                condsql = @" where ShopCode = @shopcode";
                parms = new SqlCeParameter[] { new SqlCeParameter("@shopcode", shopcode) };
            }
            string billDate = "";
            string billAmt = "";
            string s = "Date";
            billDate = "date";
            billAmt = "TrueTotal";
            // year is converted with str2int32. For a year Y, the inner query keeps dates from
            // Y-01-01 up to, but excluding, (Y+1)-01-01.
            int thisyear = StringConvert.str2int32(year);
            int nextyear = thisyear + 1;
            string companycode = "";
            // The inner query trims each date to its first seven characters as m. Each saleN
            // column sums TrueTotal over rows whose month text matches the year and month N. The
            // outer where keeps the row only when sale1 is not null.
            string sql = string.Format(@"select b.sale1 as mon1,b.sale2 as mon2,b.sale3 as mon3,b.sale4 as mon4,b.sale5 as mon5,b.sale6 as mon6,b.sale7 as mon7,b.sale8 as mon8,b.sale9 as mon9,b.sale10 as mon10,b.sale11 as mon11,b.sale12 as mon12 from 
(select  sum(case when substring(m,4,7)= '{1}/01' then  {2} else 0 end ) as sale1,
              		   sum(case when substring(m,4,7)= '{1}/02' then {2} else 0 end ) as sale2,
             		   sum(case when substring(m,4,7)= '{1}/03' then {2} else 0 end ) as sale3,
             		   sum(case when substring(m,4,7)= '{1}/04' then {2} else 0 end ) as sale4,
             		   sum(case when substring(m,4,7)= '{1}/05' then {2} else 0 end ) as sale5,
             		   sum(case when substring(m,4,7)= '{1}/06' then {2} else 0 end ) as sale6,
             		   sum(case when substring(m,4,7)= '{1}/07' then {2} else 0 end ) as sale7,
             		   sum(case when substring(m,4,7)= '{1}/08' then {2} else 0 end ) as sale8,
             		   sum(case when substring(m,4,7)= '{1}/09' then {2} else 0 end ) as sale9,
             		   sum(case when substring(m,4,7)= '{1}/10' then {2} else 0 end ) as sale10,
             		   sum(case when substring(m,4,7)= '{1}/11' then {2} else 0 end ) as sale11,
             		   sum(case when substring(m,4,7)= '{1}/12' then {2} else 0 end ) as sale12 from
             (select  left({0},7) m,{2} 
                                    from Bill 
                                    where left(Code,1)<= '9' and left(code,1) >= '0'
                                         and {0}>= '{1}-01-01' 
                                         and {0} < '{3}-01-01'
                                         {4} )  as a  )as b where b.sale1 is not null", s, thisyear, billAmt, nextyear, condshop, billDate, companycode, condsql);
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errinfo);
            JObject jObj = new JObject();
            JObject jobjects = new JObject();
            // A row is sent in two shapes: listArray carries keys sale1 to sale11, and list
            // carries mon1 to mon12. Both read the same mon columns as raw cells.
            if (dt != null && dt.Rows.Count > 0)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
                System.Data.DataRow dr = dt.Rows[0];
                JObject salecontainer = new JObject();
                salecontainer.Add(new JProperty("sale1", dr["mon1"]));
                salecontainer.Add(new JProperty("sale2", dr["mon2"]));
                salecontainer.Add(new JProperty("sale3", dr["mon3"]));
                salecontainer.Add(new JProperty("sale4", dr["mon4"]));
                salecontainer.Add(new JProperty("sale5", dr["mon5"]));
                salecontainer.Add(new JProperty("sale6", dr["mon6"]));
                salecontainer.Add(new JProperty("sale7", dr["mon7"]));
                salecontainer.Add(new JProperty("sale8", dr["mon8"]));
                salecontainer.Add(new JProperty("sale9", dr["mon9"]));
                salecontainer.Add(new JProperty("sale10", dr["mon10"]));
                salecontainer.Add(new JProperty("sale11", dr["mon11"]));
                jobjects.Add("listArray", salecontainer);
                JObject container = new JObject();
                container.Add(new JProperty("mon1", dr["mon1"]));
                container.Add(new JProperty("mon2", dr["mon2"]));
                container.Add(new JProperty("mon3", dr["mon3"]));
                container.Add(new JProperty("mon4", dr["mon4"]));
                container.Add(new JProperty("mon5", dr["mon5"]));
                container.Add(new JProperty("mon6", dr["mon6"]));
                container.Add(new JProperty("mon7", dr["mon7"]));
                container.Add(new JProperty("mon8", dr["mon8"]));
                container.Add(new JProperty("mon9", dr["mon9"]));
                container.Add(new JProperty("mon10", dr["mon10"]));
                container.Add(new JProperty("mon11", dr["mon11"]));
                container.Add(new JProperty("mon12", dr["mon12"]));
                jobjects.Add("list", container);
            }
            else
            {
                // A null table and an empty table both give a success reply with every month set
                // to zero, so this method always returns true.
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
                JObject salecontainer = new JObject();
                salecontainer.Add(new JProperty("sale1", 0));
                salecontainer.Add(new JProperty("sale2", 0));
                salecontainer.Add(new JProperty("sale3", 0));
                salecontainer.Add(new JProperty("sale4", 0));
                salecontainer.Add(new JProperty("sale5", 0));
                salecontainer.Add(new JProperty("sale6", 0));
                salecontainer.Add(new JProperty("sale7", 0));
                salecontainer.Add(new JProperty("sale8", 0));
                salecontainer.Add(new JProperty("sale9", 0));
                salecontainer.Add(new JProperty("sale10", 0));
                salecontainer.Add(new JProperty("sale11", 0));
                jobjects.Add("listArray", salecontainer);
                JObject container = new JObject();
                container.Add(new JProperty("mon1", 0));
                container.Add(new JProperty("mon2", 0));
                container.Add(new JProperty("mon3", 0));
                container.Add(new JProperty("mon4", 0));
                container.Add(new JProperty("mon5", 0));
                container.Add(new JProperty("mon6", 0));
                container.Add(new JProperty("mon7", 0));
                container.Add(new JProperty("mon8", 0));
                container.Add(new JProperty("mon9", 0));
                container.Add(new JProperty("mon10", 0));
                container.Add(new JProperty("mon11", 0));
                container.Add(new JProperty("mon12", 0));
                jobjects.Add("list", container);
            }
            // Both branches fill listArray and list, so the data object has the same keys whether
            // or not rows came back.
            jObj.Add(NetConstant.Datatable, jobjects);
            OutParameter = JsonConvert.SerializeObject(jObj);
            return true;
        }
        public bool GetCustomerCostSum(string shopcode, string startdate, string enddate)
        {
            // Sums truetotal per buyer from Bill rows whose date is at or after the start and
            // strictly before the end date, so the end day itself is excluded. Rows with an empty
            // buyerCode are skipped.
            string errinfo = "";
            string condshop = "";
            SqlCeParameter pshopcode = null;
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                condshop = @" and Shopcode=@shopcode";
                pshopcode = new SqlCeParameter("@shopcode", shopcode);
            }
            string sql = string.Format(@"select buyerCode,buyerName,sum(truetotal)as sumTotal from Bill where date >= @startdate and date < @enddate {0} and buyerCode !='' group by buyerCode,buyerName", condshop);
            SqlCeParameter[] parms ={
                                   new SqlCeParameter("@startdate",startdate),
                                   new SqlCeParameter("@enddate",enddate),
                                   pshopcode
                                   };
            JObject jObj = new JObject();
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errinfo);
            // A null table returns false. Otherwise each buyer row is renamed to buyercode,
            // buyername and liushui, copied as raw cells.
            if (dt == null)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error +errinfo);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            else
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
            }
            jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            JArray jarr = new JArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow dr = dt.Rows[i];
                JObject container = new JObject();
                container.Add(new JProperty("buyercode", dr["buyerCode"]));
                container.Add(new JProperty("buyername", dr["buyerName"]));
                container.Add(new JProperty("liushui", dr["sumTotal"]));
                jarr.Add(container);
            }
            JObject jobjects = new JObject();
            // The same array of buyer rows is placed under both listArray and list.
            jobjects.Add("listArray", jarr);
            jobjects.Add("list", jarr);
            jObj.Add(NetConstant.Datatable, jobjects);
            OutParameter = JsonConvert.SerializeObject(jObj);
            return true;
        }
        public bool GetShopMaoli(string shopcode,string startdate,string enddate,string pagesize="10",string pageno="0")
        {
            // Reports, per ShopCode and Name1, the summed yingshou and maoli and their ratio over
            // an inclusive date range, with optional paging. When pageno is "0" it also runs the
            // unpaged grouping to count how many groups exist.
            string errinfo = "";
            string condshop = "";
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                // This filter starts with where because it is appended after the derived table
                // alias, not inside a where clause that already exists.
                condshop = @" where shopcode=@shopcode";
            }
            int totalCount = 0;
            string pagination = "";
            // pagesize "-1" drops the fetch clause and returns every group. Any other value
            // becomes fetch next N rows only after the offset clause.
            if (pagesize != "-1")
            {
                pagination = string.Format(@" fetch next {0} rows only", StringConvert.str2int32(pagesize));
            }
            // The first union half adds lines of digit-coded bills in range that are not excluded
            // by the flag '2' subqueries. The second half adds lines with every measure negated.
            // maolilv is sum(maoli) divided by sum(yingshou), or 0 when yingshou sums to zero.
            string con1 = string.Format(@" select ShopCode,Name1,sum(trueqty)trueqty,sum(yingshou)yingshou,sum(chengben)chengben,sum(maoli)maoli,(case when sum(yingshou)=0 then 0 else sum(maoli)/sum(yingshou) end)maolilv from (
            select ShopCode,Name1,Qty,TrueQty,Prcost,remark,remark as chengben,realprice,(b.TrueQty-b.RemoveTotal)yingshou,b.TrueQty*b.GiveAway giveaway,(b.TrueQty*b.prcost)chengben,(b.TrueQty*b.RemoveTotal)as chajia,(b.RealPrice-b.Prcost)as jiandanchajia,prcost,(b.TrueQty*b.prcost)+(b.TrueQty*b.RemoveTotal)chengben1111,(b.RealPrice-b.Prcost)*b.TrueQty newmaoli,(b.TrueQty*b.RemoveTotal)maoli from billdtl as b where b.code in 
            (select code from bill where date >=@startdate and date <=@enddate and code not 
            in (select code from bill where date >= @startdate and date <= @enddate  and flag='2' and left(code,1) >= '0' and left(code,1) <= '9') 
            and code not in (select code from bill where date >=@startdate and date <= @enddate and flag='2' and left(code,1) < '0' and left(code,1) > '9')
            and left(code,1) >= '0' and left(code,1) <= '9')
            union all
            select ShopCode,Name1,-Qty,-TrueQty,Prcost,remark,remark as chengben,realprice,-(b.TrueQty-b.RemoveTotal)yingshou,-(b.TrueQty*b.GiveAway)giveaway,-(b.TrueQty*b.prcost)chengben1111,-(b.TrueQty*b.remark)as chajia,-(b.RealPrice-b.Prcost)as jiandanchajia,prcost,-((b.TrueQty*b.prcost)+(b.TrueQty*b.RemoveTotal))chengben1111,-((b.RealPrice-b.Prcost)*b.TrueQty)newmaoli,-((b.TrueQty*b.RemoveTotal))maoli from billdtl as b where b.code in 
            (select code from bill where date >= @startdate and date <= @enddate  and flag='2' and left(code,1) < '0' and left(code,1) > '9')
           )as a {1} group by ShopCode,Name1 order by shopcode offset 0 rows{0}", pagination, condshop);

            // @shopcode is supplied only when condshop is set. Otherwise the third element is
            // null, matching a statement that has no shop placeholder.
            SqlCeParameter[] parms ={
                                   new SqlCeParameter("@startdate",startdate),
                                   new SqlCeParameter("@enddate",enddate),
                                   string.IsNullOrEmpty(condshop) ? null : new SqlCeParameter("@shopcode",shopcode)
                                   };
            SqlDB db = new SqlDB();
            // The count query repeats the report without maolilv, offset or fetch. totalCount
            // becomes its row count, meaning the number of shop groups. For any other pageno,
            // totalCount stays 0 in the reply.
            if (pageno == "0") {
                string sqltotalcount = string.Format(@"select ShopCode,Name1,sum(trueqty)trueqty,sum(yingshou)yingshou,sum(chengben)chengben,sum(maoli)maoli from (
            select ShopCode,Name1,Qty,TrueQty,Prcost,remark,remark as chengben,realprice,(b.TrueQty-b.RemoveTotal)yingshou,b.TrueQty*b.GiveAway giveaway,(b.TrueQty*b.prcost)chengben,(b.TrueQty*b.RemoveTotal)as chajia,(b.RealPrice-b.Prcost)as jiandanchajia,prcost,
            (b.TrueQty*b.prcost)+(b.TrueQty*b.RemoveTotal)chengben1111,(b.RealPrice-b.Prcost)*b.TrueQty newmaoli,(b.TrueQty*b.RemoveTotal)maoli from billdtl as b where b.code in 
            (select code from bill where date >=@startdate and date <=@enddate and code not 
            in (select code from bill where date >= @startdate and date <= @enddate  and flag='2' and left(code,1) >= '0' and left(code,1) <= '9') 
            and code not in (select code from bill where date >=@startdate and date <= @enddate and flag='2' and left(code,1) < '0' and left(code,1) > '9')
            and left(code,1) >= '0' and left(code,1) <= '9') 
            union all
            select ShopCode,Name1,-Qty,-TrueQty,Prcost,remark,remark as chengben,realprice,-(b.TrueQty-b.RemoveTotal)yingshou,-(b.TrueQty*b.GiveAway)giveaway,-(b.TrueQty*b.prcost)chengben1111,-(b.TrueQty*b.remark)as chajia,-(b.RealPrice-b.Prcost)as jiandanchajia,prcost,-((b.TrueQty*b.prcost)+(b.TrueQty*b.RemoveTotal))chengben1111,-((b.RealPrice-b.Prcost)*b.TrueQty)newmaoli,-((b.TrueQty*b.RemoveTotal))maoli from billdtl as b where b.code in 
            (select code from bill where date >= @startdate and date <= @enddate and flag='2' and left(code,1) < '0' and left(code,1) > '9')
           )as a {0} group by ShopCode,Name1 order by shopcode",condshop);
                SqlCeParameter[] pars ={
                                   new SqlCeParameter("@startdate",startdate),
                                   new SqlCeParameter("@enddate",enddate),
                                   string.IsNullOrEmpty(condshop) ? null : new SqlCeParameter("@shopcode",shopcode)
                                   };
                DataTable tbtotalcount = db.ExecQuerySqlLocal(sqltotalcount, pars, ref errinfo);
                if (tbtotalcount != null && tbtotalcount.Rows.Count > 0) {
                    totalCount = tbtotalcount.Rows.Count;
                }
            }
            JObject jObj = new JObject();
            DataTable dt = db.ExecQuerySqlLocal(con1, parms, ref errinfo);
            // The count query's outcome does not affect success. Only a null report table returns
            // false.
            if (dt == null)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error +errinfo);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            else
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
            }
            jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            JArray jarr = new JArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow dr = dt.Rows[i];
                JObject container = new JObject();
                container.Add(new JProperty("sbname", dr["Name1"]));
                container.Add(new JProperty("shopcode", dr["ShopCode"]));
                container.Add(new JProperty("yingshou", Utility.StringConvert.dstr2fstr2(dr["yingshou"].ToString(), "0.00000000")));
                container.Add(new JProperty("maoli", Utility.StringConvert.dstr2fstr2(dr["maoli"].ToString(), "0.00000000")));
                // maolilv arrives as a fraction and is scaled to a percentage; for example,
                // yingshou 200 with maoli 50 gives 0.25, sent as "25.00000000%".
                double maolilv = Utility.StringConvert.str2double(dr["maolilv"].ToString()) * 100;
                container.Add(new JProperty("maolilv", string.Format("{0}%", maolilv.ToString("0.00000000"))));
                jarr.Add(container);
            }
            JObject jobjects = new JObject();
            jobjects.Add("listArray", jarr);
            // totalcount sits beside listArray so that a client paging from page "0" learns the
            // full group count together with the first page.
            jobjects.Add("totalcount", totalCount);
            jObj.Add(NetConstant.Datatable, jobjects);
            OutParameter = JsonConvert.SerializeObject(jObj);
            return true;
        }
        public bool GetDelayWares(string shopcode,string date, string pagesize = "10", string pageno = "0")
        {
            // Lists warestock items linked by shop to lossmaster rows of a single date, with
            // optional paging. When pageno is "0" it also counts the rows of a simpler join.
            string errinfo = "";
            string condshop = "";
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                // The shop condition also carries the age, shop and state tests, so an unscoped
                // call skips all of them.
                condshop = @" and s.LimitDays<date_diff('day',w.LastDate,getdate()) and w.shopcode=@shopcode and w.state='0'";
            }
            int totalCount = 0;
            string pagination = "";
            if (pagesize != "-1")
            {
                pagination = string.Format(@" fetch next {0} rows only", StringConvert.str2int32(pagesize));
            }
            string pageclause = "";
            // pageno becomes the number of rows skipped. For example, pageno 20 with pagesize 10
            // gives offset 20 rows followed by fetch next 10 rows only, ordered by wareCode.
            pageclause = string.Format(@" order by wareCode offset {0} rows", StringConvert.str2int32(pageno));
            // The two union halves join warestock on shop with different conditions on storedays.
            // In both halves the stock quantity must be positive.
            string sql = string.Format(@"select code,s.limitdays,w.LastDate,w.qty,w.State,s.LimitDays as stay_limit,s.LimitDays as tobe_lost,w.Code as wareCode,w.Name as wareName,w.LastDate as stay_date from (select datediff('day',date,getdate()) as xx,code,date,qty,state,shopcode from lossmaster where date =@date) as s left join warestock w on s.shopcode=w.shopcode and s.xx>w.storedays where w.qty>0 {1} and (case when w.State='1' then '已损耗' else '待损耗' end)!=''
union all
select code,s.limitdays,w.LastDate,w.qty,w.State,s.LimitDays as stay_limit,s.LimitDays as tobe_lost,w.Code as wareCode,w.Name as wareName,w.LastDate as stay_date from (select datediff('day',date,getdate()) as xx,code,date,qty,state,shopcode from lossmaster where date =@date) as s left join warestock w on s.shopcode=w.shopcode and s.xx<=w.storedays and s.LimitDays>w.storedays where w.qty>0 {1} and (case when w.State='1' then '已损耗' else '待损耗' end)!=''{2}{0}",

pagination, condshop, pageclause);

            SqlDB db = new SqlDB();
            if (pageno == "0") {
                // The count query joins on shop alone, with no storedays conditions and no paging,
                // and takes the same optional shop condition.
                string sqlcount = string.Format(@"select w.Code as wareCode,w.Name as wareName,w.LastDate as stay_date from (select code,date,shopcode from lossmaster where date =@date) as s left join warestock w on s.shopcode=w.shopcode  where w.qty>0 {0} and (case when w.State='1' then '已损耗' else '待损耗' end)!=''", condshop);
                SqlCeParameter[] parscount = {
                                   new SqlCeParameter("@date",date),
                                   string.IsNullOrEmpty(condshop) ? null : new SqlCeParameter("@shopcode",shopcode)
                                   };
                DataTable dtcount = db.ExecQuerySqlLocal(sqlcount, parscount,ref errinfo);
                if (dtcount != null &&  dtcount.Rows.Count > 0) {
                    totalCount = dtcount.Rows.Count;
                }
            }
            JObject jObj = new JObject();
            SqlCeParameter[] parms = {
                                   new SqlCeParameter("@date",date),
                                   string.IsNullOrEmpty(condshop) ? null : new SqlCeParameter("@shopcode",shopcode)
                                   };
            // Only this report query decides the result. A null table returns false, whatever the
            // count query gave.
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errinfo);
            if (dt == null)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error+errinfo);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            jObj.Add(NetConstant.ResultCode, NetConstant.Success);
            jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            JArray jarr = new JArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow dr = dt.Rows[i];
                JObject container = new JObject();
                // stay_date comes from LastDate. stay_limit and tobe_lost both carry the LimitDays
                // cell, and state is the raw warestock State.
                container.Add(new JProperty("wareCode", dr["wareCode"]));
                container.Add(new JProperty("wareName", dr["wareName"]));
                container.Add(new JProperty("stay_date", dr["LastDate"]));
                container.Add(new JProperty("stay_limit", dr["LimitDays"]));
                container.Add(new JProperty("tobe_lost", dr["LimitDays"]));
                container.Add(new JProperty("state", dr["State"]));
                jarr.Add(container);
            }
            JObject jobjects = new JObject();
            jobjects.Add("listArray", jarr);
            // totalcount is 0 unless pageno was "0" and the count query returned rows.
            jobjects.Add("totalcount", totalCount);
            jObj.Add(NetConstant.Datatable, jobjects);
            OutParameter = JsonConvert.SerializeObject(jObj);
            return true;
        }
        public bool GetSummaryKc(string shopcode)
        {
            // Summarizes stock per ware. The quantity is signed by the maintype WareKCType: '1'
            // adds and any other value subtracts. The reply includes the average price and
            // AvgPrice multiplied by the expression held in con1.
            string errinfo = "";

            string con1 = "";
            string con2 = "";
            string condshop = "";
            SqlCeParameter[] parms = null;
            // A scoped call makes condshop a where clause on shopcode and passes @shopcode. An
            // unscoped call passes a null parameter array.
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                condshop = @" where shopcode=@shopcode";
                parms = new SqlCeParameter[] { new SqlCeParameter("@shopcode", shopcode) };
            }

            con1 = "sum(w.qty)stocknum";
            con2 = "and w.GoodsType='0'";

            // Grouping includes AvgPrice, maintype name and code, so a single ware with two
            // different average prices comes back as two rows.
            string sql = string.Format(@"select warecode,wm.Name,sum(case when mt.WareKCType='1' then w.qty else w.qty*-1 end)as qty,w.AvgPrice,w.AvgPrice * {0} as total,mt.name,mt.code from warestock as w left join wareinfo as wf on w.wareCode=wf.code left join maintype as mt on mt.code=wf.Goodstype left join waremap as wm on wm.Code=w.WareCode {1} {2} group by warecode,w.AvgPrice,mt.name,mt.code,wm.Name ", con1, condshop, con2);
            JObject jObj = new JObject();
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errinfo);
            // A null table returns false. Otherwise success is recorded before the rows are
            // copied.
            if (dt == null)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error+errinfo);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            else
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            }
            JArray jarr = new JArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow dr = dt.Rows[i];
                JObject container = new JObject();
                container.Add(new JProperty("WareCode", dr["WareCode"]));
                container.Add(new JProperty("WareName", dr["WareName"]));
                container.Add(new JProperty("TrueQty", dr["qty"]));
                // Totals and prices are sent as eight-decimal strings, while the signed quantity
                // is copied as the raw cell.
                container.Add(new JProperty("TrueTotal", Utility.StringConvert.dstr2fstr2(dr["total"].ToString(), "0.00000000")));
                container.Add(new JProperty("AvgPrice", Utility.StringConvert.dstr2fstr2(dr["AvgPrice"].ToString(), "0.00000000")));
                container.Add(new JProperty("stocknum", Utility.StringConvert.dstr2fstr2(dr["stocknum"].ToString(), "0.00000000")));
                jarr.Add(container);
            }
            JObject jobjects = new JObject();
            jobjects.Add("listArray", jarr);
            jObj.Add(NetConstant.Datatable, jobjects);
            OutParameter = JsonConvert.SerializeObject(jObj);
            return true;
        }
        public bool GetWareInClassSum(string shopcode, string startdate, string enddate, string type)
        {
            // Sums billdtl quantities and totals by category over an inclusive date range. Type
            // "1" groups by maintype name and code, and type "2" by the line's own minor norm type
            // fields. Amounts count positive when maintype WareKCType is '1' and negative
            // otherwise, and lines without a maintype are dropped.
            JObject jObj = new JObject();
            JObject jarrs = new JObject();
            string errinfo = "";
            string condition = @" where date>=@startdate and date<=@enddate ";
            SqlCeParameter pshopcode = null;
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                condition = condition + @" and Shopcode=@shopcode";
                pshopcode = new SqlCeParameter("@shopcode", shopcode);
            }
            SqlCeParameter[] pars ={
                                      new SqlCeParameter("@startdate",startdate),
                                      new SqlCeParameter("@enddate",enddate),
                                      pshopcode
                                      };
            // condition always holds the date range, so this branch always runs. It ends the
            // clause with and, which each category query follows with its digit-code test.
            if (!string.IsNullOrEmpty(condition))
            {
                condition = condition + " and ";
            }
            else
            {
                condition = " where ";
            }
            string sql = "";
            // Only "1" and "2" build a statement. Any other type returns false with the type
            // appended to the error text, before the database is touched.
            if (type=="1")
            {
                sql = string.Format(@"select mt.name,mt.code,sum(case when mt.WareKCType='1'then w.trueqty else -w.trueqty end)trueqty,sum(case when mt.WareKCType='1' then w.TrueTotal else -w.TrueTotal end)truetotal from billdtl as w left join wareinfo as wf on w.warecode=wf.code left join maintype as mt on mt.code=wf.GoodsType {0} 
left(w.code,1) in('0','1','2','3','4','5','6','7','8','9') and mt.code is not null group by mt.name,mt.code ", condition);
            }
            else if(type=="2")
            {
                sql = string.Format(@"select minornormtypename as name,w.minornormtype as code,sum(case when mt.WareKCType='1' then w.trueqty else -w.trueqty end)trueqty,sum(case when mt.WareKCType='1' then w.TrueTotal else -w.TrueTotal end)truetotal from billdtl as w left join wareinfo as wf on w.warecode=wf.code left join maintype as mt on mt.code=wf.GoodsType {0} 
left(w.code,1) in('0','1','2','3','4','5','6','7','8','9') and mt.code is not null group by w.MinorNormTypeName,w.minornormtype ", condition);
            }
            else {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error + " 统计类型错误 "+type);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            // Wrapping the grouped query in a derived table renames trueqty to qty, which is the
            // column name the reading loop uses.
            sql = string.Format(@"select code,name,trueqty as qty,truetotal from ({0}) as a", sql);
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, pars, ref errinfo);
            // A null table is still answered with Success as the result code, Error as the info,
            // and an empty string under listArray, and the method returns true.
            if (dt == null)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error);
                jarrs.Add("listArray", "");
                jObj.Add(NetConstant.Datatable, jarrs);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return true;
            }
            else
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            }
            JArray jarr = new JArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow dr = dt.Rows[i];
                JObject container = new JObject();
                // Each row sends code and raw qty, and sends the formatted total twice, under
                // money and under truetotal.
                container.Add(new JProperty("code", dr["code"]));
                container.Add(new JProperty("qty", dr["qty"]));
                container.Add(new JProperty("money", Utility.StringConvert.dstr2fstr2(dr["truetotal"].ToString(), "0.00000000")));
                container.Add(new JProperty("truetotal", Utility.StringConvert.dstr2fstr2(dr["truetotal"].ToString(), "0.00000000")));
                // The key for the category name is normtypename for type "1" and minornormtypename
                // otherwise.
                container.Add(new JProperty(type.Equals("1") ? "normtypename" : "minornormtypename", Utility.StringConvert.dstr2fstr2(dr["name"].ToString(), "0.00000000")));
                jarr.Add(container);
            }
            jarrs.Add("listArray", jarr);
            jObj.Add(NetConstant.Datatable, jarrs);
            OutParameter = JsonConvert.SerializeObject(jObj);
            return true;
        }
        public bool GetDaySale(string shopcode)
        {
            // Builds today's sales summary for one shop or all shops, covering midnight today up
            // to, but excluding, midnight tomorrow.
            JObject jObj = new JObject();
            JObject jobj = new JObject();
            DataRow dr;
            string errInfo = "";
            DateTime dTime = DateTime.Now;
            // Formatting the current time as yyyy-MM-dd and parsing it back gives today at
            // midnight. That value becomes @begintime, and d2, one day later, becomes @endtime.
            string time = dTime.ToString("yyyy-MM-dd");
            DateTime reverse_d1 = DateTime.Parse(time);
            DateTime d2 = reverse_d1.AddDays(1);
            string cond = "";
            SqlCeParameter pshopcode = null;
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                cond += @" and Shopcode=@shopcode";
                pshopcode = new SqlCeParameter("@shopcode", shopcode);
            }
            // The derived table w tags rows from four sources as type 1 to 4: digit-coded bills
            // flagged '1', negated lines of flag '2' bills, orders flagged '1', and negated
            // receive lines flagged '2'. The case expressions then split money and weight by tag.
            // cond is inserted wherever {0} appears.
            string sql = string.Format(@"select sum(b.dmoney)zongxiaoshoue,sum(b.dzhongliang)zongzhongliang,sum(b.tmoney)tixian,sum(case when b.BillType='5' and b.djflag='0' then b.tmoney else 0 end),sum(case when b.BillType='6' and b.djflag='0' then b.tmoney else 0 end),sum(case when b.BillType='3' then b.dmoney else 0 end) rechargetotal ,sum(b.zkmoney)zhekat,sum(case when w.type=1 then TrueTotal-w.Maoli else 0 end) as buxu,sum(w.Maoli)total,sum(case when w.type=4 then w.money else 0 end) as huiduia,sum(case when w.type=4 then w.weit else 0 end) as huidui,sum(case when w.type=3 then w.money else 0 end) as buhang,sum(case when w.type=3 then w.weit else 0 end) as bu,sum(case when w.type=2 then w.money else 0 end) as tuitotal,sum(case when w.type=2 then w.weit else 0 end) as tui,sum(case when w.type=3 then w.money else 0 end) as ding,sum(case when w.type=3 then w.weit else 0 end) as d from (select TrueTotal,(TrueQty-RemoveTotal)* prcost as Maoli,date,1 as type from bill where left(code,1) <= '9' and left(code,1) >= '0' {0} and Date >=@begintime and Date <@endtime and flag='1'  and Bill.Weit-Bill.DZhongLiang=0 union all select -b.TrueTotal,-((b.TrueQty-b.RemoveTotal)*b.prcost)as Maoli,Bill.Date,2 as type from bill,billdtl as b where Bill.Code=b.Code  {0} and              left(Bill.code,1) <= '9' and left(Bill.code,1) >= '0' and                    Bill.Date >=@begintime and Bill.Date<@endtime
                     and Bill.flag='2' and bill.TrueTotal>0  and b.WareCode != '字符'
                     and  Bill.Weit-Bill.DZhongLiang=0 union all select TrueTotal as TrueMoney,0 as Maoli,Date,3 as type from orders where left(code,1)>='0' and left(code,1)<='9'  {0} and date>=@begintime and date<@endtime and flag='1' and WT=0 union all select -b.TrueTotal,-((b.TrueQty-b.RemoveTotal)*b.prcost)as Maoli,Receive.Date,4 as type from receive,receivedtl as b where Receive.Code=b.Code   {0} and left(Receive.code,1)>='0' and left(Receive.code,1)<='9'  and Receive.Date>=@begintime and Receive.Date<@endtime and Receive.flag='2' and Receive.WT=0) as w,bill as b where b.date>=@begintime and b.date<@endtime  and b.flag='1' and left(b.code,1)<='9' and left(b.code,1)>='0' {0} and weit=0", cond, shopcode);
            // The bounds are bound as DateTime values rather than strings, so the comparisons run
            // on the date type.
            SqlCeParameter[] parms ={
                                       new SqlCeParameter("@begintime",reverse_d1),
                                       new SqlCeParameter("@endtime",d2),
                                       pshopcode
                                      };
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errInfo);
            // A null table returns false. A table with no rows succeeds and falls into the
            // all-zero branch below.
            if (dt == null)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Error);
                jObj.Add(NetConstant.ErrorInfo, NetConstant.Error+errInfo);
                OutParameter = JsonConvert.SerializeObject(jObj);
                return false;
            }
            else
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
            }
            jObj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            // An empty result sends every key as the string "0.0000", with four decimals, while a
            // returned row is formatted with eight decimals.
            if (dt.Rows.Count < 1)
            {
                jobj.Add("zongxiaoshoue", "0.0000");
                jobj.Add("residue", "0.0000");
                jobj.Add("zongzhongliang", "0.0000");
                jobj.Add("tixian", "0.0000");
                jobj.Add("cdfkmoney", "0.0000");
                jobj.Add("kxfxmoney", "0.0000");
                jobj.Add("buxu", "0.0000");
                jobj.Add("total", "0.0000");
                jobj.Add("rechargetotal", "0.0000");
                jobj.Add("zhekat", "0.0000");
                jobj.Add("jingxiaoshouzong", "0.0000");
                jobj.Add("tuitotal", "0.0000");
                jobj.Add("jyskhje", "0.0000");
                jobj.Add("cztotal", "0.0000");
                jobj.Add("beizhu1", "0.0000");
                jobj.Add("beizhu2", "0.0000");
                jobj.Add("beizhu3", "0.0000");
                jobj.Add("huiduia", "0.0000");
                jobj.Add("huidui", "0.0000");
                jobj.Add("buhang", "0.0000");
                jobj.Add("bu", "0.0000");
                jobj.Add("tui", "0.0000");
                jobj.Add("ding", "0.0000");
                jobj.Add("d", "0.0000");
                jobj.Add("beizhu4", "0.0000");
                jobj.Add("beizhu5", "0.0000");
                jobj.Add("beizhu6", "0.0000");
                jobj.Add("beizhu7", "0.0000");
                jobj.Add("beizhu8", "0.0000");
                jobj.Add("beizhu9", "0.0000");
                jobj.Add("beizhu10", "0.0000");
                jobj.Add("zhekou", "0.0000");
            }
            else
            {
                // Only the first row is read. Several keys copy raw cells, the rest pass through
                // dstr2fstr2, and zhekou is read from the zhekoutotal column.
                dr = dt.Rows[0];
                jobj.Add(new JProperty("zongxiaoshoue", dr["zongxiaoshoue"]));
                jobj.Add("residue", Utility.StringConvert.dstr2fstr2(dr["residue"].ToString(), "0.00000000"));
                jobj.Add("zongzhongliang", Utility.StringConvert.dstr2fstr2(dr["zongzhongliang"].ToString(), "0.00000000"));
                jobj.Add(new JProperty("tixian", dr["tixian"]));
                jobj.Add("cdfkmoney", Utility.StringConvert.dstr2fstr2(dr["cdfkmoney"].ToString(), "0.00000000"));
                jobj.Add("kxfxmoney", Utility.StringConvert.dstr2fstr2(dr["kxfxmoney"].ToString(), "0.00000000"));
                jobj.Add(new JProperty("buxu", dr["buxu"]));
                jobj.Add("total", Utility.StringConvert.dstr2fstr2(dr["total"].ToString(), "0.00000000"));
                jobj.Add("rechargetotal", Utility.StringConvert.dstr2fstr2(dr["rechargetotal"].ToString(), "0.00000000"));
                jobj.Add(new JProperty("zhekat", dr["zhekat"]));
                jobj.Add("jingxiaoshouzong", Utility.StringConvert.dstr2fstr2(dr["jingxiaoshouzong"].ToString(), "0.00000000"));
                jobj.Add("tuitotal", Utility.StringConvert.dstr2fstr2(dr["tuitotal"].ToString(), "0.00000000"));
                jobj.Add(new JProperty("jyskhje", dr["jyskhje"]));
                jobj.Add("cztotal", Utility.StringConvert.dstr2fstr2(dr["cztotal"].ToString(), "0.00000000"));
                jobj.Add("beizhu1", Utility.StringConvert.dstr2fstr2(dr["beizhu1"].ToString(), "0.00000000"));
                jobj.Add(new JProperty("beizhu2", dr["beizhu2"]));
                jobj.Add("beizhu3", Utility.StringConvert.dstr2fstr2(dr["beizhu3"].ToString(), "0.00000000"));
                jobj.Add("huiduia", Utility.StringConvert.dstr2fstr2(dr["huiduia"].ToString(), "0.00000000"));
                jobj.Add("huidui", Utility.StringConvert.dstr2fstr2(dr["huidui"].ToString(), "0.00000000"));
                jobj.Add("buhang", Utility.StringConvert.dstr2fstr2(dr["buhang"].ToString(), "0.00000000"));
                jobj.Add("bu", Utility.StringConvert.dstr2fstr2(dr["bu"].ToString(), "0.00000000"));
                jobj.Add("tui", Utility.StringConvert.dstr2fstr2(dr["tui"].ToString(), "0.00000000"));
                jobj.Add("ding", Utility.StringConvert.dstr2fstr2(dr["ding"].ToString(), "0.00000000"));
                jobj.Add("d", Utility.StringConvert.dstr2fstr2(dr["d"].ToString(), "0.00000000"));
                jobj.Add("beizhu4", Utility.StringConvert.dstr2fstr2(dr["beizhu4"].ToString(), "0.00000000"));
                jobj.Add("beizhu5", Utility.StringConvert.dstr2fstr2(dr["beizhu5"].ToString(), "0.00000000"));
                jobj.Add("beizhu6", Utility.StringConvert.dstr2fstr2(dr["beizhu6"].ToString(), "0.00000000"));
                jobj.Add("beizhu7", Utility.StringConvert.dstr2fstr2(dr["beizhu7"].ToString(), "0.00000000"));
                jobj.Add("beizhu8", Utility.StringConvert.dstr2fstr2(dr["beizhu8"].ToString(), "0.00000000"));
                jobj.Add("beizhu9", Utility.StringConvert.dstr2fstr2(dr["beizhu9"].ToString(), "0.00000000"));
                jobj.Add("beizhu10", Utility.StringConvert.dstr2fstr2(dr["beizhu10"].ToString(), "0.00000000"));
                jobj.Add("zhekou", Utility.StringConvert.dstr2fstr2(dr["zhekoutotal"].ToString(), "0.00000000"));
            }
            // Both branches fill the same object, which is attached under NetConstant.Datatable
            // before serialization.
            jObj.Add(NetConstant.Datatable, jobj);
            OutParameter = JsonConvert.SerializeObject(jObj);
            return true;
        }
        public bool GetGoldPrice(string shopcode)
        {
            // Sums jewel, bead and gold weights for today's flag '2' bills. billjewel rows add to
            // the sums and receivejewel rows that share a bill code subtract from them.
            string errinfo = "";
            DateTime today = DateTime.Today;
            string condshop = "";
            SqlCeParameter pshopcode = null;
            if (!string.IsNullOrEmpty(shopcode) && shopcode != SystemConfignamespace.SystemConfig.managershopcode)
            {
                condshop = @" and Bill.Shopcode=@shopcode";
                pshopcode = new SqlCeParameter("@shopcode", shopcode);
            }
            // condshop is appended by concatenation rather than string.Format. Its leading space
            // separates it from the date condition.
            string sql = @"select sum(b1.jewelweight)jewelweight,sum(b1.beadweight)beadweight,sum(b1.Gold)gold from bill left join (select code,sum(BeadWeight)BeadWeight,sum(JewelWeight)JewelWeight,sum(Gold)Gold from billjewel group by Code union all
select code,-sum(BeadWeight)BeadWeight,-sum(JewelWeight)JewelWeight,-sum(Gold)Gold from receivejewel group by Code)
b1 on b1.Code=bill.code where Bill.flag = '2' and Bill.date >= @startdate and Bill.date < @enddate" + condshop;
            JObject jobj = new JObject();
            JObject jobjParameter = new JObject();
            // The range runs from DateTime.Today to one day later, with the end excluded, so it
            // covers exactly the current local day.
            SqlCeParameter[] parms ={
                                       new SqlCeParameter("@startdate",today),
                                       new SqlCeParameter("@enddate",today.AddDays(1)),
                                       pshopcode
                                      };
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(sql, parms, ref errinfo);
            // A null table is reported with Success as the result code and Error as the info, and
            // returns true, the same as in GetWareInClassSum.
            if (dt == null)
            {
                jobj.Add(NetConstant.ResultCode, NetConstant.Success);
                jobj.Add(NetConstant.ErrorInfo, NetConstant.Error);
                jobjParameter.Add("listArray", "");
                jobj.Add(NetConstant.Datatable, jobjParameter);
                OutParameter = JsonConvert.SerializeObject(jobj);
                return true;
            }
            jobj.Add(NetConstant.ResultCode, NetConstant.Success);
            jobj.Add(NetConstant.ErrorInfo, NetConstant.Success);
            JArray jarr = new JArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow dr = dt.Rows[i];
                JObject container = new JObject();
                container.Add(new JProperty("jewelweight", dr["jewelweight"]));
                // beadweight is formatted to eight decimals and suffixed with the gram character.
                // jewelweight goes out as the raw cell, and gold is selected but not sent.
                container.Add(new JProperty("beadweight", Utility.StringConvert.dstr2fstr2(dr["beadweight"].ToString(), "0.00000000") + "克"));
                jarr.Add(container);
            }
            jobjParameter.Add("listArray", jarr);
            jobj.Add(NetConstant.Datatable, jobjParameter);
            OutParameter = JsonConvert.SerializeObject(jobj);
            return true;
        }
        public bool AppRegister(string machinecode,string remark,string shopcode,string ip)
        {
            // Passes registration to MachineInfo.RegisterMachine and maps its boolean onto the
            // result code. On failure the info text appends MachineInfo's OutParameter. The method
            // returns true in both cases, so only the JSON tells a caller whether registration
            // worked.
            JObject jObj = new JObject();
            MachineInfo machineInfo = new MachineInfo();
            bool bRet = machineInfo.RegisterMachine(machinecode, remark, shopcode, ip);
            if (bRet)
            {
                jObj.Add(NetConstant.ResultCode, NetConstant.Success);
                jObj.Add(NetConstant.ErrorInfo,"注册成功");
            }
            else
            { jObj.Add(NetConstant.ResultCode, NetConstant.Error); 
            jObj.Add(NetConstant.ErrorInfo, "Regester Error:" + machineInfo.OutParameter);}
            OutParameter = JsonConvert.SerializeObject(jObj);
            return true;
        }
        public bool Index()
        {
            // Reads nothing from the database and always answers Success, with a fixed two-line
            // info text.
            JObject jObj = new JObject();
            jObj.Add(NetConstant.ResultCode, NetConstant.Success);
            jObj.Add(NetConstant.ErrorInfo, "成功\r\n软件已经到期，请联系技术客服购买！");
            OutParameter = JsonConvert.SerializeObject(jObj);
            return true;
        }
    }
}
