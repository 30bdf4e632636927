/*
 * Helpers for the label designer that work on the report's detail content cell through the
 * designer control. They add memo boxes tied to data fields, set up picture boxes, look up
 * data-field rows and delete controls by name. Pending designer edits are posted before the report
 * changes, and the designer is reloaded afterwards so it shows the change. Text can only be
 * inserted once labelCell is set; several helpers here just forward to other methods of the form.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using gregn6Lib;
using UIForm.对话框;
using Utility;

namespace UIForm.标签设计器
{
    public partial class Form_标签设计器 : BaseForm
    {
        /// <summary>报表</summary>
        private GridppReport report = new GridppReport();
        /// <summary>预览用的示例数据（FieldName, data）</summary>
        private DataTable sampleData;
        /// <summary>可插入的数据字段</summary>
        private DataTable dataFieldTable;
        /// <summary>标签内容所在的单元格</summary>
        private IGRColumnContentCell labelCell;
        /// <summary>当前模板名称</summary>
        private string templateName = "";
        /// <summary>当前模板已保存过（再保存时覆盖）</summary>
        private bool templateSaved;
        /// <summary>新控件的编号</summary>
        private int controlNumber;
        private bool iyEGJ3Cu7jA;
        /// <summary>下一次勾选事件由程序引起</summary>
        private bool checkingByCode;
        /// <summary>条形码控件名及其数据字段</summary>
        private string barCodeField = "BarCode";
        /// <summary>水平条形码控件名</summary>
        private string horizonBarCodeName = "HorizonBarCode";

        /// <summary>
        /// 标签内容单元格
        /// </summary>
        private IGRColumnContentCell GetLabelCell()
        {
            return GetDetailSection();
        }

        /// <summary>
        /// 刷新示例数据和标签单元格
        /// </summary>
        private void RefreshSampleDataAndLabelCell(object sender, EventArgs e)
        {
            RefreshLabelPage();
            InitLabelCell();
        }

        /// <summary>
        /// 选中的数据字段作为条形码的数据字段
        /// </summary>
        private void dataFieldList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (dataFieldList.SelectedValue != null)
            {
                // barCodeField changes only when an item is selected, so clearing the selection
                // keeps the previous field.
                barCodeField = dataFieldList.SelectedValue.ToString();
            }
        }

        /// <summary>
        /// 清空标签内容
        /// </summary>
        private void ClearLabelContent()
        {
            ReInitAll();
            // Reload makes the designer show the report again after the reset.
            designer.Reload();
        }

        /// <summary>
        /// 取消所有字段的勾选
        /// </summary>
        private void UncheckAllFields()
        {
            removeSelectLabelContent();
        }

        /// <summary>
        /// 插入文本
        /// </summary>
        private void InsertText()
        {
            // A null labelCell means no content cell has been set up yet, so insertion is refused
            // with a message.
            if (labelCell == null)
            {
                DialogUtil.Show("请先进入分组页面", "提示信息");
                return;
            }
            CanInsert();
        }

        /// <summary>
        /// 图片控件的属性设置
        /// </summary>
        private void SetPictureBoxProperty(IGRPictureBox pictureBox)
        {
            // The counter goes up first, so names run Picture1, Picture2 and so on for the life of
            // the form.
            controlNumber++;
            pictureBox.Name = "Picture" + controlNumber.ToString();
            pictureBox.Left = 0;
            pictureBox.Top = 0;
            // The box starts at 1x1 at the top-left of the cell.
            pictureBox.Width = 1;
            pictureBox.Height = 1;
            pictureBox.ShiftMode = GRShiftMode.gsmNone;
        }

        /// <summary>
        /// 选择图片控件的图片文件
        /// </summary>
        private void ChoosePictureFile(ref IGRControl ctr)
        {
            openFileDialog.Filter = "图片文件(*.bmp;*.jpg;*.png;*.gif)|*.bmp;*.jpg;*.png;*.gif";
            openFileDialog.FilterIndex = 0;
            // Cancelling leaves the image as it was and skips the reload.
            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;
            ctr.AsPictureBox.ImageFile = openFileDialog.FileName;
            designer.Reload();
        }

        /// <summary>
        /// 数据字段项：取出它的字段名（strTableName）和显示文字（text）
        /// </summary>
        private bool AnalyseBarCode(string sItemValue, ref string strTableName, ref string text)
        {
            // Without a field table nothing can match, and both ref arguments stay unchanged.
            if (dataFieldTable == null)
                return false;
            foreach (DataRow row in dataFieldTable.Rows)
            {
                // Column 0 holds the item value and column 1 the field name. The first matching
                // row wins, and text is set to the matched item value itself.
                if (row[0].ToString() == sItemValue)
                {
                    strTableName = row[1].ToString();
                    text = row[0].ToString();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 插入数据字段的文本框，控件名为字段项，按文字类型显示文字或字段值
        /// </summary>
        private bool SetLabelBarCodeValue(string sItemValue, string strTableName, int texttype, string displayText, int textDir, Font textFont)
        {
            // Returns false with no change when there is no content cell.
            if (labelCell == null)
                return false;
            // Pending designer edits are posted first, so they reach the report before a control
            // is added and the designer reloads.
            if (designer.Dirty)
                designer.Post();
            labelCell = GetDetailSection();
            IGRMemoBox pText = labelCell.Controls.Add(GRControlType.grctMemoBox).AsMemoBox;
            CreateLabelTextObj(pText);
            // Naming the box after the item value lets GetMemoBoxByBarBarCode and
            // RemoveLabelBarCodeValue find it again by name.
            pText.Name = sItemValue;
            // 文字类型 1：显示文字后接字段值
            pText.Text = texttype == 1 && strTableName.Length > 0 ? displayText + "[#" + strTableName + "#]" : displayText;
            if (textDir == 1)
            {
                // 竖排：宽度按一个字，高度按全部文字
                pText.Width = 0.5;
                // For example, four characters give a height of 2.0; empty text still gets 0.5.
                pText.Height = 0.5 * Math.Max(1, displayText.Length);
                pText.WordWrap = true;
            }
            SetStyleFont(ref pText, textFont);
            designer.Reload();
            // Dirty is set after Reload, so the new box counts as an unsaved change.
            designer.Dirty = true;
            return true;
        }

        /// <summary>
        /// 字段项对应的文本框
        /// </summary>
        private IGRControl GetMemoBoxByBarBarCode(string sItemValue)
        {
            return GetReportControlByName(sItemValue);
        }

        /// <summary>
        /// 删除字段项对应的文本框
        /// </summary>
        private bool RemoveLabelBarCodeValue(ref IGRControl control)
        {
            // Deletes by the control's Name; for field boxes that is the item value set in
            // SetLabelBarCodeValue.
            return DeleteReportControlByName(control.Name);
        }

        /// <summary>
        /// 当前模板的编辑都已提交
        /// </summary>
        private bool IsLabelSaved()
        {
            return GetReportReady();
        }

        /// <summary>
        /// 显示选中对象的属性
        /// </summary>
        private void show_report(string objectName)
        {
            designer.ShowInspector = true;
        }

        /// <summary>
        /// 报表本身的属性：标签纸大小
        /// </summary>
        private void show_report_by_default()
        {
            // Runs the same handler as the label-paper toolbar button, with this form as the
            // sender.
            lableTestToolStripMenuItem_Click(this, EventArgs.Empty);
        }
    }
}
