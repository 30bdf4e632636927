/*
 * Drives the goods receipt form directly. Each test makes a fresh database file from the schema,
 * signs in as the first row of CF_OpRight, and shows the form. The tests set the form's private
 * controls, found by reflection, and press its buttons. Save clicks OK while a WinForms timer
 * answers every modal dialog the save opens and records message box texts in order, so tests
 * compare the exact refusals. Dispose disposes the form, restores LoginUser.UserCode and deletes
 * the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Database;
using UIForm;
using Utility;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The goods receipt screen (Form_商品入库), created behind the licence gate: the test signs in as
    /// the schema's operator and opens the screen itself, on a fresh database made from the schema.
    /// </summary>
    public class GoodsReceiptTests : IDisposable
    {
        private readonly string dbFile;
        /// <summary>
        /// Captured before the constructor body replaces the static user code, so Dispose can
        /// restore it for later tests.
        /// </summary>
        private readonly string user = LoginUser.UserCode;
        private readonly Form_商品入库 form;
        /// <summary>
        /// Texts of the message boxes the screen showed, in order.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public GoodsReceiptTests()
        {
            dbFile = Path.Combine(Path.GetTempPath(), "receipt_" + Guid.NewGuid().ToString("N") + ".sdf");
            SqlDB.InitMainDB("");
            SqlDB.ChangeDatabase(dbFile);
            string err = "";
            // Needs at least one operator row in the fresh schema, or Rows[0] throws.
            DataTable op = new SqlDB().ExecQuerySqlLocal("select OpCODE, Username from CF_OpRight", null, ref err);
            LoginUser.UserCode = op.Rows[0]["OpCODE"].ToString();
            LoginUser.UserName = op.Rows[0]["Username"].ToString();
            form = new Form_商品入库();
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
            LoginUser.UserCode = user;
            try { File.Delete(dbFile); } catch (IOException) { }
        }

        private T Field<T>(string name)
        {
            return (T)typeof(Form_商品入库).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private DataGridView Grid { get { return Field<DataGridView>("dataGridView"); } }

        /// <summary>
        /// Header as the user fills it: counter, supplier and goods type (序号 1 = 珠宝).
        /// </summary>
        private void FillHeader()
        {
            Field<ComboBox>("comboBoxEx1").Text = "C01";
            Field<ComboBox>("comboBox_department").Text = "金华珠宝厂";
            ComboBox type = Field<ComboBox>("comboBox_waretype");
            // The goods type combo gets its two items here, and index 1 is selected.
            type.Items.AddRange(new object[] { "黄金", "珠宝" });
            type.SelectedIndex = 1;
        }

        /// <summary>
        /// One line added with the add button; style and class carry their codes in Tag as the pickers set them.
        /// </summary>
        private void AddLine(string code, string name, string weightValue, string cost)
        {
            Field<Button>("button_add").PerformClick();
            // The last grid row is the new-row placeholder, so the added line is second to last.
            // After the first add Count is 2 and the line is row 0.
            DataGridViewRow row = Grid.Rows[Grid.Rows.Count - 2];
            row.Cells["warecode"].Value = code;
            row.Cells["warename"].Value = name;
            row.Cells["stylename"].Value = "戒指";
            // Tag holds the code the pickers would set, while Value holds the shown name.
            row.Cells["stylename"].Tag = "3";
            row.Cells["classname"].Value = "钻石";
            row.Cells["classname"].Tag = "5";
            row.Cells["amount"].Value = "1";
            row.Cells["weight"].Value = weightValue;
            row.Cells["costprice"].Value = cost;
            row.Cells["salepriceone"].Value = cost;
        }

        /// <summary>
        /// Clicks save and answers every dialog the screen opens meanwhile: message boxes with Yes/OK
        /// (their text is kept), the payable and print dialogs with Cancel.
        /// </summary>
        private void Save()
        {
            // A WinForms timer ticks on the UI thread. The modal dialogs' own message loops keep
            // it ticking while PerformClick below is blocked in the save.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // Copied to a list because closing a dialog changes Application.OpenForms during
                // the loop.
                foreach (Form open in new List<Form>(EnumerateForms()))
                {
                    if (open == form || !open.Visible || !open.Modal)
                        continue;
                    // Only Mono's message box has msgbox_text, which tells message boxes apart
                    // from other dialogs.
                    FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text != null)
                        messages.Add(text.GetValue(open) + "");
                    Answer(open, text != null ? new[] { DialogResult.Yes, DialogResult.OK } : new[] { DialogResult.Cancel });
                }
            };
            timer.Start();
            try
            {
                Field<Button>("button_OK").PerformClick();
            }
            finally
            {
                // Stopped and disposed even if the save throws, so later code sees no stray ticks.
                timer.Stop();
                timer.Dispose();
            }
        }

        private static IEnumerable<Form> EnumerateForms()
        {
            foreach (Form open in Application.OpenForms)
                yield return open;
        }

        private static void Answer(Form dialog, DialogResult[] choices)
        {
            // Tries the choices in order among the dialog's direct child buttons and clicks the
            // first match. If no button matches, it sets the first choice as the result and closes
            // the dialog.
            foreach (DialogResult choice in choices)
            {
                foreach (Control c in dialog.Controls)
                {
                    Button b = c as Button;
                    if (b != null && b.DialogResult == choice)
                    {
                        b.PerformClick();
                        return;
                    }
                }
            }
            dialog.DialogResult = choices[0];
            dialog.Close();
        }

        private static DataTable Query(string sql)
        {
            string err = "";
            DataTable dt = new SqlDB().ExecQuerySqlLocal(sql, null, ref err);
            // A null table fails the test with the database error text as its message.
            Assert.True(dt != null, err);
            return dt;
        }

        [Fact]
        public void AManualBillNumberMustStartWithRKAndBeLongEnough()
        {
            FillHeader();
            AddLine("JZ0001", "钻石戒指", "2.5", "3000");
            Field<CheckBox>("checkBox_manualbillnum").Checked = true;
            TextBox billnum = Field<TextBox>("textBox_billnum");

            // The first number lacks the RK prefix. The second starts with RK but is refused for
            // its length.
            billnum.Text = "XS20240506";
            Save();
            billnum.Text = "RK2024";
            Save();

            Assert.Equal(new[] { "单号格式不正确", "入库单号长度太长或者太短" }, messages);
            // Two rows, the line and the placeholder, show the refusals left the grid as it was.
            Assert.Equal(2, Grid.Rows.Count);
        }

        [Fact]
        public void AReceiptWithoutLinesIsRefused()
        {
            FillHeader();

            Save();

            Assert.Equal(new[] { "请输入入库明细" }, messages);
        }

        [Fact]
        public void ARepeatedGoodsCodeIsRefused()
        {
            FillHeader();
            AddLine("JZ0001", "钻石戒指", "2.5", "3000");
            AddLine("JZ0001", "钻石吊坠", "1.2", "1800");

            Save();

            // Row numbers in the message count from 1: the second line repeats the first line's
            // code.
            Assert.Equal(new[] { "第2行和第1行的条码重复,无法操作" }, messages);
            Assert.Equal(3, Grid.Rows.Count);
        }

        [Fact]
        public void FillDownOfTheRateRepricesEveryLine()
        {
            // No header is filled; repricing works on the lines alone.
            AddLine("JZ0001", "钻石戒指", "2.5", "3000");
            AddLine("JZ0002", "钻石吊坠", "1.2", "1800");
            Grid.Rows[0].Cells["rate"].Value = "1.5";
            Grid.CurrentCell = Grid.Rows[0].Cells["rate"];

            Field<Button>("button_copy").PerformClick();

            Assert.Equal("1.5", Grid.Rows[1].Cells["rate"].Value + "");
            // Sale price is cost times rate to two decimals: 3000 × 1.5 = 4500.00 and 1800 × 1.5 =
            // 2700.00.
            Assert.Equal("4500.00", Grid.Rows[0].Cells["salepriceone"].Value + "");
            Assert.Equal("2700.00", Grid.Rows[1].Cells["salepriceone"].Value + "");
        }
    }
}
