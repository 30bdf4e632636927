using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace ManagerServer.主界面
{
    /// <summary>
    /// 主界面：主窗口中常驻的工作区，整个程序只有一个
    /// </summary>
    public partial class MainWindow : DockContent
    {
        private static MainWindow instance;

        public MainWindow()
        {
            InitializeComponent();
        }

        public static MainWindow CreateInstance(Form owner, bool bMdiChild)
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new MainWindow();
                if (bMdiChild && owner != null && owner.IsMdiContainer)
                {
                    instance.MdiParent = owner;
                }
            }
            return instance;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Name = "MainWindow";
            this.Text = "主界面";
            this.ResumeLayout(false);
        }
    }
}
