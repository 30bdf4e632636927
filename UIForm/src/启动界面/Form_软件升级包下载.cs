/*
 * Downloads an upgrade package over HTTP from FileServerIp on port SystemConfig.fileserverport to
 * exePath, starting when the dialog is first shown. Progress goes to the status label, and
 * completion closes the dialog with OK. Errors and cancellation go through Fail, which records
 * errcode and ErrMsg, deletes the file and closes with Cancel. The caller sets FileServerIp before
 * showing the form and reads errcode and ErrMsg afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using SystemConfignamespace;

namespace UIForm.日常业务.其他界面
{
    /// <summary>
    /// 软件升级包下载：从文件服务器下载升级包到升级目录
    /// </summary>
    public partial class Form_软件升级包下载 : Form
    {
        public string FileServerIp = "";
        public string ErrMsg = "";
        /// <summary>
        /// Stays 0 until a failure: -1 for errors, where ErrMsg holds the reason, and -12 for
        /// cancellation, where ErrMsg is empty.
        /// </summary>
        public int errcode = 0;

        private readonly string packageName;
        private readonly string downloadDir;
        private readonly string exePath;
        private readonly Label lbStatus;
        private WebClient client;

        public Form_软件升级包下载(string packageName, string downloadDir, string exePath)
        {
            this.packageName = packageName;
            this.downloadDir = downloadDir;
            this.exePath = exePath;
            Text = "软件升级包下载";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(360, 90);
            lbStatus = new Label { Dock = DockStyle.Top, Height = 40, Text = "正在下载升级包..." };
            Button btnCancel = new Button { Text = "取消", Dock = DockStyle.Bottom };
            btnCancel.Click += new EventHandler(btnCancel_Click);
            Controls.Add(lbStatus);
            Controls.Add(btnCancel);
            Shown += new EventHandler(Form_软件升级包下载_Shown);
        }

        private void Form_软件升级包下载_Shown(object sender, EventArgs e)
        {
            try
            {
                // CreateDirectory does nothing if the directory already exists. The file itself is
                // written to exePath.
                Directory.CreateDirectory(downloadDir);
                client = new WebClient();
                // WebClient raises these events through the synchronization context captured when
                // the download starts, so the label can be set directly from the handler.
                client.DownloadProgressChanged += (s, a) => lbStatus.Text = string.Format("正在下载升级包...{0}%", a.ProgressPercentage);
                client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);
                client.DownloadFileAsync(new Uri(string.Format("http://{0}:{1}/{2}", FileServerIp, SystemConfig.fileserverport, packageName)), exePath);
            }
            catch (Exception ex)
            {
                // An exception during setup, such as an invalid URI, goes straight to Fail with
                // the exception text.
                Fail(-1, ex.Message);
            }
        }

        private void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Cancellation is checked first and reported as -12 with no message.
            if (e.Cancelled)
            {
                Fail(-12, "");
                return;
            }
            if (e.Error != null)
            {
                Fail(-1, "升级包下载失败:" + e.Error.Message);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // While the download runs, the click only requests cancellation. The completion
            // handler then reports -12, so Fail is not called twice.
            if (client != null && client.IsBusy)
            {
                client.CancelAsync();
                return;
            }
            Fail(-12, "");
        }

        private void Fail(int code, string msg)
        {
            errcode = code;
            ErrMsg = msg;
            // The file at exePath is removed on every failure, so a partly downloaded package is
            // not left behind.
            if (File.Exists(exePath))
            {
                File.Delete(exePath);
            }
            DialogResult = DialogResult.Cancel;
        }
    }
}
