/*
 * Groups stock-receipt operations that read or rewrite rows of the ware, realstorages,
 * realstoragescalc and tags tables through a SqlDB helper, and report errors or results through
 * OutParameter. Cost-price edits parse an XML payload into a DataTable and queue three updates per
 * row, so that one ExecSQLTran call applies them all. The static lookups take a caller's SqlDB by
 * ref and return codes through out parameters. They return placeholder values at once when
 * LogicSettings.AutoVerifyWare() is on. Picture relocation walks the ware rows that have a stored
 * image path and hands each one to MoveOnePic, which moves the file and then rewrites or clears
 * the stored path.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    /// <summary>
    /// 此类为入库单提供方法集
    /// </summary>
    public partial class WareInInfo : BussLogicBase
    {
        #region 修改实际拙价


        public bool ModifyWareCostPrice(string billnum, string strXmlWareCostPriceInfo)
        {

            // The XML must convert to a table with BillNum, WareNum, CostPrice, CostPriceStone and
            // Weight columns, because the row indexing below looks up each of these names.
            DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXmlWareCostPriceInfo);
            // A null or empty conversion is treated as bad input, and the raw XML is appended to
            // the message so the caller can see what arrived.
            if (dt == null || dt.Rows.Count == 0)
            {
                this.OutParameter = "接收数据出错!" + strXmlWareCostPriceInfo;
                return false;
            }
            // One SqlDB collects every statement through AddSQL, and nothing is executed until
            // ExecSQLTran at the end.
            SqlDB db = new SqlDB();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Only stock rows of bill type '04' for this row's bill and ware that have a
                // positive amount are changed. Rows with zero or negative amount keep their old
                // prices.
                string storesql = @"update realstorages set costprice=@costprice,costpricestone=@costpricestone,
                                    realweight=@realweight,estimateweight=@estimateweight                
                                    where billtype='04' and billnum=@billnum and warenum=@warenum and amount > 0 ";
                // Weight feeds both realweight and estimateweight, so after this edit the two
                // columns hold the same value. Each number is parsed by str2double from the
                // column's string form.
                SqlCeParameter[] sparams = new SqlCeParameter[]
												{
												new SqlCeParameter("@billnum",dt.Rows[i]["BillNum"].ToString()),
												new SqlCeParameter("@warenum",dt.Rows[i]["WareNum"].ToString()),
                                                new SqlCeParameter("@costprice",Utility.StringConvert.str2double(dt.Rows[i]["CostPrice"].ToString())),
                                                new SqlCeParameter("@costpricestone",Utility.StringConvert.str2double(dt.Rows[i]["CostPriceStone"].ToString())),
                                                new SqlCeParameter("@realweight",Utility.StringConvert.str2double(dt.Rows[i]["Weight"].ToString())),
                                                new SqlCeParameter("@estimateweight",Utility.StringConvert.str2double(dt.Rows[i]["Weight"].ToString()))
												};
                db.AddSQL(storesql, sparams);

                //更新标签表
                string sqlTag = @"update tags set costprice=@costprice where warenum=@warenum and 
                                    " + PosEnumAdapter.GetStatusCondition(PosEnum.BillTagStatus.ReceiveGoods, false) + @" ";
                // Tags are matched by ware number plus the receive-goods status condition built by
                // PosEnumAdapter, not by bill number, so every tag of that ware that meets the
                // condition gets the new cost price.
                SqlCeParameter[] spTag = new SqlCeParameter[]
                {

                new SqlCeParameter("@warenum",dt.Rows[i]["WareNum"].ToString()),
                new SqlCeParameter("@costprice",Utility.StringConvert.str2double(dt.Rows[i]["CostPrice"].ToString()))
                };
                db.AddSQL(sqlTag, spTag);

                //账面
                string storesqlCalc= @"update realstoragescalc set costprice=@costprice,costpricestone=@costpricestone,
                                    realweight=@realweight,estimateweight=@estimateweight                
                                    where warenum=@warenum and amount > 0 and 
                                    " + PosEnumAdapter.GetStatusCondition(PosEnum.BillTagStatus.ReceiveGoods, false) + @" ";
                // The realstoragescalc update repeats the realstorages values but filters by ware
                // number and the receive-goods status condition instead of bill type and bill
                // number.
                SqlCeParameter[] spCalc = new SqlCeParameter[]
												{
												new SqlCeParameter("@warenum",dt.Rows[i]["WareNum"].ToString()),
                                                new SqlCeParameter("@costprice",Utility.StringConvert.str2double(dt.Rows[i]["CostPrice"].ToString())),
                                                new SqlCeParameter("@costpricestone",Utility.StringConvert.str2double(dt.Rows[i]["CostPriceStone"].ToString())),
                                                new SqlCeParameter("@realweight",Utility.StringConvert.str2double(dt.Rows[i]["Weight"].ToString())),
                                                new SqlCeParameter("@estimateweight",Utility.StringConvert.str2double(dt.Rows[i]["Weight"].ToString()))
												};
                db.AddSQL(storesqlCalc, spCalc);

            }




            string err = "";
            // All queued statements go to ExecSQLTran together. For example, an input of 3 rows
            // sends 9 statements, three per row.
            bool ret = db.ExecSQLTran(ref err);
            if (!ret)
            {
                // The error text from ExecSQLTran reaches the caller only through OutParameter.
                OutParameter = err;
            }
            return ret;
        }
        #endregion

        #region 获得商品的主要参数

        /// <summary>
        /// 获得商品的主要参数
        /// </summary>
        public static bool GetWare(
            ref SqlDB db,
            string warecode,
            string countercode,
            out short goldcode,
            out short stonecode,
            out short stylecode,
            out short classcode,
            out int amount,
            out double weight,
            out byte multiflag)
        {

            // With automatic ware verification on, no query runs: all four codes come back as -1,
            // multiflag as 1, amount and weight as 0, and the call reports success.
            if (LogicSettings.AutoVerifyWare())
            {
                goldcode = -1;
                stonecode = -1;
                stylecode = -1;
                classcode = -1;
                multiflag = (byte)1;
                amount = 0;
                weight = 0.00;
                return true;
            }
            else
            {
                // The same -1 and zero defaults are set here because out parameters must be
                // assigned on every path, including the final return false when no row is found.
                goldcode = -1;
                stonecode = -1;
                stylecode = -1;
                classcode = -1;
                multiflag = 0x00;
                amount = 0;
                weight = 0.00;
            }


            string strErr = "";
            // The weight column is a per-unit estimate. It is estimateweight divided by
            // estimateamount, rounded to three places, when bit 0x02 of selftype is set and both
            // estimates are positive, and 0 otherwise. For example, estimateweight 10 and
            // estimateamount 4 give 2.5.
            string Sql = @"select goldcode,sstonecode,stylecode,typecode,multiflag,amount,
                                 case when (selftype & 0x02) =0x02 and estimateweight > 0 and estimateamount >0 
                                 then round(estimateweight / estimateamount,3) else 0 end as weight 
                                 from ware where warecode=@warecode ";
            SqlCeParameter[] sqlparam = {	
										new SqlCeParameter("@warecode", warecode),
										new SqlCeParameter("@countercode", countercode)
										};


            // 如果允许无码入库
            if (LogicSettings.AllowImportNoExistWare())
            {
                // 是否存在商品档案
                Sql += @" if  @@rowcount = 0 and isnull((select top 1 classvalue from SysDicts where classcode = 157),0) = 1 
                                   begin
                                        select -1 as goldcode,-1 as sstonecode,-1 as stylecode,-1 as typecode,0 as multiflag,0 as amount,0 as weight 
                                   end
                        ";
            }

            // The query runs on the caller's SqlDB. When AllowImportNoExistWare appended the
            // fallback batch and the SysDicts condition holds, an unknown ware code still yields a
            // row of -1 codes and zeros, so the method returns true. Otherwise an unknown code
            // yields no row and false.
            DataTable dt = db.ExecQuerySqlLocalLong(Sql, sqlparam, ref strErr);

            if (dt != null && dt.Rows.Count >= 1)
            {
                // Only the first row is read. Each value is parsed from its string form into the
                // out type, with typecode going to classcode and sstonecode to stonecode.
                goldcode = Utility.StringConvert.str2int16(dt.Rows[0]["goldcode"].ToString());
                stonecode = Utility.StringConvert.str2int16(dt.Rows[0]["sstonecode"].ToString());
                stylecode = Utility.StringConvert.str2int16(dt.Rows[0]["stylecode"].ToString());
                classcode = Utility.StringConvert.str2int16(dt.Rows[0]["typecode"].ToString());
                multiflag = Utility.StringConvert.str2int8(dt.Rows[0]["multiflag"].ToString());
                amount = Utility.StringConvert.str2int32(dt.Rows[0]["amount"].ToString());
                weight = Utility.StringConvert.str2double(dt.Rows[0]["weight"].ToString());
                return true;
            }

            return false;
        }
        #endregion

        #region 检查商品重复入库

        /// <summary>
        /// 检查商品重复入库
        /// </summary>
        public bool CheckWareKC(string warecode, string countercode, int amount)
        {
            string strErr = "", strSql = "";

            strSql = @"select wareid from ware where warecode=@warecode";
            SqlCeParameter[] sqlParam = { 
										    new SqlCeParameter("@warecode", warecode), 
										    new SqlCeParameter("@countercode", countercode),
                                            new SqlCeParameter("@amount", amount)
										};

            SqlDB db = new SqlDB();

            // The query result is formatted according to the instance's bXmlFormat and bWithSchema
            // settings, and the return value is whatever ExecQuerySql reports.
            bool boolret = db.ExecQuerySql(strSql, sqlParam, ref strErr, bXmlFormat, bWithSchema);

            // OutParameter is overwritten with strErr on every call, which replaces any earlier
            // value.
            OutParameter = strErr;
            return boolret;
        }

        #endregion

        #region 获得商品自编码

        /// <summary>
        /// 获得商品自编码
        /// </summary>
        public bool GetFactoryCode(string warecode, string countercode)
        {
            string strErr = "", strSql = "";

            strSql = @"select factoryno from ware where warecode=@warecode";
            SqlCeParameter[] sqlParam = { 
										new SqlCeParameter("@warecode", warecode), 
										new SqlCeParameter("@countercode", countercode) 
										};

            SqlDB db = new SqlDB();
            // On a match, the factoryno of the first row is returned through OutParameter rather
            // than through the bool. When nothing matches, OutParameter is left as it was.
            DataTable dt = db.ExecQuerySqlLocal(strSql, sqlParam, ref strErr);

            if (dt != null && dt.Rows.Count >= 1)
            {
                OutParameter = dt.Rows[0]["factoryno"].ToString();
                return true;
            }
            return false;
        }

        #endregion

        #region 从数据库读取数据

        /// <summary>
        /// 从数据库读取数据
        /// </summary>
        public static bool GetWareType(
            ref SqlDB db,
            string warecode,
            string countercode,
            out byte multiflag,
            out byte reinputflag,
            out byte waretypecode
            )
        {
            // All three outputs default to zero before any branch, so both the auto-verify path
            // and the not-found path leave them defined. Auto-verify then sets only multiflag to
            // 1.
            reinputflag = 0;
            waretypecode = 0;
            multiflag = 0x00;
            if (LogicSettings.AutoVerifyWare())
            {
                multiflag = 0x01;
                return true;
            }
            string strErr = "";


            string Sql = @"select multiflag,reinputflag,typecode from Ware where warecode=@warecode";
            SqlCeParameter[] sqlparam = {	
										new SqlCeParameter("@warecode", warecode),
										new SqlCeParameter("@countercode", countercode)
										};
            // GetDataSet receives only the parameters and a table name, so the statement has to be
            // placed on db.SqlStr first.
            db.SqlStr = Sql;
            DataSet dt = db.GetDataSet(sqlparam, "Ware", ref strErr);
            // Only the first row of the first table is read, and each value is narrowed to a byte
            // by str2int8.
            if (dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
            {
                multiflag = Utility.StringConvert.str2int8(dt.Tables[0].Rows[0]["multiflag"].ToString());
                reinputflag = Utility.StringConvert.str2int8(dt.Tables[0].Rows[0]["reinputflag"].ToString());
                waretypecode = Utility.StringConvert.str2int8(dt.Tables[0].Rows[0]["typecode"].ToString());
                return true;
            }
            return false;
        }

        #endregion


        /// <summary>
        /// 移动商品原图到新的目录(正式店使用设置目录为安装盘)
        /// </summary>
        public bool MoveWarePice2NewDir(string picSaveNewDir)
        {
            string strErr = "";
            try
            {
                // An empty target is rejected before any directory is created.
                if (string.IsNullOrEmpty(picSaveNewDir))
                {
                    OutParameter = "图片要保存的目录名为空";
                    return false;
                }
                // The target folder is created first, so it exists afterwards even when no ware
                // has an image.
                if (!Directory.Exists(picSaveNewDir))
                {
                    Directory.CreateDirectory(picSaveNewDir);
                }

                // Only wares with a non-empty stored path are taken.
                string strSql = @"select warecode ,ImageSavePath from ware where len(imagesavepath)>0 ";

                SqlDB db = new SqlDB();
                DataTable dt = db.ExecQuerySqlLocal(strSql, null, ref strErr);

                // Having no candidates counts as success, not as an error.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return true;
                }

                //循环处理每条商品档案
                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    string warecode = dt.Rows[i]["warecode"].ToString();

                    string imagesavepath = dt.Rows[i]["ImageSavePath"].ToString();

                    // A row is skipped when the folder part of its stored path equals the target
                    // exactly. The comparison is case-sensitive, so a difference in letter case
                    // sends the row on to MoveOnePic.
                    if (picSaveNewDir == Path.GetDirectoryName(imagesavepath))
                    {
                        continue;
                    }


                    // The bool from MoveOnePic is ignored, so a failure on one ware does not stop
                    // the loop and leaves only its OutParameter message. MoveOnePic catches its
                    // own exceptions, so the catch below mainly covers directory creation and the
                    // query.
                    this.MoveOnePic(warecode, imagesavepath, picSaveNewDir);
                }


                return true;
            }
            catch (Exception eeeeee)
            {
                this.OutParameter = eeeeee.Message;
                return false;
            }

        }

        /// <summary>
        /// 移动一个商品的原始图片
        /// </summary>
        public bool MoveOnePic(string warecode, string imagesavepath, string picSaveNewDir)
        {
            try
            {
                if (string.IsNullOrEmpty(warecode) || string.IsNullOrEmpty(imagesavepath) || string.IsNullOrEmpty(picSaveNewDir))
                {
                    OutParameter = "商品名称，原图路径，新保存路径四个参数不能是空";
                    return false;
                }

                // The new path is the target folder and the original file name joined with a
                // backslash. For example, a stored path C:\old\ring.jpg and a target D:\pics give
                // D:\pics\ring.jpg.
                string tmpFileSaveName = picSaveNewDir + "\\" + Path.GetFileName(imagesavepath);
                // If the stored path already equals the new path, nothing moves and the call
                // succeeds without touching the database.
                if (tmpFileSaveName == imagesavepath)
                {
                    return true;
                }

                if (!Directory.Exists(picSaveNewDir))
                {
                    Directory.CreateDirectory(picSaveNewDir);
                }

                string strSql = "";
                string strErr = "";
                int intr = 0;
                SqlDB db = new SqlDB();


                if (File.Exists(imagesavepath))//原始文件存在，则移动图片到另外一个目录
                {
                    // Copy with overwrite followed by delete acts as a move that replaces any file
                    // of the same name in the target. The delete runs only after the copy returns,
                    // because a copy exception jumps straight to the catch.
                    File.Copy(imagesavepath, tmpFileSaveName, true);
                    File.Delete(imagesavepath);
                    strSql = "update ware set imagesavepath=@imagesavepath where warecode=@warecode";
                    SqlCeParameter[] sqlParam = {
                                                new SqlCeParameter("@imagesavepath", tmpFileSaveName),
                                                new SqlCeParameter("@warecode", warecode)
                                                };
                    intr = db.ExecNonQuerySql(strSql, sqlParam, ref strErr);
                    

                }
                else  //原始文件不存在
                {
                    SqlCeParameter[] sqlParam;

                    // With the source file gone, a file of the same name already in the target
                    // gets the stored path pointed at it. Otherwise the path is cleared.
                    if (File.Exists(tmpFileSaveName))//如果图片文件在目标目录中存在,也更新数据库图片路径
                    {
                        strSql = "update ware set imagesavepath=@imagesavepath where warecode=@warecode";
                        sqlParam = new SqlCeParameter[] {
                                                new SqlCeParameter("@imagesavepath", tmpFileSaveName),
                                                new SqlCeParameter("@warecode", warecode)
                                                };
                    }
                    else// 不存在则设置商品图片路径为空
                    {
                        strSql = "update ware set imagesavepath='' where warecode=@warecode";
                        sqlParam = new SqlCeParameter[] {
                                                new SqlCeParameter("@warecode", warecode)
                                                };
                    }

                    intr = db.ExecNonQuerySql(strSql, sqlParam, ref strErr);


                }


                // Success means the update changed at least one ware row. If no row matches the
                // warecode, the result is false even though the file may already have moved.
                return intr >= 1;
            }
            catch (Exception iuerwu)
            {
                this.OutParameter = iuerwu.Message;
                return false;
            }
        }

    }
}
