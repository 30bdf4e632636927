/*
 * Turns one detail row of an inbound bill into a parameterised SQL Server CE insert and hands it
 * to the shared SqlDB. Header values come from the billInfo string array, and line values come
 * from the DataRow through StringTable.Get column keys. Before the parameter array is built, it
 * parses a spec string into a count and a value, and derives per-pack quantity and amount, a unit
 * ratio, price-factor quantities, and cost and sale totals. The method only builds the statement
 * and passes it to db.AddSQL; it runs nothing itself.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using Utility;
using Database;

namespace LogicLayer
{
    /// <summary>
    /// 单据内容操作类.用于操作业务分析所需的进销存表格的数据类
    /// </summary>
    public partial class WareInInfo : BussLogicBase
    {
        /// <summary>
        /// Reads billInfo indices 0, 1, 2, 3, 5, 7, 13, 14 and 15, so the array must hold at least
        /// 16 elements. Every row column except the one guarded at the top is read unconditionally,
        /// so a missing column makes the DataRow indexer throw. The method returns true whenever
        /// nothing throws before AddSQL; db is not reassigned here.
        /// </summary>
        private bool WareInDtl_BInsertDB(ref SqlDB db, string[] billInfo, DataRow row)
        {
            byte rowFlag;
            // This is the only optional column: when the row's table lacks it, rowFlag defaults to
            // 0 instead of throwing.
            if (row.Table.Columns.Contains(StringTable.Get(187462)))
            {
                rowFlag = StringConvert.str2int8(row[StringTable.Get(187462)].ToString());
            }
            else
            {
                rowFlag = 0;
            }

            // billInfo[0] is the bill type code; it is parsed to a small integer both for the
            // price factor and for parameter 33.
            string typeCode = billInfo[0];
            string specText = row[StringTable.Get(186310)].ToString();
            int specCount = 0;
            double specValue = 0d;
            // An input that splits into two parts gives count and value, for example parts
            // ["3","1.5"] give specCount 3 and specValue 1.5. A single part gives only the value,
            // with count 0. A null result, an empty result or three or more parts leave both at 0.
            string[] specParts = StringDealer.ParseStringParam_sx(specText);
            if (specParts != null && specParts.Length > 0)
            {
                if (specParts.Length == 2)
                {
                    specCount = StringConvert.str2int32(specParts[0]);
                    specValue = StringConvert.str2double(specParts[1]);
                }
                else if (specParts.Length == 1)
                {
                    specCount = 0;
                    specValue = StringConvert.str2double(specParts[0]);
                }
            }

            int isMultiPack = 0;
            double packAmount = 0d;
            double packQty = 0d;
            // These four row values are the base quantity, base amount, pack count and pack size
            // that feed every derived figure below.
            double baseQty = StringConvert.str2double(row[StringTable.Get(94378)].ToString());
            double baseAmount = StringConvert.str2double(row[StringTable.Get(171206)].ToString());
            double packCount = StringConvert.str2double(row[StringTable.Get(94362)].ToString());
            // The pack size is parsed as a double and truncated toward zero by the int cast, so
            // "2.9" becomes 2.
            int packSize = (int)StringConvert.str2double(row[StringTable.Get(94346)].ToString());
            // Division happens only for a nonzero pack count. With baseAmount 100, baseQty 20 and
            // packCount 4, packAmount is 25 and packQty is 5; with packCount 0 both stay 0.
            if (packCount != 0d)
            {
                packAmount = baseAmount / packCount;
                packQty = baseQty / packCount;
            }

            double ratio = 1d;
            // The ratio stays 1 when the base quantity is 0, which avoids dividing by zero. With
            // the numbers above it is 100 / 20 = 5.
            if (baseQty != 0d)
            {
                ratio = baseAmount / baseQty;
            }

            int priceMode = StringConvert.str2int8(row[StringTable.Get(121916)].ToString());
            // The factor depends on the bill type, the row's price mode and the pack size before
            // clamping. It scales both the base quantity and the base amount, so a factor of 2
            // with baseQty 20 gives calcQty 40.
            double priceFactor = WarePriceCalTool.GetCalPriceAmount((int)StringConvert.str2int8(typeCode), priceMode, (double)packSize);
            double calcQty = baseQty * priceFactor;
            double calcAmount = baseAmount * priceFactor;
            // The insert statement text comes from the string table, like every column and
            // parameter name in this method.
            string sql = StringTable.Get(627864);

            double costTotal;
            // A mode flag of 0 multiplies the unit cost by the pack count. Any other value
            // multiplies it by the pack-size column parsed again as a double, which is neither
            // truncated nor clamped.
            if (StringConvert.str2int8(row[StringTable.Get(630450)].ToString()) == 0)
            {
                costTotal = StringConvert.str2double(row[StringTable.Get(186222)].ToString()) * packCount;
            }
            else
            {
                costTotal = StringConvert.str2double(row[StringTable.Get(186222)].ToString()) * StringConvert.str2double(row[StringTable.Get(94346)].ToString());
            }

            double saleTotal;
            // The sale total follows the same two-way rule as the cost total, with its own mode
            // flag and unit price column.
            if (StringConvert.str2int8(row[StringTable.Get(186796)].ToString()) == 0)
            {
                saleTotal = StringConvert.str2double(row[StringTable.Get(186340)].ToString()) * packCount;
            }
            else
            {
                saleTotal = StringConvert.str2double(row[StringTable.Get(186340)].ToString()) * StringConvert.str2double(row[StringTable.Get(94346)].ToString());
            }

            // The multi-pack flag is decided before the clamp below, so a pack size of 0 or less
            // yields flag 0.
            if (packSize >= 2)
            {
                isMultiPack = 1;
            }
            else
            {
                isMultiPack = 0;
            }
            // After this point packSize is at least 1. Parameters 6 and 41 see the clamped value,
            // while priceFactor has already used the unclamped one.
            if (packSize <= 0)
            {
                packSize = 1;
            }

            // The array holds exactly 58 slots, and each index 0 to 57 is filled below; adding a
            // parameter means growing the size to match.
            SqlCeParameter[] parameters = new SqlCeParameter[58];
            parameters[0] = new SqlCeParameter(StringTable.Get(88248), (object)row[StringTable.Get(107706)].ToString());
            parameters[1] = new SqlCeParameter(StringTable.Get(180390), (object)row[StringTable.Get(180412)].ToString());
            parameters[2] = new SqlCeParameter(StringTable.Get(174960), (object)StringConvert.str2int16(row[StringTable.Get(630468)].ToString()));
            parameters[3] = new SqlCeParameter(StringTable.Get(175106), (object)StringConvert.str2int16(row[StringTable.Get(630488)].ToString()));
            parameters[4] = new SqlCeParameter(StringTable.Get(164332), (object)StringConvert.str2int16(row[StringTable.Get(630510)].ToString()));
            parameters[5] = new SqlCeParameter(StringTable.Get(164380), (object)StringConvert.str2int16(row[StringTable.Get(621202)].ToString()));
            parameters[6] = new SqlCeParameter(StringTable.Get(123344), (object)packSize);
            parameters[7] = new SqlCeParameter(StringTable.Get(123362), (object)packCount);
            parameters[8] = new SqlCeParameter(StringTable.Get(189694), (object)StringConvert.str2double(row[StringTable.Get(627838)].ToString()));
            parameters[9] = new SqlCeParameter(StringTable.Get(189730), (object)StringConvert.str2double(row[StringTable.Get(186222)].ToString()));
            parameters[10] = new SqlCeParameter(StringTable.Get(189900), (object)costTotal);
            parameters[11] = new SqlCeParameter(StringTable.Get(189756), (object)StringConvert.str2double(row[StringTable.Get(186262)].ToString()));
            parameters[12] = new SqlCeParameter(StringTable.Get(189586), (object)baseAmount);
            parameters[13] = new SqlCeParameter(StringTable.Get(189640), (object)baseQty);
            parameters[14] = new SqlCeParameter(StringTable.Get(189770), (object)specValue);
            parameters[15] = new SqlCeParameter(StringTable.Get(189802), (object)StringConvert.str2double(row[StringTable.Get(186340)].ToString()));
            parameters[16] = new SqlCeParameter(StringTable.Get(189922), (object)saleTotal);
            parameters[17] = new SqlCeParameter(StringTable.Get(189822), (object)StringConvert.str2double(row[StringTable.Get(186358)].ToString()));
            parameters[18] = new SqlCeParameter(StringTable.Get(174820), (object)StringConvert.str2int16(row[StringTable.Get(630532)].ToString()));
            parameters[19] = new SqlCeParameter(StringTable.Get(194784), (object)row[StringTable.Get(186232)].ToString());
            parameters[20] = new SqlCeParameter(StringTable.Get(194720), (object)row[StringTable.Get(186160)].ToString());
            parameters[21] = new SqlCeParameter(StringTable.Get(194632), (object)row[StringTable.Get(186050)].ToString());
            parameters[22] = new SqlCeParameter(StringTable.Get(194738), (object)row[StringTable.Get(186176)].ToString());
            parameters[23] = new SqlCeParameter(StringTable.Get(194804), (object)StringConvert.str2int16(row[StringTable.Get(186274)].ToString()));
            parameters[24] = new SqlCeParameter(StringTable.Get(194828), (object)StringConvert.str2int16(row[StringTable.Get(186296)].ToString()));
            parameters[25] = new SqlCeParameter(StringTable.Get(194652), (object)row[StringTable.Get(186068)].ToString());
            parameters[26] = new SqlCeParameter(StringTable.Get(194686), (object)row[StringTable.Get(186098)].ToString());
            parameters[27] = new SqlCeParameter(StringTable.Get(194670), (object)row[StringTable.Get(186084)].ToString());
            parameters[28] = new SqlCeParameter(StringTable.Get(194752), (object)row[StringTable.Get(186130)].ToString());
            // Parameters 29 to 31, 40 and 51 to 54 take raw strings from billInfo; typeCode is
            // parsed separately for parameter 33.
            parameters[29] = new SqlCeParameter(StringTable.Get(88270), (object)billInfo[1]);
            parameters[30] = new SqlCeParameter(StringTable.Get(22030), (object)billInfo[2]);
            parameters[31] = new SqlCeParameter(StringTable.Get(22084), (object)billInfo[3]);
            // The write timestamp is the local clock at the moment the parameters are built, not a
            // value taken from the bill.
            parameters[32] = new SqlCeParameter(StringTable.Get(22172), (object)DateTime.Now);
            parameters[33] = new SqlCeParameter(StringTable.Get(180510), (object)StringConvert.str2int8(typeCode));
            parameters[34] = new SqlCeParameter(StringTable.Get(180486), (object)StringConvert.str2int8(row[StringTable.Get(374846)].ToString()));
            parameters[35] = new SqlCeParameter(StringTable.Get(195306), (object)StringConvert.str2int8(row[StringTable.Get(630450)].ToString()));
            parameters[36] = new SqlCeParameter(StringTable.Get(195334), (object)StringConvert.str2int8(row[StringTable.Get(186796)].ToString()));
            parameters[37] = new SqlCeParameter(StringTable.Get(194844), (object)priceMode);
            parameters[38] = new SqlCeParameter(StringTable.Get(189742), (object)ratio);
            parameters[39] = new SqlCeParameter(StringTable.Get(195362), (object)row[StringTable.Get(186822)].ToString());
            parameters[40] = new SqlCeParameter(StringTable.Get(13502), (object)billInfo[13]);
            parameters[41] = new SqlCeParameter(StringTable.Get(131298), (object)packSize);
            parameters[42] = new SqlCeParameter(StringTable.Get(189952), (object)StringConvert.str2double(row[StringTable.Get(94362)].ToString()));
            parameters[43] = new SqlCeParameter(StringTable.Get(195380), (object)specCount);
            parameters[44] = new SqlCeParameter(StringTable.Get(189670), (object)calcQty);
            parameters[45] = new SqlCeParameter(StringTable.Get(189616), (object)calcAmount);
            parameters[46] = new SqlCeParameter(StringTable.Get(180432), (object)StringConvert.str2double(row[StringTable.Get(94362)].ToString()));
            parameters[47] = new SqlCeParameter(StringTable.Get(194912), (object)priceMode);
            parameters[48] = new SqlCeParameter(StringTable.Get(180540), (object)isMultiPack);
            parameters[49] = new SqlCeParameter(StringTable.Get(190018), (object)packAmount);
            parameters[50] = new SqlCeParameter(StringTable.Get(189980), (object)packQty);
            parameters[51] = new SqlCeParameter(StringTable.Get(21632), (object)billInfo[14]);
            parameters[52] = new SqlCeParameter(StringTable.Get(195408), (object)billInfo[5]);
            parameters[53] = new SqlCeParameter(StringTable.Get(21848), (object)billInfo[7]);
            parameters[54] = new SqlCeParameter(StringTable.Get(195468), (object)billInfo[15]);
            parameters[55] = new SqlCeParameter(StringTable.Get(190250), (object)StringConvert.str2double(row[StringTable.Get(187336)].ToString()));
            parameters[56] = new SqlCeParameter(StringTable.Get(190224), (object)StringConvert.str2double(row[StringTable.Get(187312)].ToString()));
            parameters[57] = new SqlCeParameter(StringTable.Get(190388), (object)rowFlag);

            // The statement and its parameters go to the shared SqlDB passed by reference, so this
            // row ends up in the same db object as the caller's other statements.
            db.AddSQL(sql, parameters);
            return true;
        }
    }
}
