/*
 * Tests the sale counter form Form_商品销售 by reaching its private fields and methods through
 * reflection as well as its buttons. The constructor makes a fresh database, signs in as the first
 * operator in CF_OpRight, shows the form and starts a timer that reads and closes each modal
 * dialog the form opens, recording title, message text and control texts in messages. Field and
 * Call look members up by name, so tests can add goods lines with AddWareToGrid and read the
 * totals from the form's text boxes. Dispose stops the timer, disposes the form and puts the
 * signed-in user back.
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
    /// The sale counter screen, created behind the gate: signed in as an operator of the schema's
    /// data, on a fresh database made from the schema.
    /// </summary>
    public class SaleCounterTests : IDisposable
    {
        private readonly string dbFile;
        /// <summary>
        /// LoginUser is static and shared by every test in the process, so its values before the
        /// test are kept here and restored in Dispose.
        /// </summary>
        private readonly string user = LoginUser.UserCode;
        private readonly string userName = LoginUser.UserName;
        private readonly Form_商品销售 form;
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread from the message loop, which a modal
        /// dialog's own loop keeps running, so it can close a dialog while the form waits in
        /// ShowDialog.
        /// </summary>
        private readonly Timer closer = new Timer { Interval = 100 };

        public SaleCounterTests()
        {
            dbFile = Path.Combine(Path.GetTempPath(), "sale_" + Guid.NewGuid().ToString("N") + ".sdf");
            SqlDB.InitMainDB("");
            SqlDB.ChangeDatabase(dbFile);
            string err = "";
            DataTable op = new SqlDB().ExecQuerySqlLocal("select OpCODE, Username from CF_OpRight", null, ref err);
            // The first operator row of the schema's data signs in; an empty CF_OpRight throws
            // here.
            LoginUser.UserCode = op.Rows[0]["OpCODE"].ToString();
            LoginUser.UserName = op.Rows[0]["Username"].ToString();

            form = new Form_商品销售();
            form.Show();
            // Message boxes the screen raises are read and closed.
            closer.Tick += (s, e) =>
            {
                // OpenForms is copied first because closing a form changes the collection being
                // enumerated.
                List<Form> open = new List<Form>();
                foreach (Form f in Application.OpenForms)
                    open.Add(f);
                foreach (Form f in open)
                {
                    // Any modal form other than the sale form, which is shown modeless, is treated
                    // as a dialog.
                    if (f != form && f.Modal)
                    {
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        // Each entry is title, message text and control texts joined by '|', e.g.
                        // 出错提示|没有挂单的信息可以被检索|OK; the message part is there only when the dialog has
                        // a msgbox_text field.
                        messages.Add(f.Text + "|" + (text == null ? "" : text.GetValue(f) + "|") + string.Join("|", Texts(f)));
                        f.Close();
                    }
                }
            };
            closer.Start();
        }

        public void Dispose()
        {
            closer.Stop();
            form.Dispose();
            LoginUser.UserCode = user;
            LoginUser.UserName = userName;
            try { File.Delete(dbFile); } catch (IOException) { }
        }

        private static IEnumerable<string> Texts(Control c)
        {
            foreach (Control k in c.Controls)
            {
                // Empty texts are yielded too, depth-first through nested controls.
                yield return k.Text;
                foreach (string t in Texts(k))
                    yield return t;
            }
        }

        private T Field<T>(string name)
        {
            // GetField returns null for an unknown name, which then fails as a
            // NullReferenceException at GetValue.
            return (T)typeof(Form_商品销售).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        private object Call(string name, params object[] args)
        {
            // Matched by name and argument count only, not by types; the first match is invoked,
            // and exceptions it throws arrive wrapped in TargetInvocationException.
            foreach (MethodInfo m in typeof(Form_商品销售).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (m.Name == name && m.GetParameters().Length == args.Length)
                    return m.Invoke(form, args);
            throw new MissingMethodException(name);
        }

        private static DataTable Goods()
        {
            DataTable t = new DataTable();
            // All columns are string-typed; the asserts show the form reads the numbers from these
            // strings.
            foreach (string c in new[] { "warecode", "warename", "amount", "salepriceone", "realmoney", "fee", "fee2", "countercode", "countername" })
                t.Columns.Add(c);
            // The values behind the asserted totals: realmoney 1200 and 800, fee 50 and 30, fee2
            // 40 and 20.
            t.Rows.Add("B0001", "足金戒指", "1", "1300", "1200", "50", "40", "C01", "黄金柜");
            t.Rows.Add("B0002", "足金手链", "1", "900", "800", "30", "20", "C01", "黄金柜");
            return t;
        }

        // A grid holding one promotion line, which is the current cell.
        private DataGridView PromotionLine()
        {
            DataTable goods = Goods();
            // counterpaytype 促销 on the first row makes it the promotion line the double-click
            // tests use.
            goods.Columns.Add("counterpaytype");
            goods.Rows[0]["counterpaytype"] = "促销";
            Call("AddWareToGrid", goods, goods.Rows[0], 1, 1);
            DataGridView grid = Field<DataGridView>("dataGridView");
            // Made current so the handlers called afterwards find row 0 selected.
            grid.CurrentCell = grid.Rows[0].Cells["warecode"];
            return grid;
        }

        private static void Raise(Control c, string method, EventArgs e)
        {
            // Finds the protected On… method taking exactly e's runtime type, so a KeyEventArgs
            // reaches OnKeyDown(KeyEventArgs); no match fails with a NullReferenceException.
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        [Fact]
        public void TwoGoodsRowsAddUpInTheBillTotals()
        {
            DataTable goods = Goods();
            Call("AddWareToGrid", goods, goods.Rows[0], 1, 1);
            Call("AddWareToGrid", goods, goods.Rows[1], 1, 1);

            DataGridView grid = Field<DataGridView>("dataGridView");
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("B0002", grid.Rows[1].Cells["warecode"].Value);
            // 1200 + 800 = 2000, 50 + 30 = 80, and 40 + 20 = 60 below.
            Assert.Equal(2000.0, StringConvert.str2double2(Field<TextBox>("txtTotalRealMoney").Text), 2);
            Assert.Equal(80.0, StringConvert.str2double2(Field<TextBox>("txtTotalFee").Text), 2);
            Assert.Equal(60.0, StringConvert.str2double2(Field<TextBox>("txtTotalFee2").Text), 2);
        }

        [Fact]
        public void APressOnTheGridHeaderLeavesThePictureAsItIs()
        {
            DataTable goods = Goods();
            Call("AddWareToGrid", goods, goods.Rows[0], 1, 1);
            PictureBox picture = Field<PictureBox>("PbqShopimg");
            picture.Image = new System.Drawing.Bitmap(4, 4);
            MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);

            // Row index -1 is the column header row.
            Call("dataGridView_CellMouseDown", Field<DataGridView>("dataGridView"), new DataGridViewCellMouseEventArgs(1, -1, 0, 0, press));

            // The 4×4 bitmap set above is still there, so the header press did not replace the
            // picture.
            Assert.Equal(4, picture.Image.Width);
        }

        [Fact]
        public void DeletingALineRenumbersTheRestAndRecomputesTheTotals()
        {
            DataTable goods = Goods();
            Call("AddWareToGrid", goods, goods.Rows[0], 1, 1);
            Call("AddWareToGrid", goods, goods.Rows[1], 1, 1);
            DataGridView grid = Field<DataGridView>("dataGridView");
            grid.CurrentCell = grid.Rows[0].Cells["warecode"];

            // Row 0 is current, so B0001 is the line deleted.
            Call("DeleteRow_Click", this, EventArgs.Empty);

            Assert.Single(grid.Rows);
            Assert.Equal("B0002", grid.Rows[0].Cells["warecode"].Value);
            // The remaining line is renumbered to 1 and the totals drop to B0002's 800 and 30.
            Assert.Equal(1, grid.Rows[0].Cells["rowid"].Value);
            Assert.Equal(800.0, StringConvert.str2double2(Field<TextBox>("txtTotalRealMoney").Text), 2);
            Assert.Equal(30.0, StringConvert.str2double2(Field<TextBox>("txtTotalFee").Text), 2);
        }

        [Fact]
        public void CheckBillDataRefusesAZeroQuantityLineAndABillWithoutClerk()
        {
            DataTable goods = Goods();
            goods.Rows[1]["amount"] = "0";
            Call("AddWareToGrid", goods, goods.Rows[0], 1, 1);
            Call("AddWareToGrid", goods, goods.Rows[1], 1, 1);

            // Refused twice: first with a zero-quantity line and no clerk, then with only the zero
            // line left; each refusal raises one recorded box.
            Assert.False((bool)Call("CheckBillData"));
            Field<ComboBox>("cboClerk").Text = LoginUser.UserCode;
            Assert.False((bool)Call("CheckBillData"));
            Assert.Equal(2, messages.Count);

            Field<DataGridView>("dataGridView").Rows[1].Cells["amount"].Value = "1";
            // With the clerk set and the quantity fixed, nothing is left to refuse.
            Assert.True((bool)Call("CheckBillData"));
        }

        [Fact]
        public void WholeOrderDiscountRepricesFixedAmountLines()
        {
            DataTable goods = Goods();
            goods.Columns.Add("salepricemode");
            goods.Rows[0]["salepriceone"] = "600";
            goods.Rows[1]["salepriceone"] = "400";
            // salepricemode 1 on both lines makes them the fixed-amount lines the whole-order
            // discount reprices.
            goods.Rows[0]["salepricemode"] = goods.Rows[1]["salepricemode"] = "1";
            Call("AddWareToGrid", goods, goods.Rows[0], 1, 1);
            Call("AddWareToGrid", goods, goods.Rows[1], 1, 1);

            // With 8.0 as the rate, shown as 8.00 on each line, 600 becomes 480 and 400 becomes
            // 320: total 800, and 1000 − 800 = 200 of discount.
            Call("checkPortsData", 8.0, 0.0, 10.0, 10.0);

            DataGridView grid = Field<DataGridView>("dataGridView");
            Assert.Equal("480.00", grid.Rows[0].Cells["realmoney"].Value);
            Assert.Equal("8.00", grid.Rows[1].Cells["rate"].Value);
            Assert.Equal(800.0, StringConvert.str2double2(Field<TextBox>("txtTotalRealMoney").Text), 2);
            Assert.Equal(200.0, StringConvert.str2double2(Field<TextBox>("txtTotalDisRMoney").Text), 2);
        }

        [Fact]
        public void ATradeInLineConfirmedInThePanelAppearsInTheGridWithTheTotals()
        {
            DataTable pick = new DataTable();
            pick.Columns.Add("code");
            pick.Rows.Add("C01");
            // Each combo gets its own copy of the list, so their selections are not tied to one
            // shared list position.
            foreach (string box in new[] { "cboEntryCounter", "cboEntryClassCode" })
            {
                ComboBox c = Field<ComboBox>(box);
                c.DisplayMember = c.ValueMember = "code";
                c.DataSource = pick.Copy();
            }
            Field<ComboBox>("cboEntryGoldCode").Text = "足金";
            Field<ComboBox>("cboEntryStyleCode").Text = "光面";
            Field<ComboBox>("cboEntrySaleType").SelectedIndex = 2;
            Field<ComboBox>("cboEntryPriceMode").SelectedIndex = 1;
            Field<TextBox>("txtWareCode").Text = "J0001";
            Field<TextBox>("txtEntryAmount").Text = "1";
            Field<TextBox>("aCAsgzCjXrS").Text = "500";
            Field<TextBox>("IjPsCwLV1uI").Text = "500";
            Field<TextBox>("txtEntryFee2").Text = "20";
            Field<TextBox>("txtEntryFee").Text = "30";
            Field<TextBox>("txtFlowDiscount").Text = "10";

            // Confirming adds the typed line to the grid; the asserts expect 450 from the 500
            // amounts typed with txtFlowDiscount 10, and fee 30 and fee2 20 as typed.
            Field<Button>("btnEntryConfirm").PerformClick();

            DataGridView grid = Field<DataGridView>("dataGridView");
            Assert.Single(grid.Rows);
            Assert.Equal("J0001", grid.Rows[0].Cells["warecode"].Value);
            Assert.Equal(450.0, StringConvert.str2double2(Field<TextBox>("txtTotalRealMoney").Text), 2);
            Assert.Equal(30.0, StringConvert.str2double2(Field<TextBox>("txtTotalFee").Text), 2);
            Assert.Equal(20.0, StringConvert.str2double2(Field<TextBox>("txtTotalFee2").Text), 2);
        }

        [Fact]
        public void ASaleTypeButtonSetsTheLineTypeThatCheckBillDataReads()
        {
            DataTable goods = Goods();
            Call("AddWareToGrid", goods, goods.Rows[0], 1, 1);
            Field<ComboBox>("cboClerk").Text = LoginUser.UserCode;
            // Valid before the button is pressed, so the later refusal comes from the sale type
            // alone.
            Assert.True((bool)Call("CheckBillData"));

            Button button = Field<Button>("YcFsC2LLv29");
            button.PerformClick();

            // The button's own Tag object is placed on the line's saletype cell, the same
            // reference.
            Assert.Same(button.Tag, Field<DataGridView>("dataGridView").Rows[0].Cells["saletype"].Tag);
            Assert.False((bool)Call("CheckBillData"));
        }

        [Fact]
        public void EnterInTheMemberBoxFillsTheMemberOfThatCode()
        {
            string err = "";
            foreach (string code in new[] { "V001", "V002" })
                new SqlDB().ExecNonQuerySql("insert into vipinfo (vipcardid) values ('" + code + "')", null, ref err);
            TextBox box = Field<TextBox>("txtVipCode");
            box.Text = "V002 ";
            // Enter in the box: the trailing space is dropped and the card V002 is found, not
            // V001.
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Equal("V002", box.Text);
        }

        [Fact]
        public void TheBackEntryBoxEnablesItsOptionsWhileChecked()
        {
            CheckBox backEntry = Field<CheckBox>("chkBackEntry");
            backEntry.Checked = true;
            // hNJsuZLpHyc follows chkBackEntry, and rbBeforeShiftChange stays disabled once it is
            // unchecked.
            Assert.True(Field<Button>("hNJsuZLpHyc").Enabled);
            backEntry.Checked = false;
            Assert.False(Field<Button>("hNJsuZLpHyc").Enabled);
            Assert.False(Field<RadioButton>("rbBeforeShiftChange").Enabled);
        }

        [Fact]
        public void RecallWithNothingHeldSaysSoAndASingleHeldOrderComesBack()
        {
            Field<Button>("btnRecallBill").PerformClick();
            // With no held order exactly one error box comes up.
            Assert.Equal("出错提示|没有挂单的信息可以被检索|OK", Assert.Single(messages));

            DataTable held = Field<DataTable>("dt_GuaDan");
            held.Merge(Goods());
            // Set beside the held rows so the form sees one held order.
            typeof(Form_商品销售).GetField("GuaDan_num", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, 1);
            Field<Button>("btnRecallBill").PerformClick();

            DataGridView grid = Field<DataGridView>("dataGridView");
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("B0002", grid.Rows[1].Cells["warecode"].Value);
            // Recalling moves the held lines into the grid and empties dt_GuaDan, with no further
            // message.
            Assert.Empty(held.Rows);
            Assert.Single(messages);
        }

        [Fact]
        public void DoubleClickOnAPromotionLineOpensTheLineEditAndThePromotionDialog()
        {
            DataGridView grid = PromotionLine();

            // Column 1 of row 0, the promotion line.
            Raise(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(1, 0));

            // Entries begin with the dialog title, so StartsWith finds each dialog.
            Assert.Contains(messages, m => m.StartsWith("修改销售明细"));
            Assert.Contains(messages, m => m.StartsWith("促销活动"));
        }

        [Fact]
        public void ConfirmingThePromotionAgainReplacesTheLinesDiscount()
        {
            // The reading timer is stopped so the dialogs stay open for the typist timer to fill.
            closer.Stop();
            DataGridView grid = PromotionLine();
            Timer typist = new Timer { Interval = 100 };
            typist.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is UIForm.日常业务.Form_促销活动)
                    {
                        // Promotion code, amount and count are typed into the dialog before OK is
                        // pressed.
                        foreach (string[] box in new[] { new[] { "txtCode", "CX01" }, new[] { "txtMoney", "15" }, new[] { "txtNum", "2" } })
                            ((TextBox)f.GetType().GetField(box[0], BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f)).Text = box[1];
                        ((Button)f.GetType().GetField("btnOk", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f)).PerformClick();
                        return;
                    }
            };
            typist.Start();
            // The overload taking (object, EventArgs), invoked directly twice on the same grid.
            MethodInfo open = typeof(Form_商品销售).GetMethod("dataGridView_CellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(object), typeof(EventArgs) }, null);

            open.Invoke(form, new object[] { grid, EventArgs.Empty });
            // After the first confirm the line's realmoney is 1170.00, down from 1200.
            Assert.Equal("1170.00", grid.Rows[0].Cells["realmoney"].Value);
            open.Invoke(form, new object[] { grid, EventArgs.Empty });
            typist.Stop();

            // Still 1170.00 after a second confirm: the new discount replaces the earlier one
            // rather than being taken twice.
            Assert.Equal("1170.00", grid.Rows[0].Cells["realmoney"].Value);
        }

        [Fact]
        public void TheSaleTypeComboSwallowsTypingAndOpensOnClick()
        {
            ComboBox combo = Field<ComboBox>("cboEntrySaleType");
            KeyPressEventArgs press = new KeyPressEventArgs('a');
            Raise(combo, "OnKeyPress", press);
            // Handled set means the typed 'a' is discarded.
            Assert.True(press.Handled);

            Raise(combo, "OnClick", EventArgs.Empty);
            Assert.True(combo.DroppedDown);
        }

        [Fact]
        public void TheAssistantClerkTypedInTheDialogIsKeptBesideTheClerk()
        {
            closer.Stop();
            Timer typist = new Timer { Interval = 100 };
            typist.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is UIForm.日常业务.Form_商品销售_选择副推营业员)
                    {
                        // Stopped on first sight of the dialog so it is filled only once.
                        typist.Stop();
                        // Code and name joined by '#'; the form is expected to keep E01 as the
                        // box's text and 张三 as its Tag.
                        f.Controls[0].Text = "E01#张三";
                        ((Button)f.AcceptButton).PerformClick();
                        return;
                    }
            };
            typist.Start();

            // The asserts read the box right after this returns, once the typist has accepted the
            // dialog.
            Field<Button>("btnSelectAssistantClerk").PerformClick();

            Assert.Equal("E01", Field<TextBox>("txtAssistantClerk").Text);
            Assert.Equal("张三", Field<TextBox>("txtAssistantClerk").Tag);
        }
    }
}
