/*
 * Drives the label template designer form: on load it fills the data-field list, the
 * saved-template grid and the sample data through RPC calls, then lets the user shape one label
 * cell of the report and save it. Label-paper changes, saves and deletes go through the designer's
 * Post, Reload and Dirty state so that edits in the designer and the report object stay in step.
 * Control-adding methods share one pattern: post pending edits, refetch the detail cell into
 * labelCell, add the control to the report, set its properties, then Reload the designer. Template
 * rows in templateGrid hold the label title and the serialized report text, and templateSaved
 * decides whether a save updates an existing template or asks for a new name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using UIForm.Controller;
using UIForm.对话框;

using Utility;

namespace UIForm.标签设计器
{
	/// <summary>
	/// 标签设计器
	/// </summary>
	public partial class Form_标签设计器 : BaseForm
	{
        #region 界面函数

		/// <summary>
		/// 显示相应的图片，在visible状态下，按钮提示文本在非激活状态下是灰色
		/// </summary>
		void SetToolbarIcon()
		{
			// index counts only the buttons that take an image, so the Nth such button gets image
			// N; separators and other items are skipped without using up an image, and each image
			// list must hold at least as many images as there are matching buttons.
			int index = 0;
			foreach (ToolStripItem item in commandToolStrip.Items)
			{
				if (item is ToolStripButton)
				{
					item.Image = commandImageList.Images[index];
					index++;
				}
			}
			index = 0;
			// On the design strip only image-only buttons consume images, so a text button between
			// them does not shift the mapping.
			foreach (ToolStripItem item in designToolStrip.Items)
			{
				if (item is ToolStripButton && item.DisplayStyle == ToolStripItemDisplayStyle.Image)
				{
					item.Image = designImageList.Images[index];
					index++;
				}
			}
		}
		#endregion
			

		#region 窗体的加载、卸载事件
		/// <summary>
		/// 窗体加载
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Form_Template_Load(object sender, EventArgs e)
		{
			SetToolbarIcon();
            DataGridViewUtil.SetDataGridStyle<String>(templateGrid, false);

			string result;
			//数据源
			dataFieldTable = RemoteClassAgent.LocalRPCProxyer.GetRPC("2304299", null, out result, null);
            if (dataFieldTable != null)
            {
                dataFieldList.DataSource = dataFieldTable;
                dataFieldList.DisplayMember = dataFieldTable.Columns[0].ColumnName;
                dataFieldList.ValueMember = dataFieldTable.Columns[1].ColumnName;
            }
            // The handler is attached after DataSource is set, so the selection change caused by
            // binding does not reach it.
            dataFieldList.SelectedIndexChanged += new EventHandler(dataFieldList_SelectedIndexChanged);
            DataTable labelGird = RemoteClassAgent.LocalRPCProxyer.GetRPC("32222", null, out  result, null);
            if (labelGird != null && labelGird.Rows.Count > 0)
            {
                // Rows.Add(count) creates that many blank rows, which the loop then fills by
                // index: the labeltitle cell gets the title and the second cell gets the template
                // text, the same column the save paths fill with report.SaveToStr().
                templateGrid.Rows.Add(labelGird.Rows.Count);
                for(int i=0;i<labelGird.Rows.Count;i++)
                {
                    templateGrid.Rows[i].Cells["labeltitle"].Value = labelGird.Rows[i]["labeltitle"].ToString();
                    templateGrid.Rows[i].Cells[1].Value = labelGird.Rows[i][1].ToString();
                }
            }
            sampleData=RemoteClassAgent.LocalRPCProxyer.GetRPC("32144",null,out result, null);
            // Passed sender and a null event argument, the same call the grid-changed handler
            // makes.
            RefreshSampleDataAndLabelCell(sender, null);
		}
        #endregion

		#region 实时编辑

		/// <summary>
		/// 执行设计器动作（动作可用时）
		/// </summary>
		/// <param name="action"></param>
		private void ExecuteDesignerAction(grdes6Lib.GRDesignerAction action)
		{
			// Disabled actions are skipped rather than passed to DoAction.
			if (designer.IsActionEnabled(action))
			{
				designer.DoAction(action);
			}
		}

		/// <summary>
		/// 判断当前编辑内容是否已提交到report
		/// </summary>
		private bool GetReportReady()
		{
			// Dirty means the designer holds edits not yet posted to the report, so the report is
			// not ready.
			if (designer.Dirty)
				return false;

			return true;
		}

		#endregion

		#region  操作字段设置panel函数

		/// <summary>
		/// 重置入口
		/// </summary>
		private void ReInitAll()
		{
			// Also refreshes the shared labelCell field, which the control-adding methods check
			// for null before doing anything.
			labelCell = GetDetailSection();
			labelCell.Controls.RemoveAll();			
			// Post pushes the emptied cell from the designer into the report.
			designer.Post();
		}

		#endregion

		#region 标签设计器菜单事件

		/// <summary>
		/// 标签纸示范
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lableTestToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The question is asked only when there are unposted edits; answering No leaves
			// everything unchanged.
			if (!GetReportReady() && MessageBox.Show("是否更改标签纸大小？",
                        "提示信息", MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
            // Content and field checks are cleared before the dialog opens, so they stay cleared
            // even if the dialog is cancelled.
            ClearLabelContent();
            UncheckAllFields();
            Form_标签纸大小设置 frm = new Form_标签纸大小设置();
            frm.Report = report;
            // The dialog works in tenths of the report's values: a height of 2.5 goes out as 25
            // and comes back as 25 / 10.0 = 2.5; the cast to int drops any finer fraction.
            frm.topmargin = (int)(report.DesignTopMargin * 10);
            frm.leftmargin = (int)(report.DesignLeftMargin * 10);
            frm.labelheight = (int)(report.DetailGrid.ColumnContent.Height * 10);
            frm.labelwidth = (int)(report.DetailGrid.Columns[1].Width * 10);
            frm.gap = (int)(report.DetailGrid.PageColumnSpacing * 10);
            frm.labelnum = report.DetailGrid.PageColumnCount;
            if (frm.ShowDialog() != DialogResult.OK)
                return;
            // Resizing makes the next save ask for a new template name instead of overwriting the
            // current one.
            templateSaved = false;
            // These values are read back only when the dialog was confirmed.
            report.DetailGrid.ColumnContent.Height = frm.labelheight / 10.0;
            report.DetailGrid.Columns[1].Width = frm.labelwidth / 10.0;
            report.DetailGrid.PageColumnSpacing = frm.gap / 10.0;
            report.DetailGrid.PageColumnCount = frm.labelnum;
            report.DesignLeftMargin = frm.leftmargin / 10.0;
            report.DesignTopMargin = frm.topmargin / 10.0;
            // Bottom and right margins mirror top and left, so the paper is symmetric around the
            // labels.
            report.DesignBottomMargin = report.DesignTopMargin;
            report.DesignRightMargin = report.DesignLeftMargin;
            report.DesignPaperName = "LPAPER";
            report.DesignPaperSize = 256;
            // Paper width covers all labels across plus the gaps between them: left 0.2, width 4,
            // count 2, spacing 0.3, right 0.2 gives 0.2 + 8 + 0.3 + 0.2 = 8.7.
            report.DesignPaperWidth = report.DesignLeftMargin + report.DetailGrid.Columns[1].Width * report.DetailGrid.PageColumnCount + report.DetailGrid.PageColumnSpacing * (report.DetailGrid.PageColumnCount - 1) + report.DesignRightMargin;
            // Paper length holds a single label row: top 0.2, height 2.5, bottom 0.2 gives 2.9.
            report.DesignPaperLength = report.DesignTopMargin + report.DetailGrid.ColumnContent.Height + report.DesignBottomMargin;
            designer.Reload();
            // Resetting the counter restarts generated line names from Line1.
            controlNumber = 0;
		}

        /// <summary>
        /// 取得第一行的传行报表区域--一般只有一行
        /// </summary>
        /// <returns></returns>
        private gregn6Lib.IGRColumnContentCell GetDetailSection()
        {
            try
            {
                // The report collections are indexed from 1, as the control loops below also show,
                // so item 1 is the first cell; null is returned when there is none.
                if (report.DetailGrid.ColumnContent.ContentCells.Count > 0)
                {
                    return report.DetailGrid.ColumnContent.ContentCells[1];
                }
            }
            catch (Exception)
            {
                throw;
            }
            return null;
        }

      
		/// <summary>
		/// Grid编辑器的Grid区域变化时触发
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void g_GridDesigner_GridChanged(object sender, EventArgs e)
		{
            // Any change to the designer's grid area re-runs the same refresh used at load.
            RefreshSampleDataAndLabelCell(sender, null);
		}
		/// <summary>
		/// 删除模板--从服务器
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void delTemplateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (templateGrid.SelectedRows.Count == 0)
			{
				DialogUtil.Show("请选择一行数据！","提示信息");
				return;
			}
			// Only the first selected row is deleted, and its title is the key sent to the server.
			string mingcheng = templateGrid.SelectedRows[0].Cells["labeltitle"].Value.ToString();
			if (MessageBox.Show("确定要删除模板：", "提示信息" + mingcheng, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			string message = "";
            if (LabelModelDesignController.DeleteLabel(mingcheng,out message))
			{
				// The grid row, the log entry and the cleared designer follow only a successful
				// server delete.
				templateGrid.Rows.Remove(templateGrid.SelectedRows[0]);

                RemoteClassAgent.LocalRPCProxyer.WriteLog("删除模板成功："+mingcheng);

                UncheckAllFields();
                ClearLabelContent();
				DialogUtil.Show("模板删除成功！","提示信息");
			}
			else
			{
				DialogUtil.Show("模板删除失败！","提示信息");
			}
		}
		/// <summary>
		/// 另存为模板
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Form_输入标签名 frm = new Form_输入标签名();
			if (frm.ShowDialog() != DialogResult.OK)
				return;
			if (ExistTemplateName(frm.labelname))
			{
				DialogUtil.Show("该标签名已经存在！", "提示信息");
				return;
			}
			// templateName must be set before XMLStrFromReport, which prefixes it to the report
			// text.
			templateName = frm.labelname;
			string message = "";
			string rowid = XMLStrFromReport();
            bool flag = LabelModelDesignController.AddLable(rowid, out message);
			if (flag)
			{
				//lable记录插入到datagridview当中
				int nRow = templateGrid.Rows.Count;
				// The row is inserted with a placeholder value and then overwritten, and the
				// current cell moves to it so the new template is selected.
				templateGrid.Rows.Insert(nRow, new Object[] { 1 });
				templateGrid.Rows[nRow].Cells["labeltitle"].Value = templateName;
				templateGrid.Rows[nRow].Cells[1].Value = report.SaveToStr();
				templateGrid.CurrentCell = templateGrid.Rows[nRow].Cells[0];
				DialogUtil.Show("标签模板新建成功！", "提示信息");
			}
			else
			{
				DialogUtil.Show("标签模板新建失败！", "提示信息");
			}
		}
		/// <summary>
		/// 判断模板名称是否已经是存在的
		/// </summary>
		/// <param name="newTemplateName">模板名称</param>
		/// <returns></returns>
		bool ExistTemplateName(string newTemplateName)
		{
			for (int i = 0; i < templateGrid.Rows.Count; i++)
			{
				// Exact, case-sensitive match on each row's title; every row must have a non-null
				// title cell.
				if (templateGrid.Rows[i].Cells["labeltitle"].Value.ToString() == newTemplateName)
				{
					return true;
				}
			}
			return false;			
		}
        /// <summary>
        /// 取得输出报表xml字符串
        /// </summary>
        /// <returns></returns>
        private string XMLStrFromReport()
        {
            // Joins name and serialized report with the "[@RS&SPLIT]" marker: a name "Tag1" gives
            // "Tag1[@RS&SPLIT]" followed by the report text, which the controller receives as one
            // string.
            return templateName+"[@RS&SPLIT]" +  report.SaveToStr();
        }
		/// <summary>
		/// 保存模板
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void saveTemplateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			//刷新，不刷新不知道有没有保存到report
			designer.Post();
            //检查条形码宽高是否设置， 如果没有就提示
            gregn6Lib.IGRControl control = GetReportControlByName(barCodeField);
            // The barcode checks only warn; saving continues whatever the barcode size.
            if (control != null)
            {
                gregn6Lib.IGRBarcode Bcode = control.AsBarcode;
                // A left-to-right barcode warns when its width is below 1.0; any other direction
                // warns when its height is below 1.0.
                if (Bcode.Direction == gregn6Lib.GRBarcodeDirection.gdBarLeftToRight)
                {
                    if (Bcode.Width < 1.0)
                    {
                        DialogUtil.Show("请设置条形码对齐方式为垂直,移动条形码宽度参数无效", "提示信息");
                    }
                }
                else if (Bcode.Height < 1.0)
                {
                    DialogUtil.Show("请设置条形码对齐方式为水平,移动条形码高度参数无效", "提示信息");
                }
            }

			String message = "";
			bool flag = false;

			string rowid = null;
            // Once a template is saved, later saves update it under templateName with SaveLable;
            // before that, a name is asked for and AddLable creates it.
            if (templateSaved)
            {
                rowid = XMLStrFromReport();
                flag = LabelModelDesignController.SaveLable(rowid, out message);
            }
            else
            {
                //新的窗体显示输入模板名称
                Form_输入标签名 frm = new Form_输入标签名();
                if (frm.ShowDialog() != DialogResult.OK)
                    return;
                // A name already in the grid stops the save before anything is sent.
                if (ExistTemplateName(frm.labelname))
                {
                    DialogUtil.Show("该标签名已经存在！", "提示信息");
                    return;
                }
                templateName = frm.labelname;
                rowid = XMLStrFromReport();
                flag = LabelModelDesignController.AddLable(rowid, out message);
            }

			if (flag)
			{
				//lable记录插入到datagridview当中
                if (!templateSaved)
                {
                    int nRow = templateGrid.Rows.Count;
					templateGrid.Rows.Insert(nRow, new Object[] { 1 });
					templateGrid.Rows[nRow].Cells["labeltitle"].Value = templateName;
					templateGrid.Rows[nRow].Cells[1].Value = report.SaveToStr();
					templateGrid.CurrentCell = templateGrid.Rows[nRow].Cells[0];
                }
                else
                {
                    UpdateDatagridview(templateName,report.SaveToStr());
                }
                // Set only on success, so a failed first save asks for a name again next time.
                templateSaved = true;
				DialogUtil.Show("标签模板保存成功！", "提示信息");
			}
			else
			{
                DialogUtil.Show("标签模板保存失败！"+message, "提示信息");
			}
		}
        /// <summary>
        ///根据报表内容，更新datagridview的相应行
        ///此为保存时的后续动作
        /// </summary>
        /// <param name="nameStr">传值-名称（也可能是新名称，有可能是上次保存模板后没有修改，仍然是原来名称）</param>
        /// <param name="modelString">传值-新的报表最新模板内容</param>
        private bool UpdateDatagridview(string nameStr, string modelString)
        {
            // Updates the first row whose title matches; false when no row matches, a result the
            // save path does not check.
            for (int i = 0; i < templateGrid.Rows.Count; i++)
            {
                if (templateGrid.Rows[i].Cells["labeltitle"].Value.ToString() == nameStr)
                {
                    templateGrid.Rows[i].Cells[1].Value = modelString;
                    templateGrid.CurrentCell = templateGrid.Rows[i].Cells[0];
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// 设置LPAPER条形码的属性
        /// </summary>
        /// <param name="Bcode"></param>
        private void SetBarCodePorperty(gregn6Lib.IGRBarcode Bcode)
        {
            // The fixed name is given only when no control already has it (matched without regard
            // to case), so a second barcode keeps its default name.
            if(!ControlIsExist(barCodeField))
            {
                Bcode.Name = barCodeField;
            }
            Bcode.Text = "11111"; 
            // The barcode is bound to the data field named by barCodeField; the fixed Text is what
            // shows in the designer.
            Bcode.DataField = barCodeField;
            Bcode.BarcodeType = gregn6Lib.GRBarcodeType.gbtCode128;
            Bcode.BarRatio = 2;
            Bcode.BarWidth = 0;
            Bcode.Height = 0.8;
            Bcode.Width = 1.5;
            Bcode.Left = 0;
            Bcode.Top = 0;
            Bcode.ShiftMode = gregn6Lib.GRShiftMode.gsmNone;
        }
		/// <summary>
		/// 条形码 控件添加
		/// </summary>
		private void AddBarCode()
		{
            // labelCell is null until some earlier step has fetched the detail cell, so adding
            // needs that to have happened first.
            if (labelCell == null)
            {
                DialogUtil.Show("请先进入分组页面", "提示信息");
                return;
            }

			try
			{
                iyEGJ3Cu7jA = true;
                // Nothing is added while the designer is already inserting a control.
                if (!designer.IsInsertingControl)
				{
                    // Pending designer edits are posted first so the Reload at the end, which
                    // refreshes the designer from the report, does not drop them.
                    if (designer.Dirty)
                        designer.Post();
                    labelCell = GetDetailSection();
					gregn6Lib.IGRBarcode Bcode = labelCell.Controls.Add(gregn6Lib.GRControlType.grctBarcode).AsBarcode;

                    SetBarCodePorperty(Bcode);

					//先编辑，编辑之后在posted之前，返回值为空，直接添加是不行的
					designer.Reload();
				}
			}
			catch (Exception)
			{
				
			}
		}
        /// <summary>
        /// 条形码 控件添加,单击时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tm_BarCodeBtn_Click(object sender, EventArgs e)
        {
            iyEGJ3Cu7jA = true;
            AddBarCode();
        }

        private void SetHorizonBarCodePorperty(gregn6Lib.IGRBarcode Bcode)
        {
            // The shared counter also advances here, so a line added after this barcode is named
            // Line2 rather than Line1.
            controlNumber++;

            if(!ControlIsExist(horizonBarCodeName))
            {
                Bcode.Name = horizonBarCodeName;
            }
            // The horizontal barcode gets its text from a resource string, uses UPC-A with the
            // caption below, and is bound to the same data field as the other barcode.
            Bcode.Text = Resource.Properties.Resources.WebSiteUrl;
            
            Bcode.DataField = barCodeField;
            Bcode.BarcodeType = gregn6Lib.GRBarcodeType.gbtUPCA;
            Bcode.BarRatio = 2;
            Bcode.BarWidth = 0;
            Bcode.CaptionPosition = gregn6Lib.GRBarcodeCaptionPosition.gdcpBelow;
            Bcode.Height = 1;
            Bcode.Width = 1;
            Bcode.Left = 0;
            Bcode.Top = 0;
            Bcode.ShiftMode = gregn6Lib.GRShiftMode.gsmNone;
        }

        /// <summary>
        /// 判断控件是否存在
        /// </summary>
        /// <returns></returns>
        private bool ControlIsExist(string ctrName)
        {
            // Lookup failure or an exception in the lookup both count as not existing.
            gregn6Lib.IGRControl control = GetReportControlByName(ctrName);
            if (control == null)
                return false;
            return true;
        }
        //水平条形码
		private void AddHorizonBarCode()
		{
            if (labelCell == null)
            {
                DialogUtil.Show("请先进入分组页面", "提示信息");
                return;
            }

			try
			{
				// Same post, add, set properties, Reload order as AddBarCode, with the horizontal
				// property set.
				if (!designer.IsInsertingControl)
				{
                    if (designer.Dirty)
                        designer.Post();
                    labelCell = GetDetailSection();
					gregn6Lib.IGRBarcode Bcode = labelCell.Controls.Add(gregn6Lib.GRControlType.grctBarcode).AsBarcode;
                    
                    //设置属性
                    SetHorizonBarCodePorperty(Bcode);

					//先编辑，编辑之后在posted之前，返回值为空，直接添加是不行的
					designer.Reload();
				}
			}
			catch (Exception)
			{
				
			}
		}
        //水平条形码，单击时
        private void spTM_BarCodeBtn_Click(object sender, EventArgs e)
        {
            AddHorizonBarCode();
        }

        private void InsertControlBtn_Click(object sender, EventArgs e)
        {
            InsertText();
        }

        /// <summary>
        /// 根据名称取得报表控件
        /// </summary>
        /// <param name="ctrName"></param>
        /// <returns></returns>
        private gregn6Lib.IGRControl GetReportControlByName(string ctrName)
        {
            try
            {
                // Looking up a control also refreshes labelCell as a side effect.
                labelCell = GetDetailSection();
                gregn6Lib.IGRControls controls = labelCell.Controls;
                // Scans from 1 to Count because the collection is 1-based; the name comparison
                // ignores case and the first match wins.
                for (int i = 1; i <= controls.Count; i++)
                {
                    gregn6Lib.IGRControl control = controls[i];
                    if (string.Compare(control.Name, ctrName, true) == 0)
                    {
                        return controls[i];
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, for example when no detail cell exists, yields null, just as a
                // missing name does.
                return null;
            }
            return null;
        }

        /// <summary>
        /// 根据名称删除报表控件
        /// </summary>
        /// <param name="ctrName"></param>
        /// <returns></returns>
        private bool DeleteReportControlByName(string ctrName)
        {
            try
            {
                labelCell = GetDetailSection();
                gregn6Lib.IGRControls controls = labelCell.Controls;
                // Script text tied to a memo box is removed only for the control being deleted.
                for (int i = 1; i <= controls.Count; i++)
                {
                    gregn6Lib.IGRControl control = controls[i];
                    gregn6Lib.GRControlType controlType = control.ControlType;
                    // For a matching memo box, item 0 of its Tag is taken as a script key and
                    // every occurrence of it is removed from the report's InitializeScript.
                    if (controlType == gregn6Lib.GRControlType.grctMemoBox && string.Compare(control.Name, ctrName, true) == 0)
                    {
                        gregn6Lib.IGRMemoBox memoBox = control as gregn6Lib.IGRMemoBox;
                        if (memoBox.Tag != null)
                        {
                            string scriptKey = StringDealer.GetSubItemValue_sx(memoBox.Tag, 0);
                            if (!string.IsNullOrEmpty(scriptKey) && report.InitializeScript != null)
                            {
                                report.InitializeScript = report.InitializeScript.Replace(scriptKey, "");
                            }
                        }
                    }
                    if (string.Compare(control.Name, ctrName, true) == 0)
                    {
                        // Only the first control with the name is removed; the loop returns right
                        // away, so shifting indexes after Remove never matter.
                        labelCell.Controls.Remove(i);
                        // Passes the name and false to selectTextValue once the control is gone.
                        selectTextValue(ctrName, false);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // Errors and a missing name both return false.
                return false;
            }
            return false;
        }

        /// <summary>
        /// 线条控件，单击时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lineBtn_Click(object sender, EventArgs e)
        {
            AddLine();
        }

        /// <summary>
        /// 线条控件添加
        /// </summary>
        private void AddLine()
        {
            if (labelCell == null)
            {
                DialogUtil.Show("请先进入分组页面", "提示信息");
                return;
            }

            try
            {
                // Follows the shared pattern: skip while inserting, post dirty edits, refetch the
                // cell, add, set properties, Reload.
                if (!designer.IsInsertingControl)
                {
                    if (designer.Dirty)
                        designer.Post();
                    labelCell = GetDetailSection();
                    gregn6Lib.IGRLine line = labelCell.Controls.Add(gregn6Lib.GRControlType.grctLine).AsLine;

                    //设置属性
                    SetLineControlProperty(line);

                    designer.Reload();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 线条控件的属性设置
        /// </summary>
        /// <param name="line1"></param>
        private void SetLineControlProperty(gregn6Lib.IGRLine line1)
        {
            controlNumber++;
            // Names come from the shared counter: right after a paper reset the first line is
            // Line1, then Line2.
            line1.Name = "Line" + controlNumber.ToString();
            line1.LinePen.Style = gregn6Lib.GRPenStyle.gpsSolid;
            line1.LinePen.Width = 1;
            // Draws a solid horizontal line of width 1 from x 0 to x 2 at y 1.
            line1.X1 = 0;
            line1.X2 = 2;
            line1.Y1 = 1;
            line1.Y2 = 1;
            line1.ShiftMode = gregn6Lib.GRShiftMode.gsmNone;
        }
       
        /// <summary>
        /// 图片控件，单击时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 图片ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gregn6Lib.IGRPictureBox pictureBox = GetPictureBoxControl();
            if (pictureBox != null)
            {
                // A ref argument must have exactly the parameter's type, so the picture box is
                // first placed in an IGRControl variable.
                gregn6Lib.IGRControl ctr = pictureBox;
                ChoosePictureFile(ref ctr);
            }
        }

        /// <summary>
        /// 获取图片控件
        /// </summary>
        /// <returns></returns>
        private gregn6Lib.IGRPictureBox GetPictureBoxControl()
        {
            // Returns null when there is no cell yet, when the designer is already inserting, or
            // when adding fails; callers skip file selection on null.
            if (labelCell == null)
            {
                DialogUtil.Show("请先进入分组页面", "提示信息");
                return null;
            }

            try
            {
                if (!designer.IsInsertingControl)
                {
                    if (designer.Dirty)
                        designer.Post();

                    labelCell = GetDetailSection();
                    gregn6Lib.IGRPictureBox pictureBox = labelCell.Controls.Add(gregn6Lib.GRControlType.grctPictureBox).AsPictureBox;

                    //设置属性
                    SetPictureBoxProperty(pictureBox);

                    //不要忘记Reload()，不然controls下面对应的变量找不到。
                    designer.Reload();
                    // The same object just added to the report is returned so the caller can set
                    // its picture.
                    return pictureBox;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other add methods, a failure here shows the exception message.
                DialogUtil.Show(ex.Message);
                return null;       
            }
            return null;
        }

		#endregion
    }
}
