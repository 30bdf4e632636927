/*
 * Loads an existing ware-in bill into the form for editing, keyed by EditBillnum. Header controls
 * are filled from the first row of the table returned by WareInInfoController.GetWareInSumBill.
 * The grid gets one row per record of the table from GetWareInDetailBillData. The billhasdata
 * field is set false when either table is null or empty, and true once both have rows. Most grid
 * cells get display text in Value and the matching id in Tag. Columns that may be absent from the
 * detail table are guarded with Columns.Contains, and wg_summary runs once after every row is
 * filled.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Utility;
using UIForm;
using System.Runtime.CompilerServices;
using UIForm.Controller;
using RemoteClassAgent;
using UIForm.对话框;
namespace UIForm
{
    public partial class Form_商品入库 : BaseForm
    {
        /// <summary>
        /// NoInlining keeps the JIT from inlining this method into its callers, so it always runs
        /// as its own stack frame.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void LoadEditData()
        {
            // With no bill number there is nothing to load, so the form and billhasdata are left
            // untouched.
            if (string.IsNullOrEmpty(EditBillnum)) { return; }

            // Each controller call writes its message into errinfo, and the second call overwrites
            // the first. This method never shows it; the dialog below uses a fixed text instead.
            string errinfo = "";
            // Only row 0 of this summary table is read below. Any further rows are ignored.
            DataTable detail = UIForm.Controller.WareInInfoController.GetWareInSumBill(this.EditBillnum, out errinfo);
            // A missing summary header ends loading without any dialog, unlike a missing detail
            // table, which shows one.
            if (detail == null || detail.Rows.Count == 0)
            {
                // billhasdata is cleared before returning, so other code reading it sees that no
                // bill was loaded.
                billhasdata = false;
                return;
            }

            // The detail lines are fetched only after the header has been found, and they use the
            // same bill number.
            DataTable dt_billdata = UIForm.Controller.WareInInfoController.GetWareInDetailBillData(this.EditBillnum, out errinfo);
            // Both null and zero rows count as failure. A bill with a header but no lines is
            // therefore reported as an error and not loaded.
            if (dt_billdata == null || dt_billdata.Rows.Count == 0)
            {
                billhasdata = false;
                Utility.DialogUtil.Show("获取销售单详情出错");
                return;
            }
            else
            {
                // billhasdata becomes true only at this point, so it is never true while any of
                // the header or grid filling below is still pending.
                billhasdata = true;
            }
            //time
            string _date = detail.Rows[0]["curdate"].ToString();
            // The date text is converted through StringConvert.Str2DateTime before being given to
            // the date picker.
            de_date.Value = Utility.StringConvert.Str2DateTime(_date);
            //customer
            this.cb_maincustomer.SelectedValue = detail.Rows[0]["customerno"].ToString();
            // The customer and first salesperson combos are chosen by SelectedValue, so these
            // codes must match the value members of the lists already bound to the combos.
            this.cb_salestaff1.SelectedValue = detail.Rows[0]["personno1"].ToString();


            // personno2 is optional in the summary table. When it is missing, cb_salestaff2 keeps
            // whatever value it already had.
            if (detail.Columns.Contains("personno2"))
            {//装载销售员2
                this.cb_salestaff2.SelectedValue = detail.Rows[0]["personno2"].ToString();
            }


            // sumbillrowid goes to the current-bill-number box and billrowid to the date-bill box.
            // The two row ids stay separate.
            tb_curbillnum.Text = detail.Rows[0]["sumbillrowid"].ToString();
	   
            // billrowid is read without a column check, so the summary table must contain it.
            tb_datebillnum.Text = detail.Rows[0]["billrowid"].ToString();

            // dealway is turned into a number and used as a list position, not a value; for
            // example, the text "2" selects the third item of cb_batchno_customer.
            cb_batchno_customer.SelectedIndex =Utility.StringConvert.str2int8( detail.Rows[0]["dealway"].ToString());//销售方式
            // Unlike the combos above, the POS control is matched by SelectedValue against the
            // POSid text.
            tb_posno.SelectedValue = detail.Rows[0]["POSid"].ToString();//POS机号                

            // sellway, like dealway, is treated as an index, so its number must fall inside the
            // item range of cb_sellway.
            cb_sellway.SelectedIndex = Utility.StringConvert.str2int8(detail.Rows[0]["sellway"].ToString());//销售方式            
            // The sell-way combo is disabled after being set, so the loaded value cannot be
            // changed in the form unless other code turns it back on.
            cb_sellway.Enabled = false;
            //日结单号&班组号
            this.gstrDateBillNo = detail.Rows[0]["datebillid"].ToString();
            // classesid is optional. When it is absent, tb_bzh keeps its previous text.
            if (detail.Columns.Contains("classesid"))
            {
                tb_bzh.Text = detail.Rows[0]["classesid"].ToString();//班组号  
            }

            
            #region -------- 销售明细数据  --------
            // Clearing first drops rows from any earlier load. It also makes each new row's index
            // equal the loop counter, which the loop relies on.
            dataGridView.Rows.Clear();

            // One grid row is built for each detail record, in the order the table returns them.
            for (int li_i = 0; li_i < dt_billdata.Rows.Count; li_i++)
            {
                // Rows.Add() with no arguments inserts one row before the new-row placeholder and
                // returns its index.
                int row_index = dataGridView.Rows.Add();
                // Defaults are applied to the fresh row before any field from the record is
                // written, so every assignment below overrides a default.
                SetRowDefValue(dataGridView.Rows[row_index]);


                // The row-number cell's colour is set through row_index, while all later writes
                // use li_i. Because the grid was just cleared, both refer to the same row.
                dataGridView.Rows[row_index].Cells["rowid"].Style.ForeColor = Color.Red;


                // The row number shown is 1-based; for example, the third record (li_i = 2)
                // displays 3.
                dataGridView.Rows[li_i].Cells["rowid"].Value = li_i + 1;
                // The ownerid of each record is kept in the Tag of the row-number cell.
                dataGridView.Rows[li_i].Cells["rowid"].Tag = dt_billdata.Rows[li_i]["ownerid"].ToString();

                //商品代码
                dataGridView.Rows[li_i].Cells["warecode"].Value = dt_billdata.Rows[li_i]["warecode"].ToString();
                // warecode and warename are read unconditionally, so the detail table must always
                // contain both.
                dataGridView.Rows[li_i].Cells["warename"].Value = dt_billdata.Rows[li_i]["warename"].ToString();

                // The display name is optional, but the id stored in Tag just below is read
                // unconditionally. goldid must therefore exist even when goldname does not.
                if (dt_billdata.Columns.Contains("goldname")) { //金料名称
                    dataGridView.Rows[li_i].Cells["goldname"].Value = dt_billdata.Rows[li_i]["goldname"].ToString();
                }
                // The id lives in Tag, so it stays available whether or not a display name was
                // written.
                dataGridView.Rows[li_i].Cells["goldname"].Tag = dt_billdata.Rows[li_i]["goldid"].ToString();

                // The stone name follows the same optional-name, required-id rule as the gold
                // name.
                if (dt_billdata.Columns.Contains("stonename")) { //石料名称
                    dataGridView.Rows[li_i].Cells["stonename"].Value = dt_billdata.Rows[li_i]["stonename"].ToString();
                }
                dataGridView.Rows[li_i].Cells["stonename"].Tag = dt_billdata.Rows[li_i]["stoneid"].ToString();

                // Style and class names and their ids are both required columns.
                dataGridView.Rows[li_i].Cells["stylename"].Value = dt_billdata.Rows[li_i]["stylename"].ToString();
                dataGridView.Rows[li_i].Cells["stylename"].Tag = dt_billdata.Rows[li_i]["styleid"].ToString();


                dataGridView.Rows[li_i].Cells["classname"].Value = dt_billdata.Rows[li_i]["classname"].ToString();
                dataGridView.Rows[li_i].Cells["classname"].Tag = dt_billdata.Rows[li_i]["classid"].ToString();

                
                // Quantity and weight are copied as raw text, with no numeric formatting.
                dataGridView.Rows[li_i].Cells["amount"].Value = dt_billdata.Rows[li_i]["amount"].ToString();
                dataGridView.Rows[li_i].Cells["weight"].Value = dt_billdata.Rows[li_i]["weight"].ToString();

                // goldinprice, fee and fee2 go to cells with the same names.
                dataGridView.Rows[li_i].Cells["goldinprice"].Value = dt_billdata.Rows[li_i]["goldinprice"].ToString();//定价金价
                dataGridView.Rows[li_i].Cells["fee"].Value = dt_billdata.Rows[li_i]["fee"].ToString();//工费
                dataGridView.Rows[li_i].Cells["fee2"].Value = dt_billdata.Rows[li_i]["fee2"].ToString();//其他工费


                // Only the unit price and the total are passed through StringConvert.dstr2fstr
                // with the DigitalEnum.overallsaleprice setting. All other numeric cells receive
                // the raw column text.
                dataGridView.Rows[li_i].Cells["salepriceone"].Value = Utility.StringConvert.dstr2fstr(dt_billdata.Rows[li_i]["salepriceone"].ToString(), DigitalEnum.overallsaleprice);//单价
                // The grid cell named costprice receives the totalprice column, not the costprice
                // column. The costprice column goes to fccostprice further down.
                dataGridView.Rows[li_i].Cells["costprice"].Value = Utility.StringConvert.dstr2fstr(dt_billdata.Rows[li_i]["totalprice"].ToString(), DigitalEnum.overallsaleprice);//总价

                // The salegoldprice cell is filled from the saleprice column.
                dataGridView.Rows[li_i].Cells["salegoldprice"].Value = dt_billdata.Rows[li_i]["saleprice"].ToString();//实际采购金价
                dataGridView.Rows[li_i].Cells["feeunit"].Value = dt_billdata.Rows[li_i]["feeunit"].ToString();//采购工费单位
                dataGridView.Rows[li_i].Cells["salefeeunit"].Value = dt_billdata.Rows[li_i]["salefeeunit"].ToString();
                dataGridView.Rows[li_i].Cells["salefee"].Value = dt_billdata.Rows[li_i]["salefee"].ToString();
                dataGridView.Rows[li_i].Cells["salefee2"].Value = dt_billdata.Rows[li_i]["salefee2"].ToString();
                
                // brandname is optional, but brandno below is read without a check and so must be
                // present.
                if (dt_billdata.Columns.Contains("brandname")) { //品牌
                    dataGridView.Rows[li_i].Cells["brandname"].Value = dt_billdata.Columns.Contains("brandname") ? dt_billdata.Rows[li_i]["brandname"].ToString() : "";
                }
                dataGridView.Rows[li_i].Cells["brandname"].Tag = dt_billdata.Rows[li_i]["brandno"].ToString();


                // styleno, certno and quanhao are optional. Their cells keep their default values
                // when the column is absent.
                if (dt_billdata.Columns.Contains("styleno"))
                {
                    dataGridView.Rows[li_i].Cells["styleno"].Value = dt_billdata.Rows[li_i]["styleno"].ToString();
                }
                if (dt_billdata.Columns.Contains("certno"))
                {
                    dataGridView.Rows[li_i].Cells["certno"].Value = dt_billdata.Rows[li_i]["certno"].ToString();
                }
                if (dt_billdata.Columns.Contains("quanhao")) {
                    dataGridView.Rows[li_i].Cells["quanhao"].Value = dt_billdata.Rows[li_i]["quanhao"].ToString();
                }

                // spec is required. styletype's name is optional, while its id, styletypeid, is
                // required.
                dataGridView.Rows[li_i].Cells["spec"].Value = dt_billdata.Rows[li_i]["spec"].ToString();
                if (dt_billdata.Columns.Contains("styletype")) {
                    dataGridView.Rows[li_i].Cells["styletype"].Value = dt_billdata.Rows[li_i]["styletype"].ToString();
                }
                dataGridView.Rows[li_i].Cells["styletype"].Tag = dt_billdata.Rows[li_i]["styletypeid"].ToString();

                // The colour name is optional, but colorid is required.
                if (dt_billdata.Columns.Contains("color")) {
                    dataGridView.Rows[li_i].Cells["color"].Value = dt_billdata.Rows[li_i]["color"].ToString();
                }
                dataGridView.Rows[li_i].Cells["color"].Tag = dt_billdata.Rows[li_i]["colorid"].ToString();
                                
                // jgcode, factorybarcode and place are all optional text columns.
                if (dt_billdata.Columns.Contains("jgcode")) {
                    dataGridView.Rows[li_i].Cells["jgcode"].Value = dt_billdata.Rows[li_i]["jgcode"].ToString();
                }
                
                if (dt_billdata.Columns.Contains("factorybarcode"))
                {
                    dataGridView.Rows[li_i].Cells["factorybarcode"].Value = dt_billdata.Rows[li_i]["factorybarcode"].ToString();
                }

                if (dt_billdata.Columns.Contains("place")) {
                    dataGridView.Rows[li_i].Cells["place"].Value = dt_billdata.Rows[li_i]["place"].ToString();
                }

                // Cell names differ from column names here: rate takes goldrate and wholeweight
                // takes wghfinal.
                dataGridView.Rows[li_i].Cells["imagesavepath"].Value = dt_billdata.Rows[li_i]["imagesavepath"].ToString();
                dataGridView.Rows[li_i].Cells["rate"].Value = dt_billdata.Rows[li_i]["goldrate"].ToString();
                dataGridView.Rows[li_i].Cells["wholeweight"].Value = dt_billdata.Rows[li_i]["wghfinal"].ToString();

                // fccostprice takes costprice and fcsaleprice takes overallsaleprice, so renaming
                // either side requires keeping this mapping.
                dataGridView.Rows[li_i].Cells["fccostprice"].Value = dt_billdata.Rows[li_i]["costprice"].ToString();
                dataGridView.Rows[li_i].Cells["fcsaleprice"].Value = dt_billdata.Rows[li_i]["overallsaleprice"].ToString();//定价总价
                // The level name is optional, but fclevelid is required.
                if (dt_billdata.Columns.Contains("fclevel"))
                {
                    dataGridView.Rows[li_i].Cells["fclevel"].Value = dt_billdata.Rows[li_i]["fclevel"].ToString();//等级
                }
                dataGridView.Rows[li_i].Cells["fclevel"].Tag = dt_billdata.Rows[li_i]["fclevelid"].ToString();
                
                // fcz, fcd and fcs take overallcostpriceone, diamondcost and stonecost
                // respectively.
                dataGridView.Rows[li_i].Cells["fcz"].Value = dt_billdata.Rows[li_i]["overallcostpriceone"].ToString();
                dataGridView.Rows[li_i].Cells["fcd"].Value = dt_billdata.Rows[li_i]["diamondcost"].ToString();
                dataGridView.Rows[li_i].Cells["fcs"].Value = dt_billdata.Rows[li_i]["stonecost"].ToString();

                // The salepricemode cell is filled from the saleunit column.
                dataGridView.Rows[li_i].Cells["salepricemode"].Value = dt_billdata.Rows[li_i]["saleunit"].ToString();

                // The main-stone weight, unit and count cells come from wghsale_ms, wghwast_ms and
                // numwast_ms in that order.
                dataGridView.Rows[li_i].Cells["mstoneweight"].Value = dt_billdata.Rows[li_i]["wghsale_ms"].ToString();
                dataGridView.Rows[li_i].Cells["mstoneunit"].Value = dt_billdata.Rows[li_i]["wghwast_ms"].ToString();
                dataGridView.Rows[li_i].Cells["mstonenum"].Value = dt_billdata.Rows[li_i]["numwast_ms"].ToString();


                // The side-stone cells follow the same pattern as the main-stone cells, using the
                // _fu columns, with stonename_fu as the name.
                dataGridView.Rows[li_i].Cells["sstonename"].Value = dt_billdata.Rows[li_i]["stonename_fu"].ToString();
                dataGridView.Rows[li_i].Cells["sstoneweight"].Value = dt_billdata.Rows[li_i]["wghsale_fu"].ToString();
                dataGridView.Rows[li_i].Cells["sstoneunit"].Value = dt_billdata.Rows[li_i]["wghwast_fu"].ToString();
                dataGridView.Rows[li_i].Cells["sstonenum"].Value = dt_billdata.Rows[li_i]["numwast_fu"].ToString();//数量

                // The stone attributes pure, qiegong, shape, paoguang, duicheng and yingguang each
                // have an optional name column but a required id column.
                if (dt_billdata.Columns.Contains("pure"))
                {
                    dataGridView.Rows[li_i].Cells["pure"].Value = dt_billdata.Rows[li_i]["pure"].ToString();
                }
                dataGridView.Rows[li_i].Cells["pure"].Tag = dt_billdata.Rows[li_i]["pureid"].ToString();
                if (dt_billdata.Columns.Contains("qiegong"))
                {
                    dataGridView.Rows[li_i].Cells["qiegong"].Value = dt_billdata.Rows[li_i]["qiegong"].ToString();
                }
                dataGridView.Rows[li_i].Cells["qiegong"].Tag = dt_billdata.Rows[li_i]["qiegongid"].ToString();
                if (dt_billdata.Columns.Contains("shape"))
                {
                    dataGridView.Rows[li_i].Cells["shape"].Value = dt_billdata.Rows[li_i]["shape"].ToString();
                }
                dataGridView.Rows[li_i].Cells["shape"].Tag = dt_billdata.Rows[li_i]["shapeid"].ToString();
                if (dt_billdata.Columns.Contains("paoguang"))
                {
                    dataGridView.Rows[li_i].Cells["paoguang"].Value = dt_billdata.Rows[li_i]["paoguang"].ToString();
                }
                dataGridView.Rows[li_i].Cells["paoguang"].Tag = dt_billdata.Rows[li_i]["paoguangid"].ToString();
                if (dt_billdata.Columns.Contains("duicheng"))
                {
                    dataGridView.Rows[li_i].Cells["duicheng"].Value = dt_billdata.Rows[li_i]["duicheng"].ToString();
                }
                dataGridView.Rows[li_i].Cells["duicheng"].Tag = dt_billdata.Rows[li_i]["duichengid"].ToString();
                if (dt_billdata.Columns.Contains("yingguang"))
                {
                    dataGridView.Rows[li_i].Cells["yingguang"].Value = dt_billdata.Rows[li_i]["yingguang"].ToString();
                }
                dataGridView.Rows[li_i].Cells["yingguang"].Tag = dt_billdata.Rows[li_i]["yingguangid"].ToString();
                // zhijing is the only attribute here whose id column, zhijingid, is also optional.
                // Without it, the cell's Tag stays as it was.
                if (dt_billdata.Columns.Contains("zhijing"))
                {
                    dataGridView.Rows[li_i].Cells["zhijing"].Value = dt_billdata.Rows[li_i]["zhijing"].ToString();
                }
                if (dt_billdata.Columns.Contains("zhijingid")) {
                    dataGridView.Rows[li_i].Cells["zhijing"].Tag = dt_billdata.Rows[li_i]["zhijingid"].ToString();
                }
                // gia_cert is required, while certno2 and mstoneno are optional.
                dataGridView.Rows[li_i].Cells["gia_cert"].Value = dt_billdata.Rows[li_i]["gia_cert"].ToString();
                if (dt_billdata.Columns.Contains("certno2")){
                    dataGridView.Rows[li_i].Cells["certno2"].Value = dt_billdata.Rows[li_i]["certno2"].ToString();
                }
                if (dt_billdata.Columns.Contains("mstoneno")) {
                    dataGridView.Rows[li_i].Cells["mstoneno"].Value = dt_billdata.Rows[li_i]["mstoneno"].ToString();
                }
                // costpricemode is copied as is, and the costmoney cell takes totalcost.
                dataGridView.Rows[li_i].Cells["costpricemode"].Value = dt_billdata.Rows[li_i]["costpricemode"].ToString();
                dataGridView.Rows[li_i].Cells["costmoney"].Value = dt_billdata.Rows[li_i]["totalcost"].ToString();//进价

                // The gold colour has an optional display column, goldcolorid, and a required id
                // column, goldcoloridno.
                if (dt_billdata.Columns.Contains("goldcolorid")) {
                    dataGridView.Rows[li_i].Cells["goldcolorid"].Value = dt_billdata.Rows[li_i]["goldcolorid"].ToString();
                }
                dataGridView.Rows[li_i].Cells["goldcolorid"].Tag = dt_billdata.Rows[li_i]["goldcoloridno"].ToString();

                // The main-stone colour has an optional name and a required id, mstonecoloridno.
                if (dt_billdata.Columns.Contains("mstonecolor")) {
                    dataGridView.Rows[li_i].Cells["mstonecolor"].Value = dt_billdata.Rows[li_i]["mstonecolor"].ToString();
                }
                dataGridView.Rows[li_i].Cells["mstonecolor"].Tag = dt_billdata.Rows[li_i]["mstonecoloridno"].ToString();

                // The QRcode cell is filled from the stylecode column.
                dataGridView.Rows[li_i].Cells["QRcode"].Value = dt_billdata.Rows[li_i]["stylecode"].ToString();
                

                // The stone unit prices are explicitly blanked when their column is missing, so no
                // default from SetRowDefValue remains in these cells.
                if (dt_billdata.Columns.Contains("mstonepriceone")) { 
                    dataGridView.Rows[li_i].Cells["mstonepriceone"].Value = dt_billdata.Rows[li_i]["mstonepriceone"].ToString();
                }
                else
                {
                    dataGridView.Rows[li_i].Cells["mstonepriceone"].Value = "";
                }

                if (dt_billdata.Columns.Contains("sstonepriceone"))//副石单价
                {  
                    dataGridView.Rows[li_i].Cells["sstonepriceone"].Value = dt_billdata.Rows[li_i]["sstonepriceone"].ToString();
                }
                else
                {
                    dataGridView.Rows[li_i].Cells["sstonepriceone"].Value = "";
                }
                // The stone total prices are optional. When they are absent, their cells are left
                // as SetRowDefValue made them.
                if (dt_billdata.Columns.Contains("mstonetotalprice"))
                {
                    dataGridView.Rows[li_i].Cells["mstonetotalprice"].Value = dt_billdata.Rows[li_i]["mstonetotalprice"].ToString();//主石总价
                }
            
                if (dt_billdata.Columns.Contains("sstonetotalprice")) {
                    dataGridView.Rows[li_i].Cells["sstonetotalprice"].Value = dt_billdata.Rows[li_i]["sstonetotalprice"].ToString();//副石总价
                }

                // The ztcostprice cell takes cbztjtotal, and certprice and otherprice map to cells
                // with the same names.
                if (dt_billdata.Columns.Contains("cbztjtotal"))
                {
                    dataGridView.Rows[li_i].Cells["ztcostprice"].Value = dt_billdata.Rows[li_i]["cbztjtotal"].ToString();//镶石成本
                }
                if (dt_billdata.Columns.Contains("certprice"))
                {
                    dataGridView.Rows[li_i].Cells["certprice"].Value = dt_billdata.Rows[li_i]["certprice"].ToString();//认定证书费用
                }
                if (dt_billdata.Columns.Contains("otherprice"))
                {
                    dataGridView.Rows[li_i].Cells["otherprice"].Value = dt_billdata.Rows[li_i]["otherprice"].ToString();//加工费用
                }
                
                // lostrate is optional. There is no else branch, so a missing column leaves the
                // default in place.
                if (dt_billdata.Columns.Contains("lostrate")) {
                    dataGridView.Rows[li_i].Cells["lostrate"].Value = dt_billdata.Rows[li_i]["lostrate"].ToString();
                }

                // 铂金件重量
                if (dt_billdata.Columns.Contains("platinumweight"))
                {
                    // The platinum weight and price cells are named pjweight and pjprice, and they
                    // are blanked when their source columns are missing.
                    dataGridView.Rows[li_i].Cells["pjweight"].Value = dt_billdata.Rows[li_i]["platinumweight"].ToString();
                }
                else
                {
                    dataGridView.Rows[li_i].Cells["pjweight"].Value = "";
                }
                // 铂金件单价
                if (dt_billdata.Columns.Contains("platinumprice")) {
                    dataGridView.Rows[li_i].Cells["pjprice"].Value = dt_billdata.Rows[li_i]["platinumprice"].ToString();
                }
                else
                {
                    dataGridView.Rows[li_i].Cells["pjprice"].Value = "";
                }
                if (dt_billdata.Columns.Contains("lingshoujiachessone"))
                {
                    // The stonesaleprice cell is filled from lingshoujiachessone when that column
                    // is present.
                    dataGridView.Rows[li_i].Cells["stonesaleprice"].Value = dt_billdata.Rows[li_i]["lingshoujiachessone"].ToString();//零售加成
                }

                // stonerate is required. stonexf has an optional name and a required id,
                // stonexfid.
                dataGridView.Rows[li_i].Cells["stonerate"].Value = dt_billdata.Rows[li_i]["stonerate"].ToString();

                if (dt_billdata.Columns.Contains("stonexf")) {
                    dataGridView.Rows[li_i].Cells["stonexf"].Value = dt_billdata.Rows[li_i]["stonexf"].ToString();
                }
                dataGridView.Rows[li_i].Cells["stonexf"].Tag = dt_billdata.Rows[li_i]["stonexfid"].ToString();


                // The goldrate column already fills the rate cell above without a check. Here the
                // same value is also written into the goldrate cell.
                if (dt_billdata.Columns.Contains("goldrate")) {
                    dataGridView.Rows[li_i].Cells["goldrate"].Value = dt_billdata.Rows[li_i]["goldrate"].ToString();//副石含金率
                }
              
            } 
            #endregion

            // wg_summary is called once, after the loop, so it runs with every detail row already
            // in the grid.
            wg_summary();
        }
    }
}
