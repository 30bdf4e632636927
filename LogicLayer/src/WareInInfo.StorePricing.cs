/*
 * Builds the SQL that saves one electronic document detail row from a DataRow into CK_RUKDMX or
 * CK_CHUKDMX, and adds each statement to sqlDB through AddSQL. The method first derives quantities
 * that every branch shares from the row: the parts of WBZHXS, per-unit values divided by RKFSSLBA,
 * the SLJSZHLG to SLJSLANGC ratio, and pricing quantities scaled by
 * WarePriceCalTool.GetCalPriceAmount. When isInsert is false, it adds a DELETE for the document's
 * existing rows before anything else. A chain of exact string comparisons on values[0] then picks
 * one of five INSERT statements with its own parameter set. Some branches override the shared
 * flags before binding, but those overrides never reach the pricing multiplier, which is computed
 * once up front.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Utility;
using Database;

namespace LogicLayer
{
    /// <summary>
    /// 货品(物资)入库
    /// </summary>
    public partial class WareInInfo:BussLogicBase
    {

        /// <summary>
        /// 保存电子单据明细表数据
        /// </summary>
        /// <param name="sqlDB">数据库操作类</param>
        /// <param name="values">values[0]==DJMXLB对应的表名</param>
        /// <param name="drv">值</param>
        /// <returns></returns>
        private bool AddWareInInfo_StorePricing(ref SqlDB sqlDB, string[] values,
            DataRow drv,bool isInsert=true)
        {

            // values must hold at least 16 entries. Index 0 is the detail type code and index 1 is
            // the document number bound as @DJBH. Indexes 2, 3, 5, 7, 13, 14 and 15 are bound
            // under @FIELDxx names in every branch. drv must contain every column each path reads,
            // except IS_PICI_TAG, which is the only column checked with Columns.Contains. isInsert
            // defaults to true, so callers that omit it get the INSERT without the preceding
            // DELETE.
            bool iRet = false;
            // The type code is compared as an exact string, both in each branch test and in the
            // DELETE table choice. A code other than "2608", "2614", "2620", "42278" or "42370"
            // therefore adds no INSERT at all, although with isInsert false it still adds the
            // DELETE.
            string csDJMXLB = values[0];//单据表名
            // WBZHXS, SLJSLANGC, SLJSZHLG, HWFSBS, RKFSSLBA and BZSL are read before any branch,
            // so every row needs these columns whatever its type code. A missing one makes the
            // DataRow indexer throw before anything is added to sqlDB. Columns read inside a
            // branch can instead throw after the DELETE has already been added.
            string cs_wbzh = drv["WBZHXS"].ToString();

            // Both parts of WBZHXS default to 0. They keep that value when the parse returns null,
            // an empty array, or more than two parts, because only lengths one and two are handled
            // below.
            int cs_iwbsl = 0;
            double cs_ifcsl = 0;

            // IS_PICI_TAG is optional in the source row. When the column is absent, 0 is used, and
            // that byte is bound as @IS_PICI_TAG by the 2608, 2614, 2620 and 42278 branches.
            byte liSPSL = 0;
            // The Contains test is needed because indexing a DataRow by a column name it does not
            // have throws, unlike the defaulting wanted here.
            if (drv.Table.Columns.Contains("IS_PICI_TAG"))
            {
                liSPSL = StringConvert.str2int8(drv["IS_PICI_TAG"].ToString());
            }
            else
            {
                liSPSL = 0;
            }

            // Splits the WBZHXS text with the project's parser. The result drives cs_iwbsl and
            // cs_ifcsl only when it has exactly one or two parts.
            string[] cs_zhsl_info = StringDealer.ParseStringParam_sx(cs_wbzh);

            if (cs_zhsl_info != null && cs_zhsl_info.Length > 0)
            {
                // With two parts, the first is converted to an integer for cs_iwbsl and the second
                // to a double for cs_ifcsl. For example, parts "3" and "2.5" give 3 and 2.5.
                // cs_ifcsl is bound as @FIELD04 and cs_iwbsl as @FIELD08 in the branches that pass
                // them.
                if (cs_zhsl_info.Length == 2)
                {
                    cs_iwbsl = StringConvert.str2int32(cs_zhsl_info[0]);
                    cs_ifcsl = StringConvert.str2double(cs_zhsl_info[1]);
                }
                else if (cs_zhsl_info.Length == 1)
                {
                    // A single part is taken as cs_ifcsl, and cs_iwbsl is set to 0. So a lone part
                    // "2.5" gives 0 and 2.5.
                    cs_iwbsl = 0;
                    cs_ifcsl = StringConvert.str2double(cs_zhsl_info[0]);
                }
            }


            // ib_isfxss is set inside each branch and bound as @ISADAPT. changsl and daslgc stay 0
            // unless RKFSSLBA is non-zero. They are only passed by 2608 and 2620, as @FIELD12 and
            // @FIELD13.
            byte ib_isfxss = 0;
            double changsl = 0d;
            double daslgc = 0d;

            // SLJSLANGC and SLJSZHLG are the two base quantities. The per-unit values, the
            // conversion ratio and the pricing quantities are all derived from them. Several
            // branches also copy the raw columns again from drv instead of reusing these locals.
            double sljs_langc_sl = StringConvert.str2double(drv["SLJSLANGC"].ToString()); 
            double sljs_zhlg_sl = StringConvert.str2double(drv["SLJSZHLG"].ToString()); 

            // HWFSBS is read once here and passed to GetCalPriceAmount before any branch changes
            // it. Branches 2608, 2614 and 42278 later overwrite ibHwfscnt, which changes only what
            // is bound as @HWFSBS and @FIELD11, not temp_cal_sl.
            byte ibHwfscnt = StringConvert.str2int8(drv["HWFSBS"].ToString()); 

            double rkfsslba = StringConvert.str2double(drv["RKFSSLBA"].ToString()); 
            // BZSL is parsed as a double and truncated toward zero by the int cast, so "2.9"
            // becomes 2 and "-1.5" becomes -1. The truncated count feeds GetCalPriceAmount, the
            // ISADAPT tests in 2608 and 2620, and the bound package counts in 2608 and 42370. Some
            // branches bind BZSL untruncated or through str2int32 instead.
            int lBaozsl = (int)(StringConvert.str2double(drv["BZSL"].ToString()));

            // The non-zero test keeps a zero RKFSSLBA from producing infinite or NaN per-unit
            // values. In that case changsl and daslgc simply stay 0.
            if (rkfsslba != 0d)//仓库中的出入库数量转成入库数量
            { 
            // Dividing both base quantities by RKFSSLBA gives per-unit values. For example,
            // SLJSZHLG 12, SLJSLANGC 6 and RKFSSLBA 3 give changsl 4 and daslgc 2.
            changsl = sljs_zhlg_sl / rkfsslba;
            daslgc = sljs_langc_sl / rkfsslba;

            }
            // The ratio defaults to 1 and is computed only when SLJSLANGC is non-zero, so a zero
            // base never yields an infinite or NaN ratio. With SLJSZHLG 12 and SLJSLANGC 6, the
            // ratio is 2. Branches 2608 and 42370 bind it as @SLJSZHSL; the other branches take
            // SLJSZHSL straight from drv.
            double cal_sl_ratio = 1d;
            if (sljs_langc_sl != 0d)
            { 
            cal_sl_ratio = (sljs_zhlg_sl/sljs_langc_sl);//转换系数，库存折换中间信息 
            }


            double xs_rkfssl = 0d;
            double xs_rkfsslbz = 0d;
            // GetCalPriceAmount receives the type code converted with str2int8, the row's HWFSBS
            // flag and the truncated BZSL count, and its result is used as a multiplier. It is
            // computed once for all branches from the values as read, before any branch overrides
            // ibHwfscnt or clamps lBaozsl. Changing those overrides therefore never changes the
            // pricing quantities.
            double temp_cal_sl = WarePriceCalTool.GetCalPriceAmount(
                (int)StringConvert.str2int8(csDJMXLB),
                (int)ibHwfscnt,
                (double)lBaozsl);
            // Both base quantities are scaled by the same multiplier. For example, 6 and 12 with a
            // multiplier of 2 give 12 and 24. Every branch binds them as @FIELD09 and @FIELD10.
            xs_rkfssl = sljs_langc_sl * temp_cal_sl;
            xs_rkfsslbz = sljs_zhlg_sl * temp_cal_sl;

            // values[15] is read here, before the DELETE and before any branch. An array shorter
            // than 16 entries therefore throws IndexOutOfRangeException even for a type code that
            // would insert nothing.
            string csParam15 = values[15];

            // On a re-save, with isInsert false, the existing detail rows are removed first. The
            // DELETE is added to sqlDB ahead of the INSERT so that, when run in the order added,
            // the old rows are gone before the new one is written.
            if (!isInsert)
            {
                // Only type 2614 deletes from CK_CHUKDMX, matching the table its INSERT writes.
                // Every other code, including codes that no branch handles, deletes from
                // CK_RUKDMX.
                string csCmdDel = csDJMXLB == "2614"
                    ? "DELETE FROM CK_CHUKDMX WHERE CKID=@CKID AND DJBH=@DJBH"
                    : "DELETE FROM CK_RUKDMX WHERE CKID=@CKID AND DJBH=@DJBH";
                // The match is on CKID and the document number only, not on DJMXID. It therefore
                // removes every row of that document under that CKID, not just the row held in
                // drv.
                sqlDB.AddSQL(csCmdDel,
                            new SqlCeParameter("@CKID", drv["CKID"].ToString()),
                            new SqlCeParameter("@DJBH", values[1]));
            }



            #region 1.入库单
            // Type 2608 rows, purchase receipts, are saved into CK_RUKDMX. For these rows HWFSBS
            // is forced to 0, ISADAPT follows the package count, and two extra quantities are
            // derived from SQSL and YRKSL.
            if (csDJMXLB == "2608")
            {
                // Overriding ibHwfscnt here affects only @HWFSBS and @FIELD11. temp_cal_sl was
                // already computed from the row's own HWFSBS.
                ibHwfscnt = 0;

                //采购入库单
                string csCmdSale = @"INSERT INTO CK_RUKDMX 
                                     (CKID,DJBH,XZDBZ,XGRY, SPSL,HPID, WXZK, WBBZHS,
                                     WBZHXS,NAMOUNT,DJMXID,SL,DJ,JE,
                                     WBSL,WBDJ,WBJE,BZSL,BZSL_YRK,BH2,
                                     BZ,BQDBZ2,DJMXLB,SPID,GXSJ,YSSL,YSZHSL,
                                     ISADAPT,CGDJBH,CGNBBH,CGDJMXID,
                                     JLDW,HWFSBS,BCJBS,PONBBH,RKFSSLBA,YSDJ,SLJSLANGC,SLJSZHLG,SLJSZHSL,KBMS,KBPCID,IS_PICI_TAG)
                                     VALUES
                                     (@CKID,@DJBH,@XZDBZ, @XGRY,@SPSL, @HPID,@WXZK,@WBBZHS,
                                     @WBZHXS,@NAMOUNT,@DJMXID,@SL,@DJ,@JE,
                                     @WBSL,@WBDJ,@WBJE,@BZSL,@BZSL_YRK,@BH2,
                                     @BZ, @BQDBZ2,@DJMXLB,@SPID, @GXSJ,@YSSL,@YSZHSL,
                                     @ISADAPT,@CGDJBH,@CGNBBH,@CGDJMXID,
                                     @JLDW,@HWFSBS,@BCJBS,@PONBBH,@RKFSSLBA,@YSDJ,@SLJSLANGC,@SLJSZHLG,@SLJSZHSL,@KBMS,@KBPCID,@IS_PICI_TAG)"; 

                // cb_wb_langc and cb_wb_zhlg are computed only in this branch and are bound as
                // @FIELD02 and @FIELD05.
                double cb_wb_langc = 0d;
                double cb_wb_zhlg = 0d;

                // When ZTBZ is 0, SQSL is scaled by RKFSSLBA; otherwise it is scaled by the raw
                // BZSL, which is untruncated unlike lBaozsl. SQSL 5 with RKFSSLBA 3 gives 15,
                // while ZTBZ 1 with BZSL 12 gives 60.
                if (StringConvert.str2int8(drv["ZTBZ"].ToString()) == 0)
                {
                    cb_wb_langc = StringConvert.str2double(drv["SQSL"].ToString()) * rkfsslba;
                }
                else
                {
                    cb_wb_langc = StringConvert.str2double(drv["SQSL"].ToString()) * StringConvert.str2double(drv["BZSL"].ToString());
                }

                // YRKSL follows the same choice, keyed on BCYRK_DLSJ instead of ZTBZ. YRKSL 4 with
                // RKFSSLBA 3 gives 12. The two flags are independent, so one quantity can use
                // RKFSSLBA while the other uses BZSL.
                if (StringConvert.str2int8(drv["BCYRK_DLSJ"].ToString()) == 0)
                {
                    cb_wb_zhlg = StringConvert.str2double(drv["YRKSL"].ToString()) * rkfsslba;
                }
                else
                {
                    cb_wb_zhlg = StringConvert.str2double(drv["YRKSL"].ToString()) * StringConvert.str2double(drv["BZSL"].ToString());
                }

                // ISADAPT is 1 only when the truncated package count is 2 or more. So BZSL 1.9
                // gives 0 and BZSL 2.0 gives 1.
                if (lBaozsl >= 2)
                {
                    ib_isfxss = 1;
                }
                else
                {
                    ib_isfxss = 0;
                }

                // NAMOUNT and BZSL both receive the truncated lBaozsl, and WBSL receives RKFSSLBA.
                // SL comes from ZHSL via str2int16, BZSL_YRK from YRKSL, BCJBS from BCYRK_DLSJ,
                // and the purchase links from the PO-prefixed columns of drv. GXSJ is the local
                // time at the moment the parameters are built.
                sqlDB.AddSQL(csCmdSale,
                            new SqlCeParameter("@CKID", drv["CKID"].ToString()),
                            new SqlCeParameter("@XZDBZ", drv["XZDBZ"].ToString()),
                            new SqlCeParameter("@SL", StringConvert.str2int16(drv["ZHSL"].ToString())),
                            new SqlCeParameter("@SPSL", StringConvert.str2int16(drv["SPSL"].ToString())),
                            new SqlCeParameter("@WXZK", StringConvert.str2int16(drv["WXZK"].ToString())),
                            new SqlCeParameter("@WBBZHS", StringConvert.str2int16(drv["WBBZHS"].ToString())),
                            new SqlCeParameter("@NAMOUNT", lBaozsl),
                            new SqlCeParameter("@RKFSSLBA", rkfsslba),
                            new SqlCeParameter("@FIELD01", StringConvert.str2double(drv["FIELD01"].ToString())),
                            new SqlCeParameter("@SQSL", StringConvert.str2double(drv["SQSL"].ToString())),
                            new SqlCeParameter("@FIELD02", cb_wb_langc),
                            new SqlCeParameter("@FIELD03", StringConvert.str2double(drv["FIELD03"].ToString())),
                            new SqlCeParameter("@SLJSZHLG", sljs_zhlg_sl),
                            new SqlCeParameter("@SLJSLANGC", sljs_langc_sl),
                            new SqlCeParameter("@FIELD04", cs_ifcsl),
                            new SqlCeParameter("@BZSL_YRK", StringConvert.str2double(drv["YRKSL"].ToString())),
                            new SqlCeParameter("@FIELD05", cb_wb_zhlg),
                            new SqlCeParameter("@FIELD06", StringConvert.str2double(drv["FIELD06"].ToString())),
                            new SqlCeParameter("@YSSL", StringConvert.str2int16(drv["YSSL"].ToString())),
                            new SqlCeParameter("@CGDJMXID", drv["PODJMXID"].ToString()),
                            new SqlCeParameter("@CGDJBH", drv["PODJBH"].ToString()),
                            new SqlCeParameter("@XGRY", drv["XGRY"].ToString()),
                            new SqlCeParameter("@CGNBBH", drv["PONBBH"].ToString()),
                            new SqlCeParameter("@JLDW", StringConvert.str2int8(drv["JLDW"].ToString())),
                            new SqlCeParameter("@KBMS", StringConvert.str2int8(drv["KBMS"].ToString())),
                            new SqlCeParameter("@DJMXID", drv["DJMXID"].ToString()),
                            new SqlCeParameter("@BZ", drv["BZ"].ToString()),
                            new SqlCeParameter("@BH2", drv["BH2"].ToString()),
                            new SqlCeParameter("@SPID", drv["SPID"].ToString()),
                            new SqlCeParameter("@DJBH", values[1]),
                            new SqlCeParameter("@FIELD16", values[2]),
                            new SqlCeParameter("@FIELD17", values[3]),
                            new SqlCeParameter("@GXSJ", DateTime.Now),
                            new SqlCeParameter("@DJMXLB", StringConvert.str2int8(csDJMXLB)),
                            new SqlCeParameter("@BQDBZ2", StringConvert.str2int8(drv["BQDBZ2"].ToString())),
                            new SqlCeParameter("@ZTBZ", StringConvert.str2int8(drv["ZTBZ"].ToString())),
                            new SqlCeParameter("@BCJBS", StringConvert.str2int8(drv["BCYRK_DLSJ"].ToString())),
                            new SqlCeParameter("@HWFSBS", ibHwfscnt),
                            new SqlCeParameter("@SLJSZHSL", cal_sl_ratio),
                            new SqlCeParameter("@KBPCID", drv["KBPCID"].ToString()),
                            new SqlCeParameter("@FIELD18", values[13]),
                            new SqlCeParameter("@BZSL", lBaozsl),
                            new SqlCeParameter("@FIELD07", StringConvert.str2double(drv["RKFSSLBA"].ToString())),
                            new SqlCeParameter("@FIELD08", cs_iwbsl),
                            new SqlCeParameter("@FIELD09", xs_rkfssl),
                            new SqlCeParameter("@FIELD10", xs_rkfsslbz),
                            new SqlCeParameter("@WBSL", StringConvert.str2double(drv["RKFSSLBA"].ToString())),
                            new SqlCeParameter("@FIELD11", ibHwfscnt),
                            new SqlCeParameter("@ISADAPT", ib_isfxss),
                            new SqlCeParameter("@FIELD12", changsl),
                            new SqlCeParameter("@FIELD13", daslgc),
                            new SqlCeParameter("@FIELD19", values[14]),
                            new SqlCeParameter("@FIELD20", values[5]),
                            new SqlCeParameter("@FIELD21", values[7]),
                            new SqlCeParameter("@FIELD22", csParam15),
                            new SqlCeParameter("@FIELD14", StringConvert.str2double(drv["FIELD14"].ToString())),
                            new SqlCeParameter("@FIELD15", StringConvert.str2double(drv["FIELD15"].ToString())),
                            new SqlCeParameter("@IS_PICI_TAG", liSPSL));
            }
            #endregion


            #region 2.出库单
            else if (csDJMXLB == "2614")
            {
                // Type 2614 rows always bind ISADAPT 1 and HWFSBS 1, regardless of the row's
                // HWFSBS or package count. As in the other branches, temp_cal_sl keeps the row's
                // original HWFSBS.
                ib_isfxss = 1;
                ibHwfscnt = 1;

                // CK_CHUKDMX has its own column set, including BZSL_CHUK, XPPH, XPXH, CHUKZTTAG,
                // KEHFLID and KEHFLMC, next to the quantity and batch columns the CK_RUKDMX
                // inserts also use. It is also the table the DELETE above selects for this code.
                string csCmdSale =
                    @"INSERT INTO CK_CHUKDMX(CKID,DJBH,XZDBZ,XGRY,SL,SPSL,HPID,WXZK,WBBZHS,WBZHXS,NAMOUNT,DJMXID,DJ,JE,
                                WBSL,WBDJ,WBJE,BZSL,BZSL_CHUK,BH2,BZ,BQDBZ,DJMXLB,SPID,GXSJ,XPPH,XPXH,
                                YSDJ,YSSL,YSZHSL,ISADAPT,XSDJBH,XSNBBH,XSDJMXID,JLDW,HWFSBS,BCJBS,RKFSSLBA
                                ,SLJSLANGC,SLJSZHLG,SLJSZHSL,KBMS,KBPCID,IS_PICI_TAG,CHUKZTTAG,KEHFLID,KEHFLMC)
                              VALUES(@CKID,@DJBH,@XZDBZ,@XGRY,@SL,@SPSL,@HPID,@WXZK,
                                @WBBZHS,@WBZHXS,@NAMOUNT,@DJMXID,@DJ,@JE,@WBSL,@WBDJ,@WBJE,
                                @BZSL,@BZSL_YCK,@BH2,@BZ,@BQDBZ,@DJMXLB,@SPID,@GXSJ,@XPPH,@XPXH,@YSDJ,@YSSL,
                                @YSZHSL,@ISADAPT,@XSDJBH,@XSNBBH,@XSDJMXID,@JLDW,@HWFSBS,@BCJBS,@RKFSSLBA
                                ,@SLJSLANGC,@SLJSZHLG,@SLJSZHSL
                                ,@KBMS,@KBPCID,@IS_PICI_TAG,@CHUKZTTAG,@KEHFLID,@KEHFLMC)";

                // Compared with 2608, NAMOUNT here gets BZSL as an untruncated double while BZSL
                // goes through str2int32. SLJSZHSL is copied from drv instead of using the
                // computed ratio. JLDW and KBMS are converted with str2int16 rather than str2int8,
                // and WBSL again carries RKFSSLBA.
                sqlDB.AddSQL(csCmdSale,
                            new SqlCeParameter("@CKID", drv["CKID"].ToString()),
                            new SqlCeParameter("@XZDBZ", drv["XZDBZ"].ToString()),
                            new SqlCeParameter("@SL", StringConvert.str2int16(drv["ZHSL"].ToString())),
                            new SqlCeParameter("@SPSL", StringConvert.str2int16(drv["SPSL"].ToString())),
                            new SqlCeParameter("@WXZK", StringConvert.str2int16(drv["WXZK"].ToString())),
                            new SqlCeParameter("@WBBZHS", StringConvert.str2int16(drv["WBBZHS"].ToString())),
                            new SqlCeParameter("@NAMOUNT", StringConvert.str2double(drv["BZSL"].ToString())),
                            new SqlCeParameter("@RKFSSLBA", rkfsslba),
                            new SqlCeParameter("@FIELD01", StringConvert.str2double(drv["FIELD01"].ToString())),
                            new SqlCeParameter("@SQSL", StringConvert.str2double(drv["SQSL"].ToString())),
                            new SqlCeParameter("@FIELD03", StringConvert.str2double(drv["FIELD03"].ToString())),
                            new SqlCeParameter("@SLJSLANGC", sljs_langc_sl),
                            new SqlCeParameter("@SLJSZHSL", StringConvert.str2double(drv["SLJSZHSL"].ToString())),
                            new SqlCeParameter("@SLJSZHLG", sljs_zhlg_sl),
                            new SqlCeParameter("@YSSL", StringConvert.str2int16(drv["YSSL"].ToString())),
                            new SqlCeParameter("@CGDJMXID", drv["PODJMXID"].ToString()),
                            new SqlCeParameter("@CGDJBH", drv["PODJBH"].ToString()),
                            new SqlCeParameter("@XGRY", drv["XGRY"].ToString()),
                            new SqlCeParameter("@CGNBBH", drv["PONBBH"].ToString()),
                            new SqlCeParameter("@JLDW", StringConvert.str2int16(drv["JLDW"].ToString())),
                            new SqlCeParameter("@KBMS", StringConvert.str2int16(drv["KBMS"].ToString())),
                            new SqlCeParameter("@DJMXID", drv["DJMXID"].ToString()),
                            new SqlCeParameter("@BZ", drv["BZ"].ToString()),
                            new SqlCeParameter("@BH2", drv["BH2"].ToString()),
                            new SqlCeParameter("@SPID", drv["SPID"].ToString()),
                            new SqlCeParameter("@DJBH", values[1]),
                            new SqlCeParameter("@FIELD16", values[2]),
                            new SqlCeParameter("@FIELD17", values[3]),
                            new SqlCeParameter("@GXSJ", DateTime.Now),
                            new SqlCeParameter("@DJMXLB", StringConvert.str2int8(csDJMXLB)),
                            new SqlCeParameter("@BQDBZ2", StringConvert.str2int8(drv["BQDBZ2"].ToString())),
                            new SqlCeParameter("@ZTBZ", StringConvert.str2int8(drv["ZTBZ"].ToString())),
                            new SqlCeParameter("@HWFSBS", ibHwfscnt),
                            new SqlCeParameter("@KBPCID", drv["KBPCID"].ToString()),
                            new SqlCeParameter("@FIELD18", values[13]),
                            new SqlCeParameter("@BZSL", StringConvert.str2int32(drv["BZSL"].ToString())),
                            new SqlCeParameter("@FIELD07", StringConvert.str2double(drv["RKFSSLBA"].ToString())),
                            new SqlCeParameter("@FIELD09", xs_rkfssl),
                            new SqlCeParameter("@FIELD10", xs_rkfsslbz),
                            new SqlCeParameter("@WBSL", StringConvert.str2double(drv["RKFSSLBA"].ToString())),
                            new SqlCeParameter("@FIELD11", ibHwfscnt),
                            new SqlCeParameter("@ISADAPT", ib_isfxss),
                            new SqlCeParameter("@FIELD19", values[14]),
                            new SqlCeParameter("@FIELD20", values[5]),
                            new SqlCeParameter("@FIELD21", values[7]),
                            new SqlCeParameter("@FIELD22", csParam15),
                            new SqlCeParameter("@IS_PICI_TAG", liSPSL));

            }
            #endregion


            #region 5.折损单
            else if (csDJMXLB == "2620")
            {
                // Type 2620 rows derive cs2_sl and cs2_yrksl with the same SQSL and YRKSL scaling
                // that 2608 uses, keyed on ZTBZ and BCYRK_DLSJ. The results are bound as @FIELD02
                // and @FIELD05.
                double cs2_sl = 0d;
                double cs2_yrksl = 0d;

                // With ZTBZ 0, SQSL 5 and RKFSSLBA 3, cs2_sl is 15. Any non-zero ZTBZ switches to
                // SQSL times the raw BZSL, so SQSL 5 with BZSL 12 gives 60.
                if (StringConvert.str2int8(drv["ZTBZ"].ToString()) == 0)
                {
                    cs2_sl = StringConvert.str2double(drv["SQSL"].ToString()) * rkfsslba;
                }
                else
                {
                    cs2_sl = StringConvert.str2double(drv["SQSL"].ToString()) * StringConvert.str2double(drv["BZSL"].ToString());
                }

                // With BCYRK_DLSJ 0, YRKSL 4 and RKFSSLBA 3, cs2_yrksl is 12. A non-zero
                // BCYRK_DLSJ with BZSL 12 gives 48.
                if (StringConvert.str2int8(drv["BCYRK_DLSJ"].ToString()) == 0)
                {
                    cs2_yrksl = StringConvert.str2double(drv["YRKSL"].ToString()) * rkfsslba;
                }
                else
                {
                    cs2_yrksl = StringConvert.str2double(drv["YRKSL"].ToString()) * StringConvert.str2double(drv["BZSL"].ToString());
                }

                // ISADAPT depends on HWFSBS read again from the row. A non-zero flag forces 1;
                // with a zero flag, ISADAPT is 1 only for a truncated package count of 2 or more.
                // For example, HWFSBS 0 with BZSL 1.5 gives 0, HWFSBS 0 with BZSL 3 gives 1, and
                // HWFSBS 1 gives 1 for any count.
                if (StringConvert.str2int8(drv["HWFSBS"].ToString()) == 0)
                {
                    if (lBaozsl >= 2)
                    {
                        ib_isfxss = 1;
                    }
                    else
                    {
                        ib_isfxss = 0;
                    }
                }
                else
                {
                    ib_isfxss = 1;
                }

                // The target is the same CK_RUKDMX table as 2608, but without the purchase link
                // columns. The 42278 insert reuses exactly this column list and adds four more
                // columns.
                string csSaveZSDJMXLB =
                       @"INSERT INTO CK_RUKDMX( 
                                        CKID,DJBH,XZDBZ,XGRY,
                                        SL,SPSL,HPID,WXZK,
                                        WBBZHS,WBZHXS,NAMOUNT,DJMXID,
                                        DJ,JE,
                                        WBSL,WBDJ,WBJE,BZSL,BZSL_YRK,
                                        BH2,BZ,BQDBZ2,DJMXLB,SPID,
                                        GXSJ,YSDJ,YSSL,YSZHSL,ISADAPT,
                                        HWFSBS,JLDW,BCJBS,RKFSSLBA
                                        ,SLJSLANGC,SLJSZHLG,SLJSZHSL,KBMS,KBPCID,IS_PICI_TAG)
                                        VALUES(@CKID,@DJBH,@XZDBZ,@XGRY,@SL,@SPSL,
                                        @HPID,@WXZK,@WBBZHS,@WBZHXS,@NAMOUNT,@DJMXID,
                                        @DJ,@JE,@WBSL,@WBDJ,@WBJE,@BZSL,@BZSL_YRK,
                                        @BH2,@BZ,@BQDBZ2,@DJMXLB,@SPID,
                                        @GXSJ,@YSDJ,@YSSL,@YSZHSL,@ISADAPT,
                                        @HWFSBS,@JLDW,@BCJBS,@RKFSSLBA,@SLJSLANGC,@SLJSZHLG,@SLJSZHSL,@KBMS,@KBPCID,@IS_PICI_TAG)";

                // WBSL, RKFSSLBA, SLJSLANGC, SLJSZHLG and SLJSZHSL are copied straight from drv
                // here, rather than reusing RKFSSLBA or the computed ratio. HWFSBS keeps the row's
                // value because this branch does not override ibHwfscnt. FIELD23 to FIELD32 are
                // read from drv as well, so the source row must carry them.
                sqlDB.AddSQL(csSaveZSDJMXLB,
                            new SqlCeParameter("@CKID", drv["CKID"].ToString()),
                            new SqlCeParameter("@XZDBZ", drv["XZDBZ"].ToString()),
                            new SqlCeParameter("@SL", StringConvert.str2int16(drv["ZHSL"].ToString())),
                            new SqlCeParameter("@SPSL", StringConvert.str2int16(drv["SPSL"].ToString())),
                            new SqlCeParameter("@WXZK", StringConvert.str2int16(drv["WXZK"].ToString())),
                            new SqlCeParameter("@WBBZHS", StringConvert.str2int16(drv["WBBZHS"].ToString())),
                            new SqlCeParameter("@CGDJBH", drv["PODJBH"].ToString()),
                            new SqlCeParameter("@NAMOUNT", StringConvert.str2double(drv["BZSL"].ToString())),
                            new SqlCeParameter("@WBSL", StringConvert.str2double(drv["WBSL"].ToString())),
                            new SqlCeParameter("@RKFSSLBA", StringConvert.str2double(drv["RKFSSLBA"].ToString())),
                            new SqlCeParameter("@FIELD01", StringConvert.str2double(drv["FIELD01"].ToString())),
                            new SqlCeParameter("@FIELD23", StringConvert.str2double(drv["FIELD23"].ToString())),
                            new SqlCeParameter("@SLJSLANGC", StringConvert.str2double(drv["SLJSLANGC"].ToString())),
                            new SqlCeParameter("@HWFSBS", ibHwfscnt),
                            new SqlCeParameter("@FIELD04", cs_ifcsl),
                            new SqlCeParameter("@SLJSZHSL", StringConvert.str2double(drv["SLJSZHSL"].ToString())),
                            new SqlCeParameter("@FIELD24", StringConvert.str2double(drv["FIELD24"].ToString())),
                            new SqlCeParameter("@SLJSZHLG", StringConvert.str2double(drv["SLJSZHLG"].ToString())),
                            new SqlCeParameter("@YSSL", StringConvert.str2int16(drv["YSSL"].ToString())),
                            new SqlCeParameter("@XGRY", drv["XGRY"].ToString()),
                            new SqlCeParameter("@FIELD25", drv["FIELD25"].ToString()),
                            new SqlCeParameter("@FIELD26", drv["FIELD26"].ToString()),
                            new SqlCeParameter("@FIELD27", drv["FIELD27"].ToString()),
                            new SqlCeParameter("@DJMXID", drv["DJMXID"].ToString()),
                            new SqlCeParameter("@BZ", drv["BZ"].ToString()),
                            new SqlCeParameter("@BH2", drv["BH2"].ToString()),
                            new SqlCeParameter("@SPID", drv["SPID"].ToString()),
                            new SqlCeParameter("@DJBH", values[1]),
                            new SqlCeParameter("@FIELD16", values[2]),
                            new SqlCeParameter("@FIELD17", values[3]),
                            new SqlCeParameter("@GXSJ", DateTime.Now),
                            new SqlCeParameter("@DJMXLB", StringConvert.str2int8(csDJMXLB)),
                            new SqlCeParameter("@BQDBZ2", StringConvert.str2int8(drv["BQDBZ2"].ToString())),
                            new SqlCeParameter("@KBPCID", drv["KBPCID"].ToString()),
                            new SqlCeParameter("@FIELD18", values[13]),
                            new SqlCeParameter("@BZSL", StringConvert.str2int32(drv["BZSL"].ToString())),
                            new SqlCeParameter("@FIELD07", StringConvert.str2double(drv["RKFSSLBA"].ToString())),
                            new SqlCeParameter("@FIELD08", cs_iwbsl),
                            new SqlCeParameter("@FIELD09", xs_rkfssl),
                            new SqlCeParameter("@FIELD10", xs_rkfsslbz),
                            new SqlCeParameter("@FIELD11", ibHwfscnt),
                            new SqlCeParameter("@ISADAPT", ib_isfxss),
                            new SqlCeParameter("@FIELD12", changsl),
                            new SqlCeParameter("@FIELD13", daslgc),
                            new SqlCeParameter("@CGDJMXID", drv["PODJMXID"].ToString()),
                            new SqlCeParameter("@FIELD19", values[14]),
                            new SqlCeParameter("@FIELD20", values[5]),
                            new SqlCeParameter("@FIELD21", values[7]),
                            new SqlCeParameter("@SQSL", StringConvert.str2double(drv["SQSL"].ToString())),
                            new SqlCeParameter("@BZSL_YRK", StringConvert.str2double(drv["YRKSL"].ToString())),
                            new SqlCeParameter("@ZTBZ", StringConvert.str2int8(drv["ZTBZ"].ToString())),
                            new SqlCeParameter("@BCJBS", StringConvert.str2int8(drv["BCYRK_DLSJ"].ToString())),
                            new SqlCeParameter("@FIELD02", cs2_sl),
                            new SqlCeParameter("@FIELD05", cs2_yrksl),
                            new SqlCeParameter("@FIELD03", StringConvert.str2double(drv["FIELD03"].ToString())),
                            new SqlCeParameter("@FIELD06", StringConvert.str2double(drv["FIELD06"].ToString())),
                            new SqlCeParameter("@FIELD22", csParam15),
                            new SqlCeParameter("@CGNBBH", drv["PONBBH"].ToString()),
                            new SqlCeParameter("@FIELD14", StringConvert.str2double(drv["FIELD14"].ToString())),
                            new SqlCeParameter("@FIELD15", StringConvert.str2double(drv["FIELD15"].ToString())),
                            new SqlCeParameter("@FIELD28", StringConvert.str2double(drv["FIELD28"].ToString())),
                            new SqlCeParameter("@FIELD29", StringConvert.str2double(drv["FIELD29"].ToString())),
                            new SqlCeParameter("@FIELD30", StringConvert.str2double(drv["FIELD30"].ToString())),
                            new SqlCeParameter("@FIELD31", StringConvert.str2int8(drv["FIELD31"].ToString())),
                            new SqlCeParameter("@FIELD32", StringConvert.str2int8(drv["FIELD32"].ToString())),
                            new SqlCeParameter("@IS_PICI_TAG", liSPSL));
            }
            #endregion

            #region 6.盘点单
            else if (csDJMXLB == "42278")
            {
                // Type 42278 rows always bind ISADAPT 0, whatever the package count.
                ib_isfxss = 0;

                // cs2_sl and cs2_yrksl use the same SQSL and YRKSL scaling as 2608 and 2620,
                // chosen by ZTBZ and BCYRK_DLSJ. They are bound as @FIELD02 and @FIELD05.
                double cs2_sl = 0d;
                double cs2_yrksl = 0d;
                if (StringConvert.str2int8(drv["ZTBZ"].ToString()) == 0)
                {
                    cs2_sl = StringConvert.str2double(drv["SQSL"].ToString()) * rkfsslba;
                }
                else
                {
                    cs2_sl = StringConvert.str2double(drv["SQSL"].ToString()) * StringConvert.str2double(drv["BZSL"].ToString());
                }

                if (StringConvert.str2int8(drv["BCYRK_DLSJ"].ToString()) == 0)
                {
                    cs2_yrksl = StringConvert.str2double(drv["YRKSL"].ToString()) * rkfsslba;
                }
                else
                {
                    cs2_yrksl = StringConvert.str2double(drv["YRKSL"].ToString()) * StringConvert.str2double(drv["BZSL"].ToString());
                }

                // ibHwfscnt is a byte, so this test only catches 0, which it turns into 1; any
                // stored flag above 0 is kept. Like the other overrides, it does not reach
                // temp_cal_sl.
                if (ibHwfscnt <= 0)
                    ibHwfscnt = 1;

                // This insert adds DJCLYID, DJCLBS, PDID and KCSJ to the CK_RUKDMX column list
                // used by the 2620 insert.
                string csCmdDocSave =
                    @"INSERT INTO CK_RUKDMX(CKID,DJBH,XZDBZ,XGRY,SL,SPSL,HPID,WXZK,WBBZHS,WBZHXS,NAMOUNT,DJMXID,DJ,JE,WBSL,
                    WBDJ,WBJE,BZSL,BZSL_YRK,BH2,BZ,BQDBZ2,DJMXLB,SPID,GXSJ,YSDJ,YSSL,YSZHSL,ISADAPT,DJCLYID,DJCLBS,PDID,KCSJ,HWFSBS,JLDW,
                    BCJBS,RKFSSLBA,SLJSLANGC,SLJSZHLG,SLJSZHSL,KBMS,KBPCID,IS_PICI_TAG)VALUES(@CKID,@DJBH,@XZDBZ,@XGRY,@SL,@SPSL,@HPID,@WXZK,@WBBZHS,@WBZHXS,@NAMOUNT,@DJMXID,@DJ,@JE,@WBSL,
                    @WBDJ,@WBJE,@BZSL,@BZSL_YRK,@BH2,@BZ,@BQDBZ2,@DJMXLB,@SPID,@GXSJ,@YSDJ,@YSSL,@YSZHSL,@ISADAPT,@DJCLYID,@DJCLBS,@PDID,@KCSJ,@HWFSBS,@JLDW,
                    @BCJBS,@RKFSSLBA,@SLJSLANGC,@SLJSZHLG,@SLJSZHSL,@KBMS,@KBPCID,@IS_PICI_TAG)";

                // As in 2620, the quantity columns and SLJSZHSL are copied from drv. This branch
                // also reads every column from FIELD33 to FIELD52, plus several lower FIELD
                // columns, from the row. A missing one throws after the DELETE has already been
                // added.
                sqlDB.AddSQL(csCmdDocSave,
                            new SqlCeParameter("@CKID", drv["CKID"].ToString()),
                            new SqlCeParameter("@XZDBZ", drv["XZDBZ"].ToString()),
                            new SqlCeParameter("@SL", StringConvert.str2int16(drv["ZHSL"].ToString())),
                            new SqlCeParameter("@SPSL", StringConvert.str2int16(drv["SPSL"].ToString())),
                            new SqlCeParameter("@WXZK", StringConvert.str2int16(drv["WXZK"].ToString())),
                            new SqlCeParameter("@WBBZHS", StringConvert.str2int16(drv["WBBZHS"].ToString())),
                            new SqlCeParameter("@CGDJMXID", drv["PODJMXID"].ToString()),
                            new SqlCeParameter("@CGDJBH", drv["PODJBH"].ToString()),
                            new SqlCeParameter("@XGRY", drv["XGRY"].ToString()),
                            new SqlCeParameter("@NAMOUNT", StringConvert.str2double(drv["BZSL"].ToString())),
                            new SqlCeParameter("@SLJSLANGC", StringConvert.str2double(drv["SLJSLANGC"].ToString())),
                            new SqlCeParameter("@SLJSZHSL", StringConvert.str2double(drv["SLJSZHSL"].ToString())),
                            new SqlCeParameter("@SLJSZHLG", StringConvert.str2double(drv["SLJSZHLG"].ToString())),
                            new SqlCeParameter("@WBSL", StringConvert.str2double(drv["WBSL"].ToString())),
                            new SqlCeParameter("@RKFSSLBA", StringConvert.str2double(drv["RKFSSLBA"].ToString())),
                            new SqlCeParameter("@CGNBBH", drv["PONBBH"].ToString()),
                            new SqlCeParameter("@YSSL", StringConvert.str2int16(drv["YSSL"].ToString())),
                            new SqlCeParameter("@DJMXID", drv["DJMXID"].ToString()),
                            new SqlCeParameter("@BZ", drv["BZ"].ToString()),
                            new SqlCeParameter("@BH2", drv["BH2"].ToString()),
                            new SqlCeParameter("@SPID", drv["SPID"].ToString()),
                            new SqlCeParameter("@DJBH", values[1]),
                            new SqlCeParameter("@FIELD16", values[2]),
                            new SqlCeParameter("@FIELD17", values[3]),
                            new SqlCeParameter("@GXSJ", DateTime.Now),
                            new SqlCeParameter("@DJMXLB", StringConvert.str2int8(csDJMXLB)),
                            new SqlCeParameter("@BQDBZ2", StringConvert.str2int8(drv["BQDBZ2"].ToString())),
                            new SqlCeParameter("@FIELD33", drv["FIELD33"].ToString()),
                            new SqlCeParameter("@FIELD34", StringConvert.str2double(drv["FIELD34"].ToString())),
                            new SqlCeParameter("@FIELD35", StringConvert.str2int32(drv["FIELD35"].ToString())),
                            new SqlCeParameter("@FIELD36", drv["FIELD36"].ToString()),
                            new SqlCeParameter("@FIELD37", StringConvert.str2double(drv["FIELD37"].ToString())),
                            new SqlCeParameter("@FIELD38", StringConvert.str2int32(drv["FIELD38"].ToString())),
                            new SqlCeParameter("@FIELD39", StringConvert.str2int8(drv["FIELD39"].ToString())),
                            new SqlCeParameter("@FIELD40", StringConvert.str2int8(drv["FIELD40"].ToString())),
                            new SqlCeParameter("@FIELD41", StringConvert.str2int8(drv["FIELD41"].ToString())),
                            new SqlCeParameter("@FIELD42", StringConvert.str2int8(drv["FIELD42"].ToString())),
                            new SqlCeParameter("@FIELD43", drv["FIELD43"].ToString()),
                            new SqlCeParameter("@HWFSBS", ibHwfscnt),
                            new SqlCeParameter("@KBPCID", drv["KBPCID"].ToString()),
                            new SqlCeParameter("@FIELD18", values[13]),
                            new SqlCeParameter("@BZSL", StringConvert.str2int32(drv["BZSL"].ToString())),
                            new SqlCeParameter("@FIELD07", StringConvert.str2double(drv["RKFSSLBA"].ToString())),
                            new SqlCeParameter("@FIELD08", cs_iwbsl),
                            new SqlCeParameter("@FIELD04", cs_ifcsl),
                            new SqlCeParameter("@FIELD01", StringConvert.str2double(drv["FIELD01"].ToString())),
                            new SqlCeParameter("@FIELD09", xs_rkfssl),
                            new SqlCeParameter("@FIELD10", xs_rkfsslbz),
                            new SqlCeParameter("@FIELD11", ibHwfscnt),
                            new SqlCeParameter("@ISADAPT", ib_isfxss),
                            new SqlCeParameter("@FIELD19", values[14]),
                            new SqlCeParameter("@FIELD20", values[5]),
                            new SqlCeParameter("@FIELD21", values[7]),
                            new SqlCeParameter("@FIELD44", StringConvert.str2int8(drv["FIELD44"].ToString())),
                            new SqlCeParameter("@FIELD45", StringConvert.str2int8(drv["FIELD45"].ToString())),
                            new SqlCeParameter("@FIELD22", csParam15),
                            new SqlCeParameter("@FIELD14", StringConvert.str2double(drv["FIELD14"].ToString())),
                            new SqlCeParameter("@FIELD15", StringConvert.str2double(drv["FIELD15"].ToString())),
                            new SqlCeParameter("@FIELD28", StringConvert.str2double(drv["FIELD28"].ToString())),
                            new SqlCeParameter("@FIELD29", StringConvert.str2double(drv["FIELD29"].ToString())),
                            new SqlCeParameter("@FIELD46", StringConvert.str2double(drv["FIELD46"].ToString())),
                            new SqlCeParameter("@FIELD47", StringConvert.str2double(drv["FIELD47"].ToString())),
                            new SqlCeParameter("@FIELD48", StringConvert.str2double(drv["FIELD48"].ToString())),
                            new SqlCeParameter("@FIELD49", StringConvert.str2double(drv["FIELD49"].ToString())),
                            new SqlCeParameter("@FIELD50", StringConvert.str2double(drv["FIELD50"].ToString())),
                            new SqlCeParameter("@FIELD51", StringConvert.str2double(drv["FIELD51"].ToString())),
                            new SqlCeParameter("@FIELD52", StringConvert.str2double(drv["FIELD52"].ToString())),
                            new SqlCeParameter("@SQSL", StringConvert.str2double(drv["SQSL"].ToString())),
                            new SqlCeParameter("@FIELD02", cs2_sl),
                            new SqlCeParameter("@FIELD03", StringConvert.str2double(drv["FIELD03"].ToString())),
                            new SqlCeParameter("@BZSL_YRK", StringConvert.str2double(drv["YRKSL"].ToString())),
                            new SqlCeParameter("@FIELD05", cs2_yrksl),
                            new SqlCeParameter("@FIELD06", StringConvert.str2double(drv["FIELD06"].ToString())),
                            new SqlCeParameter("@ZTBZ", StringConvert.str2int8(drv["ZTBZ"].ToString())),
                            new SqlCeParameter("@BCJBS", StringConvert.str2int8(drv["BCYRK_DLSJ"].ToString())),
                            new SqlCeParameter("@FIELD30", StringConvert.str2double(drv["FIELD30"].ToString())),
                            new SqlCeParameter("@FIELD32", StringConvert.str2int8(drv["FIELD32"].ToString())),
                            new SqlCeParameter("@IS_PICI_TAG", liSPSL));

            }
            #endregion 6.盘点单

            #region 利润调整
            // 利润调整保存
            else if (csDJMXLB == "42370")
            {
                // Type 42370 rows set ib_isfxss to 0 and pass it as @ISADAPT, but this column list
                // has no ISADAPT column.
                ib_isfxss = 0;
                // FIELD34 is read once and bound three times, as @WBSL, @FIELD34 and @FIELD07.
                // WBSL in this branch therefore carries this value rather than RKFSSLBA.
                double c_was_yrk_liangc = StringConvert.str2double(drv["FIELD34"].ToString());

                // These values are recomputed with the same formula and unchanged inputs, so they
                // equal the values from before the branch. lBaozsl is clamped only afterwards and
                // does not reach temp_cal_sl.
                xs_rkfssl = sljs_langc_sl * temp_cal_sl;
                xs_rkfsslbz = sljs_zhlg_sl * temp_cal_sl;

                // A truncated package count of 0 or below is bound as 1. For example, BZSL 0.5
                // truncates to 0 and is stored as 1 in NAMOUNT and BZSL and passed as @FIELD35.
                if (lBaozsl <= 0)
                    lBaozsl = 1;

                // The column list is the 2620 set without YSSL, YSZHSL and ISADAPT.
                string csSaveLiRunD =
                       @"INSERT INTO CK_RUKDMX(CKID,DJBH,XZDBZ,XGRY,SL,SPSL,HPID,WXZK,
                                        WBBZHS,WBZHXS,NAMOUNT,DJMXID,DJ,JE,
                                        WBSL,WBDJ,WBJE,BZSL,BZSL_YRK,BH2,BZ,BQDBZ2,DJMXLB,SPID,
                                        GXSJ,HWFSBS,JLDW,BCJBS,RKFSSLBA,YSDJ,SLJSLANGC,SLJSZHLG,SLJSZHSL,KBMS,KBPCID,IS_PICI_TAG)
                                        VALUES(@CKID,@DJBH,@XZDBZ,@XGRY,@SL,@SPSL,@HPID,@WXZK,
                                        @WBBZHS,@WBZHXS,@NAMOUNT,@DJMXID,@DJ,@JE,
                                        @WBSL,@WBDJ,@WBJE,@BZSL,@BZSL_YRK,@BH2,@BZ,@BQDBZ2,@DJMXLB,@SPID,
                                        @GXSJ,@HWFSBS,@JLDW,@BCJBS,@RKFSSLBA,@YSDJ,@SLJSLANGC,@SLJSZHLG,@SLJSZHSL,@KBMS,@KBPCID,@IS_PICI_TAG)";

                // SLJSZHSL gets the computed ratio, as in 2608, while SLJSLANGC, SLJSZHLG and
                // RKFSSLBA come from drv. HWFSBS keeps the row's value because this branch does
                // not override it. FIELD53 to FIELD57 are read only here, so rows of this type
                // must carry them.
                sqlDB.AddSQL(csSaveLiRunD,
                            new SqlCeParameter("@CKID", drv["CKID"].ToString()),
                            new SqlCeParameter("@XZDBZ", drv["XZDBZ"].ToString()),
                            new SqlCeParameter("@SL", StringConvert.str2int16(drv["ZHSL"].ToString())),
                            new SqlCeParameter("@SPSL", StringConvert.str2int16(drv["SPSL"].ToString())),
                            new SqlCeParameter("@WXZK", StringConvert.str2int16(drv["WXZK"].ToString())),
                            new SqlCeParameter("@WBBZHS", StringConvert.str2int16(drv["WBBZHS"].ToString())),
                            new SqlCeParameter("@CGDJMXID", drv["PODJMXID"].ToString()),
                            new SqlCeParameter("@CGDJBH", drv["PODJBH"].ToString()),
                            new SqlCeParameter("@XGRY", drv["XGRY"].ToString()),
                            new SqlCeParameter("@NAMOUNT", lBaozsl),
                            new SqlCeParameter("@SLJSLANGC", StringConvert.str2double(drv["SLJSLANGC"].ToString())),
                            new SqlCeParameter("@SLJSZHSL", cal_sl_ratio),
                            new SqlCeParameter("@SLJSZHLG", StringConvert.str2double(drv["SLJSZHLG"].ToString())),
                            new SqlCeParameter("@WBSL", c_was_yrk_liangc),
                            new SqlCeParameter("@RKFSSLBA", StringConvert.str2double(drv["RKFSSLBA"].ToString())),
                            new SqlCeParameter("@CGNBBH", drv["PONBBH"].ToString()),
                            new SqlCeParameter("@YSSL", StringConvert.str2int16(drv["YSSL"].ToString())),
                            new SqlCeParameter("@DJMXID", drv["DJMXID"].ToString()),
                            new SqlCeParameter("@BZ", drv["BZ"].ToString()),
                            new SqlCeParameter("@BH2", drv["BH2"].ToString()),
                            new SqlCeParameter("@SPID", drv["SPID"].ToString()),
                            new SqlCeParameter("@DJBH", values[1]),
                            new SqlCeParameter("@FIELD16", values[2]),
                            new SqlCeParameter("@FIELD17", values[3]),
                            new SqlCeParameter("@GXSJ", DateTime.Now),
                            new SqlCeParameter("@DJMXLB", StringConvert.str2int8(csDJMXLB)),
                            new SqlCeParameter("@BQDBZ2", StringConvert.str2int8(drv["BQDBZ2"].ToString())),
                            new SqlCeParameter("@FIELD33", drv["FIELD33"].ToString()),
                            new SqlCeParameter("@FIELD34", c_was_yrk_liangc),
                            new SqlCeParameter("@FIELD35", lBaozsl),
                            new SqlCeParameter("@FIELD53", StringConvert.str2int8(drv["FIELD53"].ToString())),
                            new SqlCeParameter("@FIELD54", StringConvert.str2int8(drv["FIELD54"].ToString())),
                            new SqlCeParameter("@FIELD55", StringConvert.str2double(drv["FIELD55"].ToString())),
                            new SqlCeParameter("@FIELD39", StringConvert.str2int8(drv["FIELD39"].ToString())),
                            new SqlCeParameter("@FIELD40", StringConvert.str2int8(drv["FIELD40"].ToString())),
                            new SqlCeParameter("@FIELD41", StringConvert.str2int8(drv["FIELD41"].ToString())),
                            new SqlCeParameter("@FIELD42", StringConvert.str2int8(drv["FIELD42"].ToString())),
                            new SqlCeParameter("@FIELD43", drv["FIELD43"].ToString()),
                            new SqlCeParameter("@HWFSBS", ibHwfscnt),
                            new SqlCeParameter("@KBPCID", drv["KBPCID"].ToString()),
                            new SqlCeParameter("@FIELD18", values[13]),
                            new SqlCeParameter("@BZSL", lBaozsl),
                            new SqlCeParameter("@FIELD07", c_was_yrk_liangc),
                            new SqlCeParameter("@FIELD56", StringConvert.str2int8(drv["FIELD56"].ToString())),
                            new SqlCeParameter("@FIELD09", xs_rkfssl),
                            new SqlCeParameter("@FIELD10", xs_rkfsslbz),
                            new SqlCeParameter("@FIELD11", ibHwfscnt),
                            new SqlCeParameter("@ISADAPT", ib_isfxss),
                            new SqlCeParameter("@FIELD19", values[14]),
                            new SqlCeParameter("@FIELD20", values[5]),
                            new SqlCeParameter("@FIELD21", values[7]),
                            new SqlCeParameter("@FIELD44", StringConvert.str2int8(drv["FIELD44"].ToString())),
                            new SqlCeParameter("@FIELD57", drv["FIELD57"].ToString()),
                            new SqlCeParameter("@FIELD22", csParam15));
            }
            #endregion


            return iRet;
        }
    }
}
