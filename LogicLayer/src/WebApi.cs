/*
 * Builds a JSON payload holding appid, appsecret and an MD5 signature, and passes it to callers
 * through the inherited OutParameter rather than the return value.
 */
using System;
using Utility;


using System.Xml;
using System.Runtime;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LogicLayer
{
    public class WebApi:BussLogicBase
    {

        public WebApi()
        { 
        }
        public WebApi(string bXmlFormat,string bWithSchema):base(bXmlFormat,bWithSchema)
        {
        }
        
        /// <summary>
        /// android提供一个REST接口，提供AccessToken访问，appid和appsecret是给web service的服务，num作为MD5的干扰数，防止恶意代码
        /// </summary>
        public bool MakeAccessToken(string appid, string appsecret)
        {
            // A new GUID on each call makes toSign differ between calls even for the same appid
            // and appsecret.
            string num = Guid.NewGuid().ToString();
            string toSign = HashCode.StrToMD5(appid + appsecret + num);
            JObject jObject = new JObject();
            jObject.Add("appid", appid);
            jObject.Add("appsecret", appsecret);
            jObject.Add("toSign", toSign);
            // Formatting.None writes the JSON on one line; the method returns true on every call.
            OutParameter=JsonConvert.SerializeObject(jObject,Newtonsoft.Json.Formatting.None);
            return true;
        }

    }
}
