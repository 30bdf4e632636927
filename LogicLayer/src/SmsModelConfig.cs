/*
 * Maintains SMS template records in T_Sms_ModelConfig. UpdateSmsModel parses an XML document into
 * typed fields and rewrites the row with the matching id inside one transaction. The three Get
 * methods run selects over the same nine columns, report success, place error text in OutParameter
 * and leave the formatting to the inherited bXmlFormat and bWithSchema flags.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using Utility;
using Database;


namespace LogicLayer
{
    /// <summary>
    /// 短信模板设置
    /// </summary>

    public class SmsModelConfig : BussLogicBase
    {
        /// <summary>
        /// 短信模板配置参数修改
        /// </summary>
        /// <param name="strXmlConfig">短信模板配置xml</param>
        /// <returns>操作成功返回true，否则返回false</returns>
        public bool UpdateSmsModel(string strXmlConfig)
        {
            try
            {
                Xml2Map xm = new Xml2Map();
                xm.FromXml(strXmlConfig);


                // Each value is converted to its column type with StringConvert: id to Int32,
                // enable and timetype to a byte, time to double and step to Int16. How unparsable
                // text is treated is decided by StringConvert.
                int id = StringConvert.str2int32(xm.GetValue("id") + "");
                string name = xm.GetValue("name") + "";
                string content = xm.GetValue("content") + "";
                byte enable = StringConvert.str2int8(xm.GetValue("enable") + "");
                string deviceid = xm.GetValue("deviceid") + "";
                string ip = xm.GetValue("ip") + "";
                double time = StringConvert.str2double( xm.GetValue("time") + "");
                byte timetype = StringConvert.str2int8(xm.GetValue("timetype") + "");
                Int16 step = StringConvert.str2int16(xm.GetValue("step") + "");

                SqlDB sqlDB = new SqlDB();
                // Every column except id is overwritten. A field missing from the XML is therefore
                // written as whatever the converter yields for an empty string.
                string sql = @"update [T_Sms_ModelConfig]  set [name]= @name,[content] = @content,[enable]=@enable
                                        ,[deviceid]=@deviceid,[ip]=@ip,[time]=@time,[timetype]=@timetype
                                        ,[step]=@step where [id]=@id";

                SqlCeParameter[] Parameters = new SqlCeParameter[]
                {  
                    new SqlCeParameter("@id",id),
                    new SqlCeParameter("@name",name),
                    new SqlCeParameter("@content",content),
                    new SqlCeParameter("@enable",enable),
                    new SqlCeParameter("@deviceid",deviceid),
                    new SqlCeParameter("@ip",ip),
                    new SqlCeParameter("@time",time),
                    new SqlCeParameter("@timetype",timetype),
                    new SqlCeParameter("@step",step)                   
                };
                sqlDB.AddSQL(sql, Parameters);
                string strErrMessage = "";
                // The single update runs through ExecSQLTran. An error text it reports is stored
                // via SetOutValue.
                bool bResult = sqlDB.ExecSQLTran(ref strErrMessage);
                if (!bResult)
                {
                    SetOutValue(strErrMessage);
                }
                return bResult;

            }
            catch (Exception )
            {
                // An exception during parsing, conversion or the update returns false with no
                // message set.
                return false;
            }
        }

        /// <summary>
        /// 获得指定类型的模板
        /// </summary>
        /// <param name="modelid"></param>
        /// <returns></returns>
        public bool GetSmsModelConfigById(int modelid)
        {
            bool bResult = false;
            string strErr = "";
            // Same column list as the other reads, restricted to one template through the @modelid
            // parameter.
            string strSql = "select [id],[name],[content],[enable],[deviceid],[ip],[time],[timetype],[step] from T_Sms_ModelConfig where [id] =@modelid order by id";
            SqlCeParameter[] Parameters = new SqlCeParameter[]
                {
                    new SqlCeParameter("@modelid",modelid)                
                };
            SqlDB sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strSql, Parameters, ref strErr, bXmlFormat, bWithSchema);
            OutParameter = strErr;

            return bResult;
        }

        /// <summary>
        /// 获得所有可用的短信类型
        /// </summary>
        /// <returns></returns>
        public bool GetSmsModelConfig()
        {
            bool bResult = false;
            string strErr = "";
            // Returns every template. The enable column is selected but not used as a filter.
            string strSql = "select [id],[name],[content],[enable],[deviceid],[ip],[time],[timetype],[step] from T_Sms_ModelConfig order by id";

            SqlDB sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strSql, null, ref strErr, bXmlFormat, bWithSchema);
            OutParameter = strErr;

            return bResult;
        }

        /// <summary>
        /// 在短信保存的时候使用
        /// </summary>
        /// <param name="modelid"></param>
        /// <returns></returns>
        public bool GetSmsInsertDict(string modelid)
        {
            bool bResult = false;
            string strErr = "";
            string strSql = "select [id],[name],[content],[enable],[deviceid],[ip],[time],[timetype],[step] from T_Sms_ModelConfig ";
            // An empty modelid selects the whole table with no ordering. Otherwise the id filter
            // and ordering are appended. The @modelid parameter is supplied in both cases.
            if (modelid != "")
            {
                strSql += "where [id] =@modelid order by id";
            }

            SqlDB sqlDB = new SqlDB();
            SqlCeParameter[] Parameters = new SqlCeParameter[]
                {
                    new SqlCeParameter("@modelid",modelid)                
                };
            bResult = sqlDB.ExecQuerySql(strSql, Parameters, ref strErr, bXmlFormat, bWithSchema);
            OutParameter = strErr;

            return bResult;
        }
    }
}
