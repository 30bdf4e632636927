/*
 * Reads and writes rows of the SQL Server CE userstatus table, and runs a USB dongle check, each
 * reporting through the BussLogicBase output via SetOutValue. UserOpStatusInfo looks up or upserts
 * a row keyed by opcode and projectid, and Save queues an insert and an update on one SqlDB and
 * runs them as one transaction. VerifyUsbDog gathers a key from getuk, a machine code and the
 * dongle name, packs them into an RPCParam string and passes it to SetError.amost, whose result
 * becomes the check's result.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlServerCe;

using RemoteClassAgent;
using Utility;
using Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace LogicLayer
{
    /// <summary>
    /// 用户功能操作开关
    /// </summary>
    public class UserOpStatusInfo : BussLogicBase
    {
        /// <summary>
        /// Runs the parameterized select into the inherited OutMsg, passing the inherited
        /// bXmlFormat and bWithSchema flags, then publishes it with SetOutValue; any exception
        /// yields false without publishing.
        /// </summary>
        public bool Get(string opcode, int projectid)
        {
            try
            {
                string sql = "select * from userstatus where opcode=@opcode and projectid=@projectid";
                SqlCeParameter[] prams = new SqlCeParameter[]
                {
                    new SqlCeParameter("@opcode", opcode),
                    new SqlCeParameter("@projectid", projectid)
                };

                SqlDB db = new SqlDB();
                bool ret = db.ExecQuerySql(sql, prams, ref OutMsg, bXmlFormat, bWithSchema);
                this.SetOutValue();
                return ret;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The integer is stored as text through the string overload, so 5 is saved as "5".
        /// </summary>
        public bool Save(string opcode, int projectid, int lastvalue)
        {
            return Save(opcode, projectid, lastvalue.ToString());
        }

        /// <summary>
        /// This is a two-step upsert: the insert only makes sure a row exists for the key, and the
        /// update then sets lastvalue, so the update has to be queued after the insert.
        /// </summary>
        public bool Save(string opcode, int projectid, string lastvalue)
        {
            try
            {
                SqlDB db = new SqlDB();

                //增加记录, 主键重复则不插入，判断不简便，采用如下方式
                String sql1 = "insert into userstatus(opcode,projectid) values(@opcode,@projectid)";
                SqlCeParameter[] p1 = new SqlCeParameter[]
                {
                    new SqlCeParameter("@opcode", opcode),
                    new SqlCeParameter("@projectid", projectid)
                };

                //在增加的基础上，修改当前值
                db.AddSQL(sql1, p1);
                String sql2 = "update userstatus set lastvalue=@lastvalue where opcode=@opcode and projectid=@projectid";
                SqlCeParameter[] p2 = new SqlCeParameter[]
                {
                    new SqlCeParameter("@opcode", opcode),
                    new SqlCeParameter("@projectid", projectid),
                    new SqlCeParameter("@lastvalue", lastvalue)
                };
                db.AddSQL(sql2, p2);

                // Both queued statements run as one transaction whose success flag is the result;
                // OutMsg is published whether it succeeded or not.
                bool ret = db.ExecSQLTran(ref OutMsg);
                this.SetOutValue();
                return ret;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }


    /// <summary>
    /// Every return path stores the accumulated StringBuilder log through SetOutValue, so the
    /// output shows how far the check got before it stopped.
    /// </summary>
    public class VerifyUsbDog : BussLogicBase 
    {

        public bool CheckDog()
        {
            Win32API.UserAPI.MyModule();

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            string strMachineCode = string.Empty;
            // The check stops with false and a logged message when Utility.dll is missing from the
            // bin folder under the application base directory.
            string strPath = System.AppDomain.CurrentDomain.BaseDirectory + "bin\\Utility.dll";
            if (!System.IO.File.Exists(strPath))
            {
                sb.AppendLine("没有找到Utility.dll文件，文件名：" + strPath);
                this.SetOutValue(sb.ToString());
                return false;
            }

            Utility.FileMd5.MD5File(strPath);
            AESCrypto.sxds();

            AESCrypto.sxds();

            sb.AppendLine("开始取密钥");
            string key = "", initKey = "", kName = "";

            // The key returned here is later used as the AES key for the machine code; on failure
            // only kName is logged.
            if (!Win32API.UserAPI.getuk(out key, out initKey, out kName))
            {
                sb.AppendLine("getuk出错");
                sb.AppendLine(string.Format("kName:{0}", kName));
                this.SetOutValue(sb.ToString());
                return false;
            }

            AESCrypto.sxds();
            AESCrypto.sxds();

            MachineCode mc = new MachineCode();
            // A machine code already cached in the static MachineCode.strMd5MachineId is reused,
            // and GetMachineCode runs only when that value is null or empty.
            if (string.IsNullOrEmpty(MachineCode.strMd5MachineId))
                strMachineCode = mc.GetMachineCode();
            else
                strMachineCode = MachineCode.strMd5MachineId;

            sb.AppendLine("取到机器码:" + strMachineCode);

            //取到usb狗
            string warename = "";
            if (!Win32API.UserAPI.getwarename(out warename))
            {
                sb.AppendLine("未取到usb狗:" + warename);
                SetOutValue(sb.ToString());
                return false;
            }
            sb.AppendLine("获取到usb狗=" + warename);

            //组织客户端字符串参数
            //一、=机器码
            //二、计算机MD5串=（（加密（机器码，key） +USB狗编号）MD5加密）
            //三、关联计算机MD5码
            string result1 = AESCrypto.AESEncrypt(strMachineCode, key);

            // The parameters are added in this order: the machine code, the dongle name, and then
            // the MD5 hash of the AES-encrypted machine code, not the ciphertext itself.
            RPCParam rpc = new RPCParam();
            rpc.Add(strMachineCode, false);
            rpc.Add(warename, false);
            result1 = HashCode.StrToMD5(result1);
            rpc.Add(result1, false);

            sb.AppendLine("客户端参数result1,rpc=" + result1);

            string cStr = rpc.ToString();

            sb.AppendLine("客户端字符串参数组织成功" + cStr);


            //提交 3 服务器验证 4 高级权限用户信息
            SetError se = new SetError();
            // Only the value returned by amost decides the outcome; on false its OutParameter is
            // appended to the log before it is published.
            bool b = se.amost(cStr);
            if (!b)
            {
                sb.AppendLine("SetError.amost返回false, OutParameter=" + se.OutParameter);
                SetOutValue(sb.ToString());
                return false;
            }
            else
            {
                sb.AppendLine("SetError.amost返回True");
                SetOutValue(sb.ToString());
                return true;
            }
        }
    }
}
