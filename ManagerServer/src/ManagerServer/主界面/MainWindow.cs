/*
 * Holds the single docked workspace of the main window. Its two buttons forward clicks to the
 * owning MainForm's OpenSales and OpenPurchase. CreateInstance reuses the live instance or builds
 * a new one after disposal, and it rebinds the owner on every call.
 */
using System;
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

        private MainForm owner;
        private Button salesButton;
        private Button purchaseButton;

        public MainWindow()
        {
            InitializeComponent();
        }

        public static MainWindow CreateInstance(Form owner, bool bMdiChild)
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new MainWindow();
                // MdiParent is set only when the instance is created, and only when owner is an
                // MDI container.
                if (bMdiChild && owner != null && owner.IsMdiContainer)
                {
                    instance.MdiParent = owner;
                }
            }
            // owner becomes null if the form is not a MainForm, and the buttons then do nothing.
            instance.owner = owner as MainForm;
            return instance;
        }

        private void salesButton_Click(object sender, EventArgs e)
        {
            if (owner != null)
            {
                owner.OpenSales(sender, e);
            }
        }

        private void purchaseButton_Click(object sender, EventArgs e)
        {
            if (owner != null)
            {
                owner.OpenPurchase(sender, e);
            }
        }

        private void InitializeComponent()
        {
            this.salesButton = new Button();
            this.purchaseButton = new Button();
            this.SuspendLayout();
            this.salesButton.Location = new System.Drawing.Point(30, 30);
            this.salesButton.Name = "salesButton";
            this.salesButton.Size = new System.Drawing.Size(120, 60);
            this.salesButton.TabIndex = 0;
            this.salesButton.Text = "商品销售";
            this.salesButton.Click += new EventHandler(this.salesButton_Click);
            this.purchaseButton.Location = new System.Drawing.Point(170, 30);
            this.purchaseButton.Name = "purchaseButton";
            this.purchaseButton.Size = new System.Drawing.Size(120, 60);
            this.purchaseButton.TabIndex = 1;
            this.purchaseButton.Text = "商品入库";
            this.purchaseButton.Click += new EventHandler(this.purchaseButton_Click);
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.salesButton);
            this.Controls.Add(this.purchaseButton);
            this.Name = "MainWindow";
            this.Text = "主界面";
            this.ResumeLayout(false);
        }
    }
}
