/*
 * Describes one outgoing SMS and builds its text. Each non-empty SmsDict key is replaced literally
 * in the template, and then the shop short name, or the company name when that is empty, is put in
 * front in 【】 as the signature.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Utility
{
    /// <summary>
    /// 一条待发短信：模板编号、手机号和模板中要替换的内容
    /// </summary>
    public class SmsTask
    {
        public string TelPhone;
        public int ModelId;
        public Dictionary<string, string> SmsDict = new Dictionary<string, string>();

        /// <summary>
        /// 用 SmsDict 替换模板中的各项，签名用门店简称，没有则用公司名称
        /// </summary>
        public string BuildSmsContent(string template, DataTable tags, string shopShortName, string companyName)
        {
            string content = template ?? "";
            if (SmsDict != null)
            {
                foreach (KeyValuePair<string, string> kv in SmsDict)
                {
                    if (!string.IsNullOrEmpty(kv.Key))
                        content = content.Replace(kv.Key, kv.Value ?? "");
                }
            }
            // Example: template "余额{amt}", SmsDict {"{amt}": "100"}, an empty shop name and
            // company "X" give "【X】余额100"; when both names are empty no signature is added.
            string sign = string.IsNullOrEmpty(shopShortName) ? companyName : shopShortName;
            if (!string.IsNullOrEmpty(sign))
                content = "【" + sign + "】" + content;
            return content;
        }
    }
}
