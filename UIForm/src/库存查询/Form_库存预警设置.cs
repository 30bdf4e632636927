/*
 * Edits stock alert settings in an editable grid that also accepts new rows. Query loads the
 * records into the grid. Save sends the whole grid as XML in one call. Delete removes the current
 * row's record by its ID and reloads the grid only when the deletion succeeds.
 */
using System;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.库存查询
{
    /// <summary>
    /// 库存预警设置：预警级别（KcAlermSet），整表保存，删除选中行
    /// </summary>
    public partial class Form_库存预警设置 : GridScreen
    {
        public Form_库存预警设置()
        {
            AddButton("查询", Query_Click);
            AddButton("保存", Save_Click);
            AddButton("删除", Delete_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
        }

        private void Query_Click(object sender, EventArgs e)
        {
            KcAlermSet bl = new KcAlermSet { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.Get(), out msg), msg);
        }

        private void Save_Click(object sender, EventArgs e)
        {
            KcAlermSet bl = new KcAlermSet();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.AddDatas(GridXml(grid)), out msg), msg, "保存成功");
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            if (grid.CurrentRow == null)
                return;
            KcAlermSet bl = new KcAlermSet();
            string msg;
            // Appending "" turns a null ID cell into a string before it is parsed.
            int id = StringConvert.str2int32(grid.CurrentRow.Cells["ID"].Value + "");
            // The grid is queried again only on success, so it then matches the stored data.
            if (ShowDone(LogicResult.Done(bl, bl.Delete(id.ToString()), out msg), msg, "删除成功"))
                Query_Click(sender, e);
        }
    }
}
