/*
 * Checks the controllers, pick lists and base form that the screens use, each on a fresh database
 * file. Rows are inserted with raw SQL through Exec, then read back through the class under test.
 * Tests change the static LoginUser.UserCode, so Dispose puts back the value captured at
 * construction and refreshes permissions before deleting the file. The WinForms tests create and
 * show real forms.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Windows.Forms;
using Database;
using UIForm.Controller;
using UIForm.对话框;
using Utility;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The screens' base form, and the controllers and pick lists through which they reach the
    /// logic layer, each on a fresh database made from the schema.
    /// </summary>
    public class UIFoundationTests : IDisposable
    {
        private readonly string dbFile;
        /// <summary>
        /// Captured per instance so Dispose can restore the signed-in user after a test replaces
        /// it.
        /// </summary>
        private readonly string user = LoginUser.UserCode;

        public UIFoundationTests()
        {
            dbFile = Path.Combine(Path.GetTempPath(), "ui_" + Guid.NewGuid().ToString("N") + ".sdf");
            SqlDB.InitMainDB("");
            SqlDB.ChangeDatabase(dbFile);
        }

        public void Dispose()
        {
            LoginUser.UserCode = user;
            PowerController.RefreshPower();
            try { File.Delete(dbFile); } catch (IOException) { }
        }

        private static void Exec(string sql, params SqlCeParameter[] ps)
        {
            string err = "";
            // A result below zero fails the test, with the error text as the assertion message.
            Assert.True(new SqlDB().ExecNonQuerySql(sql, ps, ref err) >= 0, err);
        }

        [Fact]
        public void SaleBillControllerReturnsTheLinesOfTheBill()
        {
            // Two lines belong to XS01 and one to XS02, so the controller has to filter by bill
            // number to return 2 rows.
            foreach (string[] line in new[] { new[] { "XS01", "W1" }, new[] { "XS01", "W2" }, new[] { "XS02", "W3" } })
                Exec("insert into shangping(salebillnum, warecode, salemoney, quantity) values(@b, @w, 10, 1)",
                    new SqlCeParameter("@b", line[0]), new SqlCeParameter("@w", line[1]));

            DataTable dt = SaleHistoryInfoController.LoadSaleBillData("XS01");

            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("W1", dt.Rows[0]["warecode"].ToString());
        }

        [Fact]
        public void UserOpStatusControllerAnswersTheSignedInUsersLastChoice()
        {
            // Both users have a value for project 2, so the answer depends on who is signed in.
            Exec("insert into userstatus(opcode, projectid, lastvalue) values('op1', 2, '金饰')");
            Exec("insert into userstatus(opcode, projectid, lastvalue) values('op2', 2, '钻饰')");
            LoginUser.UserCode = "op1";

            // op1 gets its own value rather than op2's. Project 4 has no row, which yields ""
            // rather than null.
            Assert.Equal("金饰", UserOpStatusController.Get(2));
            Assert.Equal("", UserOpStatusController.Get(4));
        }

        [Fact]
        public void DataSourceUtilFillsAComboBoxFromTheCategoryDictionary()
        {
            Exec("insert into tb_jc_warecalssinfo(classname) values('足金')");
            Exec("insert into tb_jc_warecalssinfo(classname) values('铂金')");
            DataSourceUtil util = new DataSourceUtil();
            // The combo sits on a shown form so it has a binding context and its data-bound items
            // fill in.
            using (Form f = new Form())
            {
                ComboBox cmb = new ComboBox();
                f.Controls.Add(cmb);
                // An index of -1 leaves nothing selected, as the SelectedIndex assertion checks.
                util.SetCmb(cmb, "category", -1, true, false);
                f.Show();

                Assert.Equal(2, cmb.Items.Count);
                Assert.Equal(-1, cmb.SelectedIndex);
                cmb.SelectedIndex = 1;
                Assert.Equal("铂金", cmb.Text);
                // The code held in SelectedValue maps back to the name that is shown.
                Assert.Equal("铂金", util.ConvertCodeToName("category", cmb.SelectedValue.ToString()));
            }
            // An unknown list name gives a helper whose SourceTable is null instead of throwing.
            Assert.Null(util.GetDataSourceHelper("no such list", true).SourceTable);
        }

        [Fact]
        public void BaseFormShowsDockedInTheMainFormsDockPanel()
        {
            using (Form main = new Form())
            {
                // The DockingMdi document style is used with a host form that is an MDI container.
                main.IsMdiContainer = true;
                DockPanel panel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingMdi };
                panel.Theme = new PlainDockTheme();
                main.Controls.Add(panel);
                main.Show();

                BaseForm form = new BaseForm { Text = "商品销售" };
                form.Show(panel);
                // Pending window messages are processed so that docking state and visibility have
                // settled before the asserts.
                Application.DoEvents();

                Assert.Equal(DockState.Document, form.DockState);
                Assert.Same(panel, form.DockPanel);
                // MainForm resolves to the form that hosts the panel.
                Assert.Same(main, form.MainForm);
                Assert.Contains(form, panel.Documents);
                Assert.True(form.Visible);
            }
        }
    }
}
