/*
 * Reads a comma- or tab-separated text file into the editable grid, then imports the grid as XML
 * under a typed bill number. The file's first line gives the column names, and each later
 * non-blank line becomes a row. The grid can be edited between loading and importing; import sends
 * whatever the grid holds at that moment.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.日常业务.日常盘点
{
    /// <summary>
    /// 盘点数据导入：文本文件（首行为列名，逗号或制表符分隔）读入表格，
    /// 以手工单号导入为盘点单（CheckRangeSet2.CheckRecordInfo.AddDetail）
    /// </summary>
    public partial class Form_盘点数据导入 : GridScreen
    {
        private readonly TextBox file;
        private readonly TextBox billnum;

        public Form_盘点数据导入()
        {
            file = AddText("文件", "", 240);
            AddButton("打开", Open_Click);
            billnum = AddText("单号", "", 120);
            AddButton("导入", Import_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            ShowTable(grid, new DataTable(), "", "id_warecode", "id_deptsum", "bsumc", "issumc", "id_totalnum", "hwithjsje", "hgetjsje");
        }

        /// <summary>
        /// 没填文件时先选择文件
        /// </summary>
        private void Open_Click(object sender, EventArgs e)
        {
            // A typed path is read directly, with no dialog. Cancelling the dialog leaves the grid
            // as it was.
            if (file.Text.Trim().Length == 0)
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return;
                    file.Text = dlg.FileName;
                }
            }
            char[] sep = { ',', '\t' };
            string[] lines = File.ReadAllLines(file.Text.Trim());
            DataTable dt = new DataTable();
            if (lines.Length > 0)
            {
                // Header cells are trimmed; data cells keep their spaces.
                foreach (string c in lines[0].Split(sep))
                    dt.Columns.Add(c.Trim());
            }
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length > 0)
                    dt.Rows.Add(lines[i].Split(sep));
            }
            // The file's table replaces the starting layout, so the grid then shows the file's own
            // columns.
            ShowTable(grid, dt, "");
        }

        private void Import_Click(object sender, EventArgs e)
        {
            CheckRangeSet2.CheckRecordInfo bl = new CheckRangeSet2.CheckRecordInfo();
            string msg;
            // The bill number is sent exactly as typed, even when it is empty.
            ShowDone(LogicResult.Done(bl, bl.AddDetail(LoginUser.UserCode, billnum.Text.Trim(), GridXml(grid)), out msg), msg, "导入成功");
        }
    }
}
