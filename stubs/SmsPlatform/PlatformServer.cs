// Stand-in for the SMS platform's web service (the outside server behind SMSClient.JianzhouWebservice,
// XML namespace http://service.nineorange.com). It answers validateUser and sendTimelyMessage, posted as
// form fields, with validateUserResponse / sendTimelyMessageResponse; it keeps every message it accepts
// in an outbox file and refuses accounts that its config file (SmsPlatform.exe.config) does not list.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

namespace SmsPlatform
{
    public class PlatformServer
    {
        public const string ServiceNamespace = "http://service.nineorange.com";
        // return codes of the platform: > 0 accepted, -1 wrong account or password, -2 no mobile or no text
        public const int WrongAccount = -1;
        public const int MissingField = -2;

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> accounts = new Dictionary<string, string>();
        private readonly string outboxFile;
        private readonly object outboxLock = new object();
        private int lastId;

        /// <summary>Listens on prefix (e.g. http://127.0.0.1:8097/); accounts come from the config file beside the exe.</summary>
        public PlatformServer(string prefix, string outboxFile)
        {
            this.outboxFile = outboxFile;
            string list = ReadSettings().AppSettings.Settings["accounts"]?.Value ?? "";
            foreach (string item in list.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = item.IndexOf(':');
                if (i > 0)
                    accounts[item.Substring(0, i).Trim()] = item.Substring(i + 1).Trim();
            }
            if (File.Exists(outboxFile))
                lastId = File.ReadAllLines(outboxFile, Encoding.UTF8).Length;
            listener.Prefixes.Add(prefix);
        }

        public static Configuration ReadSettings()
        {
            return ConfigurationManager.OpenExeConfiguration(typeof(PlatformServer).Assembly.Location);
        }

        public void Start()
        {
            listener.Start();
            Thread t = new Thread(Serve);
            t.IsBackground = true;
            t.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(ctx);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
                }
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            string operation = ctx.Request.Url.AbsolutePath.Trim('/');
            string body;
            using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                body = r.ReadToEnd();
            NameValueCollection f = HttpUtility.ParseQueryString(body, Encoding.UTF8);

            int ret;
            if (operation == "validateUser")
                ret = IsValid(f["account"], f["password"]) ? 1 : WrongAccount;
            else if (operation == "sendTimelyMessage")
                ret = Send(f["account"], f["password"], f["sendDateTime"], f["destmobile"], f["msgText"]);
            else
            {
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }

            StringBuilder xml = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement(operation + "Response", ServiceNamespace);
                w.WriteElementString(operation + "Return", ServiceNamespace, ret.ToString());
                w.WriteEndElement();
            }
            byte[] data = Encoding.UTF8.GetBytes(xml.ToString());
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
            Console.WriteLine("{0} {1} -> {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), operation, ret);
        }

        private bool IsValid(string account, string password)
        {
            string pwd;
            return account != null && accounts.TryGetValue(account, out pwd) && pwd == password;
        }

        private int Send(string account, string password, string sendDateTime, string destmobile, string msgText)
        {
            if (!IsValid(account, password))
                return WrongAccount;
            if (string.IsNullOrEmpty(destmobile) || string.IsNullOrEmpty(msgText))
                return MissingField;
            lock (outboxLock)
            {
                lastId++;
                // id, time received, account, mobiles, send time asked for, text (line breaks kept as \n)
                string line = string.Join("\t", lastId.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), account,
                                          destmobile, sendDateTime ?? "", msgText.Replace("\r", "").Replace("\n", "\\n"));
                File.AppendAllText(outboxFile, line + Environment.NewLine, new UTF8Encoding(false));
                return lastId;
            }
        }
    }
}
