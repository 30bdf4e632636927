/*
 * Opens the application's child windows from MainForm, one small event handler per report,
 * settings or business screen, each with the (object, EventArgs) signature so it can be wired to a
 * menu item or button event. Most handlers just call this.ShowChildWindow<T>(this, true), leaving
 * creation and placement to that shared method. The others get an instance from
 * Utility.SingletonForm<T>.CreateInstance and may set its Type property or hand it the main menu
 * strip. Several then choose between a floating window and docking into dockPanel1, based on
 * SystemConfig.IsDockingMdi() and the form's border style. The handlers share no state apart from
 * MainForm's cursor, dockPanel1 and mainMenuStrip.
 */
using System;
using System.Windows.Forms;

using Utility;
using SystemConfignamespace;


namespace ManagerServer
{
    public partial class MainForm : Form
    {
        #region 促销管理 2396
        #region -- 长期不优惠商品设置 abcq --
        /// <summary>
        /// Typical handler: the only thing that varies between handlers of this shape is the form
        /// type argument, and this is passed as the first argument. Opening a new screen this way
        /// means adding a handler like this one and attaching it to the control's event.
        /// </summary>
        private void OpenLongTermNoDiscountSettings(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.基础设置.促销管理.Form_长期不优惠商品设置>(this, true);
        }
        #endregion
        #region -- 单品优惠设置 aaaq --

        /// <summary>
        /// Passes the same pair of arguments as every other ShowChildWindow call in this file, so
        /// these screens are opened under identical rules and differ only by form type.
        /// </summary>
        private void OpenSingleItemDiscountSettings(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.基础设置.促销管理.Form_单品优惠设置>(this, true);
        }
        #endregion
        #region -- 会员优惠设置 aaak --
        private void OpenMemberDiscountSettings(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.基础设置.促销管理.Form_会员优惠设置>(this, true);
        }
        #endregion
        #region -- 促销手段列表 abcm --
        private void OpenPromotionMethodList(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.基础设置.促销管理.Form_促销手段列表>(this, true);
        }

        #endregion
        #endregion
        #region -- 统计分析 t1 --
        #region   -- 统计分析--销售分析类 2 --
        #region -- 月结 aegq --
        /// <summary>
        /// Statistics handlers begin here; all of them take their form types from the UIForm.统计分析
        /// namespace.
        /// </summary>
        private void OpenMonthlyClosingReport(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_月结>(this, true);
        }
        #endregion 
        #endregion
        #region -- 商品进销存统计分析类 3 --
        #region -- 综合业务报表 acg --
        private void OpenComprehensiveTransactionDetailReport(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_综合业务明细报表>(this, true);
        }
        #endregion
        #region -- 商品进销存月报表 aey --
        private void OpenProductStockMonthlyReport(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_商品进销存月报表>(this, true);
        }

        #endregion
        #region -- 商品分析 2 --
        #region --同期销售对比 azzp--
        /// <summary>
        /// Handlers inside the nested regions are flat private methods like the rest, so the region
        /// nesting affects only how the source is laid out, not behaviour.
        /// </summary>
        private void OpenSamePeriodSalesComparison(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_同期销售对比>(this, true);
        }
        #endregion
        #region --销售统计分析 alxp--
        private void OpenSalesStatisticsAnalysis(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_销售统计分析>(this, true);
        }
        #endregion
        #endregion

