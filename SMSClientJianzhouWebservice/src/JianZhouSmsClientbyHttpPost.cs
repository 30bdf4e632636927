/*
 * Calls the SMS platform with plain HTTP form posts. validateUser and sendTimelyMessage each build
 * URL-encoded fields from the static account fields and hand them to Post. Post appends the
 * operation name to the configured base address and sends the fields as UTF-8 form data. It then
 * deserializes the reply with DataContractSerializer, using the operation name plus "Response" as
 * the root element and ServiceNamespace as its namespace.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using SMSClient.JianzhouWebservice;

namespace SMSClient
{
    /// <summary>
    /// 短信平台客户端：以 HTTP POST 把操作的字段提交到平台地址（Settings 中的 SMSClient_JianzhouWebservice_BusinessService），
    /// 应答按 validateUserResponse / sendTimelyMessageResponse 读出。
    /// 账号、密码和签名由启动时从短信配置填入。
    /// </summary>
    public class JianZhouSmsClientbyHttpPost
    {
        /// <summary>
        /// The response XML root must carry this namespace for ReadObject to accept it.
        /// </summary>
        private const string ServiceNamespace = "http://service.nineorange.com";

        public static string AccountName = "";
        public static string PassWord = "";
        public static string SmsPlatformSignName = "";
        public static string SmsSignName = "";

        /// <summary>
        /// 验证账号密码，返回平台的 validateUserReturn（大于 0 为通过）
        /// </summary>
        public static int validateUser()
        {
            // The ?? "" keeps a null credential away from Uri.EscapeDataString, which throws on
            // null.
            string fields = "account=" + Uri.EscapeDataString(AccountName ?? "")
                          + "&password=" + Uri.EscapeDataString(PassWord ?? "");
            validateUserResponseBody res = (validateUserResponseBody)Post("validateUser", fields, typeof(validateUserResponseBody));
            return res.validateUserReturn;
        }

        /// <summary>
        /// 发送短信，短信内容后附短信签名和平台签名；返回平台的 sendTimelyMessageReturn（大于 0 为短信编号，否则为错误码）
        /// </summary>
        /// <param name="destmobile">手机号码，多个以逗号分隔</param>
        /// <param name="msgText">短信内容</param>
        /// <param name="sendDateTime">定时发送时间，空为立即发送</param>
        public static int sendTimelyMessage(string destmobile, string msgText, string sendDateTime)
        {
            // Both signatures are appended to the text before encoding. For example, text "hi"
            // with SmsSignName "A" and SmsPlatformSignName "B" is sent as "hiAB".
            sendTimelyMessageBody body = new sendTimelyMessageBody(AccountName ?? "", PassWord ?? "", sendDateTime ?? "", destmobile ?? "",
                                                                   msgText + SmsSignName + SmsPlatformSignName);
            string fields = "account=" + Uri.EscapeDataString(body.account)
                          + "&password=" + Uri.EscapeDataString(body.password)
                          + "&sendDateTime=" + Uri.EscapeDataString(body.sendDateTime)
                          + "&destmobile=" + Uri.EscapeDataString(body.destmobile)
                          + "&msgText=" + Uri.EscapeDataString(body.msgText);
            sendTimelyMessageResponseBody res = (sendTimelyMessageResponseBody)Post("sendTimelyMessage", fields, typeof(sendTimelyMessageResponseBody));
            return res.sendTimelyMessageReturn;
        }

        /// <summary>
        /// Nothing is caught here. WebException from the request or a non-success status, and
        /// serialization errors from a reply that does not match, reach the caller. SmsDealer
        /// reacts to these by ending its pass.
        /// </summary>
        private static object Post(string operation, string fields, Type responseType)
        {
            string url = Properties.Settings.Default.SMSClient_JianzhouWebservice_BusinessService;
            // TrimEnd prevents a double slash. A base ending in "/" plus "validateUser" gives
            // base/validateUser.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url.TrimEnd('/') + "/" + operation);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
            byte[] data = Encoding.UTF8.GetBytes(fields);
            // ContentLength is the UTF-8 byte count, not the character count. Chinese text takes
            // three bytes per character.
            request.ContentLength = data.Length;
            using (Stream s = request.GetRequestStream())
            {
                s.Write(data, 0, data.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream s = response.GetResponseStream())
            {
                DataContractSerializer ser = new DataContractSerializer(responseType, operation + "Response", ServiceNamespace);
                return ser.ReadObject(s);
            }
        }
    }
}
