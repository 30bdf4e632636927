/*
 * Records a supplier settlement confirmation from a six-field parameter string and a
 * returned-goods XML table whose last row holds totals. All writes go through one SqlDB: AddSQL
 * first queues a WareSupplierCheck header row built from the totals row. Then, for every detail
 * row, it queues a WareSupplierCheck detail row, a WareBatchChange row whose ChangeState depends
 * on the item flags, and an update of the real quantities in WareLeaveInfo. OpenDB must succeed
 * before GetWare and GetWareType look items up through the same object. ExecSQLTran then submits
 * the queued statements. OutParameter receives the sheet ID on success or the error text on
 * failure.
 */
using System;
using System.Text;
using System.Data;
using System.Runtime.CompilerServices;
using Utility;
using AllocationMargin;
using Database;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public partial class WareInInfo : BussLogicBase
    {
        /// <summary>
        /// 结算确认，tp,tm
        /// </summary>
        /// <param name="otherParam">参数说明:单据号2(string)|单据号1(string)|确认日期(string)|供应商编码(string)|备注(string)|结算单号(string)</param>
        /// <param name="strXmlWareBack">回单明细表（XML），最后一行为合计行</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SaveTC(string otherParam, string strXmlWareBack)
        {
            // One SqlDB instance is shared by the whole method: it opens the connection, serves
            // the GetWare and GetWareType lookups, and collects every statement for the final
            // ExecSQLTran call.
            SqlDB sqlDB = new SqlDB();
            try
            {
                //1.解析参数，并检查参数的有效性
                string sheetID = "";
                string bill2 = "";
                string bill1 = "";
                string checkDate = "";
                string supplierID = "";
                string remark = "";
                string[] oParam = StringDealer.ParseStringParam_sx(otherParam);
                // Fewer than six fields, or no result from the parser, fails with the localized
                // paramInvalid text followed by the raw parameter string, before any database
                // access.
                if (oParam == null || oParam.Length < 6)
                {
                    OutParameter = AppResource.StringManager.GetString("paramInvalid") + otherParam;
                    return false;
                }

                bill2 = oParam[0];
                bill1 = oParam[1];
                checkDate = oParam[2];
                supplierID = oParam[3];
                remark = "";
                // The remark may arrive Base64-encoded; it is decoded only when IsBase64 accepts
                // it, otherwise the raw text is stored as given.
                if (Base64Code.IsBase64(oParam[4]))
                {
                    remark = Base64Code.Base64Decode(oParam[4]);
                }
                else
                {
                    remark = oParam[4];
                }
                // The parsed confirmation date is used twice: as CheckDate on the header row and
                // as EntryDT on each detail row.
                DateTime dtcheckDate = StringConvert.Str2Date(checkDate);
                sheetID = oParam[5];

                //2.解析回单，生成数据
                DataTable tbReturn = XMLDataSetConverter.XMLToDataTable(strXmlWareBack);
                // A null table ends the call with the localized return-ware error plus the raw
                // XML. An empty table is not caught here: index becomes -1 and reading the totals
                // row throws, so the catch block reports the failure.
                if (tbReturn == null)
                {
                    OutParameter = AppResource.StringManager.GetString("WareInInfo_trueReturnWareError") + strXmlWareBack;
                    return false;
                }

                //3.创建结算子表（WareSupplierCheck、WareBatchChange、WareLeaveInfo）数据包
                
                //3-1.检查数据库连接是否正常
                string tempErr = "";
                // The connection is opened before anything is queued because GetWare and
                // GetWareType read from the database inside the loop. On failure the OpenDB error
                // text is returned as OutParameter.
                if (!sqlDB.OpenDB(ref tempErr))
                {
                    OutParameter = tempErr;
                    return false;
                }

                //3-2.添加结算总单表SQL语句
                int index = tbReturn.Rows.Count - 1;
                string insertSQL = @"insert into WareSupplierCheck (Sheetid,SupplierCode 
                     ,BeginDate,EndDate,CheckDate,Bill1,Bill2,ConfirmOpID,Remark,ModifyTime,ArriveGoodsNumber,ArriveWeight,Amount,ArrivePureWeight,ReturnGoodsNumber,ReturnWeight,ReturnPureWeight) 
		 values(@SheetID,@SupplierCode 
		 ,@BeginDate,@EndDate,@CheckDate,@Bill1,@Bill2,@ConfirmOpID,@Remark,getdate(),@ArriveGoodsNumber,@ArriveWeight,@Amount,@ArrivePureWeight
         ,@ReturnGoodsNumber,@ReturnWeight,@ReturnPureWeight)";

                // These sums come from the totals row. The returned piece count below is instead
                // accumulated from the detail rows, with the loop stopping before index so the
                // totals row is not counted twice.
                double arriveGoodsNumber = StringConvert.str2double(tbReturn.Rows[index]["SumArriveGoodsNumber"].ToString());
                double arriveWeight = StringConvert.str2double(tbReturn.Rows[index]["SumArriveWeight"].ToString());
                double arrivePureWeight = StringConvert.str2double(tbReturn.Rows[index]["SumArrivePureWeight"].ToString());
                double returnPureWeight = StringConvert.str2double(tbReturn.Rows[index]["SumReturnPureWeight"].ToString());
                double returnGoodsNumber = 0;
                for (int r = 0; r < index; r++)
                {
                    returnGoodsNumber += StringConvert.str2double(tbReturn.Rows[r]["ReturnGoodsNumber"].ToString());
                }

                // The header row binds null begin and end dates. Its Amount comes from the totals
                // row's SumPrice. ReturnWeight is the arrived pure weight minus the returned pure
                // weight: with SumArrivePureWeight 120 and SumReturnPureWeight 100, the header
                // stores 20.
                SqlCeParameter[] pms ={ new SqlCeParameter("@SheetID",sheetID),
                new SqlCeParameter("@SupplierCode",supplierID),
                new SqlCeParameter("@ConfirmOpID",bill1),
                new SqlCeParameter("@CheckDate",dtcheckDate),
                new SqlCeParameter("@Remark",remark),
                new SqlCeParameter("@Bill2",bill2),
                new SqlCeParameter("@Bill1",bill1),
                new SqlCeParameter("@BeginDate",DBNull.Value),
                new SqlCeParameter("@EndDate",DBNull.Value),
                new SqlCeParameter("@ArriveGoodsNumber",StringConvert.str2double(tbReturn.Rows[index]["SumArriveGoodsNumber"].ToString())),
                new SqlCeParameter("@ArriveWeight",StringConvert.str2double(tbReturn.Rows[index]["SumArriveWeight"].ToString())), 
                new SqlCeParameter("@Amount",StringConvert.str2double(tbReturn.Rows[index]["SumPrice"].ToString())),
                new SqlCeParameter("@ArrivePureWeight",arrivePureWeight),
                new SqlCeParameter("@ReturnPureWeight",returnPureWeight),
                new SqlCeParameter("@ReturnGoodsNumber",returnGoodsNumber),
                new SqlCeParameter("@ReturnWeight",arrivePureWeight-returnPureWeight)
                };

                // AddSQL only queues the statement; nothing reaches the database until ExecSQLTran
                // runs after the loop.
                sqlDB.AddSQL(insertSQL, pms);
                // These lookup results are declared once and overwritten for each detail row by
                // GetWare and by the flag lookup below.
                short WareID;
                short SupplierID;
                short TransModeID;
                short AreaID;
                int EntryOpID = 0;
                double StorageFee = 0;
                byte IsHandle = 0;
                byte IsRemote = 0;
                byte IsTandem = 0;
                //3-3.添加结算子表SQL语句
                for (int i = 0; i < index; i++)
                {
                    //根据WareNumber查出WareID等相关信息
                    string strWareNumber = tbReturn.Rows[i]["WareNumber"].ToString();
                    // GetWare resolves the row's ware number and the supplier code to the IDs,
                    // entry operator and storage fee written into the detail row. The IsHandle it
                    // returns is replaced by the flag lookup further down.
                    GetWare(ref sqlDB, strWareNumber, supplierID, out WareID, out SupplierID, out TransModeID, out AreaID, out EntryOpID, out StorageFee, out IsHandle);

                    //3-4.添加WareSupplierCheck数据包
                    string insertSQL1 = @"insert into WareSupplierCheck ( SheetID,BillID,GoodsID
         ,WareID, SupplierID, TransModeID, AreaID, EntryOpID, EntryDT
         ,BatchNo,ArriveGoodsNumber,ArriveWeight ,Price,ArrivePureWeight,Remark
         , StorageFee ,SupplierCode
        ,ReturnGoodsNumber,ReturnWeight,ReturnPureWeight ) 
		 values(@SheetID,@BillID, @GoodsID ,@WareID,@SupplierID,@TransModeID,@AreaID,@EntryOpID,@EntryDT,@BatchNo 
		 ,@ArriveGoodsNumber,@ArriveWeight,@Price,@ArrivePureWeight,@Remark
		, @StorageFee,@SupplierCode,@ReturnGoodsNumber,@ReturnWeight,@ReturnPureWeight)";

                    string tempGoodsID = tbReturn.Rows[i]["GoodsID"].ToString();
                    // Each detail row computes its own ReturnWeight as ArrivePureWeight minus
                    // ReturnPureWeight, the same rule as the header, so a row with 30 and 25
                    // stores 5. ArriveGoodsNumber is converted as an integer here, while the
                    // header total is a double.
                    SqlCeParameter[] sqlParam =  new SqlCeParameter[]{
                        new SqlCeParameter("@SheetID",sheetID),
                        new SqlCeParameter("@BillID",tbReturn.Rows[i]["WareNumber"].ToString()),
						new SqlCeParameter("@GoodsID",tbReturn.Rows[i]["GoodsID"].ToString()),
						new SqlCeParameter("@WareID",WareID),
						new SqlCeParameter("@SupplierID",SupplierID),
						new SqlCeParameter("@TransModeID",TransModeID),
						new SqlCeParameter("@AreaID",AreaID),
						new SqlCeParameter("@EntryOpID",EntryOpID),
						new SqlCeParameter("@EntryDT",dtcheckDate),
						new SqlCeParameter("@BatchNo",tbReturn.Rows[i]["BatchNO"].ToString()),

						new SqlCeParameter("@ArriveGoodsNumber",Utility.StringConvert.str2int32(tbReturn.Rows[i]["ArriveGoodsNumber"].ToString())),
						new SqlCeParameter("@ArriveWeight",Utility.StringConvert.str2double(tbReturn.Rows[i]["ArriveWeight"].ToString())),
						new SqlCeParameter("@Price",Utility.StringConvert.str2double(tbReturn.Rows[i]["Price"].ToString())),
						new SqlCeParameter("@ArrivePureWeight",Utility.StringConvert.str2double(tbReturn.Rows[i]["ArrivePureWeight"].ToString())),
						new SqlCeParameter("@ReturnPureWeight",Utility.StringConvert.str2double(tbReturn.Rows[i]["ReturnPureWeight"].ToString())),
						new SqlCeParameter("@ReturnWeight",Utility.StringConvert.str2double(tbReturn.Rows[i]["ArrivePureWeight"].ToString())-Utility.StringConvert.str2double(tbReturn.Rows[i]["ReturnPureWeight"].ToString())),
						new SqlCeParameter("@Remark",remark),
						new SqlCeParameter("@ReturnGoodsNumber",Utility.StringConvert.str2double(tbReturn.Rows[i]["ReturnGoodsNumber"].ToString())),
						new SqlCeParameter("@StorageFee",StorageFee),
                        new SqlCeParameter("@SupplierCode",supplierID)
                     };
                    sqlDB.AddSQL(insertSQL1, sqlParam);

                    //WareBatchChange数据包
                    string tempSQL3 = "";
                    // The item flags are read from the XML only when the Red, Blue and JianGuan
                    // columns and the three flag columns are all present. Otherwise GetWareType
                    // loads them from the database for this ware number and supplier.
                    if (tbReturn.Columns.Contains("Red") && tbReturn.Columns.Contains("Blue") && tbReturn.Columns.Contains("JianGuan")
                        && tbReturn.Columns.Contains("IsHandle") && tbReturn.Columns.Contains("IsRemote") && tbReturn.Columns.Contains("IsTandem"))
                    {
                        // IsHandle read here overrides the value just returned by GetWare, so only
                        // the XML column or GetWareType decides the WareBatchChange branch.
                        IsHandle = Utility.StringConvert.str2int8(tbReturn.Rows[i]["IsHandle"].ToString());
                        IsRemote = Utility.StringConvert.str2int8(tbReturn.Rows[i]["IsRemote"].ToString());
                        IsTandem = Utility.StringConvert.str2int8(tbReturn.Rows[i]["IsTandem"].ToString());
                    }
                    else
                    {
                        GetWareType(ref sqlDB, strWareNumber, supplierID, out IsHandle, out IsRemote, out IsTandem);
                    }

                    // The ChangeState literal is chosen from the flags. With IsTandem 0 it is 2
                    // when IsRemote is 0 and 10 otherwise. With IsTandem nonzero it is 4 when
                    // IsHandle is 1 and 5 otherwise. Only the first two variants write the Ok
                    // columns; the last two write the Red columns.
                    if (IsTandem == 0)
                    {
                        if (IsRemote == 0)
                        {
                            tempSQL3 = @"insert into WareBatchChange(Customerid,WareID,GoodsID,OkGoodsNumber,OkWeight,ChangeState,ModifyTime) 
                               values(@Customerid,@WareID,@GoodsID,@OkGoodsNumber,@OkWeight,2,getdate()) ";
                        }
                        else
                        {
                            tempSQL3 = @"insert into WareBatchChange(Customerid,WareID,GoodsID,OkGoodsNumber,OkWeight,ChangeState,ModifyTime) 
                               values(@Customerid,@WareID,@GoodsID,@OkGoodsNumber,@OkWeight,10,getdate()) ";
                        }
                    }
                    else if (IsHandle == 1)
                    {
                        tempSQL3 = @"insert into WareBatchChange(Customerid,WareID,GoodsID,RedGoodsNumber,RedWeight,ChangeState,ModifyTime) 
                               values(@Customerid,@WareID,@GoodsID,@RedGoodsNumber,@RedWeight,4,getdate()) ";
                    }
                    else
                    {
                        tempSQL3 = @"insert into WareBatchChange(Customerid,WareID,GoodsID,RedGoodsNumber,RedWeight,ChangeState,ModifyTime)   
                               values(@Customerid,@WareID,@GoodsID,@RedGoodsNumber,@RedWeight,5,getdate()) ";
                    }
                    // One parameter array serves all four statement variants, so both the Ok and
                    // Red values are always bound even though each statement uses only one pair.
                    // RedWeight repeats the detail row's ArrivePureWeight minus ReturnPureWeight.
                    SqlCeParameter[] sparqm ={
                                    new SqlCeParameter("@Customerid",supplierID),
                                  new SqlCeParameter("@WareID",WareID),
                                  new SqlCeParameter("@GoodsID",tempGoodsID),
                                  new SqlCeParameter("@OkGoodsNumber",Utility.StringConvert.str2int32(tbReturn.Rows[i]["ArriveGoodsNumber"].ToString())),
                                  new SqlCeParameter("@OkWeight",Utility.StringConvert.str2double(tbReturn.Rows[i]["ArriveWeight"].ToString())),
                                  new SqlCeParameter("@RedGoodsNumber",Utility.StringConvert.str2int32(tbReturn.Rows[i]["ReturnGoodsNumber"].ToString())),
                                  new SqlCeParameter("@RedWeight",Utility.StringConvert.str2double(tbReturn.Rows[i]["ArrivePureWeight"].ToString())-Utility.StringConvert.str2double(tbReturn.Rows[i]["ReturnPureWeight"].ToString()))
                     };
                    sqlDB.AddSQL(tempSQL3, sparqm);


                    //WareLeaveInfo数据包
                    //实收件量 tbReturn.Rows[i]["ArriveGoodsNumber"].ToString()
                    //实收重量  tbReturn.Rows[i]["ArriveWeight"].ToString()
                    string tempSQL2 = @"update WareLeaveInfo set 
				 RealGoodsNumber=@RealGoodsNumber 
				,RealWeight=@RealWeight 
				 where (SheetID=@SheetID) 
				and BillNO=	@BillNO 
				and GoodsID=@GoodsID 
				and WareNumber=@WareNumber";
                    // SheetID, BillNO and WareNumber are all matched against the row's WareNumber.
                    // The update copies the received piece count and weight into RealGoodsNumber
                    // and RealWeight for that ware and goods ID.
                    SqlCeParameter[] sqlParam2 =  new SqlCeParameter[]{
                        new SqlCeParameter("@SheetID",tbReturn.Rows[i]["WareNumber"].ToString()),
						new SqlCeParameter("@BillNO",tbReturn.Rows[i]["WareNumber"].ToString()),
						new SqlCeParameter("@GoodsID",tbReturn.Rows[i]["GoodsID"].ToString()),
						new SqlCeParameter("@WareNumber",tbReturn.Rows[i]["WareNumber"].ToString()),
						new SqlCeParameter("@RealGoodsNumber",Utility.StringConvert.str2int32(tbReturn.Rows[i]["ArriveGoodsNumber"].ToString())),
						new SqlCeParameter("@RealWeight",Utility.StringConvert.str2double(tbReturn.Rows[i]["ArriveWeight"].ToString()))
                     };
                    sqlDB.AddSQL(tempSQL2, sqlParam2);
                }
                // The connection is closed after queuing; the lookups are done at this point.
                // ExecSQLTran is called after this close.
                sqlDB.CloseDB();

                //4.执行提交
                 
                string error = "";
                // Success leaves the sheet ID from the sixth parameter in OutParameter; failure
                // leaves the error text reported by ExecSQLTran.
                bool tempBool = sqlDB.ExecSQLTran(ref error);
                if (tempBool == false)
                {
                    OutParameter = error;
                }
                else
                {
                    OutParameter = sheetID;
                }
                return tempBool;
            }
            catch (Exception exp)
            {
                // Any exception, including a missing column or an empty table, is reported as its
                // message plus stack trace. The method then falls through to return false.
                OutParameter = exp.Message + exp.StackTrace;

            }
            finally
            {
                // CloseDB runs on every exit: the early returns, the normal return after
                // ExecSQLTran, and after a caught exception.
                sqlDB.CloseDB();
            }

            return false;
        }

    }
}
