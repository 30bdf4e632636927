/*
 * Turns one scanned stock-in detail row into a parameterised insert and hands it to the shared
 * SqlDB batch. Header values come from returnArray by fixed index, and item values come from the
 * DataRow's OpenScanRowNames columns. Each value is converted through Utility.StringConvert before
 * it is bound. Two totals are derived from the unit price and the purchase price, each multiplied
 * by an amount that WarePriceCalTool works out for the warehouse.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    public partial class WareInInfo : BussLogicBase
    {
        /// <summary>
        /// Preconditions: returnArray needs at least 16 entries, since indices up to 15 are read,
        /// and r1 must have every column read below. Only IsDefault may be absent; a missing column
        /// makes the DataRow indexer throw. When the end is reached the method returns true without
        /// checking the outcome of AddSQL.
        /// </summary>
        private bool WareInDtl_BInsertDbhgwg(ref SqlDB sqlDB, string[] returnArray, DataRow r1)
        {
            byte isDefault = 0;
            // Rows whose table has no IsDefault column are bound with isDefault 0, so rows from
            // either table layout can be inserted.
            if (r1.Table.Columns.Contains(OpenScanRowNames.IsDefault_BT))
            {
                isDefault = Utility.StringConvert.str2int8(r1[OpenScanRowNames.IsDefault_BT].ToString());
            }
            else
            {//兼容老的
                isDefault = 0;
            }

            // Index 0 holds the warehouse id as text. It is converted with str2int8 both for the
            // price calculation and for the warehouseId parameter.
            string warehouseId = returnArray[0];
            string locationCode = r1[OpenScanRowNames.LocationCode_SX].ToString();
            string[] locationCodeArray = Utility.StringDealer.ParseStringParam_sx(locationCode);
            if (locationCodeArray == null || locationCodeArray.Length == 0)
            {

            }
            else
            {
                if (locationCodeArray.Length == 2)
                {
                    Int32 storageId = Utility.StringConvert.str2int32(locationCodeArray[0]);
                    double ST_Width = Utility.StringConvert.str2double(locationCodeArray[1]);
                }
                else if (locationCodeArray.Length == 1)
                {
                    Double ST_Width = Utility.StringConvert.str2double(locationCodeArray[0]);
                }
            }

            double outputRate = Utility.StringConvert.str2double(r1[OpenScanRowNames.PackageQuantity_SX].ToString());
            double price = Utility.StringConvert.str2double(r1[OpenScanRowNames.ItemPrice_DB].ToString());
            double purchase_Price = Utility.StringConvert.str2double(r1[OpenScanRowNames.PurchasePrice_DB].ToString());
            // The cast drops the fraction, so a quantity of "2.7" becomes 2.
            Int32 quantity = (Int32)Utility.StringConvert.str2double(r1[OpenScanRowNames.Quantity_DB].ToString());
            if (outputRate != 0)
            {
                double Quantity_X = purchase_Price / outputRate;
                double Quantity_PK = price / outputRate;
            }
            if (price != 0)
            {
                double Quantity_Y = purchase_Price / price;
            }

            int state = 1;

            int unitField = Utility.StringConvert.str2int8(r1[OpenScanRowNames.PackageType_BT].ToString());//存货单位
            unitField = 1;

            double Quantity_X_0 = 0;
            double Quantity_PK_0 = 0;

            // This is given the quantity before the clamp below, so a zero or negative quantity
            // reaches the price tool unchanged.
            double amount = Utility.WarePriceCalTool.GetCalPriceAmount((int)Utility.StringConvert.str2int8(warehouseId), unitField, quantity);

            //计算金额
            Quantity_X_0 = price * amount;
            // Example: price 2.5, purchase price 2 and amount 4 give quantityX 10 and quantityPK
            // 8. These two products are the only derived money values that are bound.
            Quantity_PK_0 = purchase_Price * amount;

            // The clamp runs only after the amount has been computed, so it changes the bound
            // quantity parameter and nothing else. A value of 0 or -3 is stored as 1. The
            // sourceQty parameter reads the raw Quantity_DB column again with str2int32, so it
            // keeps the value from before the clamp.
            if (quantity <= 0)
            {
                quantity = 1;
            }

            // The parameter names below must match the placeholders in this shared statement text;
            // SqlCe binds them by name.
            string sql = Utility.SqlSentence.Wares_InStock;

            // Floor, shelf, layer and distinct values are bound as state, input, warelevel and
            // outWarelevel. The item price goes to volume and the purchase price to volume2.
            // Header fields come from returnArray indices 1, 2, 3, 5, 7, 13, 14 and 15. createTime
            // is taken from the local clock at the moment the row is built.
            SqlCeParameter[] parameterArray ={
                        new SqlCeParameter("multiSpec", r1[OpenScanRowNames.MultiSpec_SX].ToString()),
                        new SqlCeParameter("inputTime", r1[OpenScanRowNames.InputTime].ToString()),

                        new SqlCeParameter("state", (Utility.StringConvert.str2int16(r1[OpenScanRowNames.Floor_SX].ToString()))),
                        new SqlCeParameter("input", (Utility.StringConvert.str2int16(r1[OpenScanRowNames.Shelf_SX].ToString()))),
                        new SqlCeParameter("warelevel", (Utility.StringConvert.str2int16(r1[OpenScanRowNames.Layer_SX].ToString()))),
                        new SqlCeParameter("outWarelevel", (Utility.StringConvert.str2int16(r1[OpenScanRowNames.Distinct_SX].ToString()))),
                        new SqlCeParameter("quantity", quantity),

                        new SqlCeParameter("outputRate", outputRate),
                        new SqlCeParameter("width", Utility.StringConvert.str2double(r1[OpenScanRowNames.ItemWidth_DB].ToString())),
                        new SqlCeParameter("height", Utility.StringConvert.str2double(r1[OpenScanRowNames.ItemHight_DB].ToString())),
                        new SqlCeParameter("length", Utility.StringConvert.str2double(r1[OpenScanRowNames.ItemLength_DB].ToString())),
                        new SqlCeParameter("volume",price),
                        new SqlCeParameter("volume1", Utility.StringConvert.str2double(r1[OpenScanRowNames.Volume1_DB].ToString())),
                        new SqlCeParameter("volume2", purchase_Price),
                        new SqlCeParameter("weight", Utility.StringConvert.str2int16( r1[OpenScanRowNames.ItemGrossWeight_DB].ToString())),
                        new SqlCeParameter("warecode", r1[OpenScanRowNames.ItemCode].ToString()),

                        new SqlCeParameter("warename", r1[OpenScanRowNames.ItemName].ToString()),

                        new SqlCeParameter("pacth", r1[OpenScanRowNames.LotNo_SX].ToString()),
                        new SqlCeParameter("productInfo", r1[OpenScanRowNames.ManufactureInfo_SX].ToString()),
                        new SqlCeParameter("totalFloor", Utility.StringConvert.str2int16(r1[OpenScanRowNames.TotalFloor_SX].ToString())),
                         new SqlCeParameter("totalShelf", Utility.StringConvert.str2int16(r1[OpenScanRowNames.TotalShelf_SX].ToString())),
                        new SqlCeParameter("supplierId", r1[OpenScanRowNames.SupplierId_SX].ToString()),
                        new SqlCeParameter("upc", r1[OpenScanRowNames.Upc_SX].ToString()),
                        new SqlCeParameter("nationArea", r1[OpenScanRowNames.NationArea_SX].ToString()),
                        new SqlCeParameter("unitField", r1[OpenScanRowNames.UnitField_NV].ToString()),

                        new SqlCeParameter("customerId", returnArray[1]),
                        new SqlCeParameter("customerBillId", returnArray[2]),
                        new SqlCeParameter("distCode", returnArray[3]),
                        new SqlCeParameter("createTime", DateTime.Now),
                        new SqlCeParameter("warehouseId", Utility.StringConvert.str2int8(warehouseId)),
                        new SqlCeParameter("type_DB", Utility.StringConvert.str2int8(r1[OpenScanRowNames.Type_DB].ToString())),
                        new SqlCeParameter("sort_BT", Utility.StringConvert.str2int8(r1[OpenScanRowNames.Sort_BT].ToString())),

                        new SqlCeParameter("unitField", unitField),
                        new SqlCeParameter("customerId", r1[OpenScanRowNames.CustomerId_SX].ToString()),
                        new SqlCeParameter("customerBillType", returnArray[13]),
                        new SqlCeParameter("sourceQty", Utility.StringConvert.str2int32(r1[OpenScanRowNames.Quantity_DB].ToString())),
                        new SqlCeParameter("packageQuantity", Utility.StringConvert.str2double(r1[OpenScanRowNames.PackageQuantity_SX].ToString())),
                        new SqlCeParameter("quantityX", Quantity_X_0),
                        new SqlCeParameter("quantityPK", Quantity_PK_0),
                        new SqlCeParameter("quantitySmallUnit", Utility.StringConvert.str2double(r1[OpenScanRowNames.PackageQuantity_SX].ToString())),
                        new SqlCeParameter("shortQty", unitField),
                        new SqlCeParameter("billStatus", state),
                        new SqlCeParameter("buyerCode", returnArray[14]),
                        new SqlCeParameter("locationCode", returnArray[5]),
                        new SqlCeParameter("warecode1", returnArray[7]),
                        new SqlCeParameter("businessCode", returnArray[15]),

                        new SqlCeParameter("isDefault", isDefault)
                };

            // sqlDB is passed by ref and shared with the caller, so the statement is added to that
            // caller's SqlDB.
            sqlDB.AddSQL(sql, parameterArray);

            // Conversion failures and missing columns throw before this point, so reaching it
            // carries no information about the database work itself.
            return true;
        }
    }



}
