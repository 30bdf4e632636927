/*
 * Shows a given report in a display viewer that fills a fixed-size dialog, with an optional
 * toolbar holding a close button.
 */
using System.Windows.Forms;
using Axgregn6Lib;
using gregn6Lib;

namespace UIForm.标签设计器
{
    /// <summary>
    /// 标签打印预览
    /// </summary>
    public class Form_标签打印预览 : Form
    {
        private AxGRDisplayViewer viewer;

        /// <summary>预览的报表</summary>
        public GridppReport Report
        {
            get { return viewer.Report; }
        }

        public Form_标签打印预览(GridppReport report, bool showToolbar)
        {
            viewer = new AxGRDisplayViewer();
            viewer.Dock = DockStyle.Fill;
            // The report passed in is shown as given; the Report property later reads it back from
            // the viewer.
            viewer.Report = report;
            Controls.Add(viewer);
            if (showToolbar)
            {
                ToolStrip bar = new ToolStrip();
                bar.Items.Add("关闭", null, (s, e) => Close());
                Controls.Add(bar);
            }
            // The client area is 600x400, centred over the owner when the form is shown with one.
            ClientSize = new System.Drawing.Size(600, 400);
            StartPosition = FormStartPosition.CenterParent;
            Text = "标签打印预览";
        }
    }
}
