namespace ManagerServer
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.系统管理ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.操作权限管理ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serverConfigMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsChangeStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.tsHelpTipCheckbox = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmidctrl = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbar = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCal = new System.Windows.Forms.ToolStripMenuItem();
            this.日常业务ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sales = new System.Windows.Forms.ToolStripMenuItem();
            this.purchaseOdd = new System.Windows.Forms.ToolStripMenuItem();
            this.backGoldOdd = new System.Windows.Forms.ToolStripMenuItem();
            this.orderOdd = new System.Windows.Forms.ToolStripMenuItem();
            this.purchaseOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.recycleStockGoldOdd = new System.Windows.Forms.ToolStripMenuItem();
            this.商品损溢单ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.顾客首饰维修ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.修理项目设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.填写首饰修理单ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.修理单送修ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.顾客取货ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.首饰修理记录查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.提货卡ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.制作提货卡ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.提货卡出库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.提货卡查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.图片导入ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.标签打印ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.标签设计器ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.仓库配码ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.服务收费项目ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.单品金价工费调整ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品成本调整ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品维修出库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品维修入库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dingdanshengchan = new System.Windows.Forms.ToolStripMenuItem();
            this.dingdanshengchanhuizong = new System.Windows.Forms.ToolStripMenuItem();
            this.enumRuku = new System.Windows.Forms.ToolStripMenuItem();
            this.weaveroll = new System.Windows.Forms.ToolStripMenuItem();
            this.weaveroll1 = new System.Windows.Forms.ToolStripMenuItem();
            this.generateProducts = new System.Windows.Forms.ToolStripMenuItem();
            this.WFPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.inventory = new System.Windows.Forms.ToolStripMenuItem();
            this.日常点数ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品盘点准备ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.使用扫描枪进行盘点ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.盘点数据导入ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.生成差额盘点表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.盘点记录查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.销售查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品销售记录查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.时段销售汇总表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.销售日报ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.销售月报ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品兑换汇总ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品回收汇总ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.旧料回收明细ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.支付方式统计ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.任务完成情况ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.营业员业绩统计ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.收银员日结单ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.销售日结单ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.营业员主副推明细ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.营业员提成统计ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商场提成统计ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.productSales = new System.Windows.Forms.ToolStripMenuItem();
            this.stockSales = new System.Windows.Forms.ToolStripMenuItem();
            this.库存查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品即时库存ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品资料查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.柜组商品进出帐ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.单品历次进出情况查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.滞销商品查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.采购入库汇总ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品收发登记帐ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.结存商品明细单ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.库存预警设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.库存预警查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.统计分析ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.月结ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.综合业务明细报表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品进销存月报表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.同期销售对比ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.销售统计分析ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.部门销售分析ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.部门月销售表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.库存结构分析ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.库龄结构分析ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.销售结构分析ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.品牌销售统计ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品分类进销存统计ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品进销存分析ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.款号进销存分析ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.群体消费贡献统计ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lvgbreportforms = new System.Windows.Forms.ToolStripMenuItem();
            this.fanweaveroll = new System.Windows.Forms.ToolStripMenuItem();
            this.fansMonth = new System.Windows.Forms.ToolStripMenuItem();
            this.fanenumStock = new System.Windows.Forms.ToolStripMenuItem();
            this.customerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.会员资料管理ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.会员消费排名ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.memberLevelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pointsRuleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.memberUpgradeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.memberCardPasswordMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.基础设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.门店任务设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.营业员任务设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商场提成设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.营业员提成设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.销售单编辑器ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.销售单打印设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.银行卡设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.商品附属资料设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.促销管理ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.长期不优惠商品设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.单品优惠设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.会员优惠设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.促销手段列表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.赠品管理ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.赠品资料管理ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.赠品入库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.赠品调拨ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.赠品退厂ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.赠品报损ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.赠品库存查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.赠品进出情况查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.赠品赠送与销售报表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.帮助ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.websiteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.DockPanel = new System.Windows.Forms.StatusStrip();
            this.TimeBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.CompanyNameBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.VersionTipBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.RundateLabelLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ThankInfoBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.RundateBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.SeparatorBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.UserNameBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.UserNameTipBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.UserCodeBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.UserCodeTipBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.demoToolStrip = new System.Windows.Forms.ToolStrip();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.demoButton1 = new System.Windows.Forms.ToolStripButton();
            this.demoButton2 = new System.Windows.Forms.ToolStripButton();
            this.demoButton3 = new System.Windows.Forms.ToolStripButton();
            this.demoButton4 = new System.Windows.Forms.ToolStripButton();
            this.demoButton5 = new System.Windows.Forms.ToolStripButton();
            this.demoButton6 = new System.Windows.Forms.ToolStripButton();
            this.demoButton7 = new System.Windows.Forms.ToolStripButton();
            this.demoButton8 = new System.Windows.Forms.ToolStripButton();
            this.demoButton9 = new System.Windows.Forms.ToolStripButton();
            this.mainButton1 = new System.Windows.Forms.ToolStripButton();
            this.mainButton2 = new System.Windows.Forms.ToolStripButton();
            this.mainButton3 = new System.Windows.Forms.ToolStripButton();
            this.mainButton4 = new System.Windows.Forms.ToolStripButton();
            this.mainButton5 = new System.Windows.Forms.ToolStripButton();
            this.mainButton6 = new System.Windows.Forms.ToolStripButton();
            this.mainButton7 = new System.Windows.Forms.ToolStripButton();
            this.mainButton8 = new System.Windows.Forms.ToolStripButton();
            this.mainButton9 = new System.Windows.Forms.ToolStripButton();
            this.demoPanel = new System.Windows.Forms.Panel();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.quickLinkPanel = new System.Windows.Forms.Panel();
            this.websiteButton = new System.Windows.Forms.PictureBox();
            this.serviceTelIcon = new System.Windows.Forms.PictureBox();
            this.serviceTelLabel = new System.Windows.Forms.Label();
            this.supportQQIcon = new System.Windows.Forms.PictureBox();
            this.supportQQLabel = new System.Windows.Forms.Label();
            this.dockPanel1 = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.mainMenuStrip.SuspendLayout();
            this.DockPanel.SuspendLayout();
            this.demoToolStrip.SuspendLayout();
            this.mainToolStrip.SuspendLayout();
            this.quickLinkPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // 系统管理ToolStripMenuItem
            // 
            this.系统管理ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.操作权限管理ToolStripMenuItem,
            this.serverConfigMenuItem,
            this.tsChangeStyle,
            this.tsHelpTipCheckbox,
            this.tsmidctrl,
            this.toolbar,
            this.tsCal});
            this.系统管理ToolStripMenuItem.Name = "系统管理ToolStripMenuItem";
            this.系统管理ToolStripMenuItem.Text = "系统管理";
            // 
            // 操作权限管理ToolStripMenuItem
            // 
            this.操作权限管理ToolStripMenuItem.Name = "操作权限管理ToolStripMenuItem";
            this.操作权限管理ToolStripMenuItem.Text = "操作权限管理";
            this.操作权限管理ToolStripMenuItem.Click += new System.EventHandler(this.OpenOperationPermissionManagement);
            // 
            // serverConfigMenuItem
            // 
            this.serverConfigMenuItem.Name = "serverConfigMenuItem";
            this.serverConfigMenuItem.Text = "服务器设置";
            // 
            // tsChangeStyle
            // 
            this.tsChangeStyle.Name = "tsChangeStyle";
            this.tsChangeStyle.Text = "隐藏[电话,详细地址]";
            this.tsChangeStyle.CheckOnClick = true;
            // 
            // tsHelpTipCheckbox
            // 
            this.tsHelpTipCheckbox.Name = "tsHelpTipCheckbox";
            this.tsHelpTipCheckbox.Text = "帮助提示[已打开]";
            this.tsHelpTipCheckbox.CheckOnClick = true;
            // 
            // tsmidctrl
            // 
            this.tsmidctrl.Name = "tsmidctrl";
            this.tsmidctrl.Text = "打开MDI界面呼出";
            this.tsmidctrl.CheckOnClick = true;
            // 
            // toolbar
            // 
            this.toolbar.Name = "toolbar";
            this.toolbar.Text = "工具栏";
            // 
            // tsCal
            // 
            this.tsCal.Name = "tsCal";
            this.tsCal.Text = "计算器";
            // 
            // 日常业务ToolStripMenuItem
            // 
            this.日常业务ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sales,
            this.purchaseOdd,
            this.backGoldOdd,
            this.orderOdd,
            this.purchaseOrder,
            this.recycleStockGoldOdd,
            this.商品损溢单ToolStripMenuItem,
            this.顾客首饰维修ToolStripMenuItem,
            this.提货卡ToolStripMenuItem,
            this.图片导入ToolStripMenuItem,
            this.标签打印ToolStripMenuItem,
            this.标签设计器ToolStripMenuItem,
            this.仓库配码ToolStripMenuItem,
            this.服务收费项目ToolStripMenuItem,
            this.单品金价工费调整ToolStripMenuItem,
            this.商品成本调整ToolStripMenuItem,
            this.商品维修出库ToolStripMenuItem,
            this.商品维修入库ToolStripMenuItem,
            this.dingdanshengchan,
            this.dingdanshengchanhuizong,
            this.enumRuku,
            this.weaveroll,
            this.weaveroll1,
            this.generateProducts,
            this.WFPrint});
            this.日常业务ToolStripMenuItem.Name = "日常业务ToolStripMenuItem";
            this.日常业务ToolStripMenuItem.Text = "日常业务";
            // 
            // sales
            // 
            this.sales.Name = "sales";
            this.sales.Text = "商品销售";
            this.sales.Click += new System.EventHandler(this.OpenSales);
            // 
            // purchaseOdd
            // 
            this.purchaseOdd.Name = "purchaseOdd";
            this.purchaseOdd.Text = "商品入库";
            this.purchaseOdd.Click += new System.EventHandler(this.OpenPurchase);
            // 
            // backGoldOdd
            // 
            this.backGoldOdd.Name = "backGoldOdd";
            this.backGoldOdd.Text = "退金单";
            // 
            // orderOdd
            // 
            this.orderOdd.Name = "orderOdd";
            this.orderOdd.Text = "订货单";
            // 
            // purchaseOrder
            // 
            this.purchaseOrder.Name = "purchaseOrder";
            this.purchaseOrder.Text = "采购订单";
            // 
            // recycleStockGoldOdd
            // 
            this.recycleStockGoldOdd.Name = "recycleStockGoldOdd";
            this.recycleStockGoldOdd.Text = "回收旧金入库";
            // 
            // 商品损溢单ToolStripMenuItem
            // 
            this.商品损溢单ToolStripMenuItem.Name = "商品损溢单ToolStripMenuItem";
            this.商品损溢单ToolStripMenuItem.Text = "商品损溢单";
            this.商品损溢单ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductLossGainVoucher);
            // 
            // 顾客首饰维修ToolStripMenuItem
            // 
            this.顾客首饰维修ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.修理项目设置ToolStripMenuItem,
            this.填写首饰修理单ToolStripMenuItem,
            this.修理单送修ToolStripMenuItem,
            this.顾客取货ToolStripMenuItem,
            this.首饰修理记录查询ToolStripMenuItem});
            this.顾客首饰维修ToolStripMenuItem.Name = "顾客首饰维修ToolStripMenuItem";
            this.顾客首饰维修ToolStripMenuItem.Text = "顾客首饰维修";
            // 
            // 修理项目设置ToolStripMenuItem
            // 
            this.修理项目设置ToolStripMenuItem.Name = "修理项目设置ToolStripMenuItem";
            this.修理项目设置ToolStripMenuItem.Text = "修理项目设置";
            this.修理项目设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenRepairItemSettings);
            // 
            // 填写首饰修理单ToolStripMenuItem
            // 
            this.填写首饰修理单ToolStripMenuItem.Name = "填写首饰修理单ToolStripMenuItem";
            this.填写首饰修理单ToolStripMenuItem.Text = "填写首饰修理单";
            this.填写首饰修理单ToolStripMenuItem.Click += new System.EventHandler(this.OpenJewelryRepairOrder);
            // 
            // 修理单送修ToolStripMenuItem
            // 
            this.修理单送修ToolStripMenuItem.Name = "修理单送修ToolStripMenuItem";
            this.修理单送修ToolStripMenuItem.Text = "修理单送修";
            this.修理单送修ToolStripMenuItem.Click += new System.EventHandler(this.OpenRepairOrderSendIn);
            // 
            // 顾客取货ToolStripMenuItem
            // 
            this.顾客取货ToolStripMenuItem.Name = "顾客取货ToolStripMenuItem";
            this.顾客取货ToolStripMenuItem.Text = "顾客取货";
            this.顾客取货ToolStripMenuItem.Click += new System.EventHandler(this.OpenCustomerPickup);
            // 
            // 首饰修理记录查询ToolStripMenuItem
            // 
            this.首饰修理记录查询ToolStripMenuItem.Name = "首饰修理记录查询ToolStripMenuItem";
            this.首饰修理记录查询ToolStripMenuItem.Text = "首饰修理记录查询";
            this.首饰修理记录查询ToolStripMenuItem.Click += new System.EventHandler(this.OpenJewelryRepairRecordQuery);
            // 
            // 提货卡ToolStripMenuItem
            // 
            this.提货卡ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.制作提货卡ToolStripMenuItem,
            this.提货卡出库ToolStripMenuItem,
            this.提货卡查询ToolStripMenuItem});
            this.提货卡ToolStripMenuItem.Name = "提货卡ToolStripMenuItem";
            this.提货卡ToolStripMenuItem.Text = "提货卡";
            // 
            // 制作提货卡ToolStripMenuItem
            // 
            this.制作提货卡ToolStripMenuItem.Name = "制作提货卡ToolStripMenuItem";
            this.制作提货卡ToolStripMenuItem.Text = "制作提货卡";
            this.制作提货卡ToolStripMenuItem.Click += new System.EventHandler(this.OpenPickupCardCreation);
            // 
            // 提货卡出库ToolStripMenuItem
            // 
            this.提货卡出库ToolStripMenuItem.Name = "提货卡出库ToolStripMenuItem";
            this.提货卡出库ToolStripMenuItem.Text = "提货卡出库";
            this.提货卡出库ToolStripMenuItem.Click += new System.EventHandler(this.OpenPickupCardCheckout);
            // 
            // 提货卡查询ToolStripMenuItem
            // 
            this.提货卡查询ToolStripMenuItem.Name = "提货卡查询ToolStripMenuItem";
            this.提货卡查询ToolStripMenuItem.Text = "提货卡查询";
            this.提货卡查询ToolStripMenuItem.Click += new System.EventHandler(this.OpenPickupCardQuery);
            // 
            // 图片导入ToolStripMenuItem
            // 
            this.图片导入ToolStripMenuItem.Name = "图片导入ToolStripMenuItem";
            this.图片导入ToolStripMenuItem.Text = "图片导入";
            this.图片导入ToolStripMenuItem.Click += new System.EventHandler(this.OpenImageImport);
            // 
            // 标签打印ToolStripMenuItem
            // 
            this.标签打印ToolStripMenuItem.Name = "标签打印ToolStripMenuItem";
            this.标签打印ToolStripMenuItem.Text = "标签打印";
            this.标签打印ToolStripMenuItem.Click += new System.EventHandler(this.OpenLabelPrinting);
            // 
            // 标签设计器ToolStripMenuItem
            // 
            this.标签设计器ToolStripMenuItem.Name = "标签设计器ToolStripMenuItem";
            this.标签设计器ToolStripMenuItem.Text = "标签设计器";
            this.标签设计器ToolStripMenuItem.Click += new System.EventHandler(this.OpenLabelDesigner);
            // 
            // 仓库配码ToolStripMenuItem
            // 
            this.仓库配码ToolStripMenuItem.Name = "仓库配码ToolStripMenuItem";
            this.仓库配码ToolStripMenuItem.Text = "仓库配码";
            this.仓库配码ToolStripMenuItem.Click += new System.EventHandler(this.ShowNoticeMessage);
            // 
            // 服务收费项目ToolStripMenuItem
            // 
            this.服务收费项目ToolStripMenuItem.Name = "服务收费项目ToolStripMenuItem";
            this.服务收费项目ToolStripMenuItem.Text = "服务收费项目";
            this.服务收费项目ToolStripMenuItem.Click += new System.EventHandler(this.OpenServiceChargeItems);
            // 
            // 单品金价工费调整ToolStripMenuItem
            // 
            this.单品金价工费调整ToolStripMenuItem.Name = "单品金价工费调整ToolStripMenuItem";
            this.单品金价工费调整ToolStripMenuItem.Text = "单品金价工费调整";
            this.单品金价工费调整ToolStripMenuItem.Click += new System.EventHandler(this.OpenSingleItemGoldPriceAdjustment);
            // 
            // 商品成本调整ToolStripMenuItem
            // 
            this.商品成本调整ToolStripMenuItem.Name = "商品成本调整ToolStripMenuItem";
            this.商品成本调整ToolStripMenuItem.Text = "商品成本调整";
            this.商品成本调整ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductCostAdjustment);
            // 
            // 商品维修出库ToolStripMenuItem
            // 
            this.商品维修出库ToolStripMenuItem.Name = "商品维修出库ToolStripMenuItem";
            this.商品维修出库ToolStripMenuItem.Text = "商品维修出库";
            this.商品维修出库ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductRepairIssue);
            // 
            // 商品维修入库ToolStripMenuItem
            // 
            this.商品维修入库ToolStripMenuItem.Name = "商品维修入库ToolStripMenuItem";
            this.商品维修入库ToolStripMenuItem.Text = "商品维修入库";
            this.商品维修入库ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductRepairReceipt);
            // 
            // dingdanshengchan
            // 
            this.dingdanshengchan.Name = "dingdanshengchan";
            this.dingdanshengchan.Text = "订单生产";
            // 
            // dingdanshengchanhuizong
            // 
            this.dingdanshengchanhuizong.Name = "dingdanshengchanhuizong";
            this.dingdanshengchanhuizong.Text = "订单生产汇总";
            // 
            // enumRuku
            // 
            this.enumRuku.Name = "enumRuku";
            this.enumRuku.Text = "批量入库";
            // 
            // weaveroll
            // 
            this.weaveroll.Name = "weaveroll";
            this.weaveroll.Text = "编码";
            // 
            // weaveroll1
            // 
            this.weaveroll1.Name = "weaveroll1";
            this.weaveroll1.Text = "编码明细";
            // 
            // generateProducts
            // 
            this.generateProducts.Name = "generateProducts";
            this.generateProducts.Text = "生成商品";
            // 
            // WFPrint
            // 
            this.WFPrint.Name = "WFPrint";
            this.WFPrint.Text = "打印";
            // 
            // inventory
            // 
            this.inventory.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.日常点数ToolStripMenuItem,
            this.商品盘点准备ToolStripMenuItem,
            this.使用扫描枪进行盘点ToolStripMenuItem,
            this.盘点数据导入ToolStripMenuItem,
            this.生成差额盘点表ToolStripMenuItem,
            this.盘点记录查询ToolStripMenuItem});
            this.inventory.Name = "inventory";
            this.inventory.Text = "日常盘点";
            // 
            // 日常点数ToolStripMenuItem
            // 
            this.日常点数ToolStripMenuItem.Name = "日常点数ToolStripMenuItem";
            this.日常点数ToolStripMenuItem.Text = "日常点数";
            this.日常点数ToolStripMenuItem.Click += new System.EventHandler(this.OpenDailyCounting);
            // 
            // 商品盘点准备ToolStripMenuItem
            // 
            this.商品盘点准备ToolStripMenuItem.Name = "商品盘点准备ToolStripMenuItem";
            this.商品盘点准备ToolStripMenuItem.Text = "商品盘点准备";
            this.商品盘点准备ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductCountPreparation);
            // 
            // 使用扫描枪进行盘点ToolStripMenuItem
            // 
            this.使用扫描枪进行盘点ToolStripMenuItem.Name = "使用扫描枪进行盘点ToolStripMenuItem";
            this.使用扫描枪进行盘点ToolStripMenuItem.Text = "使用扫描枪进行盘点";
            this.使用扫描枪进行盘点ToolStripMenuItem.Click += new System.EventHandler(this.OpenScannerCounting);
            // 
            // 盘点数据导入ToolStripMenuItem
            // 
            this.盘点数据导入ToolStripMenuItem.Name = "盘点数据导入ToolStripMenuItem";
            this.盘点数据导入ToolStripMenuItem.Text = "盘点数据导入";
            this.盘点数据导入ToolStripMenuItem.Click += new System.EventHandler(this.OpenCountDataImport);
            // 
            // 生成差额盘点表ToolStripMenuItem
            // 
            this.生成差额盘点表ToolStripMenuItem.Name = "生成差额盘点表ToolStripMenuItem";
            this.生成差额盘点表ToolStripMenuItem.Text = "生成差额盘点表";
            this.生成差额盘点表ToolStripMenuItem.Click += new System.EventHandler(this.OpenDifferenceCountSheetGeneration);
            // 
            // 盘点记录查询ToolStripMenuItem
            // 
            this.盘点记录查询ToolStripMenuItem.Name = "盘点记录查询ToolStripMenuItem";
            this.盘点记录查询ToolStripMenuItem.Text = "盘点记录查询";
            this.盘点记录查询ToolStripMenuItem.Click += new System.EventHandler(this.OpenCountRecordQuery);
            // 
            // 销售查询ToolStripMenuItem
            // 
            this.销售查询ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.商品销售记录查询ToolStripMenuItem,
            this.时段销售汇总表ToolStripMenuItem,
            this.销售日报ToolStripMenuItem,
            this.销售月报ToolStripMenuItem,
            this.商品兑换汇总ToolStripMenuItem,
            this.商品回收汇总ToolStripMenuItem,
            this.旧料回收明细ToolStripMenuItem,
            this.支付方式统计ToolStripMenuItem,
            this.任务完成情况ToolStripMenuItem,
            this.营业员业绩统计ToolStripMenuItem,
            this.收银员日结单ToolStripMenuItem,
            this.销售日结单ToolStripMenuItem,
            this.营业员主副推明细ToolStripMenuItem,
            this.营业员提成统计ToolStripMenuItem,
            this.商场提成统计ToolStripMenuItem,
            this.productSales,
            this.stockSales});
            this.销售查询ToolStripMenuItem.Name = "销售查询ToolStripMenuItem";
            this.销售查询ToolStripMenuItem.Text = "销售查询";
            // 
            // 商品销售记录查询ToolStripMenuItem
            // 
            this.商品销售记录查询ToolStripMenuItem.Name = "商品销售记录查询ToolStripMenuItem";
            this.商品销售记录查询ToolStripMenuItem.Text = "商品销售记录查询";
            this.商品销售记录查询ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductSalesRecordQuery);
            // 
            // 时段销售汇总表ToolStripMenuItem
            // 
            this.时段销售汇总表ToolStripMenuItem.Name = "时段销售汇总表ToolStripMenuItem";
            this.时段销售汇总表ToolStripMenuItem.Text = "时段销售汇总表";
            this.时段销售汇总表ToolStripMenuItem.Click += new System.EventHandler(this.OpenTimeSlotSalesSummary);
            // 
            // 销售日报ToolStripMenuItem
            // 
            this.销售日报ToolStripMenuItem.Name = "销售日报ToolStripMenuItem";
            this.销售日报ToolStripMenuItem.Text = "销售日报";
            this.销售日报ToolStripMenuItem.Click += new System.EventHandler(this.OpenDailySalesReportTypeZero);
            // 
            // 销售月报ToolStripMenuItem
            // 
            this.销售月报ToolStripMenuItem.Name = "销售月报ToolStripMenuItem";
            this.销售月报ToolStripMenuItem.Text = "销售月报";
            this.销售月报ToolStripMenuItem.Click += new System.EventHandler(this.OpenDailySalesReportTypeOne);
            // 
            // 商品兑换汇总ToolStripMenuItem
            // 
            this.商品兑换汇总ToolStripMenuItem.Name = "商品兑换汇总ToolStripMenuItem";
            this.商品兑换汇总ToolStripMenuItem.Text = "商品兑换汇总";
            this.商品兑换汇总ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductExchangeSummary);
            // 
            // 商品回收汇总ToolStripMenuItem
            // 
            this.商品回收汇总ToolStripMenuItem.Name = "商品回收汇总ToolStripMenuItem";
            this.商品回收汇总ToolStripMenuItem.Text = "商品回收汇总";
            this.商品回收汇总ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductRecycleSummary);
            // 
            // 旧料回收明细ToolStripMenuItem
            // 
            this.旧料回收明细ToolStripMenuItem.Name = "旧料回收明细ToolStripMenuItem";
            this.旧料回收明细ToolStripMenuItem.Text = "旧料回收明细";
            this.旧料回收明细ToolStripMenuItem.Click += new System.EventHandler(this.OpenOldMaterialRecycleDetail);
            // 
            // 支付方式统计ToolStripMenuItem
            // 
            this.支付方式统计ToolStripMenuItem.Name = "支付方式统计ToolStripMenuItem";
            this.支付方式统计ToolStripMenuItem.Text = "支付方式统计";
            this.支付方式统计ToolStripMenuItem.Click += new System.EventHandler(this.OpenPaymentMethodStatistics);
            // 
            // 任务完成情况ToolStripMenuItem
            // 
            this.任务完成情况ToolStripMenuItem.Name = "任务完成情况ToolStripMenuItem";
            this.任务完成情况ToolStripMenuItem.Text = "任务完成情况";
            this.任务完成情况ToolStripMenuItem.Click += new System.EventHandler(this.OpenTaskCompletionStatus);
            // 
            // 营业员业绩统计ToolStripMenuItem
            // 
            this.营业员业绩统计ToolStripMenuItem.Name = "营业员业绩统计ToolStripMenuItem";
            this.营业员业绩统计ToolStripMenuItem.Text = "营业员业绩统计";
            this.营业员业绩统计ToolStripMenuItem.Click += new System.EventHandler(this.OpenSalesStaffPerformanceStatistics);
            // 
            // 收银员日结单ToolStripMenuItem
            // 
            this.收银员日结单ToolStripMenuItem.Name = "收银员日结单ToolStripMenuItem";
            this.收银员日结单ToolStripMenuItem.Text = "收银员日结单";
            this.收银员日结单ToolStripMenuItem.Click += new System.EventHandler(this.OpenCashierDailyClosing);
            // 
            // 销售日结单ToolStripMenuItem
            // 
            this.销售日结单ToolStripMenuItem.Name = "销售日结单ToolStripMenuItem";
            this.销售日结单ToolStripMenuItem.Text = "销售日结单";
            this.销售日结单ToolStripMenuItem.Click += new System.EventHandler(this.OpenSalesDailyClosing);
            // 
            // 营业员主副推明细ToolStripMenuItem
            // 
            this.营业员主副推明细ToolStripMenuItem.Name = "营业员主副推明细ToolStripMenuItem";
            this.营业员主副推明细ToolStripMenuItem.Text = "营业员主副推明细";
            this.营业员主副推明细ToolStripMenuItem.Click += new System.EventHandler(this.OpenSalesStaffMainSecondaryDetail);
            // 
            // 营业员提成统计ToolStripMenuItem
            // 
            this.营业员提成统计ToolStripMenuItem.Name = "营业员提成统计ToolStripMenuItem";
            this.营业员提成统计ToolStripMenuItem.Text = "营业员提成统计";
            this.营业员提成统计ToolStripMenuItem.Click += new System.EventHandler(this.OpenSalesStaffCommissionStatistics);
            // 
            // 商场提成统计ToolStripMenuItem
            // 
            this.商场提成统计ToolStripMenuItem.Name = "商场提成统计ToolStripMenuItem";
            this.商场提成统计ToolStripMenuItem.Text = "商场提成统计";
            this.商场提成统计ToolStripMenuItem.Click += new System.EventHandler(this.OpenMallCommissionStatistics);
            // 
            // productSales
            // 
            this.productSales.Name = "productSales";
            this.productSales.Text = "商品销售汇总";
            // 
            // stockSales
            // 
            this.stockSales.Name = "stockSales";
            this.stockSales.Text = "库存销售汇总";
            // 
            // 库存查询ToolStripMenuItem
            // 
            this.库存查询ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.商品即时库存ToolStripMenuItem,
            this.商品资料查询ToolStripMenuItem,
            this.柜组商品进出帐ToolStripMenuItem,
            this.单品历次进出情况查询ToolStripMenuItem,
            this.滞销商品查询ToolStripMenuItem,
            this.采购入库汇总ToolStripMenuItem,
            this.商品收发登记帐ToolStripMenuItem,
            this.结存商品明细单ToolStripMenuItem,
            this.库存预警设置ToolStripMenuItem,
            this.库存预警查询ToolStripMenuItem});
            this.库存查询ToolStripMenuItem.Name = "库存查询ToolStripMenuItem";
            this.库存查询ToolStripMenuItem.Text = "库存查询";
            // 
            // 商品即时库存ToolStripMenuItem
            // 
            this.商品即时库存ToolStripMenuItem.Name = "商品即时库存ToolStripMenuItem";
            this.商品即时库存ToolStripMenuItem.Text = "商品即时库存";
            this.商品即时库存ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductRealTimeStock);
            // 
            // 商品资料查询ToolStripMenuItem
            // 
            this.商品资料查询ToolStripMenuItem.Name = "商品资料查询ToolStripMenuItem";
            this.商品资料查询ToolStripMenuItem.Text = "商品资料查询";
            this.商品资料查询ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductInfoQuery);
            // 
            // 柜组商品进出帐ToolStripMenuItem
            // 
            this.柜组商品进出帐ToolStripMenuItem.Name = "柜组商品进出帐ToolStripMenuItem";
            this.柜组商品进出帐ToolStripMenuItem.Text = "柜组商品进出帐";
            this.柜组商品进出帐ToolStripMenuItem.Click += new System.EventHandler(this.OpenCounterProductInOutLedger);
            // 
            // 单品历次进出情况查询ToolStripMenuItem
            // 
            this.单品历次进出情况查询ToolStripMenuItem.Name = "单品历次进出情况查询ToolStripMenuItem";
            this.单品历次进出情况查询ToolStripMenuItem.Text = "单品历次进出情况查询";
            this.单品历次进出情况查询ToolStripMenuItem.Click += new System.EventHandler(this.OpenSingleItemInOutHistoryQuery);
            // 
            // 滞销商品查询ToolStripMenuItem
            // 
            this.滞销商品查询ToolStripMenuItem.Name = "滞销商品查询ToolStripMenuItem";
            this.滞销商品查询ToolStripMenuItem.Text = "滞销商品查询";
            this.滞销商品查询ToolStripMenuItem.Click += new System.EventHandler(this.OpenSlowMovingProductQuery);
            // 
            // 采购入库汇总ToolStripMenuItem
            // 
            this.采购入库汇总ToolStripMenuItem.Name = "采购入库汇总ToolStripMenuItem";
            this.采购入库汇总ToolStripMenuItem.Text = "采购入库汇总";
            this.采购入库汇总ToolStripMenuItem.Click += new System.EventHandler(this.OpenPurchaseStockInSummary);
            // 
            // 商品收发登记帐ToolStripMenuItem
            // 
            this.商品收发登记帐ToolStripMenuItem.Name = "商品收发登记帐ToolStripMenuItem";
            this.商品收发登记帐ToolStripMenuItem.Text = "商品收发登记帐";
            this.商品收发登记帐ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductReceiptIssueLedger);
            // 
            // 结存商品明细单ToolStripMenuItem
            // 
            this.结存商品明细单ToolStripMenuItem.Name = "结存商品明细单ToolStripMenuItem";
            this.结存商品明细单ToolStripMenuItem.Text = "结存商品明细单";
            this.结存商品明细单ToolStripMenuItem.Click += new System.EventHandler(this.OpenClosingStockDetail);
            // 
            // 库存预警设置ToolStripMenuItem
            // 
            this.库存预警设置ToolStripMenuItem.Name = "库存预警设置ToolStripMenuItem";
            this.库存预警设置ToolStripMenuItem.Text = "库存预警设置";
            this.库存预警设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenStockWarningSettings);
            // 
            // 库存预警查询ToolStripMenuItem
            // 
            this.库存预警查询ToolStripMenuItem.Name = "库存预警查询ToolStripMenuItem";
            this.库存预警查询ToolStripMenuItem.Text = "库存预警查询";
            this.库存预警查询ToolStripMenuItem.Click += new System.EventHandler(this.OpenStockWarningQuery);
            // 
            // 统计分析ToolStripMenuItem
            // 
            this.统计分析ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.月结ToolStripMenuItem,
            this.综合业务明细报表ToolStripMenuItem,
            this.商品进销存月报表ToolStripMenuItem,
            this.同期销售对比ToolStripMenuItem,
            this.销售统计分析ToolStripMenuItem,
            this.部门销售分析ToolStripMenuItem,
            this.部门月销售表ToolStripMenuItem,
            this.库存结构分析ToolStripMenuItem,
            this.库龄结构分析ToolStripMenuItem,
            this.销售结构分析ToolStripMenuItem,
            this.品牌销售统计ToolStripMenuItem,
            this.商品分类进销存统计ToolStripMenuItem,
            this.商品进销存分析ToolStripMenuItem,
            this.款号进销存分析ToolStripMenuItem,
            this.群体消费贡献统计ToolStripMenuItem,
            this.lvgbreportforms,
            this.fanweaveroll,
            this.fansMonth,
            this.fanenumStock});
            this.统计分析ToolStripMenuItem.Name = "统计分析ToolStripMenuItem";
            this.统计分析ToolStripMenuItem.Text = "统计分析";
            // 
            // 月结ToolStripMenuItem
            // 
            this.月结ToolStripMenuItem.Name = "月结ToolStripMenuItem";
            this.月结ToolStripMenuItem.Text = "月结";
            this.月结ToolStripMenuItem.Click += new System.EventHandler(this.OpenMonthlyClosingReport);
            // 
            // 综合业务明细报表ToolStripMenuItem
            // 
            this.综合业务明细报表ToolStripMenuItem.Name = "综合业务明细报表ToolStripMenuItem";
            this.综合业务明细报表ToolStripMenuItem.Text = "综合业务明细报表";
            this.综合业务明细报表ToolStripMenuItem.Click += new System.EventHandler(this.OpenComprehensiveTransactionDetailReport);
            // 
            // 商品进销存月报表ToolStripMenuItem
            // 
            this.商品进销存月报表ToolStripMenuItem.Name = "商品进销存月报表ToolStripMenuItem";
            this.商品进销存月报表ToolStripMenuItem.Text = "商品进销存月报表";
            this.商品进销存月报表ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductStockMonthlyReport);
            // 
            // 同期销售对比ToolStripMenuItem
            // 
            this.同期销售对比ToolStripMenuItem.Name = "同期销售对比ToolStripMenuItem";
            this.同期销售对比ToolStripMenuItem.Text = "同期销售对比";
            this.同期销售对比ToolStripMenuItem.Click += new System.EventHandler(this.OpenSamePeriodSalesComparison);
            // 
            // 销售统计分析ToolStripMenuItem
            // 
            this.销售统计分析ToolStripMenuItem.Name = "销售统计分析ToolStripMenuItem";
            this.销售统计分析ToolStripMenuItem.Text = "销售统计分析";
            this.销售统计分析ToolStripMenuItem.Click += new System.EventHandler(this.OpenSalesStatisticsAnalysis);
            // 
            // 部门销售分析ToolStripMenuItem
            // 
            this.部门销售分析ToolStripMenuItem.Name = "部门销售分析ToolStripMenuItem";
            this.部门销售分析ToolStripMenuItem.Text = "部门销售分析";
            this.部门销售分析ToolStripMenuItem.Click += new System.EventHandler(this.OpenDepartmentSalesAnalysis);
            // 
            // 部门月销售表ToolStripMenuItem
            // 
            this.部门月销售表ToolStripMenuItem.Name = "部门月销售表ToolStripMenuItem";
            this.部门月销售表ToolStripMenuItem.Text = "部门月销售表";
            this.部门月销售表ToolStripMenuItem.Click += new System.EventHandler(this.OpenDepartmentMonthlySalesReport);
            // 
            // 库存结构分析ToolStripMenuItem
            // 
            this.库存结构分析ToolStripMenuItem.Name = "库存结构分析ToolStripMenuItem";
            this.库存结构分析ToolStripMenuItem.Text = "库存结构分析";
            this.库存结构分析ToolStripMenuItem.Click += new System.EventHandler(this.OpenInventoryStructureAnalysis);
            // 
            // 库龄结构分析ToolStripMenuItem
            // 
            this.库龄结构分析ToolStripMenuItem.Name = "库龄结构分析ToolStripMenuItem";
            this.库龄结构分析ToolStripMenuItem.Text = "库龄结构分析";
            this.库龄结构分析ToolStripMenuItem.Click += new System.EventHandler(this.OpenStockAgeStructureAnalysis);
            // 
            // 销售结构分析ToolStripMenuItem
            // 
            this.销售结构分析ToolStripMenuItem.Name = "销售结构分析ToolStripMenuItem";
            this.销售结构分析ToolStripMenuItem.Text = "销售结构分析";
            this.销售结构分析ToolStripMenuItem.Click += new System.EventHandler(this.OpenSalesStructureAnalysis);
            // 
            // 品牌销售统计ToolStripMenuItem
            // 
            this.品牌销售统计ToolStripMenuItem.Name = "品牌销售统计ToolStripMenuItem";
            this.品牌销售统计ToolStripMenuItem.Text = "品牌销售统计";
            this.品牌销售统计ToolStripMenuItem.Click += new System.EventHandler(this.OpenBrandSalesStatistics);
            // 
            // 商品分类进销存统计ToolStripMenuItem
            // 
            this.商品分类进销存统计ToolStripMenuItem.Name = "商品分类进销存统计ToolStripMenuItem";
            this.商品分类进销存统计ToolStripMenuItem.Text = "商品分类进销存统计";
            this.商品分类进销存统计ToolStripMenuItem.Click += new System.EventHandler(this.OpenCategoryStockStatistics);
            // 
            // 商品进销存分析ToolStripMenuItem
            // 
            this.商品进销存分析ToolStripMenuItem.Name = "商品进销存分析ToolStripMenuItem";
            this.商品进销存分析ToolStripMenuItem.Text = "商品进销存分析";
            this.商品进销存分析ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductStockAnalysis);
            // 
            // 款号进销存分析ToolStripMenuItem
            // 
            this.款号进销存分析ToolStripMenuItem.Name = "款号进销存分析ToolStripMenuItem";
            this.款号进销存分析ToolStripMenuItem.Text = "款号进销存分析";
            this.款号进销存分析ToolStripMenuItem.Click += new System.EventHandler(this.OpenStyleNumberStockAnalysis);
            // 
            // 群体消费贡献统计ToolStripMenuItem
            // 
            this.群体消费贡献统计ToolStripMenuItem.Name = "群体消费贡献统计ToolStripMenuItem";
            this.群体消费贡献统计ToolStripMenuItem.Text = "群体消费贡献统计";
            this.群体消费贡献统计ToolStripMenuItem.Click += new System.EventHandler(this.OpenGroupConsumptionContributionStatistics);
            // 
            // lvgbreportforms
            // 
            this.lvgbreportforms.Name = "lvgbreportforms";
            this.lvgbreportforms.Text = "报表";
            // 
            // fanweaveroll
            // 
            this.fanweaveroll.Name = "fanweaveroll";
            this.fanweaveroll.Text = "反编码";
            // 
            // fansMonth
            // 
            this.fansMonth.Name = "fansMonth";
            this.fansMonth.Text = "月度汇总";
            // 
            // fanenumStock
            // 
            this.fanenumStock.Name = "fanenumStock";
            this.fanenumStock.Text = "库存汇总";
            // 
            // customerMenuItem
            // 
            this.customerMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.会员资料管理ToolStripMenuItem,
            this.会员消费排名ToolStripMenuItem,
            this.memberLevelMenuItem,
            this.pointsRuleMenuItem,
            this.memberUpgradeMenuItem,
            this.memberCardPasswordMenuItem});
            this.customerMenuItem.Name = "memberMenuItem1";
            this.customerMenuItem.Text = "客户管理";
            // 
            // 会员资料管理ToolStripMenuItem
            // 
            this.会员资料管理ToolStripMenuItem.Name = "会员资料管理ToolStripMenuItem";
            this.会员资料管理ToolStripMenuItem.Text = "会员资料管理";
            this.会员资料管理ToolStripMenuItem.Click += new System.EventHandler(this.OpenMemberMasterData);
            // 
            // 会员消费排名ToolStripMenuItem
            // 
            this.会员消费排名ToolStripMenuItem.Name = "会员消费排名ToolStripMenuItem";
            this.会员消费排名ToolStripMenuItem.Text = "会员消费排名";
            this.会员消费排名ToolStripMenuItem.Click += new System.EventHandler(this.OpenMemberSpendingRanking);
            // 
            // memberLevelMenuItem
            // 
            this.memberLevelMenuItem.Name = "memberMenuItem2";
            this.memberLevelMenuItem.Text = "会员等级设置";
            this.memberLevelMenuItem.Click += new System.EventHandler(this.OpenMemberLevelSettings);
            // 
            // pointsRuleMenuItem
            // 
            this.pointsRuleMenuItem.Name = "memberMenuItem3";
            this.pointsRuleMenuItem.Text = "积分规则设置";
            this.pointsRuleMenuItem.Click += new System.EventHandler(this.OpenPointsRuleSettings);
            // 
            // memberUpgradeMenuItem
            // 
            this.memberUpgradeMenuItem.Name = "memberMenuItem4";
            this.memberUpgradeMenuItem.Text = "会员升级设置";
            this.memberUpgradeMenuItem.Click += new System.EventHandler(this.OpenMemberUpgradeSettings);
            // 
            // memberCardPasswordMenuItem
            // 
            this.memberCardPasswordMenuItem.Name = "memberMenuItem5";
            this.memberCardPasswordMenuItem.Text = "修改会员卡密码";
            this.memberCardPasswordMenuItem.Click += new System.EventHandler(this.OpenMemberCardPasswordChange);
            // 
            // 基础设置ToolStripMenuItem
            // 
            this.基础设置ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.门店任务设置ToolStripMenuItem,
            this.营业员任务设置ToolStripMenuItem,
            this.商场提成设置ToolStripMenuItem,
            this.营业员提成设置ToolStripMenuItem,
            this.销售单编辑器ToolStripMenuItem,
            this.销售单打印设置ToolStripMenuItem,
            this.银行卡设置ToolStripMenuItem,
            this.商品附属资料设置ToolStripMenuItem,
            this.促销管理ToolStripMenuItem});
            this.基础设置ToolStripMenuItem.Name = "基础设置ToolStripMenuItem";
            this.基础设置ToolStripMenuItem.Text = "基础设置";
            // 
            // 门店任务设置ToolStripMenuItem
            // 
            this.门店任务设置ToolStripMenuItem.Name = "门店任务设置ToolStripMenuItem";
            this.门店任务设置ToolStripMenuItem.Text = "门店任务设置";
            this.门店任务设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenStoreSalesTargetSettingsTypeOne);
            // 
            // 营业员任务设置ToolStripMenuItem
            // 
            this.营业员任务设置ToolStripMenuItem.Name = "营业员任务设置ToolStripMenuItem";
            this.营业员任务设置ToolStripMenuItem.Text = "营业员任务设置";
            this.营业员任务设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenStoreSalesTargetSettingsTypeZero);
            // 
            // 商场提成设置ToolStripMenuItem
            // 
            this.商场提成设置ToolStripMenuItem.Name = "商场提成设置ToolStripMenuItem";
            this.商场提成设置ToolStripMenuItem.Text = "商场提成设置";
            this.商场提成设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenMallCommissionSettings);
            // 
            // 营业员提成设置ToolStripMenuItem
            // 
            this.营业员提成设置ToolStripMenuItem.Name = "营业员提成设置ToolStripMenuItem";
            this.营业员提成设置ToolStripMenuItem.Text = "营业员提成设置";
            this.营业员提成设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenSalesStaffCommissionSettings);
            // 
            // 销售单编辑器ToolStripMenuItem
            // 
            this.销售单编辑器ToolStripMenuItem.Name = "销售单编辑器ToolStripMenuItem";
            this.销售单编辑器ToolStripMenuItem.Text = "销售单编辑器";
            this.销售单编辑器ToolStripMenuItem.Click += new System.EventHandler(this.OpenSalesOrderEditor);
            // 
            // 销售单打印设置ToolStripMenuItem
            // 
            this.销售单打印设置ToolStripMenuItem.Name = "销售单打印设置ToolStripMenuItem";
            this.销售单打印设置ToolStripMenuItem.Text = "销售单打印设置";
            this.销售单打印设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenSalesPrintSettings);
            // 
            // 银行卡设置ToolStripMenuItem
            // 
            this.银行卡设置ToolStripMenuItem.Name = "银行卡设置ToolStripMenuItem";
            this.银行卡设置ToolStripMenuItem.Text = "银行卡设置";
            this.银行卡设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenBankCardSettings);
            // 
            // 商品附属资料设置ToolStripMenuItem
            // 
            this.商品附属资料设置ToolStripMenuItem.Name = "商品附属资料设置ToolStripMenuItem";
            this.商品附属资料设置ToolStripMenuItem.Text = "商品附属资料设置";
            this.商品附属资料设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenProductAttributeSettings);
            // 
            // 促销管理ToolStripMenuItem
            // 
            this.促销管理ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.长期不优惠商品设置ToolStripMenuItem,
            this.单品优惠设置ToolStripMenuItem,
            this.会员优惠设置ToolStripMenuItem,
            this.促销手段列表ToolStripMenuItem});
            this.促销管理ToolStripMenuItem.Name = "促销管理ToolStripMenuItem";
            this.促销管理ToolStripMenuItem.Text = "促销管理";
            // 
            // 长期不优惠商品设置ToolStripMenuItem
            // 
            this.长期不优惠商品设置ToolStripMenuItem.Name = "长期不优惠商品设置ToolStripMenuItem";
            this.长期不优惠商品设置ToolStripMenuItem.Text = "长期不优惠商品设置";
            this.长期不优惠商品设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenLongTermNoDiscountSettings);
            // 
            // 单品优惠设置ToolStripMenuItem
            // 
            this.单品优惠设置ToolStripMenuItem.Name = "单品优惠设置ToolStripMenuItem";
            this.单品优惠设置ToolStripMenuItem.Text = "单品优惠设置";
            this.单品优惠设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenSingleItemDiscountSettings);
            // 
            // 会员优惠设置ToolStripMenuItem
            // 
            this.会员优惠设置ToolStripMenuItem.Name = "会员优惠设置ToolStripMenuItem";
            this.会员优惠设置ToolStripMenuItem.Text = "会员优惠设置";
            this.会员优惠设置ToolStripMenuItem.Click += new System.EventHandler(this.OpenMemberDiscountSettings);
            // 
            // 促销手段列表ToolStripMenuItem
            // 
            this.促销手段列表ToolStripMenuItem.Name = "促销手段列表ToolStripMenuItem";
            this.促销手段列表ToolStripMenuItem.Text = "促销手段列表";
            this.促销手段列表ToolStripMenuItem.Click += new System.EventHandler(this.OpenPromotionMethodList);
            // 
            // 赠品管理ToolStripMenuItem
            // 
            this.赠品管理ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.赠品资料管理ToolStripMenuItem,
            this.赠品入库ToolStripMenuItem,
            this.赠品调拨ToolStripMenuItem,
            this.赠品退厂ToolStripMenuItem,
            this.赠品报损ToolStripMenuItem,
            this.赠品库存查询ToolStripMenuItem,
            this.赠品进出情况查询ToolStripMenuItem,
            this.赠品赠送与销售报表ToolStripMenuItem});
            this.赠品管理ToolStripMenuItem.Name = "赠品管理ToolStripMenuItem";
            this.赠品管理ToolStripMenuItem.Text = "赠品管理";
            // 
            // 赠品资料管理ToolStripMenuItem
            // 
            this.赠品资料管理ToolStripMenuItem.Name = "赠品资料管理ToolStripMenuItem";
            this.赠品资料管理ToolStripMenuItem.Text = "赠品资料管理";
            this.赠品资料管理ToolStripMenuItem.Click += new System.EventHandler(this.OpenGiftMasterData);
            // 
            // 赠品入库ToolStripMenuItem
            // 
            this.赠品入库ToolStripMenuItem.Name = "赠品入库ToolStripMenuItem";
            this.赠品入库ToolStripMenuItem.Text = "赠品入库";
            this.赠品入库ToolStripMenuItem.Click += new System.EventHandler(this.OpenGiftStockIn);
            // 
            // 赠品调拨ToolStripMenuItem
            // 
            this.赠品调拨ToolStripMenuItem.Name = "赠品调拨ToolStripMenuItem";
            this.赠品调拨ToolStripMenuItem.Text = "赠品调拨";
            this.赠品调拨ToolStripMenuItem.Click += new System.EventHandler(this.OpenGiftTransfer);
            // 
            // 赠品退厂ToolStripMenuItem
            // 
            this.赠品退厂ToolStripMenuItem.Name = "赠品退厂ToolStripMenuItem";
            this.赠品退厂ToolStripMenuItem.Text = "赠品退厂";
            this.赠品退厂ToolStripMenuItem.Click += new System.EventHandler(this.OpenGiftReturnToVendor);
            // 
            // 赠品报损ToolStripMenuItem
            // 
            this.赠品报损ToolStripMenuItem.Name = "赠品报损ToolStripMenuItem";
            this.赠品报损ToolStripMenuItem.Text = "赠品报损";
            this.赠品报损ToolStripMenuItem.Click += new System.EventHandler(this.OpenGiftWriteOff);
            // 
            // 赠品库存查询ToolStripMenuItem
            // 
            this.赠品库存查询ToolStripMenuItem.Name = "赠品库存查询ToolStripMenuItem";
            this.赠品库存查询ToolStripMenuItem.Text = "赠品库存查询";
            this.赠品库存查询ToolStripMenuItem.Click += new System.EventHandler(this.OpenGiftStockQuery);
            // 
            // 赠品进出情况查询ToolStripMenuItem
            // 
            this.赠品进出情况查询ToolStripMenuItem.Name = "赠品进出情况查询ToolStripMenuItem";
            this.赠品进出情况查询ToolStripMenuItem.Text = "赠品进出情况查询";
            this.赠品进出情况查询ToolStripMenuItem.Click += new System.EventHandler(this.OpenGiftMovementQuery);
            // 
            // 赠品赠送与销售报表ToolStripMenuItem
            // 
            this.赠品赠送与销售报表ToolStripMenuItem.Name = "赠品赠送与销售报表ToolStripMenuItem";
            this.赠品赠送与销售报表ToolStripMenuItem.Text = "赠品赠送与销售报表";
            this.赠品赠送与销售报表ToolStripMenuItem.Click += new System.EventHandler(this.OpenGiftGivingSalesReport);
            // 
            // 帮助ToolStripMenuItem
            // 
            this.帮助ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.licenseMenuItem,
            this.renewMenuItem,
            this.registerMenuItem,
            this.websiteMenuItem});
            this.帮助ToolStripMenuItem.Name = "帮助ToolStripMenuItem";
            this.帮助ToolStripMenuItem.Text = "帮助";
            // 
            // licenseMenuItem
            // 
            this.licenseMenuItem.Name = "licenseMenuItem";
            this.licenseMenuItem.Text = "软件授权";
            // 
            // renewMenuItem
            // 
            this.renewMenuItem.Name = "renewMenuItem";
            this.renewMenuItem.Text = "服务续费";
            // 
            // registerMenuItem
            // 
            this.registerMenuItem.Name = "registerMenuItem";
            this.registerMenuItem.Text = "产品注册";
            // 
            // websiteMenuItem
            // 
            this.websiteMenuItem.Name = "websiteMenuItem";
            this.websiteMenuItem.Text = "官方网站";
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.系统管理ToolStripMenuItem,
            this.日常业务ToolStripMenuItem,
            this.inventory,
            this.销售查询ToolStripMenuItem,
            this.库存查询ToolStripMenuItem,
            this.统计分析ToolStripMenuItem,
            this.customerMenuItem,
            this.基础设置ToolStripMenuItem,
            this.赠品管理ToolStripMenuItem,
            this.帮助ToolStripMenuItem});
            this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.mainMenuStrip.Name = "WLaboqitQl";
            this.mainMenuStrip.Size = new System.Drawing.Size(1024, 25);
            this.mainMenuStrip.TabIndex = 0;
            // 
            // DockPanel
            // 
            this.DockPanel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TimeBarLabel,
            this.CompanyNameBarLabel,
            this.VersionTipBarLabel,
            this.RundateLabelLabel,
            this.ThankInfoBarLabel,
            this.RundateBarLabel,
            this.SeparatorBarLabel,
            this.UserNameBarLabel,
            this.UserNameTipBarLabel,
            this.UserCodeBarLabel,
            this.UserCodeTipBarLabel});
            this.DockPanel.Location = new System.Drawing.Point(0, 706);
            this.DockPanel.Name = "DockPanel";
            this.DockPanel.Size = new System.Drawing.Size(1024, 22);
            this.DockPanel.TabIndex = 1;
            // 
            // TimeBarLabel
            // 
            this.TimeBarLabel.Name = "TimeBarLabel";
            this.TimeBarLabel.Text = "日期:";
            // 
            // CompanyNameBarLabel
            // 
            this.CompanyNameBarLabel.Name = "CompanyNameBarLabel";
            this.CompanyNameBarLabel.Text = "";
            // 
            // VersionTipBarLabel
            // 
            this.VersionTipBarLabel.Name = "VersionTipBarLabel";
            this.VersionTipBarLabel.Text = "";
            // 
            // RundateLabelLabel
            // 
            this.RundateLabelLabel.Name = "RundateLabelLabel";
            this.RundateLabelLabel.Text = "";
            // 
            // ThankInfoBarLabel
            // 
            this.ThankInfoBarLabel.Name = "ThankInfoBarLabel";
            this.ThankInfoBarLabel.Text = "";
            // 
            // RundateBarLabel
            // 
            this.RundateBarLabel.Name = "RundateBarLabel";
            this.RundateBarLabel.Text = "";
            // 
            // SeparatorBarLabel
            // 
            this.SeparatorBarLabel.Name = "SeparatorBarLabel";
            this.SeparatorBarLabel.Text = "|";
            // 
            // UserNameBarLabel
            // 
            this.UserNameBarLabel.Name = "UserNameBarLabel";
            this.UserNameBarLabel.Text = "";
            // 
            // UserNameTipBarLabel
            // 
            this.UserNameTipBarLabel.Name = "UserNameTipBarLabel";
            this.UserNameTipBarLabel.Text = "用户名:";
            // 
            // UserCodeBarLabel
            // 
            this.UserCodeBarLabel.Name = "UserCodeBarLabel";
            this.UserCodeBarLabel.Text = "";
            // 
            // UserCodeTipBarLabel
            // 
            this.UserCodeTipBarLabel.Name = "UserCodeTipBarLabel";
            this.UserCodeTipBarLabel.Text = "工号:";
            // 
            // demoToolStrip
            // 
            this.demoToolStrip.ImageScalingSize = new System.Drawing.Size(48, 48);
            this.demoToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.demoButton1,
            this.demoButton2,
            this.demoButton3,
            this.demoButton4,
            this.demoButton5,
            this.demoButton6,
            this.demoButton7,
            this.demoButton8,
            this.demoButton9});
            this.demoToolStrip.Name = "demoToolStrip";
            this.demoToolStrip.TabIndex = 2;
            // 
            // demoButton1
            // 
            this.demoButton1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.demoButton1.Name = "demoButton1";
            this.demoButton1.Size = new System.Drawing.Size(52, 52);
            // 
            // demoButton2
            // 
            this.demoButton2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.demoButton2.Name = "demoButton2";
            this.demoButton2.Size = new System.Drawing.Size(52, 52);
            // 
            // demoButton3
            // 
            this.demoButton3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.demoButton3.Name = "demoButton3";
            this.demoButton3.Size = new System.Drawing.Size(52, 52);
            // 
            // demoButton4
            // 
            this.demoButton4.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.demoButton4.Name = "demoButton4";
            this.demoButton4.Size = new System.Drawing.Size(52, 52);
            // 
            // demoButton5
            // 
            this.demoButton5.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.demoButton5.Name = "demoButton5";
            this.demoButton5.Size = new System.Drawing.Size(52, 52);
            // 
            // demoButton6
            // 
            this.demoButton6.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.demoButton6.Name = "demoButton6";
            this.demoButton6.Size = new System.Drawing.Size(52, 52);
            // 
            // demoButton7
            // 
            this.demoButton7.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.demoButton7.Name = "demoButton7";
            this.demoButton7.Size = new System.Drawing.Size(52, 52);
            // 
            // demoButton8
            // 
            this.demoButton8.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.demoButton8.Name = "demoButton8";
            this.demoButton8.Size = new System.Drawing.Size(52, 52);
            // 
            // demoButton9
            // 
            this.demoButton9.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.demoButton9.Name = "demoButton9";
            this.demoButton9.Size = new System.Drawing.Size(52, 52);
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.ImageScalingSize = new System.Drawing.Size(48, 48);
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainButton1,
            this.mainButton2,
            this.mainButton3,
            this.mainButton4,
            this.mainButton5,
            this.mainButton6,
            this.mainButton7,
            this.mainButton8,
            this.mainButton9});
            this.mainToolStrip.Name = "mainToolStrip";
            this.mainToolStrip.TabIndex = 2;
            // 
            // mainButton1
            // 
            this.mainButton1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mainButton1.Name = "mainButton1";
            this.mainButton1.Size = new System.Drawing.Size(52, 52);
            // 
            // mainButton2
            // 
            this.mainButton2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mainButton2.Name = "mainButton2";
            this.mainButton2.Size = new System.Drawing.Size(52, 52);
            // 
            // mainButton3
            // 
            this.mainButton3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mainButton3.Name = "mainButton3";
            this.mainButton3.Size = new System.Drawing.Size(52, 52);
            // 
            // mainButton4
            // 
            this.mainButton4.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mainButton4.Name = "mainButton4";
            this.mainButton4.Size = new System.Drawing.Size(52, 52);
            // 
            // mainButton5
            // 
            this.mainButton5.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mainButton5.Name = "mainButton5";
            this.mainButton5.Size = new System.Drawing.Size(52, 52);
            // 
            // mainButton6
            // 
            this.mainButton6.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mainButton6.Name = "mainButton6";
            this.mainButton6.Size = new System.Drawing.Size(52, 52);
            // 
            // mainButton7
            // 
            this.mainButton7.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mainButton7.Name = "mainButton7";
            this.mainButton7.Size = new System.Drawing.Size(52, 52);
            // 
            // mainButton8
            // 
            this.mainButton8.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mainButton8.Name = "mainButton8";
            this.mainButton8.Size = new System.Drawing.Size(52, 52);
            // 
            // mainButton9
            // 
            this.mainButton9.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mainButton9.Name = "mainButton9";
            this.mainButton9.Size = new System.Drawing.Size(52, 52);
            // 
            // demoPanel
            // 
            this.demoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.demoPanel.Name = "demoPanel";
            this.demoPanel.Size = new System.Drawing.Size(1024, 30);
            this.demoPanel.TabIndex = 3;
            // 
            // mainPanel
            // 
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(1024, 30);
            this.mainPanel.TabIndex = 3;
            // 
            // quickLinkPanel
            // 
            this.quickLinkPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.quickLinkPanel.Controls.Add(this.websiteButton);
            this.quickLinkPanel.Controls.Add(this.serviceTelIcon);
            this.quickLinkPanel.Controls.Add(this.serviceTelLabel);
            this.quickLinkPanel.Controls.Add(this.supportQQIcon);
            this.quickLinkPanel.Controls.Add(this.supportQQLabel);
            this.quickLinkPanel.Name = "quickLinkPanel";
            this.quickLinkPanel.Size = new System.Drawing.Size(360, 30);
            this.quickLinkPanel.TabIndex = 4;
            // 
            // websiteButton
            // 
            this.websiteButton.Location = new System.Drawing.Point(0, 3);
            this.websiteButton.Name = "websiteButton";
            this.websiteButton.Size = new System.Drawing.Size(24, 24);
            this.websiteButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // serviceTelIcon
            // 
            this.serviceTelIcon.Location = new System.Drawing.Point(28, 3);
            this.serviceTelIcon.Name = "serviceTelIcon";
            this.serviceTelIcon.Size = new System.Drawing.Size(24, 24);
            this.serviceTelIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // serviceTelLabel
            // 
            this.serviceTelLabel.Location = new System.Drawing.Point(56, 3);
            this.serviceTelLabel.Name = "serviceTelLabel";
            this.serviceTelLabel.Size = new System.Drawing.Size(130, 24);
            this.serviceTelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // supportQQIcon
            // 
            this.supportQQIcon.Location = new System.Drawing.Point(190, 3);
            this.supportQQIcon.Name = "supportQQIcon";
            this.supportQQIcon.Size = new System.Drawing.Size(24, 24);
            this.supportQQIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // supportQQLabel
            // 
            this.supportQQLabel.Location = new System.Drawing.Point(218, 3);
            this.supportQQLabel.Name = "supportQQLabel";
            this.supportQQLabel.Size = new System.Drawing.Size(130, 24);
            this.supportQQLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dockPanel1
            // 
            this.dockPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel1.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingMdi;
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.Theme = new UIForm.对话框.PlainDockTheme();
            this.dockPanel1.TabIndex = 5;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 728);
            this.Controls.Add(this.quickLinkPanel);
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.demoPanel);
            this.Controls.Add(this.mainToolStrip);
            this.Controls.Add(this.demoToolStrip);
            this.Controls.Add(this.DockPanel);
            this.Controls.Add(this.mainMenuStrip);
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MdiForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.DockPanel.ResumeLayout(false);
            this.DockPanel.PerformLayout();
            this.demoToolStrip.ResumeLayout(false);
            this.demoToolStrip.PerformLayout();
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.quickLinkPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStripMenuItem 系统管理ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 操作权限管理ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem serverConfigMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsChangeStyle;
        private System.Windows.Forms.ToolStripMenuItem tsHelpTipCheckbox;
        private System.Windows.Forms.ToolStripMenuItem tsmidctrl;
        private System.Windows.Forms.ToolStripMenuItem toolbar;
        private System.Windows.Forms.ToolStripMenuItem tsCal;
        private System.Windows.Forms.ToolStripMenuItem 日常业务ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sales;
        private System.Windows.Forms.ToolStripMenuItem purchaseOdd;
        private System.Windows.Forms.ToolStripMenuItem backGoldOdd;
        private System.Windows.Forms.ToolStripMenuItem orderOdd;
        private System.Windows.Forms.ToolStripMenuItem purchaseOrder;
        private System.Windows.Forms.ToolStripMenuItem recycleStockGoldOdd;
        private System.Windows.Forms.ToolStripMenuItem 商品损溢单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 顾客首饰维修ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 修理项目设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 填写首饰修理单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 修理单送修ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 顾客取货ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 首饰修理记录查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 提货卡ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 制作提货卡ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 提货卡出库ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 提货卡查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 图片导入ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 标签打印ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 标签设计器ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 仓库配码ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 服务收费项目ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 单品金价工费调整ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品成本调整ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品维修出库ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品维修入库ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dingdanshengchan;
        private System.Windows.Forms.ToolStripMenuItem dingdanshengchanhuizong;
        private System.Windows.Forms.ToolStripMenuItem enumRuku;
        private System.Windows.Forms.ToolStripMenuItem weaveroll;
        private System.Windows.Forms.ToolStripMenuItem weaveroll1;
        private System.Windows.Forms.ToolStripMenuItem generateProducts;
        private System.Windows.Forms.ToolStripMenuItem WFPrint;
        private System.Windows.Forms.ToolStripMenuItem inventory;
        private System.Windows.Forms.ToolStripMenuItem 日常点数ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品盘点准备ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 使用扫描枪进行盘点ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 盘点数据导入ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 生成差额盘点表ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 盘点记录查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 销售查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品销售记录查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 时段销售汇总表ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 销售日报ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 销售月报ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品兑换汇总ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品回收汇总ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 旧料回收明细ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 支付方式统计ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 任务完成情况ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 营业员业绩统计ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 收银员日结单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 销售日结单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 营业员主副推明细ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 营业员提成统计ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商场提成统计ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem productSales;
        private System.Windows.Forms.ToolStripMenuItem stockSales;
        private System.Windows.Forms.ToolStripMenuItem 库存查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品即时库存ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品资料查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 柜组商品进出帐ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 单品历次进出情况查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 滞销商品查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 采购入库汇总ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品收发登记帐ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 结存商品明细单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 库存预警设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 库存预警查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 统计分析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 月结ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 综合业务明细报表ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品进销存月报表ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 同期销售对比ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 销售统计分析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 部门销售分析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 部门月销售表ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 库存结构分析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 库龄结构分析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 销售结构分析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 品牌销售统计ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品分类进销存统计ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品进销存分析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 款号进销存分析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 群体消费贡献统计ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lvgbreportforms;
        private System.Windows.Forms.ToolStripMenuItem fanweaveroll;
        private System.Windows.Forms.ToolStripMenuItem fansMonth;
        private System.Windows.Forms.ToolStripMenuItem fanenumStock;
        private System.Windows.Forms.ToolStripMenuItem customerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 会员资料管理ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 会员消费排名ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem memberLevelMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pointsRuleMenuItem;
        private System.Windows.Forms.ToolStripMenuItem memberUpgradeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem memberCardPasswordMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 基础设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 门店任务设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 营业员任务设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商场提成设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 营业员提成设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 销售单编辑器ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 销售单打印设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 银行卡设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 商品附属资料设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 促销管理ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 长期不优惠商品设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 单品优惠设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 会员优惠设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 促销手段列表ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 赠品管理ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 赠品资料管理ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 赠品入库ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 赠品调拨ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 赠品退厂ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 赠品报损ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 赠品库存查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 赠品进出情况查询ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 赠品赠送与销售报表ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 帮助ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem licenseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem registerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem websiteMenuItem;
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.StatusStrip DockPanel;
        private System.Windows.Forms.ToolStripStatusLabel TimeBarLabel;
        private System.Windows.Forms.ToolStripStatusLabel CompanyNameBarLabel;
        private System.Windows.Forms.ToolStripStatusLabel VersionTipBarLabel;
        private System.Windows.Forms.ToolStripStatusLabel RundateLabelLabel;
        private System.Windows.Forms.ToolStripStatusLabel ThankInfoBarLabel;
        private System.Windows.Forms.ToolStripStatusLabel RundateBarLabel;
        private System.Windows.Forms.ToolStripStatusLabel SeparatorBarLabel;
        private System.Windows.Forms.ToolStripStatusLabel UserNameBarLabel;
        private System.Windows.Forms.ToolStripStatusLabel UserNameTipBarLabel;
        private System.Windows.Forms.ToolStripStatusLabel UserCodeBarLabel;
        private System.Windows.Forms.ToolStripStatusLabel UserCodeTipBarLabel;
        private System.Windows.Forms.ToolStrip demoToolStrip;
        private System.Windows.Forms.ToolStrip mainToolStrip;
        private System.Windows.Forms.ToolStripButton demoButton1;
        private System.Windows.Forms.ToolStripButton demoButton2;
        private System.Windows.Forms.ToolStripButton demoButton3;
        private System.Windows.Forms.ToolStripButton demoButton4;
        private System.Windows.Forms.ToolStripButton demoButton5;
        private System.Windows.Forms.ToolStripButton demoButton6;
        private System.Windows.Forms.ToolStripButton demoButton7;
        private System.Windows.Forms.ToolStripButton demoButton8;
        private System.Windows.Forms.ToolStripButton demoButton9;
        private System.Windows.Forms.ToolStripButton mainButton1;
        private System.Windows.Forms.ToolStripButton mainButton2;
        private System.Windows.Forms.ToolStripButton mainButton3;
        private System.Windows.Forms.ToolStripButton mainButton4;
        private System.Windows.Forms.ToolStripButton mainButton5;
        private System.Windows.Forms.ToolStripButton mainButton6;
        private System.Windows.Forms.ToolStripButton mainButton7;
        private System.Windows.Forms.ToolStripButton mainButton8;
        private System.Windows.Forms.ToolStripButton mainButton9;
        private System.Windows.Forms.Panel demoPanel;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Panel quickLinkPanel;
        private System.Windows.Forms.PictureBox websiteButton;
        private System.Windows.Forms.PictureBox serviceTelIcon;
        private System.Windows.Forms.Label serviceTelLabel;
        private System.Windows.Forms.PictureBox supportQQIcon;
        private System.Windows.Forms.Label supportQQLabel;
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel1;
    }
}
