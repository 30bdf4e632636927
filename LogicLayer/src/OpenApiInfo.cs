/*
 * Manages the openapiinfo table of application credentials keyed by appid, with insert, delete,
 * update and read operations. Add and Update take an XML document, load it into an Xml2Map and
 * read the appid, appsecret, inputcode and name keys, while Delete takes the appid directly.
 * Unlike the writers in the other two classes, these methods leave OutParameter alone on success.
 * They copy the database text into it only when no row was affected. The reads return their result
 * text through OutParameter, formatted by the inherited flags.
 */
using System.Runtime.CompilerServices;
using Database;
using Utility;
using System.Data.SqlServerCe;
using System.Data;

namespace LogicLayer {
    public class OpenApiInfo : BussLogicBase {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public OpenApiInfo() {
        }

        /// <summary>
        /// Passes the two format settings to the base constructor. The read methods then pass the
        /// inherited bXmlFormat and bWithSchema to ExecQuerySql.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public OpenApiInfo(string bXmlFormat, string bWithSchema)
                : base(bXmlFormat, bWithSchema) {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Add(string strXmlInfo) {
            bool mViewOutPara = false;

            string mInParamDesrp = "";
            string strSql;
            Xml2Map map;
            string appid;
            string appsecret;
            string inputcode;
            string name;
            SqlCeParameter[] spc;

            mViewOutPara = false;

            mInParamDesrp = "";
            map = new Xml2Map();
            // Each value goes through string.Concat, which returns an empty string for null, so
            // none of the four parameters is bound as null.
            map.FromXml(strXmlInfo);
            appid = string.Concat(map.GetValue("appid"));
            appsecret = string.Concat(map.GetValue("appsecret"));
            inputcode = string.Concat(map.GetValue("inputcode"));
            name = string.Concat(map.GetValue("name"));
            strSql = @"
                insert into openapiinfo (appid,appSecret,inputcode,name)
                    values ( @appid,@appSecret,@inputcode,@name)
                ";

            spc = new SqlCeParameter[]{
                new SqlCeParameter("@appid",appid),
                new SqlCeParameter("@appSecret",appsecret),
                new SqlCeParameter("@inputcode",inputcode),
                new SqlCeParameter("@name",name)
            };

            // One or more affected rows means success. Otherwise the text gathered by
            // ExecNonQuerySql is copied to OutParameter as the reason.
            if (new
                SqlDB().ExecNonQuerySql(
                    strSql,
                    spc,
                    ref mInParamDesrp)
                >= 1) {
                mViewOutPara = true;
            } else {
                OutParameter = mInParamDesrp;
            }

            return mViewOutPara;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Delete(string appid) {
            bool mViewOutPara = false;

            string mInParamDesrp = "";
            string strSql;
            SqlCeParameter[] spc;

            strSql = @"
                       delete from openapiinfo where appid=@appid
                ";

            // The appid is bound exactly as given. A value that matches no row returns false, and
            // the database text goes to OutParameter.
            spc = new SqlCeParameter[]{
                new SqlCeParameter("@appid",appid)
            };

            if (new
                SqlDB().ExecNonQuerySql(
                    strSql,
                    spc,
                    ref mInParamDesrp)
                >= 1) {
                mViewOutPara = true;
            } else {
                OutParameter = mInParamDesrp;
            }

            return mViewOutPara;
        }        

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Get() {
            bool mView = false;

            string mDesp = "";
            string strSql;

            // Returns every stored credential, secret included, with no filter. GetAll runs the
            // identical query.
            strSql = @"select [appid]
                                      ,[appsecret]
                                      ,[inputcode]
                                      ,[name]
	                                 from [openapiinfo]
	                    ";

            mView = new
                SqlDB().ExecQuerySql(
                    strSql,
                    null,
                    ref mDesp,
                    bXmlFormat,
                    bWithSchema);

            OutParameter = mDesp;

            return mView;
        }

        /// <summary>
        /// 获取对接信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetV2() {
            bool mView = false;

            string mDesp = "";
            string strSql;

            // The left join keeps every openapiinfo row. When no modityinfo row has pdgf equal to
            // openapiinfo.code, the four added columns are null. When several rows match, the
            // openapiinfo row is repeated once per match. Because of openapiinfo.*, the leading
            // result columns follow whatever the table currently holds.
            strSql = @"select openapiinfo.*
                                      ,modityinfo.yyph
                                      ,modityinfo.sydm
                                      ,modityinfo.jlgs
                                      ,modityinfo.jldw
                        from openapiinfo left join modityinfo 
                        on openapiinfo.code=modityinfo.pdgf
	                                    ";

            mView = new
                SqlDB().ExecQuerySql(
                    strSql,
                    null,
                    ref mDesp,
                    bXmlFormat,
                    bWithSchema);

            OutParameter = mDesp;

            return mView;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetAll() {
            bool mView = false;

            string mDesp = "";
            string strSql;

            // This is the same query as Get, so both return all rows in the same shape.
            strSql = @"select [appid]
                                      ,[appsecret]
                                      ,[inputcode]
                                      ,[name]
	                                  from [openapiinfo]
	                    ";

            mView = new
                SqlDB().ExecQuerySql(
                    strSql,
                    null,
                    ref mDesp,
                    bXmlFormat,
                    bWithSchema);

            OutParameter = mDesp;

            return mView;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Update(string strXmlInfo)
        {
            bool mViewOutPara = false;

            string mInParamDesrp = "";
            string strSql;
            Xml2Map map;
            string appid;
            string appsecret;
            string inputcode;
            string name;
            SqlCeParameter[] spc;

            mViewOutPara = false;

            mInParamDesrp = "";
            map = new Xml2Map();
            map.FromXml(strXmlInfo);
            appid = string.Concat(map.GetValue("appid"));
            appsecret = string.Concat(map.GetValue("appsecret"));
            inputcode = string.Concat(map.GetValue("inputcode"));
            name = string.Concat(map.GetValue("name"));
            // appid only locates the row and is never written, so changing an appid takes a Delete
            // followed by an Add.
            strSql = @"
                    update openapiinfo set appSecret = @appSecret 
                                               ,inputcode = @inputcode 
                                               ,name = @name 
                        where appid = @appid 
                ";

            spc = new SqlCeParameter[]{
                new SqlCeParameter("@appid",appid),
                new SqlCeParameter("@appSecret",appsecret),
                new SqlCeParameter("@inputcode",inputcode),
                new SqlCeParameter("@name",name)
            };

            // An appid with no matching row affects nothing, so the call returns false and
            // OutParameter receives the database text.
            if (new
                SqlDB().ExecNonQuerySql(
                    strSql,
                    spc,
                    ref mInParamDesrp)
                >= 1)
            {
                mViewOutPara = true;
            }
            else
            {
                OutParameter = mInParamDesrp;
            }

            return mViewOutPara;
        }
    }
}
