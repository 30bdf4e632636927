/*
 * Builds and edits label templates in a report designer. A checked list of data fields drives it:
 * checking an item opens a text dialog and adds a bound text control to the detail section, and
 * unchecking removes that control. Selecting a template row loads its stored content, and the
 * check marks are then rebuilt from the memo boxes the report contains. Toolbar buttons forward
 * fixed action codes to the designer. Other handlers import, export, preview, rename and close.
 * When code sets a check mark it first raises checkingByCode, which makes the ItemCheck handler
 * ignore that change. Pending designer edits are posted before the report is read or saved, and
 * the designer is reloaded after the report changes so its view matches.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using gregn6Lib;
using grdes6Lib;
using Utility;
using UIForm.对话框;
using UIForm.Controller;
using UIForm.CustomDesign;

namespace UIForm.标签设计器
{
    public partial class Form_标签设计器 : BaseForm
    {
        # region 样式设置相关函数

        /// <summary>
        /// Copies each property of a GDI+ font onto the memo box's report font. A null font leaves
        /// the box untouched. If an assignment throws, the message is shown and any properties
        /// already copied stay changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetStyleFont(ref IGRMemoBox memoBox, Font font)
        {
            if (font == null)
                return;
            try
            {
                memoBox.Font.Name = font.Name;
                memoBox.Font.Bold = font.Bold;
                memoBox.Font.Charset = font.GdiCharSet;
                memoBox.Font.Italic = font.Italic;
                memoBox.Font.Point = font.SizeInPoints;
                memoBox.Font.Underline = font.Underline;
                memoBox.Font.Strikethrough = font.Strikeout;
            }
            catch (Exception ee)
            {
                DialogUtil.Show(ee.Message);
            }
            
        }

        /// <summary>
        /// Converts a report font back into a GDI+ Font. Bold is assigned rather than OR-ed, which
        /// is correct only because Regular is zero. For example, Bold plus Underline gives Bold |
        /// Underline, and with no flags set the result stays Regular. On any exception it shows the
        /// message and returns null, so callers must allow for null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Font GetStyleFont(IGRFont style)
        {
            try
            {
                FontStyle style_enum = FontStyle.Regular;
                if (style.Bold)
                    style_enum = FontStyle.Bold;
                if (style.Italic)
                    style_enum |= FontStyle.Italic;
                if (style.Underline)
                    style_enum |= FontStyle.Underline;
                if (style.Strikethrough)
                    style_enum |= FontStyle.Strikeout;
                return new Font(style.Name, (float)style.Point, style_enum, GraphicsUnit.Point, (byte)style.Charset);
            }
            catch(Exception ee)
            {
                DialogUtil.Show(ee.Message);
                return null;
            }
        }

        /// <summary>
        /// Gives a new memo box a unique name by bumping the shared controlNumber counter, so a
        /// counter of 3 yields "Text4". CanGrow, WordWrap and ShiftMode are turned off so the box
        /// keeps its designed size and position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateLabelTextObj(IGRMemoBox pText)
        {
            controlNumber++;
            pText.Name = "Text" + controlNumber;
            pText.Text = "文本";

            pText.CanGrow = false;
            pText.WordWrap = false;
            pText.ShiftMode = GRShiftMode.gsmNone;
        }
        #endregion

        #region 标签设计器程序入口

        /// <summary>
        /// 是否可以插入
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool CanInsert()
        {
            
                // A null labelCell stops insertion before the designer is touched.
                if (labelCell == null)
                    return false;
                try
                {
                    iyEGJ3Cu7jA = true;
                    // Inserts only when the designer is not already placing a control. Otherwise,
                    // or on any exception, it returns false.
                    if (!designer.IsInsertingControl)
                    {
                        if (designer.Dirty == true)
                        {
                            // Posting first writes pending designer edits into the report, so the
                            // Reload below does not discard them.
                            designer.Post();
                        }
                        // The detail section is fetched again because the Post may have refreshed
                        // the report objects.
                        labelCell = GetDetailSection();
                        IGRMemoBox pText = labelCell.Controls.Add(GRControlType.grctMemoBox).AsMemoBox;

                        CreateLabelTextObj(pText);
                        // Reload makes the designer show the control that was just added to the
                        // report.
                        designer.Reload();
                        return true;
                    }
                }
                catch (Exception ee)
                {
                    return false;
                }
            return false;
        }
        /// <summary>
        /// 从本地要插入标签动态文本选择
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean inputBarCodeText()
        {
            //从本地要插入标签动态文本选择, 在标签动态文本窗口输入

            CustomDesign.Form_标签文字设置 form = null;
            
                // The dialog is prepared for a new entry, not an edit, with a text direction of 0.
                form = new CustomDesign.Form_标签文字设置();

                form.bEditStatus = false;

                form.TextDir = 0;
                int selectIndex = this.dataFieldList.SelectedIndex;
                // The selected list item is the key that ties the field to its label control, and
                // it is reused later to find or remove that control.
                string sItemValue = dataFieldList.GetItemText(dataFieldList.Items[selectIndex]);
                form.dt = dataFieldTable;
                string text = "";
                string strTableName = "";
                // AnalyseBarCode splits the item into a table name and display text. If it fails,
                // or the text comes back empty, the raw item text is shown instead.
                if (!AnalyseBarCode(sItemValue, ref strTableName, ref text))
                {
                    form.displayText = sItemValue;
                }
                else
                {
                    if (text.Length > 0)
                    {
                        form.displayText = text;
                    }
                    else
                        form.displayText = sItemValue;
                }

                form.displayname = sItemValue;

            // The result is true only when the dialog is confirmed and SetLabelBarCodeValue
            // succeeds. showCheckedNode uses this result to decide whether the item stays checked.
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The field value, table name and the dialog's chosen type, text, direction and
                // font are written into the label.
                if (!SetLabelBarCodeValue(sItemValue, strTableName, form.texttype, form.displayText, form.TextDir, form.textFont))
                {
                    DialogUtil.Show("数据异常，请检查一套选择样式！", "提示");
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置标签内容的勾选状态
        /// </summary>
        /// <param name="sKeyValue"></param>
        /// <param name="bChecked"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void selectTextValue(string sKeyValue, Boolean bChecked = false)
        {
            string sItemValue = "";

            // This is a linear search on the displayed item text. Only the first exact match is
            // changed, and a key that matches no item changes nothing.
            for (int i = 0; i < dataFieldList.Items.Count; i++)
            {
                sItemValue = dataFieldList.GetItemText(dataFieldList.Items[i]);
                if (sItemValue == sKeyValue)
                {
                    // The flag is raised around SetItemChecked so the ItemCheck handler treats
                    // this as a code change rather than a user click.
                    checkingByCode = true;
                    dataFieldList.SetItemChecked(i, bChecked);
                    checkingByCode = false;
                    return;
                }
            }
        }


        /// <summary>
        /// 移除条形码
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool delBarCode()
        {
            int selectIndex = this.dataFieldList.SelectedIndex;
            string sItemValue = dataFieldList.GetItemText(dataFieldList.Items[selectIndex]);
            Boolean bCheck = false;

            // The label control is located by the selected item's text, the same key used when it
            // was inserted.
            IGRControl checkBarcode = GetMemoBoxByBarBarCode(sItemValue);
            if (checkBarcode == null)
            {
                // False means no control is tied to this item. Once a control is found, the method
                // returns true whether or not removal went ahead.
                return false;
            }
            if (checkBarcode.ControlType == GRControlType.grctMemoBox)
            {
                bCheck = RemoveLabelBarCodeValue(ref checkBarcode);
                if (bCheck == true)
                {
                    // Reload shows the removal, and Dirty is set so that closing prompts to save.
                    designer.Reload();
                    designer.Dirty = true;
                }
            }
            return true;

        }

        #endregion


        #region 组件方法


        /// <summary>
        /// 是否选中节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void showCheckedNode(object sender, ItemCheckEventArgs e)
        {
            // Skips check changes made from code. The flag is cleared here because each suppressed
            // event consumes it.
            if (checkingByCode)
            {
                checkingByCode = false;
                return;
            }

            //选中节点
            if (e.CurrentValue == CheckState.Unchecked)
            {
                //打开一个新增条形码窗体 如果点击确定返回选中
                if (inputBarCodeText())
                {
                    // CurrentValue is the state before the click, so Unchecked means the user is
                    // checking the item. The check is kept only if the dialog finished and the
                    // value was stored.
                    e.NewValue = CheckState.Checked;
                }
                else
                {
                    e.NewValue = CheckState.Unchecked;
                }
            }
            else
            {
                //移除选中节点
                delBarCode();
                // Unchecking always removes the tied control and leaves the item unchecked,
                // whatever delBarCode returns.
                e.NewValue = CheckState.Unchecked;
            }

        }


        /// <summary>
        /// 窗体加载错误事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form1_Error(object sender, ControlEventArgs e)
        {
            // Reports the name of the control that raised the error.
            DialogUtil.Show("窗体加载异常：" + e.Control.Name);
        }




        /// <summary>
        /// 切换选中的标签样式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Designer_SelectionChange(object sender, DataGridViewCellEventArgs e)
        {
                try
                {
                    // The user is warned when the current template is unsaved. Answering No keeps
                    // the current template and cancels the switch.
                    if (!IsLabelSaved())
                    {
                        if (MessageBox.Show("当前选中的样式未保存,\n请保存后重新选择。\n直接切换当前的样式内容将会丢失",
                "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            return;
                    }
                    if (templateGrid.SelectedRows.Count == 0)
                        return;
                    // Only the first selected row is used, and its labeltitle cell becomes the
                    // current template name.
                    int iSelect = templateGrid.SelectedRows[0].Index;
                    //选中报表样式
                    templateName = templateGrid.Rows[iSelect].Cells["labeltitle"].Value.ToString();
                    string str = templateGrid.Rows[iSelect].Cells["colContent"].Value.ToString();
                    // The current report text is kept so that a failed LoadFromStr can restore it,
                    // leaving the designer unchanged.
                    string sOldContent = report.SaveToStr();
                    if (report.LoadFromStr(str))
                    {
                        designer.Reload();
                        // After a successful load, the check marks are rebuilt from the new
                        // template and it is marked as saved.
                        setLabelcontentObjSelected();
                        templateSaved = true;
                    }
                    else
                    {
                        report.LoadFromStr(sOldContent);
                    }
                }
                catch (Exception ee)
                {

                }
        }

        /// <summary>
        /// Clears every check mark without triggering the add/remove dialogs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void removeSelectLabelContent()
        {
            for (int i = 0; i < dataFieldList.Items.Count; i++)
            {
                // The flag is set again on each pass because showCheckedNode clears it whenever it
                // swallows an event.
                checkingByCode = true;
                dataFieldList.SetItemChecked(i, false);
            }
            // The flag is reset after the loop in case the last SetItemChecked raised no event.
            checkingByCode = false;
        }

        /// <summary>
        /// 设置标签设计已经选中的节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setLabelcontentObjSelected()
        {
            // Rebuilds the check marks so they match the memo boxes in the detail section. Any
            // exception is caught and ignored here.
            try
            {
                removeSelectLabelContent();
                labelCell = GetDetailSection();
                IGRControls pControls = labelCell.Controls;

                // The report control collection is indexed from 1, so the loop runs from 1 to
                // Count inclusive.
                for (int i = 1; i <= pControls.Count; ++i)
                {
                    IGRControl pContentCell = pControls[i];
                    GRControlType controlType = pContentCell.ControlType;

                    if (controlType == GRControlType.grctMemoBox)
                    {
                        // A memo box checks the list item whose text equals its control name.
                        // Other control types are ignored, and names with no matching item leave
                        // the list unchanged.
                        selectTextValue(pContentCell.Name, true);
                    }
                }
            }
            catch(Exception ee)
            {

            }
        }

        #region 设计器操作

        /// <summary>
        /// Each button handler below forwards one fixed integer code, cast to GRDesignerAction, to
        /// ExecuteDesignerAction. The mapping from button to action exists only in these casts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction501_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)501);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction502_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)502);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnActionNone_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction503_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)503);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction504_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)504);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction505_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)505);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction506_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)506);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction508_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)508);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction509_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)509);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction510_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)510);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction515_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)515);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction512_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)512);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction601_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)601);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction602_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)602);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction603_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)603);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction604_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)604);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction607_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)607);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction610_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)610);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction605_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)605);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction608_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)608);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction611_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)611);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction606_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)606);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction609_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)609);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction612_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)612);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction103_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)103);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction105_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)105);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction104_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)104);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction101_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)101);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction102_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)102);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction107_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)107);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction201_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)201);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction618_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)618);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction617_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)617);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction616_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)616);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction615_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)615);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction614_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)614);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAction613_Click(object sender, EventArgs e)
        {
            ExecuteDesignerAction((GRDesignerAction)613);
        }

        #endregion

        /// <summary>
        /// 关闭窗体（结束）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnExit_Click(object sender, System.EventArgs e)
        {
            // Closing raises Form1_FormClosing, which may offer to save unposted changes.
            this.Close();
        }



        #region 报表操作 加载报表文件


        /// <summary>
        /// 加载报表文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenFile_Click(object sender, System.EventArgs e)
        {
                openFileDialog.Filter = "报表文件(*.frx)|*.frx";
                openFileDialog.FilterIndex = 0;
                // The dialog starts in the templates folder under the application base directory.
                // RestoreDirectory puts the process's current directory back afterwards.
                openFileDialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + "/报表模板/";
                openFileDialog.RestoreDirectory = true;

                if (openFileDialog.ShowDialog() != DialogResult.OK)
                    return;

                // The template name comes from the file name without its extension. If that name
                // already exists, the user must enter a new one or the import is abandoned.
                templateName = Path.GetFileNameWithoutExtension(openFileDialog.FileName);
                if (ExistTemplateName(templateName))
                {
                    //提示该标签已经存在
                    DialogUtil.Show("该标签已经存在,请重命名", "提示");
                    Form_输入标签名 form = new Form_输入标签名();
                    if (form.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    templateName = form.labelname;
                }


                // The file is loaded into the shared report object. On failure the import stops
                // before anything is written to storage.
                bool b = report.LoadFromFile(openFileDialog.FileName);
                if (!b)
                {
                    DialogUtil.Show("加载文件失败", "提示");
                    return;
                }

                string updateSql;
                string contentString = XMLStrFromReport();
                // The report is serialized and stored through the controller. Only when that
                // succeeds is a grid row added.
                b = LabelModelDesignController.AddLable(contentString, out updateSql);

                if (b)
                {
                    designer.Reload();
                    // k is read before the insert, so it is the index of the appended row. For
                    // example, with 3 rows the new row is index 3.
                    int k = templateGrid.Rows.Count;
                    templateGrid.Rows.Insert(k, 1);

                    templateGrid.Rows[k].Cells["labeltitle"].Value = templateName;
                    // The grid keeps its own copy of the report text, which
                    // Designer_SelectionChange later loads back when the row is chosen.
                    templateGrid.Rows[k].Cells["colContent"].Value = report.SaveToStr();
                    // Setting CurrentCell moves the selection to the newly added template.
                    templateGrid.CurrentCell = templateGrid.Rows[k].Cells[0]; 
                    DialogUtil.Show("标签添加成功", "提示");

                }
                else
                { 
                    DialogUtil.Show("加载文件失败", "提示");
                }
            
        }


        /// <summary>
        /// 保存报表文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                using (SaveFileDialog dlg = new SaveFileDialog())
                {

                    string path = "";
                    dlg.Filter = "报表文件(*.frx)|*.frx";

                    dlg.CheckFileExists = false;


                    if (templateGrid.SelectedRows.Count > 0)
                    {
                        // The first cell of the selected row is offered as the default file name.
                        path = templateGrid.SelectedRows[0].Cells[0].Value.ToString();
                        dlg.FileName = path;
                    }

                    dlg.DefaultExt = ".frx";

                    if (dlg.ShowDialog() != DialogResult.OK)
                        return;

                    if (File.Exists(dlg.FileName))
                    {
                        // An existing file at the chosen path is deleted before SaveToFile writes
                        // the report.
                        File.Delete(dlg.FileName);
                    }

                    // Posting puts pending designer edits into the report so the saved file
                    // includes them.
                    designer.Post();

                    report.SaveToFile(dlg.FileName);
                }
            }
            catch(Exception ee)
            {
                DialogUtil.Show(ee.Message);
            }
        }



        #endregion

        #region 报表操作 预览


        /// <summary>
        /// 报表窗体预览
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Preview_Click(object sender, EventArgs e)
        {

            // Pending edits are posted so the preview shows the design as it currently is on
            // screen.
            if (designer.Dirty == true)
            {
                designer.Post();
            }

            // The same report instance is handed to the preview form, which is shown modally.
            Form_标签打印预览 form = new Form_标签打印预览(report, false);
            form.ShowDialog();
        }
        #endregion

        /// <summary>
        /// 设置报表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnSetReport_Click(object sender, EventArgs e)
        {
            try
            {
                // The name the designer returns for index 0 decides what to configure. "(Report)"
                // or an empty name opens the report-wide settings, and any other name opens the
                // settings for that object.
                string objectName1 = designer.GetObjectName(0);
                if (objectName1 == "(Report)" || objectName1.Length == 0)
                {
                    show_report_by_default();
                    return;
                }
                show_report(objectName1);
               
            }
            catch(Exception ee)
            {
                DialogUtil.Show(ee.Message);
            }
        }



        /// <summary>
        /// 关闭窗体 关闭点击事件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            //提示是否保存
            if (designer.Dirty == true)
            {
                // Button2 (No) is the default. Yes saves the template before the form closes; No
                // closes without saving.
                if (MessageBox.Show("是否保存打印样式？", "提示",MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    saveTemplateToolStripMenuItem_Click(sender, e);
                }
            }
        }
        #endregion  

        
       
        /// <summary>
        /// 显示器 事件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnShowInspector_Click(object sender, EventArgs e)
        {
            // Toggles the inspector panel and then sets the button caption from the new state.
            designer.ShowInspector = !designer.ShowInspector;
            if (designer.ShowInspector == true)
            {
                btnShowInspector.Text = "显示器";
            }
            else
            {
                btnShowInspector.Text = "隐藏;显示器";
            }
        }

        /// <summary>
        /// 标签重命名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnRename_Click(object sender, EventArgs e)
        {
            // The row to rename comes from CurrentCell. A null cell or a negative row index stops
            // the rename with a prompt.
            if (templateGrid.CurrentCell == null)
            {
                DialogUtil.Show("请选中要重命名的标签");
                return;
            }
            int sRow = templateGrid.CurrentCell.RowIndex;
            if (sRow < 0)
            {
                DialogUtil.Show("请选中要重命名的标签");
                return;
            }

            Form_输入标签名 form = new Form_输入标签名();
            form.Rename = true;
            // Appending "" turns a null cell value into an empty string instead of throwing.
            string sOldName = templateGrid.Rows[sRow].Cells["labeltitle"].Value + "";
            form.labelname = sOldName;
            if (form.ShowDialog() == DialogResult.OK)
            {
                string result;
                string sNewName = form.labelname;
                // The controller renames the stored label by its old name, and result carries the
                // failure text that is shown to the user.
                Boolean b = LabelModelDesignController.RenameLabelName(sOldName, sNewName, out result);
                //修改数据库
                if (b)
                {
                    // The grid cell and the name later saves write under are changed only after the
                    // controller reports success, so grid and stored name stay in step.
                    templateGrid.Rows[sRow].Cells["labeltitle"].Value = sNewName;
                    templateName = sNewName;
                    DialogUtil.Show("重命名成功");
                }
                else
                {
                    DialogUtil.Show("重命名失败:" + result);
                }
            }
       }
    }
}