        #region   -- 统计分析--进销存分析类 2 --
        #region -- 部门销售分析 --
        private void OpenDepartmentSalesAnalysis(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_部门销售分析>(this, true);
        }
        #endregion
        #region -- 部门月销售表 nllp --
        private void OpenDepartmentMonthlySalesReport(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_部门月销售表>(this, true);
        }
        #endregion
        #region -- 库存结构分析 ahxp --
        private void OpenInventoryStructureAnalysis(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_库存结构分析>(this, true);
        }
        #endregion
        #region -- 库龄结构分析 apl --
        private void OpenStockAgeStructureAnalysis(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_库龄结构分析>(this, true);
        }
        #endregion
        #region -- 销售结构分析 bapg --
        private void OpenSalesStructureAnalysis(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_销售结构分析>(this, true);
        }
        #endregion
        #region -- 品牌销售统计 di --
        private void OpenBrandSalesStatistics(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_品牌销售统计>(this, true);
        }
        #endregion
        #region -- 商品分类进销存统计 dvi --
        private void OpenCategoryStockStatistics(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_商品分类进销存统计>(this, true);
        }
        #endregion
        #region -- 商品进销存分析 ai --
        private void OpenProductStockAnalysis(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_商品进销存分析>(this, true);
        }
        #endregion
        #region -- 款号进销存分析 lai --
        private void OpenStyleNumberStockAnalysis(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_款号进销存分析>(this, true);
        }
        #endregion
        #region -- 群体消费贡献统计 di --
        private void OpenGroupConsumptionContributionStatistics(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.统计分析.Form_群体消费贡献统计>(this, true);
        }
        #endregion
        #endregion

        #endregion
        #endregion
        #region -- 客户管理 s2 -- 
        #region -- 会员消费排名 qjqq --
        /// <summary>
        /// This region and the later customer-management region both open forms from UIForm.客户管理.
        /// Handlers are split between them only by where they sit in the source.
        /// </summary>
        private void OpenMemberSpendingRanking(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.客户管理.Form_会员消费排名>(this, true);
        }
        #endregion
        #endregion
        #region -- 销售查询 j3_ --
        #region -- 商品销售记录查询 qcqrl --
        /// <summary>
        /// This region holds two handlers, and the second one opens a different form from the one
        /// named in the region heading.
        /// </summary>
        private void OpenProductSalesRecordQuery(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_商品销售记录查询>(this, true);
        }
        private void OpenTimeSlotSalesSummary(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_时段销售汇总表>(this, true);
        }
        #endregion
        #region -- 销售日报 abnl --
        /// <summary>
        /// Opens Form_销售日报 in mode 0. It bypasses ShowChildWindow so it can set Type on the
        /// instance before that instance is shown.
        /// </summary>
        private void OpenDailySalesReportTypeZero(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor stays on MainForm while the form is created and shown, because
                // form construction can take noticeable time. The finally block below always
                // resets it.
                this.Cursor = Cursors.WaitCursor;
                // The second argument is true here, as in the ShowChildWindow calls. The setup
                // handlers further down pass false instead.
                UIForm.销售查询.Form_销售日报 f = Utility.SingletonForm<UIForm.销售查询.Form_销售日报>.CreateInstance(this, true);
                // Type is assigned on every call, after CreateInstance returns, so whichever
                // instance comes back carries the mode of the handler that ran last. For example,
                // this handler followed by OpenDailySalesReportTypeOne leaves Type at 1.
                f.Type = 0;

                // The form floats when docking mode is off, or when its border is FixedDialog even
                // with docking on. Example: docking on and border Sizable takes the else branch
                // and docks the form. Docking on with border FixedDialog calls Show and Activate
                // instead.
                if (!SystemConfig.IsDockingMdi() || f.FormBorderStyle == System.Windows.Forms.FormBorderStyle.FixedDialog)
                {
                    // Activate comes after Show so the window, whether newly shown or already
                    // open, is brought to the front and gets focus.
                    f.Show();
                    f.Activate();
                }
                else
                {
                    // Docking mode: the form is shown into dockPanel1 instead of as a separate
                    // window, and no Activate call is made on this path.
                    f.Show(dockPanel1);
                }
            }
            catch (Exception err)
            {
            }
            finally
            {
                // Runs on success and after a caught exception alike, so the cursor can never stay
                // stuck on the wait cursor. Exceptions from creating or showing the form are
                // caught above and do not reach the caller.
                this.Cursor = Cursors.Default;
            } 
        }
        #endregion
        #region -- 销售查询月报 pel --

