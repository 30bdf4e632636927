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
            // For each element class, every property is hidden first with the class-wide call. The
            // ShowOneProperty calls that follow then turn chosen ones back on, so they decide the
            // final set shown in the inspector.
            ychGqWGwV7N.ShowClassProperty("TGRBaseGridBand", false);//分组
            ychGqWGwV7N.ShowClassProperty("TGRPictureBox", false);//图形
            ychGqWGwV7N.ShowClassProperty("TGRShapeUI", false);//面

            ychGqWGwV7N.ShowClassProperty("TGRBarCode", false);//条码
            ychGqWGwV7N.ShowOneProperty("TGRBarCode", "&Font", true);
            ychGqWGwV7N.ShowOneProperty("TGRBarCode", "&Left", true);
            ychGqWGwV7N.ShowOneProperty("TGRBarCode", "&Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRBarCode", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRBarCode", "Height", true);
            ychGqWGwV7N.ShowOneProperty("TGRBarCode", "Color", true);

            ychGqWGwV7N.ShowClassProperty("TGRShapeLine", false);//线
            ychGqWGwV7N.ShowOneProperty("TGRShapeLine", "&Left", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeLine", "&Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeLine", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeLine", "Height", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeLine", "Color", true);

            ychGqWGwV7N.ShowClassProperty("TGRShape", false);//形状
            ychGqWGwV7N.ShowOneProperty("TGRShape", "&Left", true);
            ychGqWGwV7N.ShowOneProperty("TGRShape", "&Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRShape", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRShape", "Height", true);
            ychGqWGwV7N.ShowOneProperty("TGRShape", "Color", true);

            ychGqWGwV7N.ShowClassProperty("TGRShapeUIFlt", false);//面
            ychGqWGwV7N.ShowOneProperty("TGRShapeUIFlt", "&Left", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUIFlt", "&Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUIFlt", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUIFlt", "Height", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUIFlt", "Color", true);

            ychGqWGwV7N.ShowClassProperty("TGRShapeUI+", false);//面
            ychGqWGwV7N.ShowOneProperty("TGRShapeUI+", "Border", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUI+", "BackColor", true);

            ychGqWGwV7N.ShowClassProperty("TGRShapeUI- ", false);//面
            ychGqWGwV7N.ShowOneProperty("TGRShapeUI- ", "Left", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUI- ", "Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUI- ", "Width", true);

            ychGqWGwV7N.ShowClassProperty("TGRShapeUI--", false);//面
            ychGqWGwV7N.ShowOneProperty("TGRShapeUI--", "Left", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUI--", "Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUI--", "Width", true);

            ychGqWGwV7N.ShowClassProperty("TGRShapeUIRgt", false);//面
            ychGqWGwV7N.ShowOneProperty("TGRShapeUIRgt", "Left", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUIRgt", "Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUIRgt", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUIRgt", "&Left", true);

            ychGqWGwV7N.ShowClassProperty("TGRRect", false);//对象
            ychGqWGwV7N.ShowOneProperty("TGRRect", "Left", true);
            ychGqWGwV7N.ShowOneProperty("TGRRect", "Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRRect", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRRect", "Name", true);

            ychGqWGwV7N.ShowClassProperty("TGRColumnContentCell", false);//数据单元格
            ychGqWGwV7N.ShowOneProperty("TGRColumnContentCell", "Anchor", true);
            ychGqWGwV7N.ShowOneProperty("TGRColumnContentCell", "Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRColumnContentCell", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRColumnContentCell", "Text", true);
            ychGqWGwV7N.ShowOneProperty("TGRColumnContentCell", "&Font", true);

            ychGqWGwV7N.ShowClassProperty("TGRDBImage", false);//数据库图片
            ychGqWGwV7N.ShowOneProperty("TGRDBImage", "Anchor", true);
            ychGqWGwV7N.ShowOneProperty("TGRDBImage", "Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRDBImage", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRDBImage", "Alignment", true);
            ychGqWGwV7N.ShowOneProperty("TGRDBImage", "Text", true);
            ychGqWGwV7N.ShowOneProperty("TGRDBImage", "&Font", true);
            // AreaType is passed false on purpose so it stays hidden for database images, while
            // TGRImage below does show it.
            ychGqWGwV7N.ShowOneProperty("TGRDBImage", "AreaType", false);
            ychGqWGwV7N.ShowOneProperty("TGRDBImage", "Picture", true);

            ychGqWGwV7N.ShowClassProperty("TGRShapeUILft", false);//面
            ychGqWGwV7N.ShowOneProperty("TGRShapeUILft", "Left", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUILft", "Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRShapeUILft", "Width", true);

            ychGqWGwV7N.ShowClassProperty("TGRStaticBox", false);
            ychGqWGwV7N.ShowOneProperty("TGRStaticBox", "Left", true);
            ychGqWGwV7N.ShowOneProperty("TGRStaticBox", "Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRStaticBox", "Width", true);

            ychGqWGwV7N.ShowClassProperty("TGRMemo", false);//备注框
            ychGqWGwV7N.ShowOneProperty("TGRMemo", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRMemo", "WordWrap", true);
            ychGqWGwV7N.ShowOneProperty("TGRMemo", "Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRMemo", "ExpressionText", true);

            ychGqWGwV7N.ShowClassProperty("TGRImage", false);//图片
            ychGqWGwV7N.ShowOneProperty("TGRImage", "Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRImage", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRImage", "Height", true);
            ychGqWGwV7N.ShowOneProperty("TGRImage", "AreaType", true);
            ychGqWGwV7N.ShowOneProperty("TGRImage", "Picture", true);
            ychGqWGwV7N.ShowOneProperty("TGRImage", "ExpressionPicture", true);

            ychGqWGwV7N.ShowClassProperty("TGRDBMemo", false);//数据库备注
            // Left stays hidden for database memos and field boxes, while Top, size and the other
            // listed properties remain editable.
            ychGqWGwV7N.ShowOneProperty("TGRDBMemo", "&Left", false);
            ychGqWGwV7N.ShowOneProperty("TGRDBMemo", "&Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRDBMemo", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRDBMemo", "Height", true);
            ychGqWGwV7N.ShowOneProperty("TGRDBMemo", "&Font", true);
            ychGqWGwV7N.ShowOneProperty("TGRDBMemo", "Color", true);

            ychGqWGwV7N.ShowClassProperty("TGRFieldBox", false);
            ychGqWGwV7N.ShowOneProperty("TGRFieldBox", "&Left", false);
            ychGqWGwV7N.ShowOneProperty("TGRFieldBox", "&Top", true);
            ychGqWGwV7N.ShowOneProperty("TGRFieldBox", "Width", true);
            ychGqWGwV7N.ShowOneProperty("TGRFieldBox", "Height", true);
            ychGqWGwV7N.ShowOneProperty("TGRFieldBox", "DataField", true);
            ychGqWGwV7N.ShowOneProperty("TGRFieldBox", "Format", true);
            ychGqWGwV7N.ShowOneProperty("TGRFieldBox", "Color", true);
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
            // With no table assigned, the recordset is left untouched and the preview keeps
            // whatever it showed before.
            if (this.eHtGJsV8L21 == null)
            {
                return;
            }
            // PrepareRecordset, Append and Post must stay in this order. A single detail record is
            // created, filled, then committed, so the preview always shows exactly one label's
            // worth of values. If the table has no rows, an empty record is still appended and
            // posted.
            this.xP0GJGEy8SV.PrepareRecordset();
            this.xP0GJGEy8SV.DetailGrid.Recordset.Append();
            // Each row of the table supplies one field: the "FieldName" column names the report
            // field and the "data" column gives its value as text.
            for (int i = 0; i < this.eHtGJsV8L21.Rows.Count; i++)
            {
                string text1 = this.eHtGJsV8L21.Rows[i]["FieldName"].ToString();
                IGRField field = this.xP0GJGEy8SV.FieldByName(text1);
                // Rows whose FieldName matches no field in the loaded template are skipped
                // silently rather than raising an error. This lets the table carry extra columns
                // that the current template does not use.
                if (field != null)
                {
                    field.AsString = this.eHtGJsV8L21.Rows[i]["data"].ToString();
                }
            }
            this.xP0GJGEy8SV.DetailGrid.Recordset.Post();
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        private void LoadFile()
        {
            // The storage format and unit are set before Clear and the load. With grCm, positions
            // and sizes in the inspector read in centimetres.
            this.xP0GJGEy8SV.StorageFormat = GRStorageFormat.gsInternal;
            this.xP0GJGEy8SV.Unit = GRUnit.grCm;
            this.xP0GJGEy8SV.ShowGrid = true;
            // Clear first so nothing from a previous layout survives before the embedded default
            // template is loaded.
            this.xP0GJGEy8SV.Clear();
            this.xP0GJGEy8SV.LoadFromVariant(Properties.Resources.标签设计报表模版文件);
        }

        /// <summary>
        /// 加载设计器
        /// </summary>
        private void LoadDesigner()
        {
            ychGqWGwV7N.OnlyLayout = false; //开启整个设计工具
            ychGqWGwV7N.ShowExplorer = true; //设计器左侧浏览窗口
            ychGqWGwV7N.ShowInspector = true; //设计器左侧属性窗口
            ychGqWGwV7N.ShowToolbar = false;
            ychGqWGwV7N.ViewMode = GRDesignerViewMode.vmDetails;
            ychGqWGwV7N.ViewStyle = GRDesignerViewStyle.vsChinese; //开发语言
            if (this.ychGqWGwV7N.ShowInspector)
            {
                this.ychGqWGwV7N.WindowLayout = GRDesignerWindowLayout.wlOneWindow;
            }
            else
            {
                this.ychGqWGwV7N.WindowLayout = GRDesignerWindowLayout.wlTwoWindow;
            }
            ychGqWGwV7N.ShowInspector = true;
            // The standard toolbox is switched on and the Delphi-style toolbox off, so the user
            // gets exactly one toolbox.
            this.ychGqWGwV7N.SetOptionValue(GRDesignerOption.doToolbox, true);
            this.ychGqWGwV7N.SetOptionValue(GRDesignerOption.doDelphiToolbox, false);
            this.ychGqWGwV7N.EnableQuickEdit = false;
            // 240 percent zoom, so a small label is drawn at 2.4 times its printed size, e.g. a 5
            // cm wide label spans about 12 cm on screen.
            ychGqWGwV7N.ZoomPercent = 240.00;
            ychGqWGwV7N.DesignEdgeColor = Color.Red;
            // The report must be attached before Reload, otherwise the designer would refresh
            // without the loaded template.
            this.ychGqWGwV7N.Report = xP0GJGEy8SV;
            ychGqWGwV7N.Reload();
            // InitLabelCell runs only after the designer holds the report, and it is called again
            // whenever the template is reloaded.
            this.InitLabelCell();
        }

        private void InitLabelCell()
        {
            NToGJ4P6b7S = vNNGDmJqB3K();
        }

        /// <summary>
        /// 恢复默认
        /// </summary>
        void MenuFactory()
        {
            // Restoring the default loads the same embedded template as LoadFile, replacing every
            // change the user made. Unit, storage format and grid settings from LoadFile are not
            // reapplied here.
            this.xP0GJGEy8SV.LoadFromVariant(Properties.Resources.标签设计报表模版文件);
            // InitLabelCell is refreshed before Reload so the designer redraws with state that
            // matches the freshly loaded template.
            this.InitLabelCell();
            this.ychGqWGwV7N.Reload();
        }
    }
}
