/*
 * Builds one parameterized INSERT into ProductInOutSubDetail from a source DataRow and a
 * positional args array, then hands the statement and its parameters to the SqlDB through AddSQL.
 * Before binding, it derives several values: a count and a price parsed from the zhxs text,
 * per-unit input and output prices, the rjb entry-mode flag, two ratio-based prices and two
 * extended totals scaled by a factor from WarePriceCalTool. Most other columns are copied from the
 * row through StringConvert or taken from args.
 */
using System;
using System.Data;
using Utility;
using System.Data.SqlServerCe;
using Database;
using System.Runtime.CompilerServices;

namespace LogicLayer
{
    public partial class WareInInfo : BussLogicBase
    {
        /// <summary>
        /// Reads args at indexes 0, 1, 2, 3, 5, 7, 13, 14 and 15, so the caller must pass at least
        /// 16 entries. The row must contain every column read below except scks, or the DataRow
        /// indexer throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool WrioBillInsertDBKll_in(ref SqlDB db, string[] args, DataRow row)
        {
            byte tag = 0;
            // scks is optional in the source table; when the column is absent, the bound @scks
            // value stays 0.
            if (row.Table.Columns.Contains("scks"))
            {
                tag = StringConvert.str2int8(row["scks"].ToString());
            }
            else
            {
                tag = 0;
            }
            string bigUnit = args[0];
            string zhxsText = row["zhxs"].ToString();//"原装*10:包*10"
            int countPerBig = 0;
            double cpsPrice = 0;
            // With two parts, the first is the count and the second the price. With one part, only
            // the price is set and the count stays 0. A null or empty result leaves both at 0.
            string[] zhxsTextItems = StringDealer.ParseStringParam_sx(zhxsText);
            if (zhxsTextItems != null && zhxsTextItems.Length > 0)
            {
                if (zhxsTextItems.Length == 2)
                {
                    countPerBig = StringConvert.str2int32(zhxsTextItems[0]);
                    cpsPrice = StringConvert.str2double(zhxsTextItems[1]);
                }
                else if (zhxsTextItems.Length == 1)
                {
                    countPerBig = 0;
                    cpsPrice = StringConvert.str2double(zhxsTextItems[0]);
                }
            }

            int rjb = 0;//0按大，1按小
            double tmpPrice_Input = 0;
            double tmpPrice_Output = 0;

            double xsdxj = StringConvert.str2double(row["xsdxj"].ToString());
            double jhj = StringConvert.str2double(row["jhj"].ToString());
            double txmzxj = StringConvert.str2double(row["txmzxj"].ToString());
            // The text is parsed as a double and then truncated, so "2.7" gives 2.
            int hzzhxs = (int)StringConvert.str2double(row["hzzhxs"].ToString());
            // Guards the division. When txmzxj is 0, both per-unit prices stay 0. For example, jhj
            // 120, xsdxj 180 and txmzxj 12 give an input price of 10 and an output price of 15.
            if (txmzxj != 0)
            {
                tmpPrice_Input = jhj / txmzxj;
                tmpPrice_Output = xsdxj / txmzxj;
            }

            // A jzlrjcbl of 0 makes rjb depend on hzzhxs: 2 or more selects 1, otherwise 0. Any
            // nonzero jzlrjcbl forces rjb to 1.
            if (StringConvert.str2int8(row["jzlrjcbl"].ToString()) == 0)
            {
                if (hzzhxs >= 2)
                {
                    rjb = 1;
                }
                else
                {
                    rjb = 0;
                }
            }
            else
            {
                rjb = 1;
            }

            double tmpPrice_Cost2Output = 0;
            double tmpPrice_WholeSale2Output = 0;

            //0按大 1按小
            if (StringConvert.str2int8(row["jz1lrjcbl"].ToString()) == 0)
            {
                // Flag 0 scales cbmrbl1 by txmzxj; otherwise it is scaled by hzzhxs read again
                // from the row as a double, not the truncated int. For example, cbmrbl1 1.2 and
                // txmzxj 10 give 12.
                tmpPrice_Cost2Output = StringConvert.str2double(row["cbmrbl1"].ToString()) * txmzxj;//大
            }
            else
            { tmpPrice_Cost2Output = StringConvert.str2double(row["cbmrbl1"].ToString()) * StringConvert.str2double(row["hzzhxs"].ToString()); }

            //0按大 1按小
            if (StringConvert.str2int8(row["jz2lrjcbl"].ToString()) == 0)
            {
                // Same rule as the cost ratio above, applied to cbmrbl2 under the jz2lrjcbl flag.
                tmpPrice_WholeSale2Output = StringConvert.str2double(row["cbmrbl2"].ToString()) * txmzxj;//大
            }
            else
            {
                tmpPrice_WholeSale2Output = StringConvert.str2double(row["cbmrbl2"].ToString()) * StringConvert.str2double(row["hzzhxs"].ToString());
            }
            // This single flag is bound to both @jldw and @jldw1.
            int intBigSmall = StringConvert.str2int8(row["jzlrjcbl"].ToString());//0大 1小
            double totalweight = 0;
            double totalqty = 0;
            // The factor uses hzzhxs before the clamp below, so a 0 or negative value reaches
            // GetCalPriceAmount unchanged.
            double calCountPerBig = WarePriceCalTool.GetCalPriceAmount(StringConvert.str2int8(bigUnit), intBigSmall, hzzhxs);//扩大系数

            // totalweight is bound to @kzjsje and totalqty to @jhje; both are unit prices
            // multiplied by the factor.
            totalweight = xsdxj * calCountPerBig;
            totalqty = jhj * calCountPerBig;

            // The clamp runs after the totals are computed, so it affects only the @jhj parameter,
            // which is bound to hzzhxs. The @hzzhxs column is re-read from the row and is not
            // clamped.
            if (hzzhxs <= 0)
            {
                hzzhxs = 1;
            }
            // Parameters are matched by name, so every @name in the values list needs an entry in
            // the array below. Each column in the first list pairs with the value in the same
            // position of the second.
            string exeStr = @"INSERT INTO ProductInOutSubDetail (adddate,adduserid,approveuserid,editdate,edituserid,
genno,isapprove,jhj,jhdj,txmzxj,
sl,scj,xsdj,jldw,yskczl,
cbj,kzzje,inputprice,visible,spbh,
spmch,txm,bh,ywydh,ywydmch,
jhgsh,jhgsmch,gysh,gysmch,kwh,
approvedate,dwlx,spzl,xmbh,hh,
hzzhxs,inputbigprice,qua1,kzjsje,jhje,
jldw1,rjb,input1price,outputprice,cbmrbl,
hhmch,output1price,output2price,cbmrbl1,cbmrbl2,
jz1lrjcbl,jz2lrjcbl,input2price,outputbigprice,sl1,
sl2,fpsz,spml,ckf,ck2f,
ck3f,ck4f,zzfy,jhfp,xsfp,
scks)
values (@adddate,@adduserid,@approveuserid,@editdate,@edituserid,
@genno,@isapprove,@jhj,@jhdj,@txmzxj,
@sl,@scj,@xsdj,@jldw,@yskczl,
@cbj,@kzzje,@inputprice,@visible,@spbh,
@spmch,@txm,@bh,@ywydh,@ywydmch,
@jhgsh,@jhgsmch,@gysh,@gysmch,@kwh,
@approvedate,@dwlx,@spzl,@xmbh,@hh,
@hzzhxs,@inputbigprice,@qua1,@kzjsje,@jhje,
@jldw1,@rjb,@input1price,@outputprice,@cbmrbl,
@hhmch,@output1price,@output2price,@cbmrbl1,@cbmrbl2,
@jz1lrjcbl,@jz2lrjcbl,@input2price,@outputbigprice,@sl1,
@sl2,@fpsz,@spml,@ckf,@ck2f,
@ck3f,@ck4f,@zzfy,@jhfp,@xsfp,
@scks
)";

