/*
 * Base for the grid screens. Derived constructors call the Add helpers to append labelled inputs
 * and buttons to a top flow panel, and their handlers pass logic-layer results to ShowTable or
 * ShowDone. ShowTable binds a DataTable to a grid, and GridXml turns the bound table back into XML
 * for writes. A save therefore sends what the last query bound plus the user's edits.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SystemConfignamespace;
using Utility;

namespace UIForm.对话框
{
    /// <summary>
    /// 菜单界面的朴素布局：上面一排输入与按钮，下面一个表格。
    /// 每个输入、按钮、表格以其标题为 Name（Controls.Find 可找）。
    /// </summary>
    public class GridScreen : BaseForm
    {
        protected readonly FlowLayoutPanel inputs = new FlowLayoutPanel();
        protected readonly DataGridView grid;

        public GridScreen()
        {
            ClientSize = new Size(900, 560);
            inputs.Dock = DockStyle.Top;
            inputs.AutoSize = true;
            inputs.Padding = new Padding(4);
            grid = NewGrid("表格");
            grid.Dock = DockStyle.Fill;
            // grid is added before inputs, so WinForms docks the top panel first and the fill grid
            // takes the remaining space. Docked grids that a derived form adds later are laid out
            // before both.
            Controls.Add(grid);
            Controls.Add(inputs);
        }

        /// <summary>
        /// 只读表格，整行选择；要改的表格把 ReadOnly、AllowUserToAddRows 打开
        /// </summary>
        protected static DataGridView NewGrid(string name)
        {
            return new DataGridView
            {
                Name = name,
                ReadOnly = true,
                AllowUserToAddRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
        }

        protected T AddInput<T>(string label, T control, int width) where T : Control
        {
            inputs.Controls.Add(new Label { Text = label, AutoSize = true, Margin = new Padding(6, 8, 0, 0) });
            // The width applies only to the control; the label sizes itself.
            control.Name = label;
            control.Width = width;
            inputs.Controls.Add(control);
            return control;
        }

        protected TextBox AddText(string label, string text = "", int width = 100)
        {
            return AddInput(label, new TextBox { Text = text }, width);
        }

        /// <summary>
        /// 门店编码，默认本店
        /// </summary>
        protected TextBox AddShop()
        {
            // The box starts with SystemConfig.shopcode as read when the box is created.
            return AddText("门店", SystemConfig.shopcode, 80);
        }

        protected ComboBox AddCombo(string label, params string[] items)
        {
            // DropDownList keeps Text equal to one of the items, or empty when nothing is
            // selected. When items are given, item 0 is selected here, before callers can attach a
            // SelectedIndexChanged handler.
            ComboBox box = AddInput(label, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 100);
            box.Items.AddRange(items);
            if (items.Length > 0)
                box.SelectedIndex = 0;
            return box;
        }

        protected DateTimePicker AddDate(string label)
        {
            return AddInput(label, new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd" }, 100);
        }

        protected CheckBox AddCheck(string text)
        {
            CheckBox box = new CheckBox { Text = text, Name = text, AutoSize = true };
            inputs.Controls.Add(box);
            return box;
        }

        protected Button AddButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, Name = text };
            button.Click += click;
            inputs.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// 业务层返回的表显示在表格中（列缺的按 columns 补上，以便新增行）；失败时显示其消息
        /// </summary>
        protected static bool ShowTable(DataGridView g, DataTable dt, string msg, params string[] columns)
        {
            // A null table means the logic call failed. The message is shown, and returning false
            // lets callers stop, as the promotion screen does before loading its rules.
            if (dt == null)
            {
                DialogUtil.Show(msg);
                return false;
            }
            foreach (string c in columns)
            {
                if (!dt.Columns.Contains(c))
                    dt.Columns.Add(c);
            }
            g.DataSource = dt;
            return true;
        }

        /// <summary>
        /// 表格中的行，作为业务层写入所读的 XML（带架构，空列也在）。
        /// withNewRow：业务层不读最后一行（原表格末尾的新行）时，随表格的行送一空行
        /// </summary>
        protected static string GridXml(DataGridView g, bool withNewRow = false)
        {
            // EndEdit commits a cell that is still being edited; otherwise its value would be
            // missing from the table.
            g.EndEdit();
            // A grid that was never filled gives an empty table, so the XML describes no rows.
            DataTable dt = g.DataSource as DataTable ?? new DataTable();
            // AcceptChanges drops rows deleted in the grid and marks the rest unchanged, so the
            // XML holds exactly the rows now shown. It changes the bound table itself.
            dt.AcceptChanges();
            if (withNewRow)
            {
                // Copying keeps the extra blank row out of the bound table, and so out of the
                // grid.
                dt = dt.Copy();
                dt.Rows.Add();
            }
            return XMLDataSetConverter.DataTableToXML(dt, true);
        }

        /// <summary>
        /// 写入的结果：成功时 done，失败时业务层的消息（没有消息时为“操作失败”）
        /// </summary>
        protected static bool ShowDone(bool ok, string msg, string done)
        {
            // Example: ok false with msg null shows 操作失败; ok true shows done whatever msg holds.
            DialogUtil.Show(ok ? done : string.IsNullOrEmpty(msg) ? "操作失败" : msg);
            return ok;
        }
    }
}
