namespace UIForm
{
    public partial class Form_商品入库 : UIForm.对话框.BaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_商品入库));
            this.button_add = new System.Windows.Forms.Button();
            this.button_copy = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Del = new System.Windows.Forms.Button();
            this.button_lable = new System.Windows.Forms.Button();
            this.button_photo = new System.Windows.Forms.Button();
            this.button_read = new System.Windows.Forms.Button();
            this.button_find = new System.Windows.Forms.Button();
            this.button_export = new System.Windows.Forms.Button();
            this.button_import = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.button_option = new System.Windows.Forms.Button();
            this.button_c2t = new System.Windows.Forms.Button();
            this.checkBox_more = new System.Windows.Forms.CheckBox();
            this.checkBox_copyname = new System.Windows.Forms.CheckBox();
            this.checkBox_copyphoto = new System.Windows.Forms.CheckBox();
            this.checkBox_title = new System.Windows.Forms.CheckBox();
            this.checkBox_Continue = new System.Windows.Forms.CheckBox();
            this.checkBox_printlable = new System.Windows.Forms.CheckBox();
            this.label_department = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button_barcode = new System.Windows.Forms.Button();
            this.comboBox_warecode = new System.Windows.Forms.ComboBox();
            this.comboBox_clerk2 = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBox_clerk = new System.Windows.Forms.ComboBox();
            this.label_clerk = new System.Windows.Forms.Label();
            this.comboBox_cid = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkbox_cid2 = new System.Windows.Forms.CheckBox();
            this.checkBox_OnlyCreate = new System.Windows.Forms.ComboBox();
            this.label_a = new System.Windows.Forms.Label();
            this.comboBox_department = new System.Windows.Forms.ComboBox();
            this.panel = new System.Windows.Forms.Panel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.rowid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.warecode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.goldname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.stonename = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.stylename = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.warename = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.classname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.amount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.weight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.goldinprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fee = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fee2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.salepriceone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.costprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.salegoldprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.feeunit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.salefeeunit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.salefee = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.salefee2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.brandname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.styleno = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.certno = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.quanhao = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.spec = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.styletype = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.color = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jgcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.factorybarcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.place = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imagesavepath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.wholeweight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fccostprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fcsaleprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fclevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fcz = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fcd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fcs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.salepricemode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mstoneweight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mstoneunit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mstonenum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sstonename = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sstoneweight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sstoneunit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sstonenum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.qiegong = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.shape = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paoguang = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.duicheng = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.yingguang = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.zhijing = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gia_cert = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.certno2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mstoneno = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.costpricemode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.costmoney = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.goldcolorid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mstonecolor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QRcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mstonepriceone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sstonepriceone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mstonetotalprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sstonetotalprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ztcostprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.certprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.otherprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lostrate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pjweight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pjprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.stonesaleprice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.stonerate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.stonexf = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.goldrate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateTimePicker_billdate = new System.Windows.Forms.DateTimePicker();
            this.comboBox_marker = new System.Windows.Forms.ComboBox();
            this.label_memoedit = new System.Windows.Forms.Label();
            this.textBox_clientmemo = new System.Windows.Forms.TextBox();
            this.textBox_memo = new System.Windows.Forms.TextBox();
            this.label_memo = new System.Windows.Forms.Label();
            this.label_paytype = new System.Windows.Forms.Label();
            this.comboBox_PayType = new System.Windows.Forms.ComboBox();
            this.label_billdate = new System.Windows.Forms.Label();
            this.label_ordernum = new System.Windows.Forms.Label();
            this.label_unit = new System.Windows.Forms.Label();
            this.button_par = new System.Windows.Forms.Button();
            this.comboBox_itemunit = new System.Windows.Forms.ComboBox();
            this.button_topar = new System.Windows.Forms.Button();
            this.comboBox_tokey = new System.Windows.Forms.ComboBox();
            this.label_supplier = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button_fh = new System.Windows.Forms.Button();
            this.tableLayoutPanel_root = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel_statu = new System.Windows.Forms.Panel();
            this.button_ext1 = new System.Windows.Forms.Button();
            this.button_ext2 = new System.Windows.Forms.Button();
            this.button_ext3 = new System.Windows.Forms.Button();
            this.button_ext4 = new System.Windows.Forms.Button();
            this.button_ext5 = new System.Windows.Forms.Button();
            this.button_ext6 = new System.Windows.Forms.Button();
            this.button_ext7 = new System.Windows.Forms.Button();
            this.button_ext8 = new System.Windows.Forms.Button();
            this.button_ext9 = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox_jsyouhuo = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxEx1 = new Utility.ComboBoxEx(this.components);
            this.checkBox_jhgoldmode = new System.Windows.Forms.CheckBox();
            this.checkBox_disshape = new System.Windows.Forms.CheckBox();
            this.checkBox_jhsaleprice = new System.Windows.Forms.CheckBox();
            this.checkBox_disxiaoshou = new System.Windows.Forms.CheckBox();
            this.groupBox2.SuspendLayout();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel_root.SuspendLayout();
            this.tableLayoutPanel_statu.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.Active = false;
            // 
            // button_add
            // 
            this.button_add.Location = new System.Drawing.Point(6, 5);
            this.button_add.Name = "button_add";
            this.button_add.Size = new System.Drawing.Size(65, 30);
            this.button_add.TabIndex = 0;
            this.button_add.Text = "添加(&A)";
            this.toolTip1.SetToolTip(this.button_add, "快捷键:Alt+A");
            this.button_add.UseVisualStyleBackColor = true;
            this.button_add.Click += new System.EventHandler(this.button_add_Click);
            // 
            // button_copy
            // 
            this.button_copy.Location = new System.Drawing.Point(75, 5);
            this.button_copy.Name = "button_copy";
            this.button_copy.Size = new System.Drawing.Size(65, 30);
            this.button_copy.TabIndex = 1;
            this.button_copy.Text = "复制(&C)";
            this.toolTip1.SetToolTip(this.button_copy, "快捷键:Alt+C");
            this.button_copy.UseVisualStyleBackColor = true;
            this.button_copy.Click += new System.EventHandler(this.button_copy_Click);
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(213, 5);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(65, 30);
            this.button_OK.TabIndex = 3;
            this.button_OK.Text = "保存(&S)";
            this.toolTip1.SetToolTip(this.button_OK, "快捷键:Alt+S");
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Del
            // 
            this.button_Del.Location = new System.Drawing.Point(144, 5);
            this.button_Del.Name = "button_Del";
            this.button_Del.Size = new System.Drawing.Size(65, 30);
            this.button_Del.TabIndex = 2;
            this.button_Del.Text = "删除(&D)";
            this.toolTip1.SetToolTip(this.button_Del, "快捷键:Alt+D");
            this.button_Del.UseVisualStyleBackColor = true;
            this.button_Del.Click += new System.EventHandler(this.button_Del_Click);
            // 
            // button_lable
            // 
            this.button_lable.Location = new System.Drawing.Point(489, 5);
            this.button_lable.Name = "button_lable";
            this.button_lable.Size = new System.Drawing.Size(65, 30);
            this.button_lable.TabIndex = 7;
            this.button_lable.Text = "标签(&T)";
            this.toolTip1.SetToolTip(this.button_lable, "快捷键:Alt+T");
            this.button_lable.UseVisualStyleBackColor = true;
            this.button_lable.Click += new System.EventHandler(this.button_lable_Click);
            // 
            // button_photo
            // 
            this.button_photo.Location = new System.Drawing.Point(420, 5);
            this.button_photo.Name = "button_photo";
            this.button_photo.Size = new System.Drawing.Size(65, 30);
            this.button_photo.TabIndex = 6;
            this.button_photo.Text = "照片(&H)";
            this.toolTip1.SetToolTip(this.button_photo, "快捷键:Alt+H");
            this.button_photo.UseVisualStyleBackColor = true;
            this.button_photo.Click += new System.EventHandler(this.button_photo_Click);
            // 
            // button_read
            // 
            this.button_read.Location = new System.Drawing.Point(351, 5);
            this.button_read.Name = "button_read";
            this.button_read.Size = new System.Drawing.Size(65, 30);
            this.button_read.TabIndex = 5;
            this.button_read.Text = "读取(&R)";
            this.toolTip1.SetToolTip(this.button_read, "快捷键:Alt+R");
            this.button_read.UseVisualStyleBackColor = true;
            this.button_read.Click += new System.EventHandler(this.button_read_Click);
            // 
            // button_find
            // 
            this.button_find.Location = new System.Drawing.Point(282, 5);
            this.button_find.Name = "button_find";
            this.button_find.Size = new System.Drawing.Size(65, 30);
            this.button_find.TabIndex = 4;
            this.button_find.Text = "查询(&F)";
            this.toolTip1.SetToolTip(this.button_find, "快捷键:Alt+F");
            this.button_find.UseVisualStyleBackColor = true;
            this.button_find.Click += new System.EventHandler(this.button_find_Click);
            // 
            // button_export
            // 
            this.button_export.Location = new System.Drawing.Point(703, 5);
            this.button_export.Name = "button_export";
            this.button_export.Size = new System.Drawing.Size(72, 30);
            this.button_export.TabIndex = 8;
            this.button_export.Text = "导出(&E)";
            this.toolTip1.SetToolTip(this.button_export, "当前列表输出到EXCEL;快捷键:Alt+E");
            this.button_export.UseVisualStyleBackColor = true;
            this.button_export.Click += new System.EventHandler(this.button_export_Click);
            // 
            // button_import
            // 
            this.button_import.Location = new System.Drawing.Point(627, 5);
            this.button_import.Name = "button_import";
            this.button_import.Size = new System.Drawing.Size(72, 30);
            this.button_import.TabIndex = 9;
            this.button_import.Text = "导入(&L)";
            this.toolTip1.SetToolTip(this.button_import, "当前列表表格,输入EXCEL;快捷键:Alt+L");
            this.button_import.UseVisualStyleBackColor = true;
            this.button_import.Click += new System.EventHandler(this.button_import_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Location = new System.Drawing.Point(1150, 5);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(76, 30);
            this.button_cancel.TabIndex = 11;
            this.button_cancel.Text = "取消(&O)";
            this.toolTip1.SetToolTip(this.button_cancel, "取消并退出;快捷键:Alt+O");
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // button_option
            // 
            this.button_option.Location = new System.Drawing.Point(1007, 5);
            this.button_option.Name = "button_option";
            this.button_option.Size = new System.Drawing.Size(65, 30);
            this.button_option.TabIndex = 10;
            this.button_option.Text = "选项(&P)";
            this.toolTip1.SetToolTip(this.button_option, "快捷键:Alt+P");
            this.button_option.UseVisualStyleBackColor = true;
            this.button_option.Click += new System.EventHandler(this.button_option_Click);
            // 
            // button_c2t
            // 
            this.button_c2t.Location = new System.Drawing.Point(779, 5);
            this.button_c2t.Name = "button_c2t";
            this.button_c2t.Size = new System.Drawing.Size(65, 30);
            this.button_c2t.TabIndex = 12;
            this.button_c2t.Text = "C2T(&J)";
            this.toolTip1.SetToolTip(this.button_c2t, "快捷键:Alt+J");
            this.button_c2t.UseVisualStyleBackColor = true;
            this.button_c2t.Click += new System.EventHandler(this.button_c2t_Click);
            // 
            // checkBox_more
            // 
            this.checkBox_more.AutoSize = true;
            this.checkBox_more.Location = new System.Drawing.Point(3, 75);
            this.checkBox_more.Name = "checkBox_more";
            this.checkBox_more.Size = new System.Drawing.Size(72, 16);
            this.checkBox_more.TabIndex = 13;
            this.checkBox_more.Text = "连续录入";
            this.toolTip1.SetToolTip(this.checkBox_more, "在录入界面完成当次入库流水的录入后出现连续开单的界面");
            this.checkBox_more.UseVisualStyleBackColor = true;
            this.checkBox_more.CheckedChanged += new System.EventHandler(this.checkBox_more_CheckedChanged);
            // 
            // checkBox_copyname
            // 
            this.checkBox_copyname.AutoSize = true;
            this.checkBox_copyname.Location = new System.Drawing.Point(3, 98);
            this.checkBox_copyname.Name = "checkBox_copyname";
            this.checkBox_copyname.Size = new System.Drawing.Size(84, 16);
            this.checkBox_copyname.TabIndex = 14;
            this.checkBox_copyname.Text = "带出品名等";
            this.toolTip1.SetToolTip(this.checkBox_copyname, "连续开单时带出产品名称、证书号、重量、工费等信息");
            this.checkBox_copyname.UseVisualStyleBackColor = true;
            // 
            // checkBox_copyphoto
            // 
            this.checkBox_copyphoto.AutoSize = true;
            this.checkBox_copyphoto.Location = new System.Drawing.Point(3, 120);
            this.checkBox_copyphoto.Name = "checkBox_copyphoto";
            this.checkBox_copyphoto.Size = new System.Drawing.Size(84, 16);
            this.checkBox_copyphoto.TabIndex = 16;
            this.checkBox_copyphoto.Text = "带出图片等";
            this.toolTip1.SetToolTip(this.checkBox_copyphoto, "连续开单时自动带出该商品的图片、视频");
            this.checkBox_copyphoto.UseVisualStyleBackColor = true;
            // 
            // checkBox_title
            // 
            this.checkBox_title.AutoSize = true;
            this.checkBox_title.Location = new System.Drawing.Point(3, 8);
            this.checkBox_title.Name = "checkBox_title";
            this.checkBox_title.Size = new System.Drawing.Size(72, 16);
            this.checkBox_title.TabIndex = 15;
            this.checkBox_title.Text = "表头录入";
            this.toolTip1.SetToolTip(this.checkBox_title, "在录入明细前录入单据表头信息");
            this.checkBox_title.UseVisualStyleBackColor = true;
            // 
            // checkBox_Continue
            // 
            this.checkBox_Continue.AutoSize = true;
            this.checkBox_Continue.Location = new System.Drawing.Point(3, 53);
            this.checkBox_Continue.Name = "checkBox_Continue";
            this.checkBox_Continue.Size = new System.Drawing.Size(84, 16);
            this.checkBox_Continue.TabIndex = 18;
            this.checkBox_Continue.Text = "保存后初始";
            this.toolTip1.SetToolTip(this.checkBox_Continue, "开单后界面初始化");
            this.checkBox_Continue.UseVisualStyleBackColor = true;
            // 
            // checkBox_printlable
            // 
            this.checkBox_printlable.AutoSize = true;
            this.checkBox_printlable.Location = new System.Drawing.Point(3, 30);
            this.checkBox_printlable.Name = "checkBox_printlable";
            this.checkBox_printlable.Size = new System.Drawing.Size(72, 16);
            this.checkBox_printlable.TabIndex = 17;
            this.checkBox_printlable.Text = "入库标签";
            this.toolTip1.SetToolTip(this.checkBox_printlable, "开单后自动输出商品标签");
            this.checkBox_printlable.UseVisualStyleBackColor = true;
            this.checkBox_printlable.CheckStateChanged += new System.EventHandler(this.checkBox_printlable_CheckStateChanged);
            // 
            // label_department
            // 
            this.label_department.AutoSize = true;
            this.label_department.Location = new System.Drawing.Point(7, 50);
            this.label_department.Name = "label_department";
            this.label_department.Size = new System.Drawing.Size(53, 12);
            this.label_department.TabIndex = 19;
            this.label_department.Text = "供应商：";
            this.toolTip1.SetToolTip(this.label_department, "供应商");
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button_barcode);
            this.groupBox2.Controls.Add(this.comboBox_warecode);
            this.groupBox2.Controls.Add(this.comboBox_clerk2);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.comboBox_clerk);
            this.groupBox2.Controls.Add(this.label_clerk);
            this.groupBox2.Controls.Add(this.comboBox_cid);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.checkbox_cid2);
            this.groupBox2.Controls.Add(this.checkBox_OnlyCreate);
            this.groupBox2.Controls.Add(this.label_a);
            this.groupBox2.Controls.Add(this.comboBox_department);
            this.groupBox2.Location = new System.Drawing.Point(68, 37);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(649, 34);
            this.groupBox2.TabIndex = 20;
            this.groupBox2.TabStop = false;
            // 
            // button_barcode
            // 
            this.button_barcode.Location = new System.Drawing.Point(150, 8);
            this.button_barcode.Name = "button_barcode";
            this.button_barcode.Size = new System.Drawing.Size(27, 23);
            this.button_barcode.TabIndex = 32;
            this.button_barcode.Text = "P";
            this.toolTip1.SetToolTip(this.button_barcode, "打印货号条码");
            this.button_barcode.UseVisualStyleBackColor = true;
            this.button_barcode.Click += new System.EventHandler(this.button_barcode_Click);
            // 
            // comboBox_warecode
            // 
            this.comboBox_warecode.FormattingEnabled = true;
            this.comboBox_warecode.Items.AddRange(new object[] {
            "编码后补充0",
            "编码后加5位递增",
            "编码后随机数"});
            this.comboBox_warecode.Location = new System.Drawing.Point(474, 10);
            this.comboBox_warecode.Name = "comboBox_warecode";
            this.comboBox_warecode.Size = new System.Drawing.Size(174, 20);
            this.comboBox_warecode.TabIndex = 31;
            this.comboBox_warecode.Click += new System.EventHandler(this.comboBox_Click);
            this.comboBox_warecode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // comboBox_clerk2
            // 
            this.comboBox_clerk2.FormattingEnabled = true;
            this.comboBox_clerk2.Items.AddRange(new object[] {
            "补充1",
            "补充2",
            "补充3",
            "补充4",
            "补充5"});
            this.comboBox_clerk2.Location = new System.Drawing.Point(764, 10);
            this.comboBox_clerk2.Name = "comboBox_clerk2";
            this.comboBox_clerk2.Size = new System.Drawing.Size(55, 20);
            this.comboBox_clerk2.TabIndex = 30;
            this.comboBox_clerk2.Visible = false;
            this.comboBox_clerk2.Click += new System.EventHandler(this.comboBox_Click);
            this.comboBox_clerk2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(746, 14);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 12);
            this.label5.TabIndex = 29;
            this.label5.Text = "2#";
            this.label5.Visible = false;
            // 
            // comboBox_clerk
            // 
            this.comboBox_clerk.FormattingEnabled = true;
            this.comboBox_clerk.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8"});
            this.comboBox_clerk.Location = new System.Drawing.Point(702, 10);
            this.comboBox_clerk.Name = "comboBox_clerk";
            this.comboBox_clerk.Size = new System.Drawing.Size(36, 20);
            this.comboBox_clerk.TabIndex = 28;
            this.comboBox_clerk.Visible = false;
            this.comboBox_clerk.Click += new System.EventHandler(this.comboBox_Click);
            this.comboBox_clerk.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // label_clerk
            // 
            this.label_clerk.AutoSize = true;
            this.label_clerk.Location = new System.Drawing.Point(682, 14);
            this.label_clerk.Name = "label_clerk";
            this.label_clerk.Size = new System.Drawing.Size(17, 12);
            this.label_clerk.TabIndex = 27;
            this.label_clerk.Text = "1#";
            this.label_clerk.Visible = false;
            // 
            // comboBox_cid
            // 
            this.comboBox_cid.FormattingEnabled = true;
            this.comboBox_cid.Items.AddRange(new object[] {
            "1",
            "2"});
            this.comboBox_cid.Location = new System.Drawing.Point(629, 10);
            this.comboBox_cid.Name = "comboBox_cid";
            this.comboBox_cid.Size = new System.Drawing.Size(46, 20);
            this.comboBox_cid.TabIndex = 26;
            this.comboBox_cid.Visible = false;
            this.comboBox_cid.Click += new System.EventHandler(this.comboBox_Click);
            this.comboBox_cid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(600, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 12);
            this.label4.TabIndex = 25;
            this.label4.Text = "1/2#";
            this.label4.Visible = false;
            // 
            // checkbox_cid2
            // 
            this.checkbox_cid2.AutoSize = true;
            this.checkbox_cid2.Location = new System.Drawing.Point(402, 12);
            this.checkbox_cid2.Name = "comboBox_cid2";
            this.checkbox_cid2.Size = new System.Drawing.Size(72, 16);
            this.checkbox_cid2.TabIndex = 24;
            this.checkbox_cid2.Text = "录入图片";
            this.checkbox_cid2.UseVisualStyleBackColor = true;
            // 
            // checkBox_OnlyCreate
            // 
            this.checkBox_OnlyCreate.FormattingEnabled = true;
            this.checkBox_OnlyCreate.Location = new System.Drawing.Point(236, 10);
            this.checkBox_OnlyCreate.Name = "checkBox_OnlyCreate";
            this.checkBox_OnlyCreate.Size = new System.Drawing.Size(157, 20);
            this.checkBox_OnlyCreate.TabIndex = 22;
            this.toolTip1.SetToolTip(this.checkBox_OnlyCreate, "选定统一入库或统一验收的商品");
            this.checkBox_OnlyCreate.Click += new System.EventHandler(this.checkBox_OnlyCreate_Click);
            this.checkBox_OnlyCreate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // label_a
            // 
            this.label_a.AutoSize = true;
            this.label_a.Location = new System.Drawing.Point(179, 14);
            this.label_a.Name = "label_a";
            this.label_a.Size = new System.Drawing.Size(53, 12);
            this.label_a.TabIndex = 21;
            this.label_a.Text = "统一入库";
            this.toolTip1.SetToolTip(this.label_a, "选定商品来自统一入库或统一验收");
            // 
            // comboBox_department
            // 
            this.comboBox_department.ForeColor = System.Drawing.Color.Blue;
            this.comboBox_department.FormattingEnabled = true;
            this.comboBox_department.Location = new System.Drawing.Point(6, 10);
            this.comboBox_department.Name = "comboBox_department";
            this.comboBox_department.Size = new System.Drawing.Size(143, 20);
            this.comboBox_department.TabIndex = 21;
            this.comboBox_department.SelectedValueChanged += new System.EventHandler(this.comboBox_department_SelectedValueChanged);
            this.comboBox_department.Click += new System.EventHandler(this.comboBox_Click);
            this.comboBox_department.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel_root.SetColumnSpan(this.panel, 2);
            this.panel.Controls.Add(this.dataGridView);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(2, 147);
            this.panel.Margin = new System.Windows.Forms.Padding(2);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(1335, 346);
            this.panel.TabIndex = 21;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = true;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            this.dataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(135, 206, 235);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.InfoText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.ColumnHeadersHeight = 25;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.rowid,
            this.warecode,
            this.goldname,
            this.stonename,
            this.stylename,
            this.warename,
            this.classname,
            this.amount,
            this.weight,
            this.goldinprice,
            this.fee,
            this.fee2,
            this.salepriceone,
            this.costprice,
            this.salegoldprice,
            this.feeunit,
            this.salefeeunit,
            this.salefee,
            this.salefee2,
            this.brandname,
            this.styleno,
            this.certno,
            this.quanhao,
            this.spec,
            this.styletype,
            this.color,
            this.jgcode,
            this.factorybarcode,
            this.place,
            this.imagesavepath,
            this.rate,
            this.wholeweight,
            this.fccostprice,
            this.fcsaleprice,
            this.fclevel,
            this.fcz,
            this.fcd,
            this.fcs,
            this.salepricemode,
            this.mstoneweight,
            this.mstoneunit,
            this.mstonenum,
            this.sstonename,
            this.sstoneweight,
            this.sstoneunit,
            this.sstonenum,
            this.pure,
            this.qiegong,
            this.shape,
            this.paoguang,
            this.duicheng,
            this.yingguang,
            this.zhijing,
            this.gia_cert,
            this.certno2,
            this.mstoneno,
            this.costpricemode,
            this.costmoney,
            this.goldcolorid,
            this.mstonecolor,
            this.QRcode,
            this.mstonepriceone,
            this.sstonepriceone,
            this.mstonetotalprice,
            this.sstonetotalprice,
            this.ztcostprice,
            this.certprice,
            this.otherprice,
            this.lostrate,
            this.pjweight,
            this.pjprice,
            this.stonesaleprice,
            this.stonerate,
            this.stonexf,
            this.goldrate});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(135, 206, 235);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.InfoText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView.EnableHeadersVisualStyles = false;
            this.dataGridView.GridColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridView.Name = "dataGridView";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(135, 206, 235);
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.InfoText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.SkyBlue;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.InfoText;
            this.dataGridView.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(1335, 346);
            this.dataGridView.TabIndex = 38;
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            this.dataGridView.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseClick);
            this.dataGridView.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dataGridView_CellParsing);
            this.dataGridView.ColumnHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseDoubleClick);
            this.dataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
            this.dataGridView.CurrentCellChanged += new System.EventHandler(this.dataGridView_CurrentCellChanged);
            this.dataGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dataGridView_Scroll);
            this.dataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView_KeyDown);
            // 
            // rowid
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.rowid.DefaultCellStyle = dataGridViewCellStyle6;
            this.rowid.Frozen = true;
            this.rowid.HeaderText = "序号";
            this.rowid.MinimumWidth = 60;
            this.rowid.Name = "rowid";
            this.rowid.ReadOnly = true;
            this.rowid.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.rowid.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.rowid.Width = 60;
            // 
            // warecode
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.warecode.DefaultCellStyle = dataGridViewCellStyle7;
            this.warecode.HeaderText = "货号";
            this.warecode.MinimumWidth = 120;
            this.warecode.Name = "warecode";
            this.warecode.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.warecode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.warecode.Width = 120;
            // 
            // goldname
            // 
            this.goldname.HeaderText = "种类";
            this.goldname.MinimumWidth = 70;
            this.goldname.Name = "goldname";
            this.goldname.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.goldname.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.goldname.ToolTipText = "双击选择";
            this.goldname.Width = 70;
            // 
            // stonename
            // 
            this.stonename.HeaderText = "主成色";
            this.stonename.MinimumWidth = 60;
            this.stonename.Name = "stonename";
            this.stonename.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.stonename.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.stonename.ToolTipText = "双击选择";
            this.stonename.Width = 60;
            // 
            // stylename
            // 
            this.stylename.HeaderText = "款式";
            this.stylename.Name = "stylename";
            this.stylename.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.stylename.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.stylename.ToolTipText = "双击选择";
            this.stylename.Width = 60;
            // 
            // warename
            // 
            this.warename.HeaderText = "产品名称";
            this.warename.MinimumWidth = 120;
            this.warename.Name = "warename";
            this.warename.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.warename.Width = 120;
            // 
            // classname
            // 
            this.classname.HeaderText = "款类";
            this.classname.MinimumWidth = 60;
            this.classname.Name = "classname";
            this.classname.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.classname.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.classname.ToolTipText = "双击选择";
            this.classname.Width = 60;
            // 
            // amount
            // 
            this.amount.HeaderText = "数量";
            this.amount.MinimumWidth = 60;
            this.amount.Name = "amount";
            this.amount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.amount.Width = 60;
            // 
            // weight
            // 
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.weight.DefaultCellStyle = dataGridViewCellStyle8;
            this.weight.HeaderText = "重量";
            this.weight.MinimumWidth = 60;
            this.weight.Name = "weight";
            this.weight.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.weight.Width = 80;
            // 
            // goldinprice
            // 
            this.goldinprice.HeaderText = "入库标价";
            this.goldinprice.MinimumWidth = 90;
            this.goldinprice.Name = "goldinprice";
            this.goldinprice.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.goldinprice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.goldinprice.ToolTipText = "输入参考值，自动计算，双击切换计算模式";
            this.goldinprice.Width = 90;
            // 
            // fee
            // 
            this.fee.HeaderText = "入库工费";
            this.fee.MinimumWidth = 80;
            this.fee.Name = "fee";
            this.fee.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.fee.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.fee.ToolTipText = "双击取消参数模式；数字型输入为每克均价区间值、字母加数字为参数定义的模式";
            this.fee.Width = 90;
            // 
            // fee2
            // 
            this.fee2.HeaderText = "入库工费2";
            this.fee2.MinimumWidth = 80;
            this.fee2.Name = "fee2";
            this.fee2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.fee2.Width = 90;
            // 
            // salepriceone
            // 
            this.salepriceone.HeaderText = "零售标价";
            this.salepriceone.MinimumWidth = 80;
            this.salepriceone.Name = "salepriceone";
            this.salepriceone.Width = 90;
            // 
            // costprice
            // 
            this.costprice.HeaderText = "入库成本";
            this.costprice.MinimumWidth = 80;
            this.costprice.Name = "costprice";
            this.costprice.Width = 80;
            // 
            // salegoldprice
            // 
            this.salegoldprice.HeaderText = "销售成本";
            this.salegoldprice.MinimumWidth = 90;
            this.salegoldprice.Name = "salegoldprice";
            this.salegoldprice.ReadOnly = true;
            this.salegoldprice.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.salegoldprice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.salegoldprice.ToolTipText = "按单价累计计算的成本，工费按设入库工费";
            this.salegoldprice.Width = 90;
            // 
            // feeunit
            // 
            this.feeunit.HeaderText = "入库工费单位";
            this.feeunit.Name = "feeunit";
            this.feeunit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.feeunit.ToolTipText = "双击选择，单位一般为元/克，可根据入库金额换算工费单价";
            this.feeunit.Visible = false;
            this.feeunit.Width = 133;
            // 
            // salefeeunit
            // 
            this.salefeeunit.HeaderText = "销售工费单位";
            this.salefeeunit.Name = "salefeeunit";
            this.salefeeunit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.salefeeunit.Visible = false;
            this.salefeeunit.Width = 133;
            // 
            // salefee
            // 
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.salefee.DefaultCellStyle = dataGridViewCellStyle9;
            this.salefee.HeaderText = "销售工费";
            this.salefee.Name = "salefee";
            this.salefee.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.salefee.Width = 90;
            // 
            // salefee2
            // 
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.salefee2.DefaultCellStyle = dataGridViewCellStyle10;
            this.salefee2.HeaderText = "销售工费2";
            this.salefee2.Name = "salefee2";
            this.salefee2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.salefee2.Width = 90;
            // 
            // brandname
            // 
            this.brandname.HeaderText = "品牌类";
            this.brandname.Name = "brandname";
            this.brandname.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.brandname.Width = 60;
            // 
            // styleno
            // 
            this.styleno.HeaderText = "款号";
            this.styleno.Name = "styleno";
            this.styleno.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.styleno.Width = 60;
            // 
            // certno
            // 
            this.certno.HeaderText = "证书号";
            this.certno.Name = "certno";
            this.certno.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.certno.ToolTipText = "双击选择";
            // 
            // quanhao
            // 
            this.quanhao.HeaderText = "圈号";
            this.quanhao.Name = "quanhao";
            this.quanhao.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.quanhao.ToolTipText = "双击选择";
            this.quanhao.Width = 42;
            // 
            // spec
            // 
            this.spec.HeaderText = "规格码";
            this.spec.Name = "spec";
            this.spec.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.spec.Width = 42;
            // 
            // styletype
            // 
            this.styletype.HeaderText = "类型";
            this.styletype.Name = "styletype";
            this.styletype.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.styletype.Width = 42;
            // 
            // color
            // 
            this.color.HeaderText = "颜色";
            this.color.Name = "color";
            this.color.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.color.Width = 42;
            // 
            // jgcode
            // 
            this.jgcode.HeaderText = "净度";
            this.jgcode.Name = "jgcode";
            this.jgcode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.jgcode.Width = 57;
            // 
            // factorybarcode
            // 
            this.factorybarcode.HeaderText = "厂家条码";
            this.factorybarcode.Name = "factorybarcode";
            this.factorybarcode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.factorybarcode.ToolTipText = "主石规格";
            this.factorybarcode.Width = 72;
            // 
            // place
            // 
            this.place.HeaderText = "产地";
            this.place.Name = "place";
            this.place.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.place.ToolTipText = "双击选择";
            this.place.Width = 42;
            // 
            // imagesavepath
            // 
            dataGridViewCellStyle11.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.imagesavepath.DefaultCellStyle = dataGridViewCellStyle11;
            this.imagesavepath.HeaderText = "图片/视频";
            this.imagesavepath.Name = "imagesavepath";
            this.imagesavepath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.imagesavepath.Width = 72;
            // 
            // rate
            // 
            this.rate.HeaderText = "配件折旧";
            this.rate.Name = "rate";
            this.rate.Width = 61;
            // 
            // wholeweight
            // 
            this.wholeweight.HeaderText = "整件重量";
            this.wholeweight.Name = "wholeweight";
            this.wholeweight.Width = 61;
            // 
            // fccostprice
            // 
            this.fccostprice.HeaderText = "FC成本单价";
            this.fccostprice.MinimumWidth = 100;
            this.fccostprice.Name = "fccostprice";
            // 
            // fcsaleprice
            // 
            this.fcsaleprice.HeaderText = "FC标价单价";
            this.fcsaleprice.MinimumWidth = 100;
            this.fcsaleprice.Name = "fcsaleprice";
            // 
            // fclevel
            // 
            this.fclevel.HeaderText = "FC净度";
            this.fclevel.Name = "fclevel";
            // 
            // fcz
            // 
            this.fcz.HeaderText = "FC颜色";
            this.fcz.Name = "fcz";
            this.fcz.Width = 76;
            // 
            // fcd
            // 
            this.fcd.HeaderText = "FC克拉";
            this.fcd.Name = "fcd";
            this.fcd.Width = 76;
            // 
            // fcs
            // 
            this.fcs.HeaderText = "FC形状";
            this.fcs.Name = "fcs";
            this.fcs.Width = 76;
            // 
            // salepricemode
            // 
            this.salepricemode.HeaderText = "定价规则";
            this.salepricemode.Name = "salepricemode";
            this.salepricemode.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.salepricemode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.salepricemode.Width = 72;
            // 
            // mstoneweight
            // 
            this.mstoneweight.HeaderText = "主石重量";
            this.mstoneweight.Name = "mstoneweight";
            this.mstoneweight.Width = 76;
            // 
            // mstoneunit
            // 
            this.mstoneunit.HeaderText = "主石单位";
            this.mstoneunit.Name = "mstoneunit";
            this.mstoneunit.Visible = false;
            // 
            // mstonenum
            // 
            this.mstonenum.HeaderText = "主石粒数";
            this.mstonenum.Name = "mstonenum";
            this.mstonenum.Width = 76;
            // 
            // sstonename
            // 
            this.sstonename.HeaderText = "副石石种";
            this.sstonename.Name = "sstonename";
            this.sstonename.Width = 76;
            // 
            // sstoneweight
            // 
            this.sstoneweight.HeaderText = "副石重量";
            this.sstoneweight.Name = "sstoneweight";
            this.sstoneweight.Width = 76;
            // 
            // sstoneunit
            // 
            this.sstoneunit.HeaderText = "副石单位";
            this.sstoneunit.Name = "sstoneunit";
            this.sstoneunit.Visible = false;
            // 
            // sstonenum
            // 
            this.sstonenum.HeaderText = "副石粒数";
            this.sstonenum.Name = "sstonenum";
            this.sstonenum.Width = 76;
            // 
            // pure
            // 
            this.pure.HeaderText = "GIA净度";
            this.pure.MinimumWidth = 100;
            this.pure.Name = "pure";
            this.pure.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // qiegong
            // 
            this.qiegong.HeaderText = "GIA切工";
            this.qiegong.MinimumWidth = 100;
            this.qiegong.Name = "qiegong";
            // 
            // shape
            // 
            this.shape.HeaderText = "GIA形状";
            this.shape.MinimumWidth = 100;
            this.shape.Name = "shape";
            // 
            // paoguang
            // 
            this.paoguang.HeaderText = "GIA抛光";
            this.paoguang.Name = "paoguang";
            this.paoguang.Width = 61;
            // 
            // duicheng
            // 
            this.duicheng.HeaderText = "GIA对称";
            this.duicheng.Name = "duicheng";
            this.duicheng.Width = 61;
            // 
            // yingguang
            // 
            this.yingguang.HeaderText = "GIA荧光";
            this.yingguang.Name = "yingguang";
            this.yingguang.Width = 61;
            // 
            // zhijing
            // 
            this.zhijing.HeaderText = "GIA直径";
            this.zhijing.Name = "zhijing";
            this.zhijing.Width = 61;
            // 
            // gia_cert
            // 
            this.gia_cert.HeaderText = "GIA证书";
            this.gia_cert.Name = "gia_cert";
            this.gia_cert.Width = 85;
            // 
            // certno2
            // 
            this.certno2.HeaderText = "证书号2";
            this.certno2.Name = "certno2";
            this.certno2.Width = 76;
            // 
            // mstoneno
            // 
            this.mstoneno.HeaderText = "主石编号";
            this.mstoneno.Name = "mstoneno";
            this.mstoneno.Width = 91;
            // 
            // costpricemode
            // 
            this.costpricemode.HeaderText = "成本规则";
            this.costpricemode.Name = "costpricemode";
            this.costpricemode.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.costpricemode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.costpricemode.ToolTipText = "";
            this.costpricemode.Width = 90;
            // 
            // costmoney
            // 
            this.costmoney.HeaderText = "其它成本";
            this.costmoney.Name = "costmoney";
            this.costmoney.Width = 91;
            // 
            // goldcolorid
            // 
            this.goldcolorid.HeaderText = "色标";
            this.goldcolorid.Name = "goldcolorid";
            this.goldcolorid.ToolTipText = "95;99;18K;750;法文;日文;Au750";
            // 
            // mstonecolor
            // 
            this.mstonecolor.HeaderText = "主石颜色";
            this.mstonecolor.Name = "mstonecolor";
            this.mstonecolor.Width = 91;
            // 
            // QRcode
            // 
            this.QRcode.HeaderText = "二维码";
            this.QRcode.Name = "QRcode";
            this.QRcode.Width = 106;
            // 
            // mstonepriceone
            // 
            this.mstonepriceone.HeaderText = "主石单价";
            this.mstonepriceone.Name = "mstonepriceone";
            this.mstonepriceone.ToolTipText = "钻石按单粒计算（在此列钻石算法前期颜、净度和形状或重量）；彩色宝石按每克拉或每个计算";
            // 
            // sstonepriceone
            // 
            this.sstonepriceone.HeaderText = "副石单价";
            this.sstonepriceone.Name = "sstonepriceone";
            this.sstonepriceone.ToolTipText = "钻石按单粒计算（在此列钻石算法前期颜、净度和形状或重量）；彩色宝石按每克拉或每个计算";
            // 
            // mstonetotalprice
            // 
            this.mstonetotalprice.HeaderText = "主石总价";
            this.mstonetotalprice.Name = "mstonetotalprice";
            this.mstonetotalprice.ToolTipText = "根据石料单册价格计算的总成本";
            // 
            // sstonetotalprice
            // 
            this.sstonetotalprice.HeaderText = "副石总价";
            this.sstonetotalprice.Name = "sstonetotalprice";
            this.sstonetotalprice.ToolTipText = "根据石料单册价格计算的总成本";
            // 
            // ztcostprice
            // 
            this.ztcostprice.HeaderText = "镶钳工费";
            this.ztcostprice.Name = "ztcostprice";
            this.ztcostprice.ToolTipText = "计算后的镶钳工费";
            // 
            // certprice
            // 
            this.certprice.HeaderText = "证书费";
            this.certprice.Name = "certprice";
            // 
            // otherprice
            // 
            this.otherprice.HeaderText = "其它费";
            this.otherprice.Name = "otherprice";
            // 
            // lostrate
            // 
            this.lostrate.HeaderText = "其它损耗率";
            this.lostrate.Name = "lostrate";
            this.lostrate.ToolTipText = "镶嵌戒托不计颜色折耗";
            // 
            // pjweight
            // 
            this.pjweight.HeaderText = "其它重";
            this.pjweight.Name = "pjweight";
            // 
            // pjprice
            // 
            this.pjprice.HeaderText = "其它价格";
            this.pjprice.Name = "pjprice";
            this.pjprice.ToolTipText = "";
            // 
            // stonesaleprice
            // 
            this.stonesaleprice.HeaderText = "石料销售价";
            this.stonesaleprice.Name = "stonesaleprice";
            this.stonesaleprice.ToolTipText = "";
            // 
            // stonerate
            // 
            this.stonerate.HeaderText = "石料折旧";
            this.stonerate.Name = "stonerate";
            // 
            // stonexf
            // 
            this.stonexf.HeaderText = "石料系数";
            this.stonexf.Name = "stonexf";
            // 
            // goldrate
            // 
            this.goldrate.HeaderText = "类目系数";
            this.goldrate.Name = "goldrate";
            this.goldrate.ToolTipText = "计算金价时的系数";
            this.goldrate.Visible = false;
            // 
            // dateTimePicker_billdate
            // 
            this.dateTimePicker_billdate.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dateTimePicker_billdate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_billdate.Location = new System.Drawing.Point(424, 5);
            this.dateTimePicker_billdate.Name = "dateTimePicker_billdate";
            this.dateTimePicker_billdate.Size = new System.Drawing.Size(91, 21);
            this.dateTimePicker_billdate.TabIndex = 39;
            this.toolTip1.SetToolTip(this.dateTimePicker_billdate, "开单时间");
            // 
            // comboBox_marker
            // 
            this.comboBox_marker.Items.AddRange(new object[] {
            "表头",
            "表尾"});
            this.comboBox_marker.Location = new System.Drawing.Point(803, 8);
            this.comboBox_marker.Name = "comboBox_marker";
            this.comboBox_marker.Size = new System.Drawing.Size(80, 20);
            this.comboBox_marker.TabIndex = 37;
            this.comboBox_marker.Click += new System.EventHandler(this.comboBox_Click);
            this.comboBox_marker.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // label_memoedit
            // 
            this.label_memoedit.AutoSize = true;
            this.label_memoedit.Location = new System.Drawing.Point(744, 11);
            this.label_memoedit.Name = "label21";
            this.label_memoedit.Size = new System.Drawing.Size(53, 12);
            this.label_memoedit.TabIndex = 36;
            this.label_memoedit.Text = "备注编辑";
            // 
            // textBox_clientmemo
            // 
            this.textBox_clientmemo.Location = new System.Drawing.Point(803, 35);
            this.textBox_clientmemo.Name = "textBox_clientmemo";
            this.textBox_clientmemo.Size = new System.Drawing.Size(222, 21);
            this.textBox_clientmemo.TabIndex = 35;
            this.toolTip1.SetToolTip(this.textBox_clientmemo, "红色字体表示表头备注");
            // 
            // textBox_memo
            // 
            this.textBox_memo.Location = new System.Drawing.Point(578, 36);
            this.textBox_memo.Name = "textBox_memo";
            this.textBox_memo.Size = new System.Drawing.Size(119, 21);
            this.textBox_memo.TabIndex = 34;
            this.toolTip1.SetToolTip(this.textBox_memo, "明细列表的备注");
            // 
            // label_memo
            // 
            this.label_memo.AutoSize = true;
            this.label_memo.Location = new System.Drawing.Point(769, 39);
            this.label_memo.Name = "label22";
            this.label_memo.Size = new System.Drawing.Size(29, 12);
            this.label_memo.TabIndex = 33;
            this.label_memo.Text = "备注";
            this.toolTip1.SetToolTip(this.label_memo, "备注，用于表头表尾备注统计；双击查看详细");
            // 
            // label_paytype
            // 
            this.label_paytype.AutoSize = true;
            this.label_paytype.Location = new System.Drawing.Point(522, 40);
            this.label_paytype.Name = "label23";
            this.label_paytype.Size = new System.Drawing.Size(53, 12);
            this.label_paytype.TabIndex = 32;
            this.label_paytype.Text = "支付方式";
            this.toolTip1.SetToolTip(this.label_paytype, "支付方式");
            // 
            // comboBox_PayType
            // 
            this.comboBox_PayType.FormattingEnabled = true;
            this.comboBox_PayType.Location = new System.Drawing.Point(423, 33);
            this.comboBox_PayType.Name = "comboBox_PayType";
            this.comboBox_PayType.Size = new System.Drawing.Size(92, 20);
            this.comboBox_PayType.TabIndex = 30;
            this.comboBox_PayType.Click += new System.EventHandler(this.comboBox_PayType_Click);
            this.comboBox_PayType.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // label_billdate
            // 
            this.label_billdate.AutoSize = true;
            this.label_billdate.Location = new System.Drawing.Point(365, 36);
            this.label_billdate.Name = "label20";
            this.label_billdate.Size = new System.Drawing.Size(53, 12);
            this.label_billdate.TabIndex = 29;
            this.label_billdate.Text = "单据时间";
            this.toolTip1.SetToolTip(this.label_billdate, "开单时间");
            // 
            // label_ordernum
            // 
            this.label_ordernum.AutoSize = true;
            this.label_ordernum.Location = new System.Drawing.Point(365, 10);
            this.label_ordernum.Name = "label24";
            this.label_ordernum.Size = new System.Drawing.Size(53, 12);
            this.label_ordernum.TabIndex = 28;
            this.label_ordernum.Text = "订单编号";
            this.toolTip1.SetToolTip(this.label_ordernum, "向供应商订购的订单号（补货使用）");
            // 
            // label_unit
            // 
            this.label_unit.AutoSize = true;
            this.label_unit.Location = new System.Drawing.Point(144, 35);
            this.label_unit.Name = "label25";
            this.label_unit.Size = new System.Drawing.Size(53, 12);
            this.label_unit.TabIndex = 27;
            this.label_unit.Text = "计量单位";
            // 
            // button_par
            // 
            this.button_par.Location = new System.Drawing.Point(324, 30);
            this.button_par.Name = "button_par";
            this.button_par.Size = new System.Drawing.Size(32, 24);
            this.button_par.TabIndex = 26;
            this.button_par.Text = "P";
            this.toolTip1.SetToolTip(this.button_par, "添加或删除计量单位");
            this.button_par.UseVisualStyleBackColor = true;
            this.button_par.Click += new System.EventHandler(this.button_par_Click);
            // 
            // comboBox_itemunit
            // 
            this.comboBox_itemunit.FormattingEnabled = true;
            this.comboBox_itemunit.Location = new System.Drawing.Point(200, 32);
            this.comboBox_itemunit.Name = "comboBox_itemunit";
            this.comboBox_itemunit.Size = new System.Drawing.Size(122, 20);
            this.comboBox_itemunit.TabIndex = 25;
            this.comboBox_itemunit.Click += new System.EventHandler(this.comboBox_itemunit_Click);
            this.comboBox_itemunit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // button_topar
            // 
            this.button_topar.Location = new System.Drawing.Point(324, 4);
            this.button_topar.Name = "button_topar";
            this.button_topar.Size = new System.Drawing.Size(32, 24);
            this.button_topar.TabIndex = 24;
            this.button_topar.Text = "P";
            this.toolTip1.SetToolTip(this.button_topar, "添加或删除供应商");
            this.button_topar.UseVisualStyleBackColor = true;
            this.button_topar.Click += new System.EventHandler(this.button_topar_Click);
            // 
            // comboBox_tokey
            // 
            this.comboBox_tokey.FormattingEnabled = true;
            this.comboBox_tokey.Location = new System.Drawing.Point(200, 6);
            this.comboBox_tokey.Name = "comboBox_tokey";
            this.comboBox_tokey.Size = new System.Drawing.Size(122, 20);
            this.comboBox_tokey.TabIndex = 23;
            this.comboBox_tokey.SelectedIndexChanged += new System.EventHandler(this.comboBox_tokey_SelectedIndexChanged);
            this.comboBox_tokey.Click += new System.EventHandler(this.comboBox_tokey_Click);
            this.comboBox_tokey.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            // 
            // label_supplier
            // 
            this.label_supplier.AutoSize = true;
            this.label_supplier.Location = new System.Drawing.Point(144, 9);
            this.label_supplier.Name = "label26";
            this.label_supplier.Size = new System.Drawing.Size(53, 12);
            this.label_supplier.TabIndex = 22;
            this.label_supplier.Text = "供应商";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.checkBox_title);
            this.panel2.Controls.Add(this.checkBox_more);
            this.panel2.Controls.Add(this.checkBox_Continue);
            this.panel2.Controls.Add(this.checkBox_copyname);
            this.panel2.Controls.Add(this.checkBox_copyphoto);
            this.panel2.Controls.Add(this.checkBox_printlable);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(1237, 3);
            this.panel2.Name = "panel2";
            this.tableLayoutPanel_root.SetRowSpan(this.panel2, 2);
            this.panel2.Size = new System.Drawing.Size(99, 139);
            this.panel2.TabIndex = 22;
            // 
            // button_fh
            // 
            this.button_fh.Location = new System.Drawing.Point(558, 5);
            this.button_fh.Name = "button_fh";
            this.button_fh.Size = new System.Drawing.Size(65, 30);
            this.button_fh.TabIndex = 23;
            this.button_fh.Text = "返货(&B)";
            this.toolTip1.SetToolTip(this.button_fh, "针对按吊牌供货的对码核对数处理，核对数少于供货数的，判定返货处理；核对数大于供货数的，按损溢处理。快捷键ALT+B");
            this.button_fh.UseVisualStyleBackColor = true;
            this.button_fh.Click += new System.EventHandler(this.button_fh_Click);
            // 
            // tableLayoutPanel_root
            // 
            this.tableLayoutPanel_root.ColumnCount = 2;
            this.tableLayoutPanel_root.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_root.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 105F));
            this.tableLayoutPanel_root.Controls.Add(this.tableLayoutPanel_statu, 0, 0);
            this.tableLayoutPanel_root.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel_root.Controls.Add(this.groupBox3, 0, 1);
            this.tableLayoutPanel_root.Controls.Add(this.panel, 0, 2);
            this.tableLayoutPanel_root.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_root.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_root.Name = "tableLayoutPanel_root";
            this.tableLayoutPanel_root.RowCount = 3;
            this.tableLayoutPanel_root.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel_root.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tableLayoutPanel_root.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_root.Size = new System.Drawing.Size(1339, 495);
            this.tableLayoutPanel_root.TabIndex = 40;
            // 
            // tableLayoutPanel_statu
            // 
            this.tableLayoutPanel_statu.Controls.Add(this.button_ext1);
            this.tableLayoutPanel_statu.Controls.Add(this.button_ext2);
            this.tableLayoutPanel_statu.Controls.Add(this.button_ext3);
            this.tableLayoutPanel_statu.Controls.Add(this.button_ext4);
            this.tableLayoutPanel_statu.Controls.Add(this.button_ext5);
            this.tableLayoutPanel_statu.Controls.Add(this.button_ext6);
            this.tableLayoutPanel_statu.Controls.Add(this.button_ext7);
            this.tableLayoutPanel_statu.Controls.Add(this.button_ext8);
            this.tableLayoutPanel_statu.Controls.Add(this.button_ext9);
            this.tableLayoutPanel_statu.Controls.Add(this.button_add);
            this.tableLayoutPanel_statu.Controls.Add(this.groupBox2);
            this.tableLayoutPanel_statu.Controls.Add(this.button_fh);
            this.tableLayoutPanel_statu.Controls.Add(this.button_copy);
            this.tableLayoutPanel_statu.Controls.Add(this.label_department);
            this.tableLayoutPanel_statu.Controls.Add(this.button_Del);
            this.tableLayoutPanel_statu.Controls.Add(this.button_c2t);
            this.tableLayoutPanel_statu.Controls.Add(this.button_OK);
            this.tableLayoutPanel_statu.Controls.Add(this.button_cancel);
            this.tableLayoutPanel_statu.Controls.Add(this.button_find);
            this.tableLayoutPanel_statu.Controls.Add(this.button_option);
            this.tableLayoutPanel_statu.Controls.Add(this.button_read);
            this.tableLayoutPanel_statu.Controls.Add(this.button_import);
            this.tableLayoutPanel_statu.Controls.Add(this.button_photo);
            this.tableLayoutPanel_statu.Controls.Add(this.button_export);
            this.tableLayoutPanel_statu.Controls.Add(this.button_lable);
            this.tableLayoutPanel_statu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_statu.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_statu.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_statu.Name = "tableLayoutPanel_statu";
            this.tableLayoutPanel_statu.Size = new System.Drawing.Size(1234, 80);
            this.tableLayoutPanel_statu.TabIndex = 41;
            // 
            // button_ext1
            // 
            this.button_ext1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_ext1.Location = new System.Drawing.Point(1059, 41);
            this.button_ext1.Name = "button_ext1";
            this.button_ext1.Size = new System.Drawing.Size(87, 30);
            this.button_ext1.TabIndex = 48;
            this.button_ext1.Text = "";
            this.toolTip1.SetToolTip(this.button_ext1, "");
            this.button_ext1.UseVisualStyleBackColor = true;
            this.button_ext1.Click += new System.EventHandler(this.button_ext1_Click);
            // 
            // button_ext2
            // 
            this.button_ext2.Location = new System.Drawing.Point(1150, 41);
            this.button_ext2.Name = "button_ext2";
            this.button_ext2.Size = new System.Drawing.Size(76, 30);
            this.button_ext2.TabIndex = 47;
            this.button_ext2.Text = "";
            this.toolTip1.SetToolTip(this.button_ext2, "");
            this.button_ext2.UseVisualStyleBackColor = true;
            this.button_ext2.Click += new System.EventHandler(this.button_ext2_Click);
            // 
            // button_ext3
            // 
            this.button_ext3.Location = new System.Drawing.Point(723, 41);
            this.button_ext3.Name = "button_ext3";
            this.button_ext3.Size = new System.Drawing.Size(76, 30);
            this.button_ext3.TabIndex = 46;
            this.button_ext3.Text = "";
            this.toolTip1.SetToolTip(this.button_ext3, "");
            this.button_ext3.UseVisualStyleBackColor = true;
            this.button_ext3.Click += new System.EventHandler(this.button_ext3_Click);
            // 
            // button_ext4
            // 
            this.button_ext4.Location = new System.Drawing.Point(803, 41);
            this.button_ext4.Name = "button_ext4";
            this.button_ext4.Size = new System.Drawing.Size(76, 30);
            this.button_ext4.TabIndex = 45;
            this.button_ext4.Text = "";
            this.toolTip1.SetToolTip(this.button_ext4, "");
            this.button_ext4.UseVisualStyleBackColor = true;
            this.button_ext4.Click += new System.EventHandler(this.button_ext4_Click);
            // 
            // button_ext5
            // 
            this.button_ext5.Location = new System.Drawing.Point(963, 41);
            this.button_ext5.Name = "button_ext5";
            this.button_ext5.Size = new System.Drawing.Size(92, 30);
            this.button_ext5.TabIndex = 44;
            this.button_ext5.Text = "";
            this.toolTip1.SetToolTip(this.button_ext5, "");
            this.button_ext5.UseVisualStyleBackColor = true;
            this.button_ext5.Click += new System.EventHandler(this.button_ext5_Click);
            // 
            // button_ext6
            // 
            this.button_ext6.Location = new System.Drawing.Point(1078, 5);
            this.button_ext6.Name = "button_ext6";
            this.button_ext6.Size = new System.Drawing.Size(67, 30);
            this.button_ext6.TabIndex = 43;
            this.button_ext6.Text = "";
            this.toolTip1.SetToolTip(this.button_ext6, "打印货号条码");
            this.button_ext6.UseVisualStyleBackColor = true;
            this.button_ext6.Click += new System.EventHandler(this.button_ext6_Click);
            // 
            // button_ext7
            // 
            this.button_ext7.Location = new System.Drawing.Point(883, 41);
            this.button_ext7.Name = "button_ext7";
            this.button_ext7.Size = new System.Drawing.Size(76, 30);
            this.button_ext7.TabIndex = 26;
            this.button_ext7.Text = "";
            this.toolTip1.SetToolTip(this.button_ext7, "");
            this.button_ext7.UseVisualStyleBackColor = true;
            this.button_ext7.Click += new System.EventHandler(this.button_ext7_Click);
            // 
            // button_ext8
            // 
            this.button_ext8.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_ext8.Location = new System.Drawing.Point(938, 5);
            this.button_ext8.Name = "button_ext8";
            this.button_ext8.Size = new System.Drawing.Size(65, 30);
            this.button_ext8.TabIndex = 25;
            this.button_ext8.Text = "";
            this.toolTip1.SetToolTip(this.button_ext8, "");
            this.button_ext8.UseVisualStyleBackColor = true;
            this.button_ext8.Click += new System.EventHandler(this.button_ext8_Click);
            // 
            // button_ext9
            // 
            this.button_ext9.Location = new System.Drawing.Point(848, 5);
            this.button_ext9.Name = "button_ext9";
            this.button_ext9.Size = new System.Drawing.Size(84, 30);
            this.button_ext9.TabIndex = 24;
            this.button_ext9.Text = "";
            this.toolTip1.SetToolTip(this.button_ext9, "");
            this.button_ext9.UseVisualStyleBackColor = true;
            this.button_ext9.Click += new System.EventHandler(this.button_ext9_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.textBox1);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.checkBox_jsyouhuo);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.comboBoxEx1);
            this.groupBox3.Controls.Add(this.checkBox_jhgoldmode);
            this.groupBox3.Controls.Add(this.checkBox_disshape);
            this.groupBox3.Controls.Add(this.checkBox_jhsaleprice);
            this.groupBox3.Controls.Add(this.checkBox_disxiaoshou);
            this.groupBox3.Controls.Add(this.dateTimePicker_billdate);
            this.groupBox3.Controls.Add(this.label_memoedit);
            this.groupBox3.Controls.Add(this.label_supplier);
            this.groupBox3.Controls.Add(this.comboBox_marker);
            this.groupBox3.Controls.Add(this.comboBox_tokey);
            this.groupBox3.Controls.Add(this.button_topar);
            this.groupBox3.Controls.Add(this.textBox_clientmemo);
            this.groupBox3.Controls.Add(this.comboBox_itemunit);
            this.groupBox3.Controls.Add(this.textBox_memo);
            this.groupBox3.Controls.Add(this.button_par);
            this.groupBox3.Controls.Add(this.label_memo);
            this.groupBox3.Controls.Add(this.label_unit);
            this.groupBox3.Controls.Add(this.label_paytype);
            this.groupBox3.Controls.Add(this.label_ordernum);
            this.groupBox3.Controls.Add(this.comboBox_PayType);
            this.groupBox3.Controls.Add(this.label_billdate);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(0, 80);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(1234, 65);
            this.groupBox3.TabIndex = 42;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(578, 5);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(119, 21);
            this.textBox1.TabIndex = 48;
            this.toolTip1.SetToolTip(this.textBox1, "");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(522, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 47;
            this.label1.Text = "";
            this.toolTip1.SetToolTip(this.label1, "支付方式");
            // 
            // checkBox_jsyouhuo
            // 
            this.checkBox_jsyouhuo.AutoSize = true;
            this.checkBox_jsyouhuo.Checked = true;
            this.checkBox_jsyouhuo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_jsyouhuo.Location = new System.Drawing.Point(896, 9);
            this.checkBox_jsyouhuo.Name = "checkBox_jsyouhuo";
            this.checkBox_jsyouhuo.Size = new System.Drawing.Size(132, 16);
            this.checkBox_jsyouhuo.TabIndex = 46;
            this.checkBox_jsyouhuo.Text = "入库照片抠色11";
            this.toolTip1.SetToolTip(this.checkBox_jsyouhuo, "针对珠宝产品入库图片拍摄的镜面反光做消镜面处理，提取产品最优成色照片");
            this.checkBox_jsyouhuo.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 12);
            this.label2.TabIndex = 44;
            this.label2.Text = "";
            // 
            // comboBoxEx1
            // 
            this.comboBoxEx1.FormattingEnabled = true;
            this.comboBoxEx1.Location = new System.Drawing.Point(14, 32);
            this.comboBoxEx1.Name = "comboBoxEx1";
            this.comboBoxEx1.Size = new System.Drawing.Size(122, 20);
            this.comboBoxEx1.TabIndex = 45;
            // 
            // checkBox_jhgoldmode
            // 
            this.checkBox_jhgoldmode.AutoSize = true;
            this.checkBox_jhgoldmode.Location = new System.Drawing.Point(707, 39);
            this.checkBox_jhgoldmode.Name = "checkBox_jhgoldmode";
            this.checkBox_jhgoldmode.Size = new System.Drawing.Size(48, 16);
            this.checkBox_jhgoldmode.TabIndex = 43;
            this.checkBox_jhgoldmode.Text = "强制";
            this.toolTip1.SetToolTip(this.checkBox_jhgoldmode, "选定后强制移库使用移库价格，防止因工费差异造成移出和移入的差异；不选定时（强" +
        "制移库时为强制）按工费分开计价（0工费价格与待返修数列表之前的价格）");
            this.checkBox_jhgoldmode.UseVisualStyleBackColor = true;
            // 
            // checkBox_disshape
            // 
            this.checkBox_disshape.AutoSize = true;
            this.checkBox_disshape.Location = new System.Drawing.Point(1043, 46);
            this.checkBox_disshape.Name = "checkBox_disshape";
            this.checkBox_disshape.Size = new System.Drawing.Size(132, 16);
            this.checkBox_disshape.TabIndex = 42;
            this.checkBox_disshape.Text = "显示金形状补充";
            this.toolTip1.SetToolTip(this.checkBox_disshape, "");
            this.checkBox_disshape.UseVisualStyleBackColor = true;
            // 
            // checkBox_jhsaleprice
            // 
            this.checkBox_jhsaleprice.AutoSize = true;
            this.checkBox_jhsaleprice.Checked = true;
            this.checkBox_jhsaleprice.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_jhsaleprice.Location = new System.Drawing.Point(1043, 6);
            this.checkBox_jhsaleprice.Name = "checkBox_jhsaleprice";
            this.checkBox_jhsaleprice.Size = new System.Drawing.Size(168, 16);
            this.checkBox_jhsaleprice.TabIndex = 41;
            this.checkBox_jhsaleprice.Text = "入库时自动计算零售价";
            this.toolTip1.SetToolTip(this.checkBox_jhsaleprice, "选定后在入库时会按成本加成计算零售价，如果已经设置了各印章的定价方案则会依据此方案计算；如果已设置主流印章编码等则会根据" +
        "同类的及同货号的商品的均价计算");
            this.checkBox_jhsaleprice.UseVisualStyleBackColor = false;
            // 
            // checkBox_disxiaoshou
            // 
            this.checkBox_disxiaoshou.AutoSize = true;
            this.checkBox_disxiaoshou.Checked = true;
            this.checkBox_disxiaoshou.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_disxiaoshou.Location = new System.Drawing.Point(1043, 27);
            this.checkBox_disxiaoshou.Name = "checkBox_disxiaoshou";
            this.checkBox_disxiaoshou.Size = new System.Drawing.Size(156, 16);
            this.checkBox_disxiaoshou.TabIndex = 40;
            this.checkBox_disxiaoshou.Text = "自动计算销售工费单价";
            this.checkBox_disxiaoshou.UseVisualStyleBackColor = false;
            //
            // Form_商品入库
            // 
            this.AcceptButton = this.button_add;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(1339, 495);
            this.Controls.Add(this.tableLayoutPanel_root);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Form_商品入库";
            this.Text = "商品入库";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_商品入库_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_商品入库_FormClosed);
            this.Load += new System.EventHandler(this.Form_商品入库_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_商品入库_KeyDown);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel_root.ResumeLayout(false);
            this.tableLayoutPanel_statu.ResumeLayout(false);
            this.tableLayoutPanel_statu.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button button_add;
        private System.Windows.Forms.Button button_copy;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Del;
        private System.Windows.Forms.Button button_lable;
        private System.Windows.Forms.Button button_photo;
        private System.Windows.Forms.Button button_read;
        private System.Windows.Forms.Button button_find;
        private System.Windows.Forms.Button button_export;
        private System.Windows.Forms.Button button_import;
        private System.Windows.Forms.Button button_cancel;
        private System.Windows.Forms.Button button_option;
        private System.Windows.Forms.Button button_c2t;
        private System.Windows.Forms.CheckBox checkBox_more;
        private System.Windows.Forms.CheckBox checkBox_copyname;
        private System.Windows.Forms.CheckBox checkBox_copyphoto;
        private System.Windows.Forms.CheckBox checkBox_title;
        private System.Windows.Forms.CheckBox checkBox_Continue;
        private System.Windows.Forms.CheckBox checkBox_printlable;
        private System.Windows.Forms.Label label_department;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DateTimePicker dateTimePicker_billdate;
        private System.Windows.Forms.ComboBox comboBox_marker;
        private System.Windows.Forms.Label label_memoedit;
        private System.Windows.Forms.TextBox textBox_clientmemo;
        private System.Windows.Forms.TextBox textBox_memo;
        private System.Windows.Forms.Label label_memo;
        private System.Windows.Forms.Label label_paytype;
        private System.Windows.Forms.ComboBox comboBox_PayType;
        private System.Windows.Forms.Label label_billdate;
        private System.Windows.Forms.Label label_ordernum;
        private System.Windows.Forms.Label label_unit;
        private System.Windows.Forms.Button button_par;
        private System.Windows.Forms.ComboBox comboBox_itemunit;
        private System.Windows.Forms.Button button_topar;
        private System.Windows.Forms.ComboBox comboBox_tokey;
        private System.Windows.Forms.Label label_supplier;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button_fh;
        private System.Windows.Forms.ComboBox comboBox_warecode;
        private System.Windows.Forms.ComboBox comboBox_clerk2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBox_clerk;
        private System.Windows.Forms.Label label_clerk;
        private System.Windows.Forms.ComboBox comboBox_cid;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkbox_cid2;
        private System.Windows.Forms.Button button_barcode;
        private System.Windows.Forms.ComboBox checkBox_OnlyCreate;
        private System.Windows.Forms.Label label_a;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_root;
        private System.Windows.Forms.Panel tableLayoutPanel_statu;
        private System.Windows.Forms.Button button_ext1;
        private System.Windows.Forms.Button button_ext2;
        private System.Windows.Forms.Button button_ext3;
        private System.Windows.Forms.Button button_ext4;
        private System.Windows.Forms.Button button_ext5;
        private System.Windows.Forms.Button button_ext6;
        private System.Windows.Forms.Button button_ext7;
        private System.Windows.Forms.Button button_ext8;
        private System.Windows.Forms.Button button_ext9;
        private System.Windows.Forms.Panel groupBox3;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private Utility.ComboBoxEx comboBoxEx1;
        private System.Windows.Forms.CheckBox checkBox_jsyouhuo;
        private System.Windows.Forms.ComboBox comboBox_department;
        private System.Windows.Forms.CheckBox checkBox_jhgoldmode;
        private System.Windows.Forms.CheckBox checkBox_disshape;
        private System.Windows.Forms.CheckBox checkBox_jhsaleprice;
        private System.Windows.Forms.CheckBox checkBox_disxiaoshou;

        //下标列定义
        private  System.Windows.Forms.DataGridViewTextBoxColumn rowid;
        private  System.Windows.Forms.DataGridViewTextBoxColumn warecode;
        private  System.Windows.Forms.DataGridViewTextBoxColumn goldname;
        private  System.Windows.Forms.DataGridViewTextBoxColumn stonename;
        private  System.Windows.Forms.DataGridViewTextBoxColumn stylename;
        private  System.Windows.Forms.DataGridViewTextBoxColumn warename;
        private  System.Windows.Forms.DataGridViewTextBoxColumn classname;
        private  System.Windows.Forms.DataGridViewTextBoxColumn amount;
        private  System.Windows.Forms.DataGridViewTextBoxColumn weight;
        private  System.Windows.Forms.DataGridViewTextBoxColumn goldinprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn fee;
        private  System.Windows.Forms.DataGridViewTextBoxColumn fee2;
        private  System.Windows.Forms.DataGridViewTextBoxColumn salepriceone;
        private  System.Windows.Forms.DataGridViewTextBoxColumn costprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn salegoldprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn feeunit;
        private  System.Windows.Forms.DataGridViewTextBoxColumn salefeeunit;
        private  System.Windows.Forms.DataGridViewTextBoxColumn salefee;
        private  System.Windows.Forms.DataGridViewTextBoxColumn salefee2;
        private  System.Windows.Forms.DataGridViewTextBoxColumn brandname;
        private  System.Windows.Forms.DataGridViewTextBoxColumn styleno;
        private  System.Windows.Forms.DataGridViewTextBoxColumn certno;
        private  System.Windows.Forms.DataGridViewTextBoxColumn quanhao;
        private  System.Windows.Forms.DataGridViewTextBoxColumn spec;
        private  System.Windows.Forms.DataGridViewTextBoxColumn styletype;
        private  System.Windows.Forms.DataGridViewTextBoxColumn color;
        private  System.Windows.Forms.DataGridViewTextBoxColumn jgcode;
        private  System.Windows.Forms.DataGridViewTextBoxColumn factorybarcode;
        private  System.Windows.Forms.DataGridViewTextBoxColumn place;
        private  System.Windows.Forms.DataGridViewTextBoxColumn imagesavepath;
        private  System.Windows.Forms.DataGridViewTextBoxColumn rate;
        private  System.Windows.Forms.DataGridViewTextBoxColumn wholeweight;
        private  System.Windows.Forms.DataGridViewTextBoxColumn fccostprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn fcsaleprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn fclevel;
        private  System.Windows.Forms.DataGridViewTextBoxColumn fcz;
        private  System.Windows.Forms.DataGridViewTextBoxColumn fcd;
        private  System.Windows.Forms.DataGridViewTextBoxColumn fcs;
        private  System.Windows.Forms.DataGridViewTextBoxColumn salepricemode;
        private  System.Windows.Forms.DataGridViewTextBoxColumn mstoneweight;
        private  System.Windows.Forms.DataGridViewTextBoxColumn mstoneunit;
        private  System.Windows.Forms.DataGridViewTextBoxColumn mstonenum;
        private  System.Windows.Forms.DataGridViewTextBoxColumn sstonename;
        private  System.Windows.Forms.DataGridViewTextBoxColumn sstoneweight;
        private  System.Windows.Forms.DataGridViewTextBoxColumn sstoneunit;
        private  System.Windows.Forms.DataGridViewTextBoxColumn sstonenum;
        private  System.Windows.Forms.DataGridViewTextBoxColumn pure;
        private  System.Windows.Forms.DataGridViewTextBoxColumn qiegong;
        private  System.Windows.Forms.DataGridViewTextBoxColumn shape;
        private  System.Windows.Forms.DataGridViewTextBoxColumn paoguang;
        private  System.Windows.Forms.DataGridViewTextBoxColumn duicheng;
        private  System.Windows.Forms.DataGridViewTextBoxColumn yingguang;
        private  System.Windows.Forms.DataGridViewTextBoxColumn zhijing;
        private  System.Windows.Forms.DataGridViewTextBoxColumn gia_cert;
        private  System.Windows.Forms.DataGridViewTextBoxColumn certno2;
        private  System.Windows.Forms.DataGridViewTextBoxColumn mstoneno;
        private  System.Windows.Forms.DataGridViewTextBoxColumn costpricemode;
        private  System.Windows.Forms.DataGridViewTextBoxColumn costmoney;
        private  System.Windows.Forms.DataGridViewTextBoxColumn goldcolorid;
        private  System.Windows.Forms.DataGridViewTextBoxColumn mstonecolor;
        private  System.Windows.Forms.DataGridViewTextBoxColumn QRcode;
        private  System.Windows.Forms.DataGridViewTextBoxColumn mstonepriceone;
        private  System.Windows.Forms.DataGridViewTextBoxColumn sstonepriceone;
        private  System.Windows.Forms.DataGridViewTextBoxColumn mstonetotalprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn sstonetotalprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn ztcostprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn certprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn otherprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn lostrate;
        private  System.Windows.Forms.DataGridViewTextBoxColumn pjweight;
        private  System.Windows.Forms.DataGridViewTextBoxColumn pjprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn stonesaleprice;
        private  System.Windows.Forms.DataGridViewTextBoxColumn stonerate;
        private  System.Windows.Forms.DataGridViewTextBoxColumn stonexf;
        private  System.Windows.Forms.DataGridViewTextBoxColumn goldrate;
    }
}
