/*
 * Turns one source DataRow of a warehouse document line, plus an array of shared header values,
 * into a parameterised call to the YWOutWareInfo stored procedure and passes it to the SqlDB
 * supplied by the caller. Wrio_BillInsertDBDg first reads prices and a count from the row and
 * derives a quantity rate and two price amounts from them. It then maps row columns and cmdTexts
 * entries onto SqlCeParameter objects. The shown code makes no call on db other than AddSQL.
 */
using System;
using System.Data;
using Database;
using System.Data.SqlServerCe;
using LogicLayer;
namespace LogicLayer
{
    public partial class WareInInfo : BussLogicBase
    {
        /// <summary>
        /// Precondition: cmdTexts must hold at least 16 entries, because indexes 0, 1, 2, 3, 5, 7,
        /// 13, 14 and 15 are read. drSrc must contain every column named below, or the DataRow
        /// indexer throws before AddSQL is reached.
        /// </summary>
        private bool Wrio_BillInsertDBDg(ref SqlDB db,string[] cmdTexts, DataRow drSrc)
        {
            int supid = 0;
            double bsprice = 0;
            double stdprice = 0;
            double uprice = 0;
            int tmpCount = 0;
            int sysProj = 0;
            double quanrate = 0;
            double winrprice = 0;
            double winrtnsum = 0;
            double cpam = 0;

            supid = 0;
            bsprice = Utility.StringConvert.str2double(drSrc["ocrprice"].ToString());
            stdprice = Utility.StringConvert.str2double(drSrc["ocprice"].ToString());
            uprice = Utility.StringConvert.str2double(drSrc["oucost"].ToString());
            // The count is parsed as a double and then cast to int, which drops the fraction
            // toward zero: "2.7" becomes 2 and "-0.5" becomes 0.
            tmpCount = (int)Utility.StringConvert.str2double(drSrc["oucount"].ToString());
            quanrate = 1;
            // The guard keeps quanrate at 1 when the base price is 0, so the division never
            // produces infinity or NaN.
            if (bsprice != 0)
            {
                // Standard price over base price: for example, ocprice 12 and ocrprice 10 give a
                // quanrate of 1.2.
                quanrate = stdprice / bsprice;
            }
            // supid is never set to anything but 0, so @supid is always sent as 0.
            supid = 0;
            sysProj = Utility.StringConvert.str2int8(drSrc["occunit"].ToString());
            winrprice = 0;
            winrtnsum = 0;
            // The procode from cmdTexts[0], the unit project from occunit and the count are passed
            // in before the count is clamped below. A zero or negative count therefore reaches
            // this calculation unchanged.
            cpam = Utility.WarePriceCalTool.GetCalPriceAmount((int)Utility.StringConvert.str2int8(cmdTexts[0]), sysProj, (double)tmpCount);
            // Both amounts scale by the same cpam. With ocrprice 10, ocprice 12 and a cpam of 3,
            // winrprice is 30 and winrtnsum is 36.
            winrprice = bsprice * cpam;
            winrtnsum = stdprice * cpam;

            // The clamp comes after the price calculation. A count of 0 or -3 is sent as 1 in
            // @wincount, @onqnt and @tmpcount, while the price amounts keep the value computed
            // from the unclamped count.
            if (tmpCount <= 0)
            {
                tmpCount = 1;
            }

            // This is the ODBC call escape with positional ? markers. There are 54 markers, one
            // for each entry in cmdParams.
            string storedProName = "{CALL YWOutWareInfo(?,?,?,?,?,?,?,?,?," +
                            "?,?,?,?,?,?,?,?,?,?," +
                            "?,?,?,?,?,?,?,?,?,?," +
                            "?,?,?,?,?,?,?,?,?,?," +
                            "?,?,?,?,?,?,?,?,?,?," +
                            "?,?,?,?,?)}";
            // Parameters bind by position to the ? markers, so the order of this array decides
            // which procedure argument each value fills, not the @ names. Add or remove a
            // parameter here and a marker in the call text together. uprice fills three slots,
            // tmpCount three and sysProj two.
            SqlCeParameter[] cmdParams ={
                    new SqlCeParameter("@wareid",drSrc["bmcode"].ToString()),
                         new SqlCeParameter("@wbatch",drSrc["ngClass"].ToString()),
                         new SqlCeParameter("@unit",Utility.StringConvert.str2int16(drSrc["mpNpQuantity"].ToString())),
                         new SqlCeParameter("@storecode",Utility.StringConvert.str2int16(drSrc["oqBaseQty"].ToString())),
                         new SqlCeParameter("@bmcode",Utility.StringConvert.str2int16(drSrc["storage"].ToString())),
                         new SqlCeParameter("@fincode",Utility.StringConvert.str2int16(drSrc["mstMilestone"].ToString())),
                         new SqlCeParameter("@outdate",drSrc["cmsPpOk"].ToString()),
                         new SqlCeParameter("@indate",drSrc["ccfnDeliver"].ToString()),
                         new SqlCeParameter("@itmno",drSrc["outNo"].ToString()),
                         new SqlCeParameter("@wincount",tmpCount),
                         new SqlCeParameter("@crprice",Utility.StringConvert.str2double(drSrc["ocrprice"].ToString())),
                         new SqlCeParameter("@quanrate",quanrate),
                         new SqlCeParameter("@stdprice",Utility.StringConvert.str2double(drSrc["ocprice"].ToString())),
                         new SqlCeParameter("@wprice",uprice),
                         new SqlCeParameter("@opqnt",Utility.StringConvert.str2double(drSrc["ouprice"].ToString())),
                         new SqlCeParameter("@outtype",drSrc["ouConfirmID"].ToString()),
                         new SqlCeParameter("@intype",Utility.StringConvert.str2int16(drSrc["ccnPixels"].ToString())),
                         new SqlCeParameter("@amowlbwhid",drSrc["isRevol"].ToString()),
                         new SqlCeParameter("@fincbmcode",drSrc["sbSliceCnt"].ToString()),
                         new SqlCeParameter("@fincamowlbwhid",drSrc["cppNpText"].ToString()),
                         new SqlCeParameter("@outcustomer",drSrc["oqTimestamp"].ToString()),
                         new SqlCeParameter("@entpcode",cmdTexts[1]),
                         new SqlCeParameter("@outno",cmdTexts[2]),
                         new SqlCeParameter("@indepotcode",cmdTexts[3]),
                         new SqlCeParameter("@indatetime",DateTime.Now),
                         new SqlCeParameter("@procode",Utility.StringConvert.str2int8(cmdTexts[0])),
                         new SqlCeParameter("@wareouttype",Utility.StringConvert.str2int8(drSrc["oqFlags"].ToString())),
                         new SqlCeParameter("@wareintype",drSrc["LincamoscId"].ToString()),
                         new SqlCeParameter("@crtnsum",uprice),
                         new SqlCeParameter("@onqnt",tmpCount),
                         new SqlCeParameter("@recstatus",Utility.StringConvert.str2int8(drSrc["LcmLastRun"].ToString())),
                         new SqlCeParameter("@costID",Utility.StringConvert.str2int8(drSrc["LbBeginTime"].ToString())),
                         new SqlCeParameter("@outcost",Utility.StringConvert.str2double(drSrc["smMinTaskprio"].ToString())),
                         new SqlCeParameter("@indeptid",Utility.StringConvert.str2int8(drSrc["stChainWarn"].ToString())),
                         new SqlCeParameter("@outwhid",Utility.StringConvert.str2int8(drSrc["cspbSkew"].ToString())),
                         new SqlCeParameter("@inwhID",Utility.StringConvert.str2int8(drSrc["cnsbSecPause"].ToString())),
                         new SqlCeParameter("@inwhdeptid",Utility.StringConvert.str2int8(drSrc["cnsVc_opHint"].ToString())),
                         new SqlCeParameter("@inmemo",drSrc["cmspCellIs"].ToString()),
                         new SqlCeParameter("@sysproj",sysProj),
                         new SqlCeParameter("@outmemo",drSrc["cspGoldSave"].ToString()),
                         new SqlCeParameter("@doctno",cmdTexts[13]),
                         new SqlCeParameter("@tmpcount",tmpCount),
                         new SqlCeParameter("@ucost",uprice),
                         new SqlCeParameter("@batDoctID",Utility.StringConvert.str2int8(drSrc["cnlWatchpoint"].ToString())),
                         new SqlCeParameter("@winrprice",winrprice),
                         new SqlCeParameter("@winrtnsum",winrtnsum),
                         new SqlCeParameter("@unitproj",sysProj),
                         new SqlCeParameter("@supid",supid),
                         new SqlCeParameter("@inbatch",cmdTexts[14]),
                         new SqlCeParameter("@operator",cmdTexts[5]),
                         new SqlCeParameter("@remark",cmdTexts[7]),
                         new SqlCeParameter("@levelid",Utility.StringConvert.str2int8(drSrc["oqLevelID"].ToString())),
                         new SqlCeParameter("@waremk",drSrc["waremk"].ToString()),
                         new SqlCeParameter("@batdoctno",cmdTexts[15])};
            // The call text and its parameters go to the caller's db object.
            db.AddSQL(storedProName, cmdParams);
            // No step in this method returns false, so reaching this point always yields true.
            return true;
        }
    }
}
