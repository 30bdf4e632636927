/*
 * Sets up an embedded label designer and keeps it in step with a shared `report`. `FormatManager`
 * limits the property inspector: for each element class it hides every property, then shows again
 * a short list of named ones. `LoadFile` sets the report's storage format, unit and grid, clears
 * it and loads the label template stored in the resources. `LoadDesigner` sets up the designer,
 * attaches `report`, reloads, and then refreshes the cached `labelCell`. `RefreshLabelPage` writes
 * `sampleData` into one detail record, and `MenuFactory` reloads the template to restore the
 * default layout.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UIForm.对话框;
using Utility;
using gregn6Lib;
using grdes6Lib;

namespace UIForm.标签设计器
{
    public partial class Form_标签设计器 : BaseForm
    {
        #region 格式处理
        /// <summary>
        /// 格式处理
        /// </summary>
        void FormatManager()
        {
            // Every block below follows the same pattern: hide the whole class with
            // ShowClassProperty(false), then call ShowOneProperty(true) for each property to keep.
            // These first three classes get no ShowOneProperty calls, so all their properties stay
            // hidden.
            designer.ShowClassProperty("TGRBaseGridBand", false);//分组
            designer.ShowClassProperty("TGRPictureBox", false);//图形
            designer.ShowClassProperty("TGRShapeUI", false);//面

            designer.ShowClassProperty("TGRBarCode", false);//条码
            designer.ShowOneProperty("TGRBarCode", "&Font", true);
            designer.ShowOneProperty("TGRBarCode", "&Left", true);
            designer.ShowOneProperty("TGRBarCode", "&Top", true);
            designer.ShowOneProperty("TGRBarCode", "Width", true);
            designer.ShowOneProperty("TGRBarCode", "Height", true);
            designer.ShowOneProperty("TGRBarCode", "Color", true);

            designer.ShowClassProperty("TGRShapeLine", false);//线
            designer.ShowOneProperty("TGRShapeLine", "&Left", true);
            designer.ShowOneProperty("TGRShapeLine", "&Top", true);
            designer.ShowOneProperty("TGRShapeLine", "Width", true);
            designer.ShowOneProperty("TGRShapeLine", "Height", true);
            designer.ShowOneProperty("TGRShapeLine", "Color", true);

            designer.ShowClassProperty("TGRShape", false);//形状
            designer.ShowOneProperty("TGRShape", "&Left", true);
            designer.ShowOneProperty("TGRShape", "&Top", true);
            designer.ShowOneProperty("TGRShape", "Width", true);
            designer.ShowOneProperty("TGRShape", "Height", true);
            designer.ShowOneProperty("TGRShape", "Color", true);

            designer.ShowClassProperty("TGRShapeUIFlt", false);//面
            designer.ShowOneProperty("TGRShapeUIFlt", "&Left", true);
            designer.ShowOneProperty("TGRShapeUIFlt", "&Top", true);
            designer.ShowOneProperty("TGRShapeUIFlt", "Width", true);
            designer.ShowOneProperty("TGRShapeUIFlt", "Height", true);
            designer.ShowOneProperty("TGRShapeUIFlt", "Color", true);

            designer.ShowClassProperty("TGRShapeUI+", false);//面
            designer.ShowOneProperty("TGRShapeUI+", "Border", true);
            designer.ShowOneProperty("TGRShapeUI+", "BackColor", true);

            designer.ShowClassProperty("TGRShapeUI- ", false);//面
            designer.ShowOneProperty("TGRShapeUI- ", "Left", true);
            designer.ShowOneProperty("TGRShapeUI- ", "Top", true);
            designer.ShowOneProperty("TGRShapeUI- ", "Width", true);

            designer.ShowClassProperty("TGRShapeUI--", false);//面
            designer.ShowOneProperty("TGRShapeUI--", "Left", true);
            designer.ShowOneProperty("TGRShapeUI--", "Top", true);
            designer.ShowOneProperty("TGRShapeUI--", "Width", true);

            designer.ShowClassProperty("TGRShapeUIRgt", false);//面
            designer.ShowOneProperty("TGRShapeUIRgt", "Left", true);
            designer.ShowOneProperty("TGRShapeUIRgt", "Top", true);
            designer.ShowOneProperty("TGRShapeUIRgt", "Width", true);
            designer.ShowOneProperty("TGRShapeUIRgt", "&Left", true);

            designer.ShowClassProperty("TGRRect", false);//对象
            designer.ShowOneProperty("TGRRect", "Left", true);
            designer.ShowOneProperty("TGRRect", "Top", true);
            designer.ShowOneProperty("TGRRect", "Width", true);
            designer.ShowOneProperty("TGRRect", "Name", true);

            designer.ShowClassProperty("TGRColumnContentCell", false);//数据单元格
            designer.ShowOneProperty("TGRColumnContentCell", "Anchor", true);
            designer.ShowOneProperty("TGRColumnContentCell", "Top", true);
            designer.ShowOneProperty("TGRColumnContentCell", "Width", true);
            designer.ShowOneProperty("TGRColumnContentCell", "Text", true);
            designer.ShowOneProperty("TGRColumnContentCell", "&Font", true);

            designer.ShowClassProperty("TGRDBImage", false);//数据库图片
            designer.ShowOneProperty("TGRDBImage", "Anchor", true);
            designer.ShowOneProperty("TGRDBImage", "Top", true);
            designer.ShowOneProperty("TGRDBImage", "Width", true);
            designer.ShowOneProperty("TGRDBImage", "Alignment", true);
            designer.ShowOneProperty("TGRDBImage", "Text", true);
            designer.ShowOneProperty("TGRDBImage", "&Font", true);
            // Passing false here keeps AreaType hidden, matching the class-wide hide just above;
            // only the names passed with true become visible.
            designer.ShowOneProperty("TGRDBImage", "AreaType", false);
            designer.ShowOneProperty("TGRDBImage", "Picture", true);

            designer.ShowClassProperty("TGRShapeUILft", false);//面
            designer.ShowOneProperty("TGRShapeUILft", "Left", true);
            designer.ShowOneProperty("TGRShapeUILft", "Top", true);
            designer.ShowOneProperty("TGRShapeUILft", "Width", true);

            designer.ShowClassProperty("TGRStaticBox", false);
            designer.ShowOneProperty("TGRStaticBox", "Left", true);
            designer.ShowOneProperty("TGRStaticBox", "Top", true);
            designer.ShowOneProperty("TGRStaticBox", "Width", true);

            designer.ShowClassProperty("TGRMemo", false);//备注框
            designer.ShowOneProperty("TGRMemo", "Width", true);
            designer.ShowOneProperty("TGRMemo", "WordWrap", true);
            designer.ShowOneProperty("TGRMemo", "Top", true);
            designer.ShowOneProperty("TGRMemo", "ExpressionText", true);

            designer.ShowClassProperty("TGRImage", false);//图片
            designer.ShowOneProperty("TGRImage", "Top", true);
            designer.ShowOneProperty("TGRImage", "Width", true);
            designer.ShowOneProperty("TGRImage", "Height", true);
            designer.ShowOneProperty("TGRImage", "AreaType", true);
            designer.ShowOneProperty("TGRImage", "Picture", true);
            designer.ShowOneProperty("TGRImage", "ExpressionPicture", true);

            designer.ShowClassProperty("TGRDBMemo", false);//数据库备注
            // &Left is passed false, so of the listed properties only &Top, Width, Height, &Font
            // and Color are shown for this class.
            designer.ShowOneProperty("TGRDBMemo", "&Left", false);
            designer.ShowOneProperty("TGRDBMemo", "&Top", true);
            designer.ShowOneProperty("TGRDBMemo", "Width", true);
            designer.ShowOneProperty("TGRDBMemo", "Height", true);
            designer.ShowOneProperty("TGRDBMemo", "&Font", true);
            designer.ShowOneProperty("TGRDBMemo", "Color", true);

            designer.ShowClassProperty("TGRFieldBox", false);
            // As with the memo block above, &Left stays hidden while data binding (DataField) and
            // Format are exposed alongside the size and colour properties.
            designer.ShowOneProperty("TGRFieldBox", "&Left", false);
            designer.ShowOneProperty("TGRFieldBox", "&Top", true);
            designer.ShowOneProperty("TGRFieldBox", "Width", true);
            designer.ShowOneProperty("TGRFieldBox", "Height", true);
            designer.ShowOneProperty("TGRFieldBox", "DataField", true);
            designer.ShowOneProperty("TGRFieldBox", "Format", true);
            designer.ShowOneProperty("TGRFieldBox", "Color", true);
        }
        #endregion

        /// <summary>
        /// 工具栏区域
        /// </summary>
        private void InitTable()
        {
        }

        /// <summary>
        /// 刷新标签分页
        /// </summary>
        private void RefreshLabelPage()
        {
            // When no sample data is set, the report's recordset is left as it is, so the preview
            // shows no sample values.
            if (this.sampleData == null)
            {
                return;
            }
            // PrepareRecordset followed by one Append opens a single detail row; every matching
            // sample row writes into that same record, and Post at the end commits it. For
            // example, sample rows ("Code", "A01") and ("Qty", "5") fill fields Code and Qty of
            // one record.
            this.report.PrepareRecordset();
            this.report.DetailGrid.Recordset.Append();
            for (int i = 0; i < this.sampleData.Rows.Count; i++)
            {
                // sampleData must have the columns FieldName and data; a FieldName with no
                // matching report field gives null from FieldByName and that row is skipped.
                string fieldName = this.sampleData.Rows[i]["FieldName"].ToString();
                IGRField field = this.report.FieldByName(fieldName);
                if (field != null)
                {
                    field.AsString = this.sampleData.Rows[i]["data"].ToString();
                }
            }
            this.report.DetailGrid.Recordset.Post();
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        private void LoadFile()
        {
            // Storage format, unit and grid display are set, and the report is cleared, before the
            // template is loaded, so the template is read in the internal format onto an empty
            // report with positions in centimetres.
            this.report.StorageFormat = GRStorageFormat.gsInternal;
            this.report.Unit = GRUnit.grCm;
            this.report.ShowGrid = true;
            this.report.Clear();
            this.report.LoadFromVariant(Properties.Resources.标签设计报表模版文件);
        }

        /// <summary>
        /// 加载设计器
        /// </summary>
        private void LoadDesigner()
        {
            designer.OnlyLayout = false; //开启整个设计工具
            designer.ShowExplorer = true; //设计器左侧浏览窗口
            designer.ShowInspector = true; //设计器左侧属性窗口
            // The designer's own toolbar is turned off; the element toolbox is switched on
            // separately through the doToolbox option further down.
            designer.ShowToolbar = false;
            designer.ViewMode = GRDesignerViewMode.vmDetails;
            designer.ViewStyle = GRDesignerViewStyle.vsChinese; //开发语言
            // ShowInspector has already been set to true above, so this check picks the one-window
            // layout.
            if (this.designer.ShowInspector)
            {
                this.designer.WindowLayout = GRDesignerWindowLayout.wlOneWindow;
            }
            else
            {
                this.designer.WindowLayout = GRDesignerWindowLayout.wlTwoWindow;
            }
            designer.ShowInspector = true;
            // Turns on the standard toolbox and turns off the Delphi-style one, so only one
            // toolbox is offered.
            this.designer.SetOptionValue(GRDesignerOption.doToolbox, true);
            this.designer.SetOptionValue(GRDesignerOption.doDelphiToolbox, false);
            this.designer.EnableQuickEdit = false;
            // 240.00 shows the layout at 2.4 times its size, which makes small labels easier to
            // edit.
            designer.ZoomPercent = 240.00;
            designer.DesignEdgeColor = Color.Red;
            // The report is attached before Reload so the designer shows the template that
            // LoadFile put into `report`; InitLabelCell runs last so that GetLabelCell works on
            // the report as it now stands.
            this.designer.Report = report;
            designer.Reload();
            this.InitLabelCell();
        }

        /// <summary>
        /// Caches the result of GetLabelCell in `labelCell`. It runs after each template load, both
        /// here and in MenuFactory, so the cache follows the loaded template.
        /// </summary>
        private void InitLabelCell()
        {
            labelCell = GetLabelCell();
        }

        /// <summary>
        /// 恢复默认
        /// </summary>
        void MenuFactory()
        {
            // Restores the default by reloading the embedded template into `report`, replacing the
            // current layout. Unlike LoadFile it does not call Clear or reset the storage format
            // and unit first. InitLabelCell then refreshes `labelCell`, and Reload redraws the
            // designer with the restored layout.
            this.report.LoadFromVariant(Properties.Resources.标签设计报表模版文件);
            this.InitLabelCell();
            this.designer.Reload();
        }
    }
}