            // Several bindings do not follow the column name. @jhj receives the clamped hzzhxs,
            // @inputprice receives the row's jhj, @jhdj comes from hsjj, @sl from jhsl, and
            // @approvedate is the current local time. @output1price, @output2price, @fpsz and
            // @cbmrbl are passed as strings.
            SqlCeParameter[] parms = new SqlCeParameter[] {
 new SqlCeParameter("@adddate", row["adddate"].ToString()),
 new SqlCeParameter("@adduserid", row["adduserid"].ToString()),
 new SqlCeParameter("@approveuserid", StringConvert.str2int16(row["approveuserid"].ToString())),
 new SqlCeParameter("@editdate", StringConvert.str2int16(row["editdate"].ToString())),
 new SqlCeParameter("@edituserid", StringConvert.str2int16(row["edituserid"].ToString())),

 new SqlCeParameter("@genno", StringConvert.str2int16(row["genno"].ToString())),
 new SqlCeParameter("@isapprove", row["isapprove"].ToString()),
 new SqlCeParameter("@jhj", hzzhxs),
 new SqlCeParameter("@jhdj", StringConvert.str2double(row["hsjj"].ToString())),
 new SqlCeParameter("@txmzxj", StringConvert.str2double(row["txmzxj"].ToString())),

 new SqlCeParameter("@sl", StringConvert.str2double(row["jhsl"].ToString())),
 new SqlCeParameter("@scj", StringConvert.str2double(row["scj"].ToString())),
 new SqlCeParameter("@xsdj", StringConvert.str2double(row["xsdxj"].ToString())),
 new SqlCeParameter("@jldw", intBigSmall),
 new SqlCeParameter("@yskczl", cpsPrice),

 new SqlCeParameter("@cbj", StringConvert.str2double(row["cbj"].ToString())),
 new SqlCeParameter("@kzzje", StringConvert.str2double(row["kzzje"].ToString())),
 new SqlCeParameter("@inputprice", StringConvert.str2double(row["jhj"].ToString())),
 new SqlCeParameter("@visible", StringConvert.str2int16(row["visible"].ToString())),
 new SqlCeParameter("@spbh", row["spbh"].ToString()),

 new SqlCeParameter("@spmch", row["spmch"].ToString()),
 new SqlCeParameter("@txm", row["txm"].ToString()),
 new SqlCeParameter("@bh", row["bh"].ToString()),
 new SqlCeParameter("@ywydh", row["ywydh"].ToString()),
 new SqlCeParameter("@ywydmch", row["ywydmch"].ToString()),

 new SqlCeParameter("@jhgsh", row["jhgsh"].ToString()),
 new SqlCeParameter("@jhgsmch", row["jhgsmch"].ToString()),
 new SqlCeParameter("@gysh", args[1]),
 new SqlCeParameter("@gysmch", args[2]),
 new SqlCeParameter("@kwh", args[3]),

 new SqlCeParameter("@approvedate", DateTime.Now),
 new SqlCeParameter("@dwlx", StringConvert.str2int8(bigUnit)),
 new SqlCeParameter("@spzl", StringConvert.str2int8(row["spzl"].ToString())),
 new SqlCeParameter("@xmbh", row["xmbh"].ToString()),
 new SqlCeParameter("@hh", args[13]),

 new SqlCeParameter("@hzzhxs", StringConvert.str2int32(row["hzzhxs"].ToString())),
 new SqlCeParameter("@inputbigprice", StringConvert.str2double(row["txmzxj"].ToString())),
 new SqlCeParameter("@qua1", countPerBig),
 new SqlCeParameter("@kzjsje", totalweight),
 new SqlCeParameter("@jhje", totalqty),

 new SqlCeParameter("@jldw1", intBigSmall),
 new SqlCeParameter("@rjb", rjb),
 new SqlCeParameter("@input1price", tmpPrice_Input),
 new SqlCeParameter("@outputprice", tmpPrice_Output),
 new SqlCeParameter("@cbmrbl", row["cbmrbl"].ToString()),

 new SqlCeParameter("@hhmch", args[14]),
 new SqlCeParameter("@output1price", args[5]),
 new SqlCeParameter("@output2price", args[7]),
 new SqlCeParameter("@cbmrbl1", StringConvert.str2double(row["cbmrbl1"].ToString())),
 new SqlCeParameter("@cbmrbl2", StringConvert.str2double(row["cbmrbl2"].ToString())),

 new SqlCeParameter("@jz1lrjcbl", StringConvert.str2int8(row["jz1lrjcbl"].ToString())),
 new SqlCeParameter("@jz2lrjcbl", StringConvert.str2int8(row["jz2lrjcbl"].ToString())),
 new SqlCeParameter("@input2price", tmpPrice_Cost2Output),
 new SqlCeParameter("@outputbigprice", tmpPrice_WholeSale2Output),
 new SqlCeParameter("@sl1", StringConvert.str2double(row["sl1"].ToString())),

 new SqlCeParameter("@sl2", StringConvert.str2double(row["sl2"].ToString())),
 new SqlCeParameter("@fpsz", args[15]),
 new SqlCeParameter("@spml", row["spml"].ToString()),
 new SqlCeParameter("@ckf", StringConvert.str2double(row["ckf"].ToString())),
 new SqlCeParameter("@ck2f", StringConvert.str2double(row["ck2f"].ToString())),

 new SqlCeParameter("@ck3f", StringConvert.str2double(row["ck3f"].ToString())),
 new SqlCeParameter("@ck4f", StringConvert.str2double(row["ck4f"].ToString())),
 new SqlCeParameter("@zzfy", StringConvert.str2double(row["zzfy"].ToString())),
 new SqlCeParameter("@jhfp", StringConvert.str2int8(row["jhfp"].ToString())),
 new SqlCeParameter("@xsfp", StringConvert.str2int8(row["xsfp"].ToString())),

 new SqlCeParameter("@scks", tag)
            };
            // db is passed by ref, so the SqlDB instance the caller holds is the one that receives
            // this statement.
            db.AddSQL(exeStr, parms);
            // Returns true whenever execution reaches this point. Failures surface only as
            // exceptions from the row lookups, the conversions or AddSQL.
            return true;
        }
    }
}
