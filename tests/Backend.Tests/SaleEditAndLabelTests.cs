/*
 * Runs the sale screen's line-edit dialog and the label designer against a new temporary database
 * per test, with the static login set to the schema's administrator and put back afterwards. Each
 * test opens a modal window inside Answering, whose timer reaches into the dialog and fills it in.
 * Private controls and methods are reached by name through Member and Call. Results are read back
 * from the sale grid and total, or from the saved template that LabelModelDesign returns and
 * GridppReport parses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Database;
using gregn6Lib;
using LogicLayer;
using UIForm;
using UIForm.日常业务;
using UIForm.标签设计器;
using Utility;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The label designer and the sale-line edit dialog, opened by a signed-in user on a fresh
    /// database made from the schema. Their modal dialogs are answered as a user would.
    /// </summary>
    public class SaleEditAndLabelTests : IDisposable
    {
        /// <summary>
        /// A unique file name per test, so no two tests share stored templates or sales.
        /// </summary>
        private readonly string dbFile;
        /// <summary>
        /// Taken when the instance is created, before the constructor overwrites
        /// LoginUser.UserCode, so Dispose can put the previous code back.
        /// </summary>
        private readonly string user = LoginUser.UserCode;

        public SaleEditAndLabelTests()
        {
            dbFile = Path.Combine(Path.GetTempPath(), "labels_" + Guid.NewGuid().ToString("N") + ".sdf");
            // The main database is initialised before switching to the per-test file; the designer
            // and LabelModelDesign then work against that file.
            SqlDB.InitMainDB("");
            SqlDB.ChangeDatabase(dbFile);
            // The schema's administrator
            LoginUser.UserCode = "admin";
            LoginUser.UserName = "管理员";
        }

        public void Dispose()
        {
            LoginUser.UserCode = user;
            // The file may still be held open, so a failed delete is ignored rather than failing
            // the test.
            try { File.Delete(dbFile); } catch (IOException) { }
        }

        /// <summary>
        /// Runs the action while answering each modal window that opens: a window of type T gets
        /// the answer, a message box is read and closed (a question is answered Yes).
        /// </summary>
        private static List<string> Answering<T>(Action<T> answer, Action action) where T : Form
        {
            List<string> messages = new List<string>();
            // A Windows Forms timer ticks on the UI thread, so it keeps firing while ShowDialog or
            // a message box runs its own message loop. That lets the answer reach a window that
            // blocks the action.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The open forms are copied to a list first, because answering or closing one
                // changes Application.OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // The answer runs again on every 50 ms tick while the window stays visible, so
                    // each answer must close it, by setting DialogResult, pressing OK or calling
                    // Close.
                    if (f is T && f.Visible)
                        answer((T)f);
                    else if (f.GetType().FullName.Contains("MessageBox") && f.Visible)
                    {
                        // The texts of the box's controls are joined so a test can read what the
                        // message said.
                        messages.Add(string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)));
                        // The button is matched by DialogResult or by the text "Yes", so
                        // confirmations go ahead. A box without one, such as a plain OK box, is
                        // closed instead.
                        Button yes = f.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == DialogResult.Yes || b.Text == "Yes");
                        if (yes != null)
                            yes.PerformClick();
                        else
                            f.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Stopping in finally keeps the timer from answering windows of later tests, even
                // when the action throws.
                timer.Stop();
                timer.Dispose();
            }
            return messages;
        }

        private static void Click(ToolStrip bar, string name)
        {
            // PerformClick runs the item's handler directly, as a user's click would, without the
            // mouse.
            bar.Items[name].PerformClick();
        }

        /// <summary>
        /// Reads a field first, then a property, by name, public or not. If neither exists,
        /// GetProperty returns null and the call throws NullReferenceException.
        /// </summary>
        private static object Member(object o, string name)
        {
            FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null)
                return f.GetValue(o);
            return o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o, null);
        }

        private static void Call(object o, string name, params object[] args)
        {
            // Picks the first instance method with the given name and number of parameters.
            // Argument types are not compared, so overloads of the same arity are not told apart.
            o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
        }

        /// <summary>
        /// The sale screen with two fixed-price lines of the "销售" type, the first one current;
        /// with rights, the operator's rights as the screen loads them at start.
        /// </summary>
        private static Form_商品销售 SaleWithTwoLines(bool withRights, out DataGridView grid)
        {
            // The screen is shown before lines are added, so its controls and grid exist.
            Form_商品销售 sale = new Form_商品销售();
            sale.Show();
            DataTable goods = new DataTable();
            // Columns added without a type hold strings, so every value below is given as text, as
            // the screen would read it from a query.
            foreach (string c in new[] { "warecode", "warename", "amount", "salepriceone", "realmoney", "fee", "fee2", "countername", "salepricemode", "rate" })
                goods.Columns.Add(c);
            goods.Rows.Add("B0001", "钻石吊坠", "1", "1300", "1200", "0", "0", "钻石柜", "1", "10");
            goods.Rows.Add("B0002", "钻石耳钉", "1", "900", "800", "0", "0", "钻石柜", "1", "10");
            // Row 0 is a 1300 line sold at 1200 and row 1 a 900 line sold at 800, so the starting
            // total is 2000.
            Call(sale, "AddWareToGrid", goods, goods.Rows[0], 1, 1);
            Call(sale, "AddWareToGrid", goods, goods.Rows[1], 1, 1);
            grid = (DataGridView)Member(sale, "dataGridView");
            if (withRights)
            {
                DataTable rights = new DataTable();
                rights.Columns.Add("storerights");
                rights.Columns.Add("tuikuang2");
                rights.Rows.Add("T", "Y");
                // The rights table replaces the screen's private cur_right_dt after loading;
                // without rights the field keeps whatever the screen loaded for the current user.
                sale.GetType().GetField("cur_right_dt", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sale, rights);
            }
            // The sale type is set directly on every row, after they are added.
            foreach (DataGridViewRow r in grid.Rows)
                r.Cells["saletype"].Value = "销售";
            // The edit dialog takes the current row as the line it edits, so row 0 is edited
            // first.
            grid.CurrentCell = grid.Rows[0].Cells["warecode"];
            return sale;
        }

        private static double Total(Form_商品销售 sale)
        {
            return StringConvert.str2double2(((TextBox)Member(sale, "txtTotalRealMoney")).Text);
        }

        private static double Cell(DataGridView grid, int row, string column)
        {
            // Concatenating with an empty string turns a null cell into "" before parsing.
            return StringConvert.str2double2(grid.Rows[row].Cells[column].Value + "");
        }

        [Fact]
        public void EditingALinesUnitPriceRepricesTheParentRowAndTotal()
        {
            DataGridView grid;
            using (Form_商品销售 sale = SaleWithTwoLines(true, out grid))
            using (Form_商品销售_修改 edit = new Form_商品销售_修改(sale))
            {
                string rateShown = null;
                Answering<Form_商品销售_修改>(f =>
                {
                    rateShown = ((TextBox)Member(f, "sp_rate")).Text;
                    ((TextBox)Member(f, "sp_unitprice")).Text = "1500";
                    // F2 recalculates the line from the unit price typed just above, before OK
                    // writes it back.
                    Call(f, "Form_Key_KeyDown", f, new KeyEventArgs(Keys.F2));
                    ((Button)Member(f, "btn_ok")).PerformClick();
                }, () => edit.ShowDialog());

                // The dialog shows the rate of the line's rate column.
                Assert.Equal("10", rateShown);
                Assert.Equal(1500.0, Cell(grid, 0, "salepriceone"), 2);
                Assert.Equal(1500.0, Cell(grid, 0, "realmoney"), 2);
                // The new 1500 of row 0 plus the untouched 800 of row 1 gives 2300.
                Assert.Equal(2300.0, Total(sale), 2);
            }
        }

        [Fact]
        public void TypingTheSalePriceSetsTheRateAndF8SavesTheLineAndShowsTheNext()
        {
            DataGridView grid;
            using (Form_商品销售 sale = SaleWithTwoLines(true, out grid))
            using (Form_商品销售_修改 edit = new Form_商品销售_修改(sale))
            {
                string rate = null, nextPrice = null;
                Answering<Form_商品销售_修改>(f =>
                {
                    TextBox salePrice = (TextBox)Member(f, "sp_warefcprice");
                    salePrice.Text = "1040";
                    // leaving the box recalculates from it
                    Call(f, "bornts_Click", salePrice, EventArgs.Empty);
                    rate = ((TextBox)Member(f, "sp_rate")).Text;
                    // F8 saves the edited line, moves the grid to the next row and loads that row
                    // into the same dialog, which stays open.
                    Call(f, "Form_Key_KeyDown", f, new KeyEventArgs(Keys.F8));
                    nextPrice = ((TextBox)Member(f, "sp_unitprice")).Text;
                    // The dialog stays open after F8, so it is closed here; otherwise the timer
                    // would answer it again on the next tick.
                    f.Close();
                }, () => edit.ShowDialog());

                // 1040 of a 1300 line is a rate of 8 on the scale of 10
                Assert.Equal(8.0, StringConvert.str2double(rate), 2);
                // 900 is the unit price of row 1, so the dialog now shows the second line.
                Assert.Equal(900.0, StringConvert.str2double(nextPrice), 2);
                Assert.Equal(1, grid.CurrentCell.RowIndex);
                Assert.Equal(1040.0, Cell(grid, 0, "realmoney"), 2);
                Assert.Equal(8.0, Cell(grid, 0, "rate"), 2);
                Assert.Equal(800.0, Cell(grid, 1, "realmoney"), 2);
                // 1040 from row 0 plus 800 from row 1.
                Assert.Equal(1840.0, Total(sale), 2);
            }
        }

        [Fact]
        public void WithoutRightsTheEditChangesNothing()
        {
            DataGridView grid;
            using (Form_商品销售 sale = SaleWithTwoLines(false, out grid))
            using (Form_商品销售_修改 edit = new Form_商品销售_修改(sale))
            {
                // Taken before the dialog opens, to show that pressing OK leaves the total as it
                // was.
                double total = Total(sale);
                Answering<Form_商品销售_修改>(f =>
                {
                    ((TextBox)Member(f, "sp_unitprice")).Text = "1500";
                    ((TextBox)Member(f, "sp_warefcprice")).Text = "1500";
                    ((Button)Member(f, "btn_ok")).PerformClick();
                }, () => edit.ShowDialog());

                Assert.Equal(1300.0, Cell(grid, 0, "salepriceone"), 2);
                Assert.Equal(1200.0, Cell(grid, 0, "realmoney"), 2);
                Assert.Equal(total, Total(sale), 2);
            }
        }

        [Fact]
        public void LabelTemplateWithABarcodeLineAndTextSavedRenamedAndFoundUnderTheNewName()
        {
            using (Form_标签设计器 form = new Form_标签设计器())
            {
                form.Show();
                Application.DoEvents();
                // The two tool strips and the template grid are found by their control names as
                // they stand.
                ToolStrip tools = form.Controls.OfType<ToolStrip>().First(t => t.Name == "e4wGtz6Tiiq");
                ToolStrip commands = form.Controls.OfType<ToolStrip>().First(t => t.Name == "SFeGtNqVGET");
                DataGridView grid = form.Controls.Find("x81Gt9a4vWA", true).OfType<DataGridView>().First();

                Click(tools, "tm_BarCodeBtn");
                Click(tools, "lineBtn");
                Click(tools, "InsertControlBtn");
                // The first save of a new template asks for its name in Form_输入标签名. Setting
                // DialogResult to OK closes that modal dialog.
                Answering<Form_输入标签名>(f => { f.labelname = "金饰标签"; f.DialogResult = DialogResult.OK; },
                    () => Click(commands, "saveTemplateToolStripMenuItem"));

                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("金饰标签", grid.Rows[0].Cells["labeltitle"].Value);

                // A second save overwrites the template under its name, without asking for one.
                List<string> asked = new List<string>();
                Answering<Form_输入标签名>(f => { asked.Add(f.labelname); f.Close(); },
                    () => Click(commands, "saveTemplateToolStripMenuItem"));
                Assert.Empty(asked);

                grid.CurrentCell = grid.Rows[0].Cells[0];
                // The Rename flag is asserted inside the answer, so the rename command opens the
                // name dialog in rename mode.
                Answering<Form_输入标签名>(f => { Assert.True(f.Rename); f.labelname = "黄金标签"; f.DialogResult = DialogResult.OK; },
                    () => Click(commands, "btnRename"));
                Assert.Equal("黄金标签", grid.Rows[0].Cells["labeltitle"].Value);

                LabelModelDesign labels = new LabelModelDesign();
                Assert.True(labels.GetLabelDataByName("黄金标签"));
                DataTable dt = XMLDataSetConverter.XMLToDataTable(labels.OutParameter);
                Assert.Equal(1, dt.Rows.Count);
                GridppReport saved = new GridppReport();
                Assert.True(saved.LoadFromStr(dt.Rows[0]["configinfo"].ToString()));
                // The Grid++ collections here are indexed from 1. The three inserted items are
                // read back as 1 to 3, in the order they were added: barcode, line, then text box.
                IGRControls controls = saved.DetailGrid.ColumnContent.ContentCells[1].Controls;
                Assert.Equal(3, controls.Count);
                Assert.Equal(GRControlType.grctBarcode, controls[1].ControlType);
                Assert.Equal("BarCode", controls[1].AsBarcode.DataField);
                Assert.Equal(GRControlType.grctLine, controls[2].ControlType);
                Assert.Equal("文本", controls[3].AsMemoBox.Text);

                Assert.True(labels.GetLabelDataByName("金饰标签"));
                // A lookup under the old name returns true but yields no rows, so success here
                // does not mean a template was found.
                Assert.Equal(0, XMLDataSetConverter.XMLToDataTable(labels.OutParameter).Rows.Count);

                // An edit still unsaved at closing is saved when the question is answered Yes.
                Click(tools, "InsertControlBtn");
                ((grdes6Lib.GRDesigner)Member(form, "designer")).Dirty = true;
                Answering<Form_输入标签名>(f => { }, () => form.Close());
                Assert.True(form.IsDisposed);
                Assert.True(labels.GetLabelDataByName("黄金标签"));
                Assert.True(saved.LoadFromStr(XMLDataSetConverter.XMLToDataTable(labels.OutParameter).Rows[0]["configinfo"].ToString()));
                // The extra text box inserted before closing makes four controls in the saved
                // template.
                Assert.Equal(4, saved.DetailGrid.ColumnContent.ContentCells[1].Controls.Count);
            }
        }
        [Fact]
        public void PaperSizeLaysOutTheLabelsOnThePaperAndADeletedTemplateIsGone()
        {
            using (Form_标签设计器 form = new Form_标签设计器())
            {
                form.Show();
                Application.DoEvents();
                ToolStrip commands = form.Controls.OfType<ToolStrip>().First(t => t.Name == "SFeGtNqVGET");
                DataGridView grid = form.Controls.Find("x81Gt9a4vWA", true).OfType<DataGridView>().First();

                // margins 2 mm, labels 30 x 40 mm, three a row 2 mm apart
                Answering<Form_标签纸大小设置>(f =>
                {
                    // The values are given in the order the dialog's controls appear: two margins,
                    // label width and length, gap, and labels per row.
                    List<NumericUpDown> inputs = f.Controls.OfType<NumericUpDown>().ToList();
                    decimal[] values = { 2, 2, 30, 40, 2, 3 };
                    for (int i = 0; i < values.Length; i++)
                        inputs[i].Value = values[i];
                    f.Controls.OfType<Button>().First(b => b.Text == "确定").PerformClick();
                }, () => Click(commands, "lableTestToolStripMenuItem"));
                // The paper settings are kept in the designer and stored by this save.
                Answering<Form_输入标签名>(f => { f.labelname = "三联标签"; f.DialogResult = DialogResult.OK; },
                    () => Click(commands, "saveTemplateToolStripMenuItem"));

                LabelModelDesign labels = new LabelModelDesign();
                Assert.True(labels.GetLabelDataByName("三联标签"));
                GridppReport saved = new GridppReport();
                Assert.True(saved.LoadFromStr(XMLDataSetConverter.XMLToDataTable(labels.OutParameter).Rows[0]["configinfo"].ToString()));
                Assert.Equal(3, saved.DetailGrid.PageColumnCount);
                // 0.2 + 3 x 4 + 2 x 0.2 + 0.2 cm wide, 0.2 + 3 + 0.2 cm long
                Assert.Equal(12.8, saved.DesignPaperWidth, 3);
                Assert.Equal(3.4, saved.DesignPaperLength, 3);

                grid.CurrentCell = grid.Rows[0].Cells[0];
                // The delete confirmation is a message box the helper answers Yes. The template
                // leaves the grid, and a lookup still returns true but with no rows.
                Answering<Form_输入标签名>(f => { }, () => Click(commands, "delTemplateToolStripMenuItem"));
                Assert.Equal(0, grid.Rows.Count);
                Assert.True(labels.GetLabelDataByName("三联标签"));
                Assert.Equal(0, XMLDataSetConverter.XMLToDataTable(labels.OutParameter).Rows.Count);
                form.Close();
            }
        }
    }
}
