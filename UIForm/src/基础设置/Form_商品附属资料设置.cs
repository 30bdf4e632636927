/*
 * Edits six kinds of product reference data from one screen. The 资料 combo's index picks a logic
 * object, and each button switches on that object's type to call the matching Get, Add, Update or
 * Delete with the text fields that kind takes. Update and Delete identify the row by the code
 * column read from the grid's current row. A successful write re-runs the query so the grid shows
 * what was stored, and changing the combo also re-queries. The combo's item order, codeColumns and
 * the switch cases must stay aligned index for index.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.基础设置
{
    /// <summary>
    /// 商品附属资料设置：金属、宝石、款式、品牌、分类、金价六种资料，选一种查询、新增，
    /// 修改或删除表格中选中的一行（款式另有单位年龄，分类另有类别与销售方式，金价另有单价）
    /// </summary>
    public partial class Form_商品附属资料设置 : GridScreen
    {
        /// <summary>
        /// 各资料的编码列，顺序同“资料”下拉框
        /// </summary>
        private static readonly string[] codeColumns = { "GoldCode", "StoneCode", "代码", "brandcode", "classcode", "goldpriceid" };

        /// <summary>
        /// The kind index drives both Logic() and Code(). It is a drop-down list whose items are
        /// set once in the constructor, with item 0 selected there.
        /// </summary>
        private readonly ComboBox kind;
        private readonly TextBox name;
        /// <summary>
        /// Only the style, category and gold-price cases read unitage, classify with saleMode, and
        /// price; for the other kinds these inputs are ignored.
        /// </summary>
        private readonly TextBox unitage;
        private readonly TextBox classify;
        private readonly ComboBox saleMode;
        private readonly TextBox price;

        public Form_商品附属资料设置()
        {
            kind = AddCombo("资料", "金属", "宝石", "款式", "品牌", "分类", "金价");
            name = AddText("名称");
            unitage = AddText("单位年龄", "", 60);
            classify = AddText("类别", "", 60);
            saleMode = AddCombo("销售方式", "拆零商品", "不拆零商品");
            price = AddText("单价", "", 60);
            AddButton("查询", Query_Click);
            AddButton("新增", Add_Click);
            AddButton("修改", Update_Click);
            AddButton("删除", Delete_Click);
            // The handler is attached after AddCombo has already selected item 0, so opening the
            // screen does not query; only later changes of kind do.
            kind.SelectedIndexChanged += Query_Click;
        }

        private BussLogicBase Logic()
        {
            // Index 5, and any index not listed, falls to the default gold-price logic; for
            // example, index 2 gives WareStyleInfo.
            switch (kind.SelectedIndex)
            {
                case 0: return new WareGoldInfo { bWithSchema = true };
                case 1: return new WareStoneInfo { bWithSchema = true };
                case 2: return new WareStyleInfo { bWithSchema = true };
                case 3: return new WareBrandInfo { bWithSchema = true };
                case 4: return new WareClassInfo { bWithSchema = true };
                default: return new WareGoldPriceInfo { bWithSchema = true };
            }
        }

        /// <summary>
        /// 表格中选中行的编码，没有时为空串
        /// </summary>
        private string Code()
        {
            // Example: with kind at index 3 the code is read from column brandcode. A table
            // lacking that column, or no current row, gives an empty string, which is passed on to
            // Update or Delete as is.
            string column = codeColumns[kind.SelectedIndex];
            DataRowView row = grid.CurrentRow == null ? null : grid.CurrentRow.DataBoundItem as DataRowView;
            return row == null || !row.Row.Table.Columns.Contains(column) ? "" : row[column].ToString();
        }

        private void Query_Click(object sender, EventArgs e)
        {
            BussLogicBase bl = Logic();
            bool ok;
            // The cases must test the same types Logic() returns; the default cast relies on the
            // remaining case being WareGoldPriceInfo, matching Logic()'s default.
            switch (bl)
            {
                case WareGoldInfo b: ok = b.Get(); break;
                case WareStoneInfo b: ok = b.Get(); break;
                case WareStyleInfo b: ok = b.Get(); break;
                case WareBrandInfo b: ok = b.Get(); break;
                case WareClassInfo b: ok = b.Get(); break;
                default: ok = ((WareGoldPriceInfo)bl).Get(); break;
            }
            string msg;
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }

        private void Add_Click(object sender, EventArgs e)
        {
            BussLogicBase bl = Logic();
            // The name is trimmed for every kind. saleMode.Text is passed untrimmed because a
            // drop-down list only yields its own item text.
            string n = name.Text.Trim();
            bool ok;
            switch (bl)
            {
                case WareGoldInfo b: ok = b.Add(n); break;
                case WareStoneInfo b: ok = b.Add(n); break;
                case WareStyleInfo b: ok = b.Add(n, unitage.Text.Trim()); break;
                case WareBrandInfo b: ok = b.Add(n); break;
                case WareClassInfo b: ok = b.Add(n, classify.Text.Trim(), saleMode.Text); break;
                default: ok = ((WareGoldPriceInfo)bl).Add(n, price.Text.Trim()); break;
            }
            Written(bl, ok, "添加成功");
        }

        private void Update_Click(object sender, EventArgs e)
        {
            BussLogicBase bl = Logic();
            string code = Code();
            string n = name.Text.Trim();
            bool ok;
            switch (bl)
            {
                case WareGoldInfo b: ok = b.Update(code, n); break;
                case WareStoneInfo b: ok = b.Update(code, n); break;
                case WareStyleInfo b: ok = b.Update(code, n, unitage.Text.Trim()); break;
                case WareBrandInfo b: ok = b.Update(code, n); break;
                case WareClassInfo b: ok = b.Update(code, n, classify.Text.Trim(), saleMode.Text); break;
                default: ok = ((WareGoldPriceInfo)bl).Update(code, n, price.Text.Trim()); break;
            }
            Written(bl, ok, "修改成功");
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            BussLogicBase bl = Logic();
            string code = Code();
            bool ok;
            switch (bl)
            {
                case WareGoldInfo b: ok = b.Delete(code); break;
                case WareStoneInfo b: ok = b.Delete(code); break;
                case WareStyleInfo b: ok = b.Delete(code); break;
                case WareBrandInfo b: ok = b.Delete(code); break;
                case WareClassInfo b: ok = b.Delete(code); break;
                default: ok = ((WareGoldPriceInfo)bl).Delete(code); break;
            }
            Written(bl, ok, "删除成功");
        }

        /// <summary>
        /// 写入的结果；成功时重新查询
        /// </summary>
        private void Written(BussLogicBase bl, bool ok, string done)
        {
            string msg;
            // ShowDone reports the outcome and returns ok, so a failed write leaves the grid as it
            // was instead of re-querying.
            if (ShowDone(LogicResult.Done(bl, ok, out msg), msg, done))
                Query_Click(this, EventArgs.Empty);
        }
    }
}
