using System.ComponentModel;
using System.Windows.Forms;
using UIForm.Controller;
using WeifenLuo.WinFormsUI.Docking;

namespace UIForm.对话框
{
    /// <summary>
    /// 业务窗体的基类：可停靠在主窗体的停靠面板中（Show(DockPanel)）
    /// </summary>
    public class BaseForm : DockContent
    {
        private IContainer components;
        protected ToolTip toolTip1;
        protected DataSourceUtil sourceUtil = new DataSourceUtil();

        public BaseForm()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);
            // A screen's name is its class name and its title that name without "Form_"; a designer
            // that sets its own overrides both.
            Name = GetType().Name;
            Text = Name.StartsWith("Form_") ? Name.Substring(5) : Name;
        }

        /// <summary>
        /// 主窗体：停靠时为停靠面板所在窗体，否则为 MDI 父窗体或所有者
        /// </summary>
        public Form MainForm
        {
            get
            {
                if (DockPanel != null)
                    return DockPanel.FindForm();
                return MdiParent ?? Owner;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
