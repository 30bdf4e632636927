/*
 * Works out the discount for one ware as a rate on a ten-point scale, where 10.0 means full price.
 * GetWareRate stores its inputs in fields, opens the shared SqlDB and first checks sstWareSF; a
 * match ends the call with rate 10. Otherwise the ware, member-class and promotion lookups each
 * load a value and a type into the shared fields dRealValue and iOffType. GetWareRate turns each
 * into a rate and keeps the lowest. The member lookup's state can instead set its rate aside, to
 * be multiplied in at the end. The result goes to OutParameter as rate, type and amount.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Database;
using Utility;

namespace LogicLayer
{
	/// <summary>
	/// 根据品牌打折表和会员类别打折表获取打折信息
	/// </summary>
	public class SaleOffRate : BussLogicBase
	{
        #region "private variable define"
        //查询参数
        private string strWareCode;
        private string strOldSalePrice;
        private string strWeight;
        private string strCardId;
        private string strVipClassId;
        private string strShopCode;
        private string strErrorInfo;

        //查询结果
        private double dRealValue;
        /// <summary>
        /// Each lookup that matches overwrites dRealValue and iOffType, so afterwards they hold the
        /// values of whichever table matched last. These fields keep their values between calls on
        /// the same instance.
        /// </summary>
        private byte iOffType;
        /// <summary>
        /// Set only by getVipRate. 0 means the member rate is compared with the others; 1 means it
        /// is held back and multiplied in at the end.
        /// </summary>
        private int iState;

        //针对从商品表取打折值方式还是从比例表取方式的处理
        private double wlRealValue = 10.0;
        /// <summary>
        /// wlRealValue holds the held-back member rate and starts at 10.0, so multiplying by it
        /// changes nothing. zlRealValue holds the member table's raw value for the final amount.
        /// </summary>
        private double zlRealValue;

        //更新记录时的判断因子
        private string strWhereString = "";


        //数据库操作类
        private SqlDB db = new SqlDB();
        #endregion
        #region "public method"
        //获取指定商品指定属性的打折方式(方式指按折扣百分比还是减现金方式)
        public bool GetWareRate(string warecode, string oldsaleprice, string weight, string vipcardid, string shopcode, string vipclassid)
        {
           
            try
            {
                string strError = "";
                double dPValue = 10.0;
                double dRValue = 10.0;

                strWareCode = warecode;
                strOldSalePrice = oldsaleprice;
                strWeight = weight;
                strCardId = vipcardid;
                strVipClassId = vipclassid;
                strShopCode = shopcode;

                if (!db.OpenDB(ref strError))
                {
                    this.OutParameter = strError;
                    return false;
                }
                //******检查商品是否可以特价
                if (CheckWareSF())
                {
                    // A match here returns only the rate 10, without the type and amount that the
                    // normal result carries.
                    this.OutParameter = (10.0).ToString();
                    return true;
                }
                //******检查商品打折
                //****处理商品打折
                if (getWareJYRate())
                {
                    if (this.iOffType == 0)
                    {
                        // Type 0 is an amount per unit of weight, and the rate is the remaining
                        // share of the price times ten: price 20, weight 2 and value 3 give a cut
                        // of 6 and a rate of (20 − 6) / 20 × 10 = 7.0. Type 1 uses the stored
                        // value as the rate; other types keep the previous dPValue.
                        double dValue = Utility.StringConvert.str2double(weight) * this.dRealValue;
                        dPValue = (Utility.StringConvert.str2double(oldsaleprice) - dValue) / (Utility.StringConvert.str2double(oldsaleprice)) * 10.0;
                    }
                    else if (this.iOffType == 1)
                    {
                        dPValue = this.dRealValue;
                    }

                    //比较处理，返回较低的打折率
                    if (dPValue < dRValue) { dRValue = dPValue; }
                }
                //****处理会员打折
                if (getVipRate())
                {
                    // Same conversion as above. iState then decides whether this rate joins the
                    // comparison (0) or is set aside in wlRealValue for the final step (1); any
                    // other state leaves it out of the result.
                    if (this.iOffType == 0)
                    {
                        double dValue = Utility.StringConvert.str2double(weight) * this.dRealValue;
                        dPValue = (Utility.StringConvert.str2double(oldsaleprice) - dValue) / (Utility.StringConvert.str2double(oldsaleprice)) * 10.0;
                    }
                    else if (this.iOffType == 1)
                    {
                        dPValue = this.dRealValue;
                    }

                    //如果state=0则表示需要进行比较处理
                    if (this.iState == 0)
                    {
                        //比较处理，返回较低的打折率
                        if (dPValue < dRValue) { dRValue = dPValue; }
                    }
                    else
                    {
                        //不比较
                        this.wlRealValue = dPValue;
                        this.zlRealValue = this.dRealValue;
                    }
                }
                //****处理商品促销活动打折
                if (getWarePromRate())
                {
                    // The promotion lookup runs last, so when it matches, its type and value are
                    // the ones used by the final step and the output.
                    if (this.iOffType == 0)
                    {
                        double dValue = Utility.StringConvert.str2double(weight) * this.dRealValue;
                        dPValue = (Utility.StringConvert.str2double(oldsaleprice) - dValue) / (Utility.StringConvert.str2double(oldsaleprice)) * 10.0;
                    }
                    else if (this.iOffType == 1)
                    {
                        dPValue = this.dRealValue;
                    }

                    //比较处理，返回较低的打折率
                    if (dPValue < dRValue) { dRValue = dPValue; }
                }

                //最后的处理工作
                if (this.iState == 1)
                {
                    // The best of the other rates is scaled by the held-back member rate: 8.0 and
                    // 9.0 give 7.2.
                    dRValue = dRValue * this.wlRealValue / 10.0;  //先计算商品的，再计算会员的,会员的相比较没有意义,因为方式都不相同

                    // iOffType here comes from the last matching lookup. For type 1 the amount
                    // becomes the combined rate; otherwise the member value is added to the last
                    // loaded value.
                    if (this.iOffType == 1)  //减钱方式
                    {
                        this.dRealValue = dRValue;
                    }
                    else
                    {
                        this.dRealValue = this.zlRealValue + this.dRealValue;
                    }
                }

                db.CloseDB();
                // Comma-separated text: the rate with two decimals, then the type, then the
                // amount, for example 7.20,1,7.2.
                this.OutParameter = dRValue.ToString("0.00") + "," + iOffType.ToString() + "," + this.dRealValue.ToString();
                return true;
            }
            catch (Exception exc)
            {
                // Any exception ends here, such as a null card id reaching Trim in getVipRate;
                // OutParameter gets the message and the method returns false.
                this.OutParameter = exc.Message;
            }
            finally
            {
                db.CloseDB();
            }
            return false;
            
        }
        #endregion
        #region "private method"
        //检查处理商品是否可以特价
        private bool CheckWareSF()
        {
            //设置SQL语句
            this.strWhereString = "WHERE CONVERT(BINARY(50),@cWareCode) = CONVERT(BINARY(50),cWareCode)";

            #region "处理查询SQL语句"
            SqlCeParameter[] parameters = new SqlCeParameter[] {
                             new SqlCeParameter("@cWareCode" , strWareCode)                              
                                                          };
            #endregion

            // Converting both codes to BINARY(50) compares them byte by byte, so codes that differ
            // only in case do not match. GetDataTable gets the table name and uses this WHERE text
            // from SqlStr.
            db.SqlStr = this.strWhereString;

            DataTable dtResult = db.GetDataTable(parameters, "sstWareSF", ref this.strErrorInfo);

            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                return true;
                
            }
            return false;
        }

        //处理商品打折方式
        private bool getWareJYRate()
        {
            //设置SQL语句
            this.strWhereString = "WHERE CONVERT(BINARY(50),@cWareCode) = CONVERT(BINARY(50),cWareCode) AND dbo.NOTIMEFUNC(dValidBegin) <= GetDate() AND dbo.NOTIMEFUNC(dValidEnd) >= GetDate()";

             #region "处理查询SQL语句"
                    SqlCeParameter[] parameters = new SqlCeParameter[] {
                             new SqlCeParameter("@cWareCode" , strWareCode)
                                                                  };
             #endregion

            db.SqlStr = this.strWhereString;

            // Only rows whose validity range, after dbo.NOTIMEFUNC, includes the current date
            // match. When several match, only the first row's dRate and cOffType are used.
            DataTable dtResult = db.GetDataTable(parameters, "sstWareJY", ref this.strErrorInfo);

            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                //得到实际值
                this.dRealValue = Utility.StringConvert.str2double(dtResult.Rows[0]["dRate"].ToString());
                //得到类型
                this.iOffType = Utility.StringConvert.str2int8(dtResult.Rows[0]["cOffType"].ToString());
                return true;
            }
            return false;
        }

        //处理按会员类型方式打折
        private bool getVipRate()
        {
            // A blank card id skips the member lookup; the lookup itself filters by member class,
            // not by card id.
            if (strCardId.Trim().Length == 0)
            {
                return false;
            }

            //设置SQL语句
            this.strWhereString = "WHERE CONVERT(BINARY(50),@cWareCode) = CONVERT(BINARY(50),cWareCode) AND @cVipClassId =cVipClassId AND dbo.NOTIMEFUNC(dValidBegin) <= GetDate() AND dbo.NOTIMEFUNC(dValidEnd) >= GetDate()";

            #region "处理查询SQL语句"
            SqlCeParameter[] parameters = new SqlCeParameter[] {
                             new SqlCeParameter("@cWareCode" , strWareCode),
                             new SqlCeParameter("@cVipClassId" , strVipClassId)
                                                          };
            #endregion

            db.SqlStr = this.strWhereString;

            // Besides the rate and type, this table supplies cState, which GetWareRate uses to
            // decide how the member rate is applied.
            DataTable dtResult = db.GetDataTable(parameters, "sstWareVipJY", ref this.strErrorInfo);

            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                //得到实际值
                this.dRealValue = Utility.StringConvert.str2double(dtResult.Rows[0]["dRate"].ToString());
                //得到类型
                this.iOffType = Utility.StringConvert.str2int8(dtResult.Rows[0]["cOffType"].ToString());
                //得到独享或共享状态
                this.iState = Utility.StringConvert.str2int8(dtResult.Rows[0]["cState"].ToString());
                return true;
            }
            return false;
        }

        //处理按会员号方式的打折
        private bool getWarePromRate()
        {
            //设置SQL语句
            this.strWhereString = "WHERE cWareCode = @cWareCode AND dbo.NOTIMEFUNC(dValidBegin) <= GetDate() AND dbo.NOTIMEFUNC(dValidEnd) >= GetDate()";

            #region "处理查询SQL语句"
            SqlCeParameter[] parameters = new SqlCeParameter[] {
                             new SqlCeParameter("@cWareCode" , strWareCode)                              
                                                          };
            #endregion

            // Unlike the other lookups, this one compares the code with plain equality, so
            // matching follows the column's collation.
            db.SqlStr = this.strWhereString;

            DataTable dtResult = db.GetDataTable(parameters, "sstWareCardJY", ref this.strErrorInfo);

            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                //得到实际值
                this.dRealValue = Utility.StringConvert.str2double(dtResult.Rows[0]["dRate"].ToString());
                //得到类型
                this.iOffType = Utility.StringConvert.str2int8(dtResult.Rows[0]["cOffType"].ToString());
                return true;
            }
            return false;
        }
        #endregion
    }
}
