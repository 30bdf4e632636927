/*
 * Lists service fee items in an editable grid and writes the whole grid back: Query binds the
 * table from ServiceFeeProject.Get, and Save serialises every row currently in the grid with
 * GridXml and passes it to Save.
 */
using System;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.基础设置
{
    /// <summary>
    /// 服务收费项目：收费项目（编码、名称、收费、停用标志），整表保存
    /// </summary>
    public partial class Form_服务收费项目 : GridScreen
    {
        public Form_服务收费项目()
        {
            AddButton("查询", Query_Click);
            AddButton("保存", Save_Click);
            // Editing and the blank new-row line are switched on here, overriding NewGrid's
            // read-only defaults, so rows can be changed and added before saving.
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
        }

        private void Query_Click(object sender, EventArgs e)
        {
            ServiceFeeProject bl = new ServiceFeeProject { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.Get(), out msg), msg);
        }

        private void Save_Click(object sender, EventArgs e)
        {
            ServiceFeeProject bl = new ServiceFeeProject();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Save(GridXml(grid)), out msg), msg, "保存成功");
        }
    }
}
