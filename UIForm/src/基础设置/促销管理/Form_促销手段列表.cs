/*
 * Shows promotion modes in a read-only grid docked at the bottom, and promotion rules in the
 * editable main grid above it. Query loads the modes first and loads the rules only if the modes
 * query succeeded. Save writes only the rules grid.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.基础设置.促销管理
{
    /// <summary>
    /// 促销手段列表：促销手段（SaleModeRange）与促销规则（SaleModeSet），规则整表保存
    /// </summary>
    public partial class Form_促销手段列表 : GridScreen
    {
        private readonly DataGridView modes = NewGrid("促销手段");

        public Form_促销手段列表()
        {
            AddButton("查询", Query_Click);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            // modes is added last, so WinForms lays it out before the top panel and the fill grid,
            // leaving the rules grid the space between them.
            modes.Dock = DockStyle.Bottom;
            modes.Height = 160;
            Controls.Add(modes);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleModeRange range = new SaleModeRange { bWithSchema = true };
            string msg;
            if (!ShowTable(modes, LogicResult.Table(range, range.GetAll(), out msg), msg))
                return;
            SaleModeSet bl = new SaleModeSet { bWithSchema = true };
            ShowTable(grid, LogicResult.Table(bl, bl.Get(), out msg), msg);
        }

        private void Save_Click(object sender, EventArgs e)
        {
            SaleModeSet bl = new SaleModeSet();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Save(GridXml(grid)), out msg), msg, "保存成功");
        }
    }
}
