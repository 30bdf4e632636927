/*
 * Screen that imports product pictures from a chosen folder. Import takes each file in the picture
 * folder, uses its name without extension as the product code, and passes the code, file and save
 * folder to WareInInfo.MoveOnePic. Each file adds one result row, and the table is shown in the
 * grid.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using LogicLayer;
using UIForm.对话框;

namespace UIForm.日常业务
{
    /// <summary>
    /// 图片导入：图片目录中以商品编码命名的文件逐个移到保存目录，并记为该商品的图片（WareInInfo.MoveOnePic）
    /// </summary>
    public partial class Form_图片导入 : GridScreen
    {
        private readonly TextBox picDir;
        private readonly TextBox saveDir;

        public Form_图片导入()
        {
            picDir = AddText("图片目录", "", 200);
            AddButton("选择目录", Choose_Click);
            saveDir = AddText("保存目录", "", 200);
            AddButton("导入", Import_Click);
        }

        private void Choose_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                    picDir.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// 每个文件一行：商品编码（文件名去掉扩展名）、文件、结果
        /// </summary>
        private void Import_Click(object sender, EventArgs e)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("商品编码");
            dt.Columns.Add("文件");
            dt.Columns.Add("结果");
            string dir = picDir.Text.Trim();
            // A missing or blank folder skips the loop, so an empty three-column table is shown.
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    string warecode = Path.GetFileNameWithoutExtension(file);
                    // A new business object for each file keeps OutParameter tied to that file's
                    // call.
                    WareInInfo bl = new WareInInfo();
                    bool ok = bl.MoveOnePic(warecode, file, saveDir.Text.Trim());
                    // The result is 成功 on success; otherwise it is the business layer's message,
                    // or 失败 when that message is empty.
                    dt.Rows.Add(warecode, file, ok ? "成功" : string.IsNullOrEmpty(bl.OutParameter) ? "失败" : bl.OutParameter);
                }
            }
            ShowTable(grid, dt, "");
        }
    }
}