        /// <summary>
        /// Same form class and same steps as OpenDailySalesReportTypeZero, apart from Type = 1.
        /// Both menu entries therefore reach Form_销售日报, and that form tells them apart by Type.
        /// </summary>
        private void OpenDailySalesReportTypeOne(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                UIForm.销售查询.Form_销售日报 f = Utility.SingletonForm<UIForm.销售查询.Form_销售日报>.CreateInstance(this, true);
                // The value 1 is the only difference from the mode-0 handler. Any change to how
                // Type is handled must be matched in both handlers.
                f.Type = 1;

                if (!SystemConfig.IsDockingMdi() || f.FormBorderStyle == System.Windows.Forms.FormBorderStyle.FixedDialog)
                {
                    f.Show();
                    f.Activate();
                }
                else
                {
                    f.Show(dockPanel1);
                }
            }
            catch (Exception err)
            {
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion
        #region -- 商品兑换汇总 --
        /// <summary>
        /// Sales-query handlers from here to the end of the region use plain ShowChildWindow calls,
        /// with no Type, cursor handling or try block.
        /// </summary>
        private void OpenProductExchangeSummary(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_商品兑换汇总>(this, true);
        }
        #endregion
        #region -- 商品回收汇总 --
        private void OpenProductRecycleSummary(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_商品回收汇总>(this, true);
        }
        #endregion
        #region -- 旧料回收明细 --
        private void OpenOldMaterialRecycleDetail(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_旧料回收明细>(this, true);
        }
        #endregion
        #region -- 支付方式统计 --
        private void OpenPaymentMethodStatistics(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_支付方式统计>(this, true);
        }
        #endregion
        #region -- 任务完成情况 --
        private void OpenTaskCompletionStatus(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_任务完成情况>(this, true);
        }
        #endregion
        #region -- 营业员业绩统计 --
        private void OpenSalesStaffPerformanceStatistics(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_营业员业绩统计>(this, true);
        }
        #endregion
        #region -- 收银员日结单 --
        /// <summary>
        /// The cashier and sales daily-closing screens are two separate form classes, each opened
        /// by its own handler.
        /// </summary>
        private void OpenCashierDailyClosing(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_收银员日结单>(this, true);
        }
        #endregion
        #region -- 销售日结单 --
        private void OpenSalesDailyClosing(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_销售日结单>(this, true);
        }
        #endregion
        #region -- 营业员主副推明细 --
        private void OpenSalesStaffMainSecondaryDetail(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_营业员主副推明细>(this, true);
        }
        #endregion
        #region -- 营业员提成统计 --
        private void OpenSalesStaffCommissionStatistics(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_营业员提成统计>(this, true);
        }
        #endregion
        #region -- 商场提成统计 --
        private void OpenMallCommissionStatistics(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.销售查询.Form_商场提成统计>(this, true);
        }
        #endregion
        #endregion
        #region -- 库存查询 jjgs -- 
        #region -- 商品即时库存 aqr --
        /// <summary>
        /// Inventory-query handlers take their form types from UIForm.库存查询.
        /// </summary>
        private void OpenProductRealTimeStock(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.库存查询.Form_商品即时库存>(this, true);
        }
        #endregion
        #region -- 商品资料查询 aett --
        private void OpenProductInfoQuery(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.库存查询.Form_商品资料查询>(this, true);
        }
        #endregion
        #region -- 柜组商品进出帐 aetr --
        private void OpenCounterProductInOutLedger(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.库存查询.Form_柜组商品进出帐>(this, true);
        }
        #endregion
        #region -- 单品历次进出情况查询 aewn --
        private void OpenSingleItemInOutHistoryQuery(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.库存查询.Form_单品历次进出情况查询>(this, true);
        }
        #endregion
        #region -- 滞销商品查询 alq --
        private void OpenSlowMovingProductQuery(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.库存查询.Form_滞销商品查询>(this, true);
        }
        #endregion
        #region -- 采购入库汇总 bq --
        private void OpenPurchaseStockInSummary(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.库存查询.Form_采购入库汇总>(this, true);
        }
        #endregion
        #region -- 商品收发登记帐 baq --
        private void OpenProductReceiptIssueLedger(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.库存查询.Form_商品收发登记帐>(this, true);
        }
        #endregion
        #region -- 结存商品明细单 --
        private void OpenClosingStockDetail(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.库存查询.Form_结存商品明细单>(this, true);
        }
        #endregion
        #region -- 库存预警设置 daw --
        /// <summary>
        /// Settings and query for the stock warning are separate forms, opened by this handler and
        /// by OpenStockWarningQuery.
        /// </summary>
        private void OpenStockWarningSettings(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.库存查询.Form_库存预警设置>(this, true);
        }
        #endregion
        #region -- 库存预警查询 raw --
        private void OpenStockWarningQuery(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.库存查询.Form_库存预警查询>(this, true);
        }
        #endregion
        #endregion
        #region -- 日常业务 ss -- 
        #region -- 商品损溢单 dbabc --
        /// <summary>
        /// Daily-business handlers take their form types from UIForm.日常业务 and its sub-namespaces,
        /// such as 顾客首饰维修, 提货卡 and 日常盘点.
        /// </summary>
        private void OpenProductLossGainVoucher(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.Form_商品损溢单>(this, true);
        }

        #endregion
        #region -- 顾客首饰维修 dbaedc --

        #region -- 修理项目设置 --
        /// <summary>
        /// Gets the form from SingletonForm with false as the second argument. Unlike the handlers
        /// that check the docking mode, it always calls Show and Activate, so the form never docks
        /// into dockPanel1 whatever IsDockingMdi returns.
        /// </summary>
        private void OpenRepairItemSettings(object sender, EventArgs e)
        {
            UIForm.日常业务.顾客首饰维修.Form_修理项目设置 f = Utility.SingletonForm<UIForm.日常业务.顾客首饰维修.Form_修理项目设置>.CreateInstance(this, false);

            f.Show();
            f.Activate();
        }
        #endregion
        #region -- 填写首饰修理单 --
        /// <summary>
        /// The jewelry repair steps are separate forms with separate handlers. Nothing here
        /// enforces an order between filling in, sending out and customer pickup.
        /// </summary>
        private void OpenJewelryRepairOrder(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.顾客首饰维修.Form_填写首饰修理单>(this, true);
        }
        #endregion
        #region -- 修理单送修 -- 
        private void OpenRepairOrderSendIn(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.顾客首饰维修.Form_修理单送修>(this, true);
        }
        #endregion
        #region -- 顾客取货 --
        private void OpenCustomerPickup(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.顾客首饰维修.Form_顾客取货>(this, true);
        }
        #endregion
        #region -- 首饰修理记录查询 --
        private void OpenJewelryRepairRecordQuery(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.顾客首饰维修.Form_首饰修理记录查询>(this, true);
        }
        #endregion
        #endregion
        #region -- 提货卡 dbap --

        #region -- 制作提货卡 --
        /// <summary>
        /// The pickup card screens are three independent handlers, with no shared state between
        /// them in this class.
        /// </summary>
        private void OpenPickupCardCreation(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.提货卡.Form_制作提货卡>(this, true);
        }
        #endregion
        #region -- 提货卡出库 --
        private void OpenPickupCardCheckout(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.提货卡.Form_提货卡出库>(this, true);
        }
        #endregion
        #region -- 提货卡查询 --
        private void OpenPickupCardQuery(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.提货卡.Form_提货卡查询>(this, true);
        }
        #endregion
        #endregion
        #region -- 图片导入 daf --
        private void OpenImageImport(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.Form_图片导入>(this, true);
        }
        #endregion
        #region -- 标签打印 dmi --
        private void OpenLabelPrinting(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.Form_标签打印>(this, true);
        }
        #endregion
        #region -- 仓库配码 eganb --

        /// <summary>
        /// Opens no form at all and only shows a fixed message box. Any event wired to it gives the
        /// user a notice instead of a screen.
        /// </summary>
        private void ShowNoticeMessage(object sender, EventArgs e)
        {
            MessageBox.Show("功能维护中");
        }
        #endregion
        #region -- 服务设置收费项目 s3c -- 
        private void OpenServiceChargeItems(object sender, EventArgs e)
        {
            // Same pattern as OpenRepairItemSettings: SingletonForm with false, then always Show
            // and Activate, with no docking check.
            UIForm.基础设置.Form_服务收费项目 f = Utility.SingletonForm<UIForm.基础设置.Form_服务收费项目>.CreateInstance(this, false);

            f.Show();
            f.Activate();
        }
        #endregion
        #endregion
        #region -- 标签设计器 s3d -- 
        private void OpenLabelDesigner(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.标签设计器.Form_标签设计器>(this, true);
        }
        #endregion
        #region -- 基础设置 s3d -- 
        #region -- 门店任务设置 s3b --
        /// <summary>
        /// Opens Form_门店销售任务设置 with Type = 1. OpenStoreSalesTargetSettingsTypeZero opens the same
        /// class with Type = 0, so the two regions differ only in that value.
        /// </summary>
        private void OpenStoreSalesTargetSettingsTypeOne(object sender, EventArgs e)
        {
            // This handler has no try/catch and no wait cursor, unlike the daily-report handlers.
            // An exception here reaches the caller of the event handler.
            UIForm.基础设置.Form_门店销售任务设置 f = Utility.SingletonForm<UIForm.基础设置.Form_门店销售任务设置>.CreateInstance(this, false);
            f.Type = 1;

            // The docking rule is the same as in OpenDailySalesReportTypeZero: the form floats
            // when docking is off or its border is FixedDialog, and otherwise docks into
            // dockPanel1.
            if (!SystemConfig.IsDockingMdi() || f.FormBorderStyle == System.Windows.Forms.FormBorderStyle.FixedDialog)
            {
                f.Show();
                f.Activate();
            }
            else
            {
                f.Show(dockPanel1);
            }
        }
        #endregion 
        #region -- 营业员任务设置 s3b --
        /// <summary>
        /// Mirror of OpenStoreSalesTargetSettingsTypeOne with Type = 0. As there, Type is set on
        /// the returned instance before the show-or-dock decision.
        /// </summary>
        private void OpenStoreSalesTargetSettingsTypeZero(object sender, EventArgs e)
        {
            UIForm.基础设置.Form_门店销售任务设置 f = Utility.SingletonForm<UIForm.基础设置.Form_门店销售任务设置>.CreateInstance(this, false);
            f.Type = 0;

            if (!SystemConfig.IsDockingMdi() || f.FormBorderStyle == System.Windows.Forms.FormBorderStyle.FixedDialog)
            {
                f.Show();
                f.Activate();
            }
            else
            {
                f.Show(dockPanel1);
            }
        }
        #endregion 
        #region -- 商场提成设置 s3b --
        private void OpenMallCommissionSettings(object sender, EventArgs e)
        {
            // Uses SingletonForm with false and no docking check, so this commission-settings form
            // always opens as a floating window. The staff commission settings handler below uses
            // ShowChildWindow instead.
            UIForm.基础设置.Form_商场提成设置 f = Utility.SingletonForm<UIForm.基础设置.Form_商场提成设置>.CreateInstance(this, false);

            f.Show();
            f.Activate();
        }
        #endregion
        #region -- 营业员提成设置 s3b --
        private void OpenSalesStaffCommissionSettings(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.基础设置.Form_营业员提成设置>(this, true);
        }
        #endregion
        #region -- 销售单编辑器 s3ba --
        private void OpenSalesOrderEditor(object sender, EventArgs e)
        {
            // This form type is in UIForm.报表设计器, although its handler sits in the basic-settings
            // region.
            this.ShowChildWindow<UIForm.报表设计器.Form_销售单编辑器>(this, true);
        }
        #endregion
        #region -- 销售单打印设置 alq --
        private void OpenSalesPrintSettings(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.基础设置.Form_销售单打印设置>(this, true);
        }
        #endregion
        #region -- 银行卡设置 as --
        private void OpenBankCardSettings(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.基础设置.Form_银行卡设置>(this, true);
        }
        #endregion
        #region -- 基础设置--商品附属资料设置 --
        private void OpenProductAttributeSettings(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.基础设置.Form_商品附属资料设置>(this, true);
        }
        #endregion
        #endregion
        #region -- 商品价格管理 szz1s3p98r -- 
        /// <summary>
        /// The price, cost and repair handlers below are not grouped under a shared parent region
        /// and follow the same one-line ShowChildWindow pattern.
        /// </summary>
        private void OpenSingleItemGoldPriceAdjustment(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.商品价格管理.Form_单品金价工费调整>(this, true);
        }
        #endregion
        #region -- 商品成本调整 vllkpeo -- 
        private void OpenProductCostAdjustment(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.Form_商品成本调整>(this, true);
        }
        #endregion
        #region -- 商品维修出库 wiiegrg -- 
        private void OpenProductRepairIssue(object sender, EventArgs e)
        {
            // Form_商品维修出库 is referenced directly under the UIForm namespace, while its receipt
            // counterpart in OpenProductRepairReceipt is under UIForm.日常业务.
            this.ShowChildWindow<UIForm.Form_商品维修出库>(this, true);
        }
        #endregion
        #region -- 商品维修入库 wiiegrg -- 
        private void OpenProductRepairReceipt(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.Form_商品维修入库>(this, true);
        }
        #endregion
        #region -- 日常点数 -- 

        /// <summary>
        /// Stocktaking steps: counting, preparation, scanner counting, data import, difference
        /// sheet generation and record query. Each is a separate handler, and this class enforces
        /// no order between them.
        /// </summary>
        private void OpenDailyCounting(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.日常盘点.Form_日常点数>(this, true);
        }
        #endregion
        #region -- 商品盘点准备 ppwj -- 
        private void OpenProductCountPreparation(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.日常盘点.Form_商品盘点准备>(this, true);
        }

        #endregion
        #region -- 使用扫描枪进行盘点 dwruano -- 

        /// <summary>
        /// Scanner counting is opened like any other screen here. Any device handling is left to
        /// the form it opens.
        /// </summary>
        private void OpenScannerCounting(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.日常盘点.Form_使用扫描枪进行盘点>(this, true);
        }

        #endregion
        #region -- 盘点数据导入 dsdjjw -- 

        private void OpenCountDataImport(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.日常盘点.Form_盘点数据导入>(this, true);
        }

        #endregion
        #region -- 生成差额盘点表 sgdna -- 

        private void OpenDifferenceCountSheetGeneration(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.日常盘点.Form_生成差额盘点表>(this, true);
        }
        #endregion
        #region -- 盘点记录查询 zyciw -- 

        private void OpenCountRecordQuery(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.日常业务.日常盘点.Form_盘点记录查询>(this, true);
        }
        #endregion

        #region -- 系统管理 s2be -- 
        #region -- 操作权限管理 s2bi --
        private void OpenOperationPermissionManagement(object sender, EventArgs e)
        {
            // Uses SingletonForm with false, like the other setup forms, but still applies the
            // docking check below.
            UIForm.系统管理.Form_操作权限管理 f = Utility.SingletonForm<UIForm.系统管理.Form_操作权限管理>.CreateInstance(this, false);
            // mainMenuStrip is handed to the form before the docking decision and before any Show, so
            // the form has it from its first display.
            f.menuStrip_normal = this.mainMenuStrip;
            // The same float-or-dock rule as the other docking handlers. It is applied after
            // menuStrip_normal is set, so both branches show a form that already holds the menu
            // strip.
            if (!SystemConfig.IsDockingMdi() || f.FormBorderStyle == System.Windows.Forms.FormBorderStyle.FixedDialog)
            {
                f.Show();
                f.Activate();
            }
            else
            {
                f.Show(dockPanel1);
            }
        }
        #endregion
        #endregion   

        #region -- 赠品管理 daqw -- 
        #region -- 赠品资料管理 abc --
        /// <summary>
        /// Gift-management handlers take their form types from UIForm.赠品管理. Each screen, from
        /// master data through stock movements to reports, opens independently.
        /// </summary>
        private void OpenGiftMasterData(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.赠品管理.Form_赠品资料管理>(this, true);
        }
        #endregion
        #region -- 赠品入库 zpr -- 
        private void OpenGiftStockIn(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.赠品管理.Form_赠品入库>(this, true);
        }
        #endregion
        #region -- 赠品调拨 zpdb --
        private void OpenGiftTransfer(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.赠品管理.Form_赠品调拨>(this, true);
        }
        #endregion
        #region -- 赠品退厂 zptc --
        private void OpenGiftReturnToVendor(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.赠品管理.Form_赠品退厂>(this, true);
        }
        #endregion
        #region -- 赠品报损 zpbs --
        /// <summary>
        /// Write-off and return-to-vendor are separate forms, each with its own handler.
        /// </summary>
        private void OpenGiftWriteOff(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.赠品管理.Form_赠品报损>(this, true);
        }
        #endregion
        #region -- 赠品库存查询 zpkc --
        private void OpenGiftStockQuery(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.赠品管理.Form_赠品库存查询>(this, true);
        }
        #endregion
        #region -- 赠品进出情况查询 zpjc --
        private void OpenGiftMovementQuery(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.赠品管理.Form_赠品进出情况查询>(this, true);
        }
        #endregion
        #region -- 赠品赠送与销售报表 zphk --
        private void OpenGiftGivingSalesReport(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.赠品管理.Form_赠品赠送与销售报表>(this, true);
        }
        #endregion
        #endregion
        #region -- 客户管理 wfq -- 
        #region -- 会员等级设置 asg --
        /// <summary>
        /// Second customer-management region. Its forms come from UIForm.客户管理, except
        /// OpenMemberMasterData.
        /// </summary>
        private void OpenMemberLevelSettings(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.客户管理.Form_会员等级设置>(this, true);
        }
        #endregion
        #region -- 积分规则设置 reg -- 
        private void OpenPointsRuleSettings(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.客户管理.Form_积分规则设置>(this, true);
        }
        #endregion
        #region -- 会员升级设置 bg --
        private void OpenMemberUpgradeSettings(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.客户管理.Form_会员升级设置>(this, true);
        }
        #endregion
        #region -- 会员资料管理 agr --
        private void OpenMemberMasterData(object sender, EventArgs e)
        {
            // Form_会员资料管理 is referenced directly under UIForm, not under UIForm.客户管理 like the
            // other forms in this region.
            this.ShowChildWindow<UIForm.Form_会员资料管理>(this, true);
        }
        #endregion
        #region -- 修改会员卡密码 agf --
        /// <summary>
        /// Last handler in the file. It uses the same ShowChildWindow call as most others, so
        /// password-change behaviour lives entirely in the form it opens.
        /// </summary>
        private void OpenMemberCardPasswordChange(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.客户管理.Form_修改会员卡密码>(this, true);
        }
        #endregion
        #endregion
    }
}
