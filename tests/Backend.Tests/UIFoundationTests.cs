using System.Windows.Forms;
using UIForm.对话框;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Backend.Tests
{
    public class UIFoundationTests
    {
        [Fact]
        public void BaseFormShowsDockedInTheMainFormsDockPanel()
        {
            using (Form main = new Form())
            {
                main.IsMdiContainer = true;
                DockPanel panel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingMdi };
                panel.Theme = new PlainDockTheme();
                main.Controls.Add(panel);
                main.Show();

                BaseForm form = new BaseForm { Text = "商品销售" };
                form.Show(panel);
                Application.DoEvents();

                Assert.Equal(DockState.Document, form.DockState);
                Assert.Same(panel, form.DockPanel);
                Assert.Same(main, form.MainForm);
                Assert.Contains(form, panel.Documents);
                Assert.True(form.Visible);
            }
        }
    }
}
