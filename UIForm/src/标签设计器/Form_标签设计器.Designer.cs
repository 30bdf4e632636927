using System.Drawing;
using System.Windows.Forms;

namespace UIForm.标签设计器
{
    public partial class Form_标签设计器
    {
        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private DataGridView templateGrid;
        private DataGridViewTextBoxColumn labeltitle;
        private DataGridViewTextBoxColumn colContent;
        private CheckedListBox dataFieldList;
        private grdes6Lib.GRDesigner designer;
        private ToolStrip commandToolStrip;
        private ToolStrip designToolStrip;
        private ImageList commandImageList;
        private ImageList designImageList;
        private OpenFileDialog openFileDialog;
        private ToolStripButton saveTemplateToolStripMenuItem;
        private ToolStripButton saveAsToolStripMenuItem;
        private ToolStripButton delTemplateToolStripMenuItem;
        private ToolStripButton btnRename;
        private ToolStripButton lableTestToolStripMenuItem;
        private ToolStripButton btnOpenFile;
        private ToolStripButton btnSaveFile;
        private ToolStripButton btnPreview;
        private ToolStripButton btnSetReport;
        private ToolStripButton btnMenuFactory;
        private ToolStripButton btnShowInspector;
        private ToolStripButton btnExit;
        private ToolStripButton tm_BarCodeBtn;
        private ToolStripButton spTM_BarCodeBtn;
        private ToolStripButton InsertControlBtn;
        private ToolStripButton lineBtn;
        private ToolStripButton 图片ToolStripMenuItem;

