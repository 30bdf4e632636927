/*
 * Validates and saves a stock-in bill entered in the form's grid. iscompleted checks the header
 * fields and every row, and stops at the first problem it finds. It also sets nextWareNumber from
 * the largest item code, and may set PfKs15nQS0Z, orderedGoodsAdded and QL8s1LQEpwS.
 * dataGridViewToXml then cleans each row in place, picks the bill number, and sends the bill head
 * plus the grid XML to AddWare with PfKs15nQS0Z. After a successful save it may create a payable,
 * prints the bill, sends row images to the shop and clears the grid. IS_RIGHT_KH2 and
 * IS_PASSWARECODE wrap controller lookups of codes that already exist.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Data;
namespace UIForm
{
    /// <summary>
    /// 录入商品窗口
    /// </summary>
    public partial class Form_商品入库 : UIForm.对话框.BaseForm
    {
        /// <summary>
        /// 数据入库
        /// </summary>
        /// <param name="exmsg"></param>
        /// <returns></returns>
        bool dataGridViewToXml(out string exmsg)
        {
            // exmsg starts empty, so a caller gets a blank message when no step fills it in.
            exmsg = "";
            int waretype = GetWareTypeCode();
            bool success = false;
            try
            {
                // The loop stops at Count - 1, so the last row, the grid's new-row placeholder, is
                // skipped. Each pass rewrites cell values and Tags of its row in place, before the
                // grid is serialized further down.
                for (int i = 0; i < dataGridView.Rows.Count - 1; i++)
                {
                    //金额要加单位
                    string fee_content = dataGridView.Rows[i].Cells[fee.Index].Value + "";
                    // The regex removes digits, the dot, upper-case letters and the other
                    // characters listed in the class, so the unit text stays. For example "12.5元"
                    // becomes "元", and that is stored as the fee cell's Tag.
                    string fee_clean = Regex.Replace(fee_content, @"[:@.<>{}'~!#%*+/\)\(\][^-a-z0-9A-Z_]", "");
                    if ((dataGridView.Rows[i].Cells[fee.Index].Tag + "") != fee_clean)
                        dataGridView.Rows[i].Cells[feeunit.Index].Value = dataGridView.Rows[i].Cells[fee.Index].Tag;
                    dataGridView.Rows[i].Cells[fee.Index].Tag = fee_clean;

                    // This is the same clean-and-compare step as for fee, applied to the sale fee
                    // and its unit column.
                    string salefee_content = dataGridView.Rows[i].Cells[salefee.Index].Value + "";
                    string salefee_clean = Regex.Replace(salefee_content, @"[:@.<>{}'~!#%*+/\)\(\][^-a-z0-9A-Z_]", "");
                    if ((dataGridView.Rows[i].Cells[salefee.Index].Tag + "") != salefee_clean)
                        dataGridView.Rows[i].Cells[salefeeunit.Index].Value = dataGridView.Rows[i].Cells[salefee.Index].Tag;
                    dataGridView.Rows[i].Cells[salefee.Index].Tag = salefee_clean;

                    dataGridView.Rows[i].Cells[sstonename.Index].Tag = null;//将tag置空,以便员工返回此处，需要动态填写底石形状
                    // The amount is parsed here only so that GetPriceType can use it when the row
                    // has no cached price type yet.
                    double Amount = Utility.StringConvert.str2double(dataGridView.Rows[i].Cells[amount.Index].Value + "");

                    string saletype = dataGridView.Rows[i].Cells[salepricemode.Index].Tag + "";
                    // rowid's Tag holds the price type worked out from amount and sale price mode.
                    // A Tag set on an earlier pass is kept, so the result is not worked out again
                    // here.
                    if (dataGridView.Rows[i].Cells[rowid.Index].Tag == null)
                    {                      
                        dataGridView.Rows[i].Cells[rowid.Index].Tag = GetPriceType(Amount, saletype);
                    }
                    // There are three cases for the image cell: an existing file is copied into
                    // the configured image folder; a missing bare file name is pointed at that
                    // folder; a missing path that has a folder part is left as typed.
                    string imagepath = dataGridView.Rows[i].Cells[imagesavepath.Index].Value + "";
                    if (!string.IsNullOrEmpty(imagepath))
                    {
                        if (System.IO.File.Exists(imagepath))
                        {
                            // The destination keeps only the file name, so two source files with
                            // the same name end up at one destination path.
                            string destpath = SystemConfignamespace.SystemConfig.imagesavepath + "\\" + Path.GetFileName(imagepath);
                            // The copy is skipped when the file already sits at the destination,
                            // because copying a file onto itself with File.Copy throws.
                            if (!imagepath.Equals(destpath))
                            {
                                try
                                {
                                    // The copy overwrites an existing file. The cell is set to the
                                    // new path only when the copy succeeds; a failed copy is
                                    // swallowed and the cell keeps the source path.
                                    System.IO.File.Copy(imagepath, destpath,true);
                                    dataGridView.Rows[i].Cells[imagesavepath.Index].Value = destpath;
                                }
                                catch (Exception) { }
                            }
                        }
                        else
                        {
                            if (Path.GetFileName(imagepath) == imagepath)//如果只是一个文件名,应保存于默认文件夹
                            {
                                string defaultpath = SystemConfignamespace.SystemConfig.imagesavepath + "\\" + Path.GetFileName(imagepath);
                                // Only the cell text changes here; for a bare name nothing is
                                // checked on disk.
                                dataGridView.Rows[i].Cells[imagesavepath.Index].Value = defaultpath;
                            }
                        }

                    }
                }
                // The bill number comes from one of three sources, in this order: the manual text
                // box, the number of the bill being edited, or a new number from MakeBillnum for
                // today's date. MakeBillnum may also fill exmsg.
                if (checkBox_manualbillnum.Checked)
                {
                    wareInBillnum = textBox_billnum.Text.Trim();
                }
                else if (editingBill)
                {
                    wareInBillnum = EditBillnum;
                }
                else
                {

                    wareInBillnum = UIForm.Controller.SysBillMakerController.MakeBillnum(SystemDicts.BillType.商品入库, DateTime.Now.ToString("yyyy-MM-dd"), out exmsg);
                }
                // An empty number means a blank manual entry, a blank edit number or a failed
                // generation. The method returns false before anything is sent, but the row
                // changes above stay in the grid.
                if (string.IsNullOrEmpty(wareInBillnum))
                {
                    Utility.DialogUtil.Show("编号生成失败，请检查流水控制界面");
                    return false;
                }
                string billdataseqid;
                // An edited bill reuses editBillSeqId, and a new bill gets a fresh GUID. The same
                // id goes into the head text and is also passed to AddWare on its own.
                if (editingBill)
                {
                    billdataseqid = editBillSeqId;
                }
                else
                {
                    billdataseqid = Guid.NewGuid().ToString();
                }
                // The payload is the head text, a caret, then the grid XML. It is built after the
                // row loop, so the grid already holds the cleaned fee Tags and moved image paths.
                string xmldata = BuildBillHead(billdataseqid) + "^" + Utility.DataGridViewToXml.GetDgvToXml(dataGridView);
                // AddWare hands back the final receipt number through wareInBillnum, and the later
                // steps use that value.
                success=UIForm.Controller.WareInInfoController.AddWare(PfKs15nQS0Z, comboBox_counter.SelectedValue + "", 
                    xmldata, out wareInBillnum, out exmsg,billdataseqid, checkBox_manualbillnum.Checked);
                // Everything in this block runs only after AddWare reports success. On failure the
                // method returns false with AddWare's exmsg, and the grid keeps its rows.
                if (success)
                {
                    if (checkBox_nextwarenumber.Checked)   //补算理论到账号
                    {
                        ShowNextWareNumber();
                    }
                    RemoteClassAgent.LocalRPCProxyer.WriteLog(string.Format("柜台:内部商品入库程序已新增单号为{0}的单据", wareInBillnum));
                    //有金额，转到相关类型
                    if (payableAmount != 0)
                    {
                        // Any nonzero payableAmount, positive or negative, opens the payable
                        // dialog. The amount is pre-filled with "N2", for example 1234.5 becomes
                        // "1,234.50" under a comma-grouping culture.
                        UIForm.日常业务.Form_生成应付款 payForm = new UIForm.日常业务.Form_生成应付款();
                        payForm.PayMoney = payableAmount.ToString("N2");
                        payForm.Remark = "入库单" + comboBox_supplier.Text + "保存成功时生成的应付款";

                        // The payment uses the dialog's PayMoney and Remark, which the user may
                        // have edited. Cancelling skips the payment and does not change the save's
                        // success.
                        if (payForm.ShowDialog() == DialogResult.OK)
                        {
                            xmldata = BuildPayMoneyData(wareInBillnum, payForm.PayMoney, payForm.Remark);
                            // A failed payment is logged and shown, but success stays true. exmsg
                            // now holds the payment error instead of AddWare's message.
                            bool paid = UIForm.Controller.AccountController.PayMoney(comboBox_counter.SelectedValue + "", xmldata, out exmsg);
                            if (paid)
                            {
                                RemoteClassAgent.LocalRPCProxyer.WriteLog(string.Format("柜台:内部商品入库程序已生成应付款{0}？", payForm.PayMoney));
                            }
                            else
                            {
                                RemoteClassAgent.LocalRPCProxyer.WriteLog(string.Format("柜台:内部商品入库程序生成应付款{0}失败？", payForm.PayMoney));
                                Utility.DialogUtil.Show("生成应付款金额失败：" + exmsg);
                            }
                        }
                    }

                    //打印
                    UIForm.日常业务.Form_入库单据打印 printForm = new UIForm.日常业务.Form_入库单据打印(this, wareInBillnum);
                    // The print form gets the live grid, not a snapshot, so it must be shown
                    // before the grid is cleared below.
                    printForm.billno = wareInBillnum;
                    printForm.countername = comboBox_counter.Text;
                    printForm.factoryname = comboBox_supplier.Text;
                    printForm.indate = dateTimePicker_indate.Value.ToString("yyyy-MM-dd");
                    printForm.dataGrid = this.dataGridView;
                    printForm.ShowDialog();

                    //传送新增货品图片至柜台 
                    string shopcode = UIForm.Controller.ShopInfoController.GetShopByCounter(comboBox_counter.SelectedValue+"",out exmsg);  //获取门市编码，供发送文件指定发给门市
                    int imgtype = 1;                        //图片格式，自定义，1表示门市自制
                    // imgtype is 2 when unittype is "1" and 1 for every other unit type.
                    if (SystemConfignamespace.SystemConfig.unittype == "1")
                    {
                        imgtype = 2;
                    }
                    else
                    {
                        imgtype =  1;                       //图片格式，自定义，1表示门市自制
                    }
                    int rowIndex = 0;
                    string code, imgpath;
                    // The same Count - 1 bound skips the placeholder row. Each row that has an
                    // image path sends its own command, for example
                    // "imgtype=1&warecode=A0001&file=<path>", to the shop found above.
                    for (rowIndex = 0; rowIndex < dataGridView.Rows.Count - 1; rowIndex++)
                    {
                        imgpath = (dataGridView.Rows[rowIndex].Cells[imagesavepath.Index].Value + "");
                        if (!string.IsNullOrEmpty(imgpath))
                        {
                            code = dataGridView.Rows[rowIndex].Cells[warecode.Index].Value + "";
                            string cmdparam = string.Format("imgtype={0}&warecode={1}&file={2}", imgtype, code, imgpath);
                            UIForm.Controller.CmdController.SendFileCmd(UIForm.Controller.CmdController.PackageTypeDefine.OTHERCMD_IMGTOCLIENT
                                , cmdparam, shopcode, 2, out exmsg);//2.发图片至指定端(按条发送,一条一发);    
                        }
                    }
                    // The grid is cleared only after printing and image sending, because both read
                    // its rows. ResetToNewBill is called like an event handler, with null sender
                    // and args.
                    dataGridView.Rows.Clear();//清空明细
                    ResetToNewBill(null, null);
                }
                
            }
            catch (Exception ex)
            {
                // Any exception is reported here, and the method returns success as it stood. So
                // an error thrown after AddWare succeeded, for example while printing, still
                // returns true.
                exmsg = ex.Message;
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
          
            return success;
        }

        /// <summary>
        /// 查看款号规则
        /// </summary>
        /// <param name="warecode"></param>
        /// <param name="midstyle"></param>
        /// <param name="designer"></param>
        /// <param name="er"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        bool IS_RIGHT_KH2(string warecode, string midstyle, string designer, string er, string version, string gaweight)
        {
            DataRow drChk;
            string status = "";
            // No result table, or an empty one, means the code is not in use yet, so it is
            // accepted.
            DataTable dtChk = UIForm.Controller.WareInInfoController.IsExistWarecode(warecode, out status);
            if (dtChk == null || dtChk.Rows.Count == 0)  //没有重复,成功
            {
                return true;
            }
            // Only the first returned row is looked at. Any status other than 1 rejects the code.
            if (Utility.StringConvert.str2int8(dtChk.Rows[0]["status"].ToString()) != 1) //不是已确认
            {
                return false;
            }
            else
            {
                // When the stored row's status is 1, its five fields are compared below as exact,
                // case-sensitive strings.
                drChk = dtChk.Rows[0];
            }
            //检查中三段款号是否重复
            if (  //款号相同，再判断版号----
                midstyle != drChk["midstyle"].ToString() ||
                designer != drChk["designer"].ToString() ||
                er != drChk["er"].ToString() ||
                version != drChk["version"].ToString() ||
                gaweight != drChk["gaweight"].ToString()
                )
            {
                // Any field that differs rejects the code. For example the same code with a
                // different version is refused.
                return false;
            }
            // When all five fields match, reusing the code is allowed.
            return true;
        }

        /// <summary>
        /// 条码重复性检查
        /// </summary>
        /// <param name="wareinfo">商品条码集,以xml格式串行</param>
        /// <returns></returns>
        bool IS_PASSWARECODE(string wareinfo, out string returnmsg)
        {
            returnmsg = string.Empty;
            try
            {
                // The controller's answer is returned as it is, and returnmsg carries its detail
                // text for the caller to parse.
                bool exist = UIForm.Controller.WareInInfoController.IsAlreadyExistWare(wareinfo, out returnmsg);
                return exist;
            }
            catch (Exception)
            {
                // An exception returns false and leaves returnmsg empty. iscompleted therefore
                // treats it like "no match" and skips its half-bead checks.
                return false;
            }
        }
        /// <summary>
        /// 是否完成了必录信息
        /// </summary>
        /// <returns></returns>
        bool iscompleted()
        {
            // waretype picks the row rules below: 0 requires a weight, 1 may require prices, and
            // 0, 2 and 3 check the base price.
            int waretype = GetWareTypeCode();
            int i;
            // The header is checked in order: counter, supplier, ware type. The first empty field
            // shows a message, gets focus and stops the check.
            if (comboBox_counter.Text.Trim().Length == 0)
            {
                Utility.DialogUtil.Show("请选择柜台信息", "提示信息");
                comboBox_counter.Focus();
                return false;
            }
            if (comboBox_supplier.Text.Trim().Length == 0)
            {
                Utility.DialogUtil.Show("请输入厂名", "提示信息");
                comboBox_supplier.Focus();
                return false;
            }

            if (comboBox_waretype.Text.Trim().Length == 0)
            {
                Utility.DialogUtil.Show("请选择商品类型", "提示信息");
                comboBox_waretype.Focus();
                return false;
            }
            // A grid holding only the new-row placeholder also counts as empty.
            if (dataGridView.Rows.Count == 0 || dataGridView.Rows[0].IsNewRow)
            {
                Utility.DialogUtil.Show("请输入入库明细", "提示信息");
                textBox_billnum.Focus();
                return false;
            }
            string exmsg;
            // A manual number must have at least 8 characters, start with "RK" and not exist yet,
            // and the user must confirm. The length test comes first, so Substring(0, 2) cannot
            // run past the end. "RK123456" passes the first two rules.
            if (checkBox_manualbillnum.Checked)
            {
                exmsg = textBox_billnum.Text.Trim();
                if (exmsg.Length < 8)
                {
                    Utility.DialogUtil.Show("入库单号长度太长或者太短");
                    textBox_billnum.Focus();
                    return false;
                }
                if (exmsg.Substring(0, 2) != "RK")
                {
                    Utility.DialogUtil.Show("单号格式不正确");
                    textBox_billnum.Focus();
                    return false;
                }
                if (UIForm.Controller.WareInInfoController.IsExistBillnum(exmsg))
                {
                    Utility.DialogUtil.Show("已经存在该单号的入库单，不能覆盖修改");
                    return false;
                }
                // Any answer other than Yes cancels without a message.
                if (Utility.DialogUtil.Question("该功能比较危险,请确保单号、柜台、厂名等无误后才操作，确定？", "提示信息") !=DialogResult.Yes)//继续
                {
                    return false;
                }
            }
            string code_end = "";
            string exmsg2;

            // codeIndex maps each code to the first row it appeared in. For example, equal codes
            // at row indexes 1 and 4 report "第5行和第2行". Two blank codes also count as a repeat, and
            // that case uses the material-name message.
            Dictionary<string, int> codeIndex = new Dictionary<string, int>();
            for (i = 0; i < dataGridView.Rows.Count - 1; i++)
            {
                exmsg2 = dataGridView.Rows[i].Cells[warecode.Index].Value + "";
                if (codeIndex.ContainsKey(exmsg2))
                {
                    int _repeatIndex = codeIndex[exmsg2];
                    if (!string.IsNullOrEmpty(exmsg2))
                        Utility.DialogUtil.Show(string.Format("第{0}行和第{1}行的条码重复,无法操作", i + 1, _repeatIndex + 1));
                    else
                        Utility.DialogUtil.Show(string.Format("第{0}行和第{1}行的物料名称重复,无法操作", i + 1, _repeatIndex + 1));                             
                    return false;
                }
                else
                    codeIndex.Add(exmsg2, i);               
            }
            //门市编码限制检查
            if (SystemConfignamespace.SystemConfig.limitcode)
            {
                int codelen = SystemConfignamespace.SystemConfig.shopcode.Length;
                if (SystemConfignamespace.SystemConfig.unittype == "1")
                {
                    // With unittype "1" outside netmode, each code must begin with shopcode or
                    // managershopcode. With a two-character shopcode, only the first two
                    // characters are compared.
                    if (!SystemConfignamespace.SystemConfig.netmode)
                    {
                        for (i = 0; i < dataGridView.Rows.Count - 1; i++)
                        {
                            exmsg2 = dataGridView.Rows[i].Cells[warecode.Index].Value + "";
                            if (exmsg2.Length < codelen ||
                                (exmsg2.Substring(0, codelen) != SystemConfignamespace.SystemConfig.shopcode
                                && exmsg2.Substring(0, codelen) != SystemConfignamespace.SystemConfig.managershopcode))
                            {
                                Utility.DialogUtil.Show(string.Format("该商品入库无效，请检查条码编号是否带门市编码{0}或{1}(第{2}行)",
                                                        SystemConfignamespace.SystemConfig.shopcode, SystemConfignamespace.SystemConfig.managershopcode, i + 1));
                                return false;
                            }
                        }
                    }
                }
                else if (SystemConfignamespace.SystemConfig.unittype == "2")
                {
                    // With unittype "2", a code that does not start with managershopcode asks the
                    // user. Yes only writes a log entry and leaves the loop, so later rows are not
                    // checked; No rejects the save. Other unit types skip the prefix rules.
                    for (i = 0; i < dataGridView.Rows.Count - 1; i++)
                    {
                        exmsg2 = dataGridView.Rows[i].Cells[warecode.Index].Value + "";
                        if (exmsg2.Length < codelen || exmsg2.Substring(0, codelen) != SystemConfignamespace.SystemConfig.managershopcode)
                        {
                            DialogResult r = Utility.DialogUtil.Question(string.Format("内部入库,该商品条码不是总公司编码{0}开头(第{1}行)，强制修改为总公司编码吗?", SystemConfignamespace.SystemConfig.managershopcode, i + 1), "提示信息");
                            if (r == DialogResult.Yes)
                            {
                                RemoteClassAgent.LocalRPCProxyer.WriteLog(string.Format("柜台:收银员{0}强制将条形码{1}修改为外部编码开头", Utility.LoginUser.UserCode, exmsg2));
                                break;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            //修改进入判断工费、件重是否符合规则
            if (!editingBill && checkBox_halfbeadrule.Checked)
            {
                //获取明细总件重和总件费
                string xmlstr = Utility.DataGridViewToXml.GetDgvToXml(dataGridView);
                string result;
                if (IS_PASSWARECODE(xmlstr, out result))
                {
                    int rowindex = Utility.StringConvert.str2int32(Utility.StringDealer.GetSubItemValue_sx(result, 0));     //入库单物料序号
                    int typeid = Utility.StringConvert.str2int32(Utility.StringDealer.GetSubItemValue_sx(result, 1));     //存到账物料编号
                    int count = Utility.StringConvert.str2int32(Utility.StringDealer.GetSubItemValue_sx(result, 2));     //数量

                    double amountvalue = Utility.StringConvert.str2double(dataGridView.Rows[rowindex].Cells[amount.Index].Value + "");
                    string saletype = dataGridView.Rows[rowindex].Cells[salepricemode.Index].Tag + "";      //取价方式:0-按件,1-按克,2-按计克重,3-按计件重,4-偏铺加工，5-深加工
                    // The price type is worked out again from that row's amount and price mode,
                    // and not read from the rowid Tag cache.
                    int pricetype = GetPriceType(amountvalue, saletype);

                    // Type id 128 always passes and sets QL8s1LQEpwS to "3". Price type 1 passes
                    // unless the count is 0.
                    if (pricetype == 1 || typeid == 128)//成品手镯盒可以通过       
                    {
                        if (typeid == 128)//手镯盒可以判断为金盒
                        {
                            QL8s1LQEpwS = "3";
                        }
                        else if (count == 0)   //成品手镯数量为0就无法入库
                        {
                            Utility.DialogUtil.Show("第" + (rowindex + 1) + "行货品成品手镯不能为0件，无法通过入库。", "提示信息");
                            dataGridView.CurrentCell = dataGridView.Rows[rowindex].Cells[warecode.Index];
                            return false;
                        }

                    }
                    else
                    {
                        // When codemode is 1, a rule break is refused outright. Otherwise the user
                        // may force it.
                        if (SystemConfignamespace.SystemConfig.codemode == 1)
                        {
                            Utility.DialogUtil.Show("第" + (rowindex + 1) + "行货品不符合半珠规则不能入库。约定：3cm以内加重建议不大于自身重量*30%;5cm以及以上加重不大于自身重量的30%，并且不超过十克。客户在不同门市半珠互换规定：3cm以内任何半珠都可以互换，5cm以上半珠之间只能金换金互换。目前已改为禁止入库。"
                            , "提示信息");
                            return false;
                        }
                        DialogResult answer = Utility.DialogUtil.Question("第" + (rowindex + 1) + "行货品不符合半珠规则不能入库,确定要强制入库吗？任何半珠都可以互换，5cm以上半珠之间只能金换金互换。",
                                    "提示信息");
                        if (answer != DialogResult.Yes)
                        {
                            dataGridView.CurrentCell = dataGridView.Rows[rowindex].Cells[warecode.Index];
                            return false;
                        }
                        else
                        {
                            // Forcing clears PfKs15nQS0Z, which dataGridViewToXml later passes to
                            // AddWare, and orderedGoodsAdded.
                            PfKs15nQS0Z = false;
                            orderedGoodsAdded = false;
                        }
                    }
                }
            }
            int _i;
            string warecodeOrstylename;       //条码或料编号
            string _saletype;                 //产品取价模式
            // The checks run row by row in a fixed order, and the first failure returns false.
            // Most of them move CurrentCell to the bad cell. Limits: code 1 to 30 characters,
            // certificate and stamp number at most 30, tag number at most 25.
            for (_i = 0; _i < dataGridView.Rows.Count - 1; _i++)
            {
                warecodeOrstylename = dataGridView.Rows[_i].Cells[warecode.Index].Value + "";
                if (string.IsNullOrEmpty(warecodeOrstylename) || warecodeOrstylename.Length > 30)
                {
                    Utility.DialogUtil.Show("第" + (_i + 1) + "行货品条码为空或者长度大于30，不符合将无法入库", "提示信息");
                    dataGridView.CurrentCell = dataGridView.Rows[_i].Cells[warecode.Index];//此行需要设置，否则下一行无法定位
                    return false;
                }
                if ((dataGridView.Rows[_i].Cells[certno.Index].Value + "").Length > 30)
                {
                    Utility.DialogUtil.Show("第" + (_i + 1) + "行货品证书编号长度不能大于30", "提示信息");
                    dataGridView.CurrentCell = dataGridView.Rows[_i].Cells[certno.Index];
                    return false;
                }
                if ((dataGridView.Rows[_i].Cells[styleno.Index].Value + "").Length > 30)
                {
                    Utility.DialogUtil.Show("第" + (_i + 1) + "行货品印章号码长度不能大于30", "提示信息");
                    dataGridView.CurrentCell = dataGridView.Rows[_i].Cells[styleno.Index];
                    return false;
                }
                if ((dataGridView.Rows[_i].Cells[quanhao.Index].Value + "").Length > 25)
                {
                    Utility.DialogUtil.Show("第" + (_i + 1) + "行货品标牌号长度不能大于25", "提示信息");
                    dataGridView.CurrentCell = dataGridView.Rows[_i].Cells[quanhao.Index];
                    return false;
                }
                // The stylename and classname Tags must parse to a positive number. A Tag that
                // does not parse to one fails the row.
                if (Utility.StringConvert.str2int32(dataGridView.Rows[_i].Cells[stylename.Index].Tag + "") <= 0)//款式
                {
                    Utility.DialogUtil.Show("第" + (_i + 1) + "行的物料名称无效", "提示信息");
                    dataGridView.CurrentCell = dataGridView.Rows[_i].Cells[0];

                    return false;
                }
                if (Utility.StringConvert.str2int32(dataGridView.Rows[_i].Cells[classname.Index].Tag + "") <= 0)//货品类型
                {
                    Utility.DialogUtil.Show("第" + (_i + 1) + "行输入的货品类型无效", "提示信息");
                    dataGridView.CurrentCell = dataGridView.Rows[_i].Cells[0];

                    return false;
                }
                // Only ware type 0 requires a positive weight.
                if (waretype == 0 &&
                Utility.StringConvert.str2double(dataGridView.Rows[_i].Cells[weight.Index].Value + "") <= 0)  //克重
                {
                    Utility.DialogUtil.Show("第" + (_i + 1) + "行货品克重不能是零", "提示信息");
                    return false;
                }
                if (waretype == 1)   //珠宝
                {
                    // With checkGoldInfo on, ware type 1 requires both the cost price and the
                    // single sale price to be nonzero. This message gives no row number.
                    if (checkGoldInfo)   //检查金料信息
                    {
                        if (Utility.StringConvert.str2double(dataGridView.Rows[_i].Cells[costprice.Index].Value + "") == 0 ||
                                                                Utility.StringConvert.str2double(dataGridView.Rows[_i].Cells[salepriceone.Index].Value + "") == 0)
                        {
                            Utility.DialogUtil.Show("货品进价和销售价不能是零");
                            return false;
                        }
                    }
                }
                _saletype = dataGridView.Rows[_i].Cells[salepricemode.Index].Tag + "";
                //检查基价
                switch (waretype)
                {
                    case 0:
                    case 2:
                    case 3:
                        // Ware type 0 always has its base price checked. Types 2 and 3 are checked
                        // unless the price mode Tag is "3".
                        if (waretype == 0 || _saletype != "3")
                        {
                            double goldprice = Utility.StringConvert.str2double2(dataGridView.Rows[_i].Cells[salegoldprice.Index].Value + "");
                            if (goldprice <= 0)
                            {
                                Utility.DialogUtil.Show("第" + (_i + 1) + "行货品基价未填写或者为零", "提示信息");
                                return false;
                            }
                            UIForm.对话框.DataSourceHelper goldpriceHelper = dataSourceUtil.GetDataSourceHelper(UIForm.Controller.DataSourceUtil.GoldPrice, false);
                            if (goldpriceHelper.SourceTable == null)
                            {
                                Utility.DialogUtil.Show("无法获取金价信息表", "提示信息");
                                return false;
                            }
                            // The price must exactly equal an entry in the gold price table. For
                            // example 350 passes only if a row with price=350 exists.
                            DataRow[] priceRows = goldpriceHelper.SourceTable.Select(string.Format("price={0}", goldprice));
                            if (priceRows.Length == 0)
                            {
                                Utility.DialogUtil.Show("第" + (_i + 1) + "行货品基价在基价列表中未找到", "提示信息");
                                return false;
                            }
                            // An empty Tag gets "dateinfo@SECUSER" from the first matching price
                            // row, and an existing Tag is kept unchanged.
                            if (dataGridView.Rows[_i].Cells[salegoldprice.Index].Tag == null)
                            {
                                dataGridView.Rows[_i].Cells[salegoldprice.Index].Tag =
                                    string.Format("{0}@{1}", priceRows[0]["dateinfo"].ToString(), priceRows[0]["SECUSER"].ToString());         //构建基价的历史信息
                            }
                        }
                        break;
                    default:
                        break;
                }
                // The quantity must parse to a whole number above zero.
                if (Utility.StringConvert.str2int32(dataGridView.Rows[_i].Cells[amount.Index].Value + "") <= 0)//数量
                {
                    Utility.DialogUtil.Show("第" + (_i + 1) + "行货品数量不能小于零", "提示信息");
                    return false;
                }
                exmsg2 = dataGridView.Rows[_i].Cells[warecode.Index].Value + "";
                // code_end keeps the largest code by string comparison, not by number. For example
                // "A99" beats "A100", because '9' sorts after '1'.
                if (string.Compare(exmsg2, code_end) > 0)                           //比上一次大就赋值代替
                    code_end = exmsg2;
            }

            try
            {
                //根据输入的码，查找理论到账号
                if (checkBox_nextwarenumber.Checked)
                {
                    // With the box ticked, a 12-character code takes its last four characters plus
                    // one, for example "...0057" gives 58. Shorter codes drop the shopcode-length
                    // prefix, so with a two-character shopcode "AB0123" gives 124.
                    if (code_end.Length == 12)        //记账号
                    {
                        string wareindex = code_end.Substring(code_end.Length - 4, 4);

                        nextWareNumber = Utility.StringConvert.str2int32(wareindex) + 1;
                    }
                    else                             //12位以下的码
                    {
                        int prefixlen = SystemConfignamespace.SystemConfig.shopcode.Length;   //判断第一段位数
                        if (code_end.Length >= 3)
                        {
                            string numpart = code_end.Substring(prefixlen, code_end.Length - prefixlen);
                            nextWareNumber = Utility.StringConvert.str2int32(numpart) + 1;             //后续数字  + 1 方为到账号
                        }
                        else
                        {
                            // Codes shorter than 3 characters are rejected here. Any exception
                            // from Substring or parsing is caught below instead.
                            Utility.DialogUtil.Show("条码编码有误,请检查编码", "提示信息");
                            return false;
                        }
                    }
                }
                else
                {
                    string numstr, otherstr;
                    numstr = string.Empty;
                    otherstr = string.Empty;
                    // When the checkbox is off, the digits in the code plus one give the next
                    // number; a code without digits leaves nextWareNumber unchanged.
                    Utility.StringDealer.ExtraNum(code_end, ref numstr, ref otherstr);
                    if (numstr.Length > 0)
                    {
                        nextWareNumber = Utility.StringConvert.str2int64(numstr) + 1;             //后续数字  + 1 方为到账号
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while computing the number is shown, but the method still returns
                // true, because all checks have already passed.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return true;
        }
    }
}