        /// <summary>
        /// 标签设计器
        /// </summary>
        public Form_标签设计器()
        {
            InitializeComponent();
            LoadFile();
            LoadDesigner();
            FormatManager();
            InitTable();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static ToolStripButton NewButton(string name, string text, ToolStripItemDisplayStyle style, System.EventHandler click)
        {
            ToolStripButton button = new ToolStripButton();
            button.Name = name;
            button.Text = text;
            button.DisplayStyle = style;
            button.Click += click;
            return button;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new SplitContainer();
            this.splitContainer2 = new SplitContainer();
            this.templateGrid = new DataGridView();
            this.labeltitle = new DataGridViewTextBoxColumn();
            this.colContent = new DataGridViewTextBoxColumn();
            this.dataFieldList = new CheckedListBox();
            this.designer = new grdes6Lib.GRDesigner();
            this.commandToolStrip = new ToolStrip();
            this.designToolStrip = new ToolStrip();
            this.commandImageList = new ImageList(this.components);
            this.designImageList = new ImageList(this.components);
            this.openFileDialog = new OpenFileDialog();
            this.saveTemplateToolStripMenuItem = NewButton("saveTemplateToolStripMenuItem", "保存", ToolStripItemDisplayStyle.ImageAndText, this.saveTemplateToolStripMenuItem_Click);
            this.saveAsToolStripMenuItem = NewButton("saveAsToolStripMenuItem", "另存为", ToolStripItemDisplayStyle.ImageAndText, this.saveAsToolStripMenuItem_Click);
            this.delTemplateToolStripMenuItem = NewButton("delTemplateToolStripMenuItem", "删除", ToolStripItemDisplayStyle.ImageAndText, this.delTemplateToolStripMenuItem_Click);
            this.btnRename = NewButton("btnRename", "重命名", ToolStripItemDisplayStyle.ImageAndText, this.btnRename_Click);
            this.lableTestToolStripMenuItem = NewButton("lableTestToolStripMenuItem", "标签纸", ToolStripItemDisplayStyle.ImageAndText, this.lableTestToolStripMenuItem_Click);
            this.btnOpenFile = NewButton("btnOpenFile", "导入", ToolStripItemDisplayStyle.ImageAndText, this.OpenFile_Click);
            this.btnSaveFile = NewButton("btnSaveFile", "导出", ToolStripItemDisplayStyle.ImageAndText, this.SaveFile_Click);
            this.btnPreview = NewButton("btnPreview", "预览", ToolStripItemDisplayStyle.ImageAndText, this.Preview_Click);
            this.btnSetReport = NewButton("btnSetReport", "属性", ToolStripItemDisplayStyle.ImageAndText, this.BtnSetReport_Click);
            this.btnMenuFactory = NewButton("btnMenuFactory", "恢复默认", ToolStripItemDisplayStyle.ImageAndText, (s, e) => MenuFactory());
            this.btnShowInspector = NewButton("btnShowInspector", "显示器", ToolStripItemDisplayStyle.ImageAndText, this.btnShowInspector_Click);
            this.btnExit = NewButton("btnExit", "退出", ToolStripItemDisplayStyle.ImageAndText, this.BtnExit_Click);
            this.tm_BarCodeBtn = NewButton("tm_BarCodeBtn", "条形码", ToolStripItemDisplayStyle.Text, this.tm_BarCodeBtn_Click);
            this.spTM_BarCodeBtn = NewButton("spTM_BarCodeBtn", "水平条形码", ToolStripItemDisplayStyle.Text, this.spTM_BarCodeBtn_Click);
            this.InsertControlBtn = NewButton("InsertControlBtn", "文本", ToolStripItemDisplayStyle.Text, this.InsertControlBtn_Click);
            this.lineBtn = NewButton("lineBtn", "线条", ToolStripItemDisplayStyle.Text, this.lineBtn_Click);
            this.图片ToolStripMenuItem = NewButton("图片ToolStripMenuItem", "图片", ToolStripItemDisplayStyle.Text, this.图片ToolStripMenuItem_Click);
            ((System.ComponentModel.ISupportInitialize)(this.templateGrid)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // commandImageList, designImageList: toolbar images (blank placeholders, one per button)
            // 
            this.commandImageList.ImageSize = new Size(16, 16);
            this.commandImageList.Images.AddStrip(new Bitmap(16 * 12, 16));
            this.designImageList.ImageSize = new Size(16, 16);
            this.designImageList.Images.AddStrip(new Bitmap(16 * 37, 16));
            // 
            // commandToolStrip
            // 
            this.commandToolStrip.Name = "SFeGtNqVGET";
            this.commandToolStrip.Items.AddRange(new ToolStripItem[] {
            this.saveTemplateToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.delTemplateToolStripMenuItem,
            this.btnRename,
            this.lableTestToolStripMenuItem,
            this.btnOpenFile,
            this.btnSaveFile,
            this.btnPreview,
            this.btnSetReport,
            this.btnMenuFactory,
            this.btnShowInspector,
            this.btnExit});
            // 
            // designToolStrip
            // 
            this.designToolStrip.Name = "e4wGtz6Tiiq";
            this.designToolStrip.Items.AddRange(new ToolStripItem[] {
            this.tm_BarCodeBtn,
            this.spTM_BarCodeBtn,
            this.InsertControlBtn,
            this.lineBtn,
            this.图片ToolStripMenuItem,
            new ToolStripSeparator(),
            NewButton("btnActionNone", "", ToolStripItemDisplayStyle.Image, this.btnActionNone_Click),
            NewButton("btnAction501", "501", ToolStripItemDisplayStyle.Image, this.btnAction501_Click),
            NewButton("btnAction502", "502", ToolStripItemDisplayStyle.Image, this.btnAction502_Click),
            NewButton("btnAction503", "503", ToolStripItemDisplayStyle.Image, this.btnAction503_Click),
            NewButton("btnAction504", "504", ToolStripItemDisplayStyle.Image, this.btnAction504_Click),
            NewButton("btnAction505", "505", ToolStripItemDisplayStyle.Image, this.btnAction505_Click),
            NewButton("btnAction506", "506", ToolStripItemDisplayStyle.Image, this.btnAction506_Click),
            NewButton("btnAction508", "508", ToolStripItemDisplayStyle.Image, this.btnAction508_Click),
            NewButton("btnAction509", "509", ToolStripItemDisplayStyle.Image, this.btnAction509_Click),
            NewButton("btnAction510", "510", ToolStripItemDisplayStyle.Image, this.btnAction510_Click),
            NewButton("btnAction515", "515", ToolStripItemDisplayStyle.Image, this.btnAction515_Click),
            NewButton("btnAction512", "512", ToolStripItemDisplayStyle.Image, this.btnAction512_Click),
            NewButton("btnAction601", "601", ToolStripItemDisplayStyle.Image, this.btnAction601_Click),
            NewButton("btnAction602", "602", ToolStripItemDisplayStyle.Image, this.btnAction602_Click),
            NewButton("btnAction603", "603", ToolStripItemDisplayStyle.Image, this.btnAction603_Click),
            NewButton("btnAction604", "604", ToolStripItemDisplayStyle.Image, this.btnAction604_Click),
            NewButton("btnAction607", "607", ToolStripItemDisplayStyle.Image, this.btnAction607_Click),
            NewButton("btnAction610", "610", ToolStripItemDisplayStyle.Image, this.btnAction610_Click),
            NewButton("btnAction605", "605", ToolStripItemDisplayStyle.Image, this.btnAction605_Click),
            NewButton("btnAction608", "608", ToolStripItemDisplayStyle.Image, this.btnAction608_Click),
            NewButton("btnAction611", "611", ToolStripItemDisplayStyle.Image, this.btnAction611_Click),
            NewButton("btnAction606", "606", ToolStripItemDisplayStyle.Image, this.btnAction606_Click),
            NewButton("btnAction609", "609", ToolStripItemDisplayStyle.Image, this.btnAction609_Click),
            NewButton("btnAction612", "612", ToolStripItemDisplayStyle.Image, this.btnAction612_Click),
            NewButton("btnAction103", "103", ToolStripItemDisplayStyle.Image, this.btnAction103_Click),
            NewButton("btnAction105", "105", ToolStripItemDisplayStyle.Image, this.btnAction105_Click),
            NewButton("btnAction104", "104", ToolStripItemDisplayStyle.Image, this.btnAction104_Click),
            NewButton("btnAction101", "101", ToolStripItemDisplayStyle.Image, this.btnAction101_Click),
            NewButton("btnAction102", "102", ToolStripItemDisplayStyle.Image, this.btnAction102_Click),
            NewButton("btnAction107", "107", ToolStripItemDisplayStyle.Image, this.btnAction107_Click),
            NewButton("btnAction201", "201", ToolStripItemDisplayStyle.Image, this.btnAction201_Click),
            NewButton("btnAction618", "618", ToolStripItemDisplayStyle.Image, this.btnAction618_Click),
            NewButton("btnAction617", "617", ToolStripItemDisplayStyle.Image, this.btnAction617_Click),
            NewButton("btnAction616", "616", ToolStripItemDisplayStyle.Image, this.btnAction616_Click),
            NewButton("btnAction615", "615", ToolStripItemDisplayStyle.Image, this.btnAction615_Click),
            NewButton("btnAction614", "614", ToolStripItemDisplayStyle.Image, this.btnAction614_Click),
            NewButton("btnAction613", "613", ToolStripItemDisplayStyle.Image, this.btnAction613_Click)});
            // 
            // templateGrid: templates (name, content)
            // 
            this.templateGrid.AllowUserToAddRows = false;
            this.templateGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.labeltitle,
            this.colContent});
            this.templateGrid.Dock = DockStyle.Fill;
            this.templateGrid.Name = "x81Gt9a4vWA";
            this.templateGrid.ReadOnly = true;
            this.templateGrid.CellClick += new DataGridViewCellEventHandler(this.Designer_SelectionChange);
            this.labeltitle.HeaderText = "标签名称";
            this.labeltitle.Name = "labeltitle";
            this.labeltitle.Width = 160;
            this.colContent.HeaderText = "内容";
            this.colContent.Name = "colContent";
            this.colContent.Visible = false;
            // 
            // dataFieldList: data fields
            // 
            this.dataFieldList.CheckOnClick = true;
            this.dataFieldList.Dock = DockStyle.Fill;
            this.dataFieldList.Name = "omeGt6TWDbj";
            this.dataFieldList.ItemCheck += new ItemCheckEventHandler(this.showCheckedNode);
            // 
            // designer
            // 
            this.designer.Dock = DockStyle.Fill;
            this.designer.Name = "ychGqWGwV7N";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.templateGrid);
            this.splitContainer2.Panel2.Controls.Add(this.dataFieldList);
            this.splitContainer2.SplitterDistance = 220;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.designer);
            this.splitContainer1.SplitterDistance = 200;
            // 
            // Form_标签设计器
            // 
            this.ClientSize = new Size(1000, 640);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.designToolStrip);
            this.Controls.Add(this.commandToolStrip);
            this.Name = "Form_标签设计器";
            this.Text = "标签设计器";
            this.Load += new System.EventHandler(this.Form_Template_Load);
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.templateGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
