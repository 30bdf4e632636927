/*
 * Runs read-only SQL lookups for wares, counter contracts and per-shop ware settings, and hands
 * each result back through OutParameter. Most methods split a caller's packed string with
 * StringDealer.ParseStringParam_sx into positional fields and reject too few fields. They then add
 * one WHERE condition per non-empty field, bind every value as a SqlCeParameter, and run the text
 * through a new Database.SqlDB. The instance's bXmlFormat and bWithSchema settings shape the
 * output string, and the boolean from ExecQuerySql is returned as is. GetByCode, Get and GetBack
 * share one rule for splitting a ware code into a counter code and a remainder.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Database;
using Utility;
using System.Data.SqlServerCe;
using SystemConfignamespace;

namespace LogicLayer
{
    public partial class WareInInfo : BussLogicBase
    {
        /// <summary>
        /// 根据综合条件获取商品信息
        /// </summary>
        /// <param name="strQueryVar">查询条件</param>
        /// <returns>成功返回true,否侧返回false</returns>
        public bool QueryWareInfo(string strQueryVar)
        {
            bool bRst = false;
            string strOut = "";
            //0-wareshortname,1-warecode,2-wareclass,3-entershopdate,4-proddate,5-banlisource,6-brand,7-approvecode,8-warestate
            bool bHaveQueryParam = false;
            // Fields are read by position, following the index map in the comment above; an empty
            // field means no filter on that column.
            string[] para = StringDealer.ParseStringParam_sx(strQueryVar);

            // Fewer than nine fields returns false before any query runs, leaving OutParameter
            // untouched. A tenth field is optional and is checked separately further down.
            if (null == para || para.Length < 9)
            {
                return false;
            }

            // The subquery takes the class name only where both the class code and the parent
            // class code match the ware row. No WHERE is written here because the blocks below add
            // it.
            string strQuery =
                "select t.wareshortname as 品名, t.warecode as 商品编号, t.wareclasscode as 商品类别查找, " +
                "(select v.wareclassname from T_Dict_WareClass as v where v.wareclasscode = t.wareclasscode  and v.sjwareclasscode = t.wareclass_sjclasscode) as 商品类别, " +
                "t.proddate as 生产日期, t.entershopdate as 进店日期, t.brand as 品牌, t.specif as 规格, t.approvecode as 生产批准文号 from t_dict_ware as t ";

            // One slot per field is enough, since each of the at most ten filters adds exactly one
            // parameter. nPos counts the filled slots, so slots for skipped fields stay null at
            // the end of the array.
            SqlCeParameter[] parameters = new System.Data.SqlServerCe.SqlCeParameter[para.Length];
            int nPos = 0;

            // Every filter block follows the same pattern. The first non-empty field opens the
            // clause with " where " and sets bHaveQueryParam, each later one is prefixed with "
            // and ", and an empty field adds nothing.
            if (para[0].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@wareshortname", para[0]);
                // LIKE is used, but no % is added, so the caller must supply any wildcards. A
                // plain value matches like equality.
                strQuery += " t.wareshortname like @wareshortname";
            }

            if (para[1].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@warecode", para[1]);
                strQuery += " t.warecode = @warecode";
            }

            if (para[2].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@wareclasscode", para[2]);
                // As with the short name, the class code is matched with LIKE using only the
                // wildcards the caller supplied.
                strQuery += " t.wareclasscode like @wareclasscode";
            }

            if (para[3].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@entershopdate", para[3]);
                strQuery += " t.entershopdate = @entershopdate";
            }

            if (para[4].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@proddate", para[4]);
                strQuery += " t.proddate = @proddate";
            }


            if (para[5].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@banlisource", para[5]);
                strQuery += " t.banlisource = @banlisource";
            }

            if (para[6].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@brand", para[6]);
                strQuery += " t.brand = @brand";
            }

            if (para[7].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@approvecode", para[7]);
                strQuery += " t.approvecode = @approvecode";
            }

            if (para[8].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@warestate", para[8]);
                strQuery += " t.warestate = @warestate";
            }

            // The tenth field is optional because the length check above only demands nine, so its
            // presence is tested before it is indexed.
            if (para.Length > 9 && para[9].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@stockupperlimit", para[9]);
                strQuery += " stockupperlimit = @stockupperlimit";
            }

            // The closing condition is always appended, so the statement always has a WHERE. With
            // only field 1 = "A1" the clause is " where  t.warecode = @warecode and  t.isbejsp = 0
            // ".
            if (bHaveQueryParam)
            {
                strQuery += " and ";
            }
            else
            {

                strQuery += " where ";
            }

            // Rows whose isbejsp is not 0 are excluded from every search, whatever fields were
            // given.
            strQuery += " t.isbejsp = 0 ";

            Database.SqlDB mydb = new Database.SqlDB();
            // ExecQuerySql fills strOut in the format selected by bXmlFormat and bWithSchema.
            // OutParameter is assigned whether or not the call succeeded.
            bRst = mydb.ExecQuerySql(strQuery, parameters, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;

            return bRst;
        }

        public bool QueryWareInfo4LabelPrint(string waresinfo)
        {
            bool bRst = false;
            string strOut = "";

            // The input is XML that converts to a table, and each row must carry a warecode
            // column.
            DataTable dtweare = XMLDataSetConverter.XMLToDataTable(waresinfo);
            // If the XML does not convert, false is returned and OutParameter keeps its previous
            // value.
            if (dtweare == null)
            {
                return false;
            }
            string strWhere = "";
            foreach (DataRow dr in dtweare.Rows)
            {
                // Codes are inlined as quoted literals with single quotes doubled. Rows A'1 and B2
                // build ",'A''1','B2'".
                strWhere += string.Format(",'{0}'", Convert.ToString(dr["warecode"]).Replace("'", "''"));
            }

            // Substring(1) drops the leading comma. If the table had no rows, strWhere stays empty
            // and the query returns every row of t_dict_ware.
            if (!string.IsNullOrEmpty(strWhere) && strWhere.Length > 1)
            {
                string tempWhere = strWhere.Substring(1);
                strWhere = string.Format(" where warecode in ({0}) ", tempWhere);
            }

            string strQuery = "select warecode,warename,wareclasscode,chrismasstreesflag,nonwhitepage,feedcontent,wareshortname,basicunit,downunit,specif,productunit,proddate,prodyield,costprice,pf_price,optimizeprice,brand,ishighvalue," +
                " entershopdate,lineprice,manufacturingid,batchnumber,packquantity,serialnumber,avgsaleamt,stockupperlimit,lowerlimit,bccode,sccode,approvecode,barcode,buyercode,download,relationcode " +
                " from t_dict_ware " + strWhere;

            Database.SqlDB mydb = new Database.SqlDB();
            // No parameters are passed because the codes are already embedded in the text.
            bRst = mydb.ExecQuerySql(strQuery, null, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;

            return bRst;
        }

        public bool GetByCode(string warecode)
        {
            // An empty shop code means the extra join on t_dict_warestal in the two-argument
            // overload is not added.
            return GetByCode(warecode, "");
        }
        /// <summary>
        /// 根据商品编号获取商品信息
        /// </summary>
        /// <param name="warecode"></param>
        /// <param name="strQueryShop"></param>
        /// <returns></returns>
        public bool GetByCode(string warecode, string strQueryShop)
        {
            bool bRst = false;
            string strOut = "";

            //判断要查询对应是哪个门店的商品的基本信息
            string countercode = string.Empty, waretemp = string.Empty;
            // ExtraNum splits the code into waretemp and countercode through its ref arguments. A
            // negative return triggers the fallback below.
            int brand = Utility.StringDealer.ExtraNum(warecode, ref waretemp, ref countercode);
            if (brand < 0)
            {
                // Fallback: if the code starts with the configured shop code, that prefix becomes
                // the counter code and the rest becomes waretemp. With shopcode "01", "01234"
                // gives countercode "01" and waretemp "234". Otherwise both stay empty.
                if (warecode.Length >= SystemConfig.shopcode.Length && warecode.Substring(0, SystemConfig.shopcode.Length) == SystemConfig.shopcode)
                {
                    countercode = SystemConfig.shopcode;
                    waretemp = warecode.Substring(SystemConfig.shopcode.Length);
                }
            }

            // The derived table t is the single ware row, left-joined to its counter relation for
            // @countercode. wgcode is the first two characters of counterreler, or of warecode
            // when no relation row exists, so "12345" with no relation gives "12". wgcode then
            // selects the shop row. The class joins on sccode, and the unit table supplies
            // minpackunit and storeflag. @countercode is also echoed back as the shopcode column.
            string strQuery = @"select @countercode as shopcode, t.warecode,t.warename,t.wareclasscode,t.chrismasstreesflag,t.nonwhitepage,t.feedcontent,t.wareshortname,t.basicunit,t.downunit,t.specif,t.productunit,t.proddate,t.prodyield,t.costprice,t.pf_price,t.optimizeprice,t.brand,t.ishighvalue,
                                                t.entershopdate,t.lineprice,t.manufacturingid,t.batchnumber,t.packquantity,t.serialnumber,t.avgsaleamt,t.stockupperlimit,t.lowerlimit,t.bccode,t.sccode,t.approvecode,t.barcode,t.buyercode,t.download,t.relationcode,
                                        b.shopname,b.sjshopcode,d.wareclasstype,t.uploadflag,isnull(t.salescounpon,0) as salescounpon,
                                        t.PM,t.PmSelfDef,t.PmFrom,t.PmTo,t.qualifilevel,t.warestate,t.altersalescode,isnull(t.regtime,t.createtime) as regtime,isnull(t.prechangetime,t.createtime) as prechangetime,t.needpreprice,t.ipctype,t.iscarry,t.qualitynum,t.isfrozen,t.onecodeformat,twh.minpackunit,twh.storeflag,t.prodamount,t.prodphone,t.praddressbef,t.printarea,t.addistype
from (select a.*,substring(isnull(b.counterreler,a.warecode),1,2) as wgcode 
from t_dict_ware as a left join dbo.T_Base_CounterRelation as b on b.warecode = a.warecode and b.countercode = @countercode
where a.warecode = @warecode) as t
 left join t_base_shop as b on b.shopcode = t.wgcode
 left join T_Dict_WareClass as d on d.wareclasscode = t.sccode 
 left join t_dict_ware_wareunit_h as twh on twh.warecode=t.warecode";

            // All three parameters are always bound, whether or not the shop join below is added.
            SqlCeParameter[] parameters = new System.Data.SqlServerCe.SqlCeParameter[3];
            parameters[0] = new SqlCeParameter("@warecode", warecode);

            parameters[1] = new System.Data.SqlServerCe.SqlCeParameter("@shopcode", strQueryShop);
            parameters[2] = new SqlCeParameter("@countercode", countercode);
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                // A RIGHT JOIN keeps every t_dict_warestal row of that shop. Ware columns come
                // back filled only where the warecode matches t.
                strQuery += " right join t_dict_warestal as s on s.shopcode = @shopcode and s.warecode = t.warecode";
            }

            Database.SqlDB mydb = new Database.SqlDB();
            bRst = mydb.ExecQuerySql(strQuery, parameters, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;

            return bRst;
        }

        /// <summary>
        /// 通过单号查询相关单据信息
        /// </summary>
        /// <param name="strQueryInfo"></param>
        /// <returns>成功返回true,否侧返回false</returns>
        public bool GetWareInBill(string strQueryInfo)
        {
            bool bRst = false;
            string strOut = "";
            bool bHaveQueryParam = false;
            // Field positions: 0 counter code, 1 ware class code, 2 contract code, 3 and 4 the two
            // ends of the validity range.
            string[] para = StringDealer.ParseStringParam_sx(strQueryInfo);

            // Fewer than five fields returns false without running a query.
            if (null == para || para.Length < 5)
            {
                return false;
            }

            // With every field empty, no WHERE is added and all contract rows are returned.
            string strQuery = "select countercode,wareclasscode,contractcode,beginvaliddate,endvaliddate,operid,invalidflag,createtime,canceltime from T_Contract_Counter";


            // One slot per field suffices: the three single filters use one parameter each and the
            // range uses two, five at most.
            SqlCeParameter[] parameters = new System.Data.SqlServerCe.SqlCeParameter[para.Length];
            int nPos = 0;

            // Conditions here are all exact matches joined with AND, opened by the first non-empty
            // field.
            if (para[0].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@countercode", para[0]);
                strQuery += " countercode = @countercode";
            }


            if (para[1].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@wareclasscode", para[1]);
                strQuery += " wareclasscode = @wareclasscode";
            }


            if (para[2].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@contractcode", para[2]);
                strQuery += " contractcode = @contractcode";
            }

            // The range is applied only when both ends are given. The contract's validity must lie
            // within it, both ends included.
            if ((para[3].Length > 0) && (para[4].Length > 0))
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and ";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " where ";
                }

                parameters[nPos++] = new SqlCeParameter("@beginvaliddate", para[3]);
                parameters[nPos++] = new SqlCeParameter("@endvaliddate", para[4]);
                strQuery += " beginvaliddate >= @beginvaliddate and endvaliddate <= @endvaliddate";
            }

            Database.SqlDB mydb = new Database.SqlDB();
            bRst = mydb.ExecQuerySql(strQuery, parameters, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;

            return bRst;
        }

        public bool GetBillDetail(string billnum)
        {
            bool bRst = false;
            string strOut = "";

            // Returns the contract rows whose contractcode equals the given number exactly. The
            // same columns as GetWareInBill are selected.
            string strQuery = "select countercode,wareclasscode,contractcode,beginvaliddate,endvaliddate,operid,invalidflag,createtime,canceltime from T_Contract_Counter where contractcode = @contractcode";

            SqlCeParameter[] parameters = new System.Data.SqlServerCe.SqlCeParameter[1];
            parameters[0] = new SqlCeParameter("@contractcode", billnum);

            Database.SqlDB mydb = new Database.SqlDB();
            bRst = mydb.ExecQuerySql(strQuery, parameters, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;

            return bRst;
        }

        /// <summary>
        /// 根据综合条件获取商品信息
        /// </summary>
        /// <param name="strQueryVar"></param>
        /// <returns>成功返回true,否侧返回false</returns>
        public bool Get(string strQueryVar)
        {
            bool bRst = false;
            string strOut = "";

            //0:listtype,1:wareshortname,2:warecode,3:wareclass,4:banlitype,
            bool bHaveQueryParam = false;
            // Field positions as used below: 0 exact ware code, 1 search text, 2 start ware code,
            // 3 sccode, 4 bccode, 5 exact barcode, 6 counter-qualified ware code.
            string[] para = StringDealer.ParseStringParam_sx(strQueryVar);

            // On too few fields, OutParameter receives a message quoting the raw input, and false
            // is returned.
            if (null == para || para.Length < 7)
            {
                OutParameter = "参数列表不正确，请检查：" + strQueryVar;
                return false;
            }

            // The text already ends in "where ", so some condition must always follow; the 1=1
            // fallback at the end covers the case of no filters.
            string strQuery = "select  a.saletaxrate,a.warecode,a.wareshortname,a.warename,a.wareclasscode,a.basicunit,a.downunit,a.pf_price,a.recendprice,a.recstartdate,a.recenddate,a.optimizeprice,a.barcode,a.buyercode," +
                                "a.entershopdate,a.proddate,a.brand,a.bccode,a.sccode,a.approvecode,a.packquantity,a.productunit,a.specif,a.wg.wholesaleprice, a.wg.retailprice,a.wg.minsaleprice,wis.wareingrosscost,a.buygrossrate,a.manufacturingid,a.batchnumber,a.ishighvalue " +
                                " from v_dict_warelist_new as a " +
                                " LEFT JOIN t_dict_ware_istaxincrease wis ON a.warecode=wis.warecode " +
                                "where ";

            // Fields 0 to 5 add one parameter each and field 6 adds three, nine in all. Seven or
            // more fields give at least nine slots.
            SqlCeParameter[] parameters = new System.Data.SqlServerCe.SqlCeParameter[para.Length + 2];
            int nPos = 0;
            // Field 0 is always the first condition when present, so it never needs a joining
            // keyword.
            if (para[0].Length > 0)
            {
                bHaveQueryParam = true;
                strQuery += " a.warecode = @querywarecode";
                parameters[nPos++] = new SqlCeParameter("@querywarecode", para[0]);
            }

            // The search text is placed between % signs and matched with LIKE against the barcode,
            // buyer code and short name.
            if (para[1].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    // The same parameter feeds three LIKE tests, so a hit in any of barcode, buyer
                    // code or short name is enough. For "12" the patterns are %12%.
                    strQuery += " or" + " (a.barcode like '%' + @wareshortname + '%' or a.buyercode like '%' + @wareshortname + '%' or a.wareshortname like '%' + @wareshortname + '%')";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " (a.barcode like '%' + @wareshortname + '%' or a.buyercode like '%' + @wareshortname + '%' or a.wareshortname like '%' + @wareshortname + '%')";
                }

                parameters[nPos++] = new SqlCeParameter("@wareshortname", para[1]);
            }

            if (para[2].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    // Fields 1 to 4 are joined with OR, so matching any one of them lets a row
                    // through.
                    strQuery += " or" + " a.startwarecode like '%' + @startwarecode + '%'";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " a.startwarecode like '%' + @startwarecode + '%'";
                }

                parameters[nPos++] = new SqlCeParameter("@startwarecode", para[2]);
            }

            if (para[3].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " or" + " a.sccode like '%' + @sccode + '%'";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " a.sccode like '%' + @sccode + '%'";
                }

                parameters[nPos++] = new SqlCeParameter("@sccode", para[3]);
            }

            if (para[4].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " or" + " a.bccode = @bccode";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " a.bccode = @bccode";
                }

                parameters[nPos++] = new SqlCeParameter("@bccode", para[4]);
            }

            if (para[5].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    // This filter is joined with AND, which SQL evaluates before OR. It therefore
                    // binds only to the condition written just before it, not to the whole OR
                    // chain.
                    strQuery += " and" + " a.barcode = @barcode2";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " a.barcode = @barcode2";
                }

                parameters[nPos++] = new SqlCeParameter("@barcode2", para[5]);
            }

            // The counter code and remainder are resolved with the same ExtraNum rule and
            // shop-code fallback used in GetByCode.
            if (para[6].Length > 0)
            {
                string countercode = string.Empty, waretemp = string.Empty;
                int brand = Utility.StringDealer.ExtraNum(para[6], ref waretemp, ref countercode);
                if (brand < 0)
                {
                    if (para[6].Length >= SystemConfig.shopcode.Length && para[6].Substring(0, SystemConfig.shopcode.Length) == SystemConfig.shopcode)
                    {
                        countercode = SystemConfig.shopcode;
                        waretemp = para[6].Substring(SystemConfig.shopcode.Length);
                    }
                }

                if (bHaveQueryParam)
                {
                    // A row must belong to the resolved counter. It also needs either no relation
                    // rows with a warecode starting with the counter code, or a relation row whose
                    // counterreler equals the remainder.
                    strQuery += @" 
and a.countercode = @countercode
 and (((not exists (select 1 from dbo.T_Base_CounterRelation as b where b.warecode = a.warecode)) and  substring(a.warecode,1,2)=@countercode)
or exists (select 1 from dbo.T_Base_CounterRelation as b where b.warecode = a.warecode and b.counterreler = @waretemp))
";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += @" 
 a.countercode = @countercode
 and (((not exists (select 1 from dbo.T_Base_CounterRelation as b where b.warecode = a.warecode)) and  substring(a.warecode,1,2)=@countercode)
or exists (select 1 from dbo.T_Base_CounterRelation as b where b.warecode = a.warecode and b.counterreler = @waretemp))
";
                }

                // Three parameters are taken for this one field, which is why the array was sized
                // with two extra slots.
                parameters[nPos++] = new SqlCeParameter("@warecode", para[6]);
                parameters[nPos++] = new SqlCeParameter("@countercode", countercode);
                parameters[nPos++] = new SqlCeParameter("@waretemp", waretemp);
            }

            // If no field was given, 1=1 completes the dangling "where ", so every row of the view
            // is returned.
            if (!bHaveQueryParam)
            {
                strQuery += " 1=1";
            }

            Database.SqlDB mydb = new Database.SqlDB();
            bRst = mydb.ExecQuerySql(strQuery, parameters, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;

            return bRst;
        }

        /// <summary>
        /// 根据综合条件获取商品信息（获取所有商品  不受商品折扣控制影响）
        /// 专为退货使用的方法
        /// </summary>
        /// <param name="strQueryVar"></param>
        /// <returns>成功返回true,否侧返回false</returns>
        public bool GetBack(string strQueryVar)
        {
            bool bRst = false;
            string strOut = "";

            //0:listtype,1:wareshortname,2:warecode,3:wareclass,4:banlitype,
            bool bHaveQueryParam = false;
            // Field layout and checks match Get, with an optional eighth field, index 7, for an
            // approval-code substring.
            string[] para = StringDealer.ParseStringParam_sx(strQueryVar);

            // Fewer than seven fields is reported in OutParameter with the raw input, and false is
            // returned.
            if (null == para || para.Length < 7)
            {
                OutParameter = "参数列表不正确，请检查：" + strQueryVar;
                return false;
            }

            string strQuery = "select saletaxrate,a.warecode,a.wareshortname,a.warename,a.wareclasscode,a.basicunit,a.downunit,a.pf_price,a.recendprice,a.recstartdate,a.recenddate,a.optimizeprice,a.barcode,a.buyercode," +
                                "a.entershopdate,a.proddate,a.brand,a.bccode,a.sccode,a.approvecode,a.packquantity,a.productunit,a.specif,a.manufacturingid,a.batchnumber, a.ishighvalue,a.wg.wholesaleprice,a.wg.retailprice,a.wg.minsaleprice,wis.wareingrosscost,a.buygrossrate " +
                                " from v_dict_warelist_new as a " +
                                " LEFT JOIN t_dict_ware_istaxincrease AS wis ON a.warecode=wis.warecode " +
                                "where ";

            // The worst case is six single filters, plus the approval code, plus three for field
            // 6, ten in all. That needs an eighth field, which makes the array at least ten long.
            SqlCeParameter[] parameters = new System.Data.SqlServerCe.SqlCeParameter[para.Length + 2];
            int nPos = 0;
            if (para[0].Length > 0)
            {
                bHaveQueryParam = true;
                strQuery += " a.warecode = @querywarecode";
                parameters[nPos++] = new SqlCeParameter("@querywarecode", para[0]);
            }

            if (para[1].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " or" + " (a.barcode like '%' + @wareshortname + '%' or a.buyercode like '%' + @wareshortname + '%' or a.wareshortname like '%' + @wareshortname + '%')";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " (a.barcode like '%' + @wareshortname + '%' or a.buyercode like '%' + @wareshortname + '%' or a.wareshortname like '%' + @wareshortname + '%')";
                }

                parameters[nPos++] = new SqlCeParameter("@wareshortname", para[1]);
            }

            if (para[2].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " or" + " a.startwarecode like '%' + @startwarecode + '%'";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " a.startwarecode like '%' + @startwarecode + '%'";
                }

                parameters[nPos++] = new SqlCeParameter("@startwarecode", para[2]);
            }

            if (para[3].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " or" + " a.sccode like '%' + @sccode + '%'";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " a.sccode like '%' + @sccode + '%'";
                }

                parameters[nPos++] = new SqlCeParameter("@sccode", para[3]);
            }

            if (para[4].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " or" + " a.bccode = @bccode";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " a.bccode = @bccode";
                }

                parameters[nPos++] = new SqlCeParameter("@bccode", para[4]);
            }

            if (para[5].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and" + " a.barcode = @barcode2";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " a.barcode = @barcode2";
                }

                parameters[nPos++] = new SqlCeParameter("@barcode2", para[5]);
            }

            // The eighth field is optional, so its presence is tested first. Its AND condition is
            // written before the counter filter, so in the final text it follows the OR chain and
            // any barcode test.
            if (para.Length >= 8 && para[7].Length > 0)
            {
                if (bHaveQueryParam)
                {
                    strQuery += " and" + " a.approvecode like '%' + @approvecode + '%'";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += " a.approvecode like '%' + @approvecode + '%'";
                }
                parameters[nPos++] = new SqlCeParameter("@approvecode", para[7]);
            }

            // The counter filter is resolved and written exactly as in Get, after the
            // approval-code condition.
            if (para[6].Length > 0)
            {
                string countercode = string.Empty, waretemp = string.Empty;
                int brand = Utility.StringDealer.ExtraNum(para[6], ref waretemp, ref countercode);
                if (brand < 0)
                {
                    if (para[6].Length >= SystemConfig.shopcode.Length && para[6].Substring(0, SystemConfig.shopcode.Length) == SystemConfig.shopcode)
                    {
                        countercode = SystemConfig.shopcode;
                        waretemp = para[6].Substring(SystemConfig.shopcode.Length);
                    }
                }

                if (bHaveQueryParam)
                {
                    strQuery += @" 
and a.countercode = @countercode
 and (((not exists (select 1 from dbo.T_Base_CounterRelation as b where b.warecode = a.warecode)) and  substring(a.warecode,1,2)=@countercode)
or exists (select 1 from dbo.T_Base_CounterRelation as b where b.warecode = a.warecode and b.counterreler = @waretemp))
";
                }
                else
                {
                    bHaveQueryParam = true;
                    strQuery += @" 
 a.countercode = @countercode
 and (((not exists (select 1 from dbo.T_Base_CounterRelation as b where b.warecode = a.warecode)) and  substring(a.warecode,1,2)=@countercode)
or exists (select 1 from dbo.T_Base_CounterRelation as b where b.warecode = a.warecode and b.counterreler = @waretemp))
";
                }

                parameters[nPos++] = new SqlCeParameter("@warecode", para[6]);
                parameters[nPos++] = new SqlCeParameter("@countercode", countercode);
                parameters[nPos++] = new SqlCeParameter("@waretemp", waretemp);
            }

            // With no filters, 1=1 closes the trailing "where " and the whole view is returned.
            if (!bHaveQueryParam)
            {
                strQuery += " 1=1";
            }

            Database.SqlDB mydb = new Database.SqlDB();
            bRst = mydb.ExecQuerySql(strQuery, parameters, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bRst;
        }


        /// <summary>
        /// 根据门店编号及商品编号查找商品信息
        /// </summary>
        /// <param name="countercode"></param>
        /// <param name="warecode"></param>
        /// <returns>成功返回true,否侧返回false</returns>
        public bool Get(string countercode, string warecode)
        {
            bool bRst = false;
            string strOut = "";

            // Exact lookup of one counter-and-ware row in T_Dict_Warestal. Both values must match,
            // and no row gives an empty result rather than false.
            string strQuery = "select countercode,warecode,minrate,maxrate,distrate,warestall,lowerlimit,stockupperlimit,createtime,canceltime from T_Dict_Warestal " +
              "where countercode = @countercode and warecode = @warecode";

            SqlCeParameter[] parameters = new System.Data.SqlServerCe.SqlCeParameter[2];
            parameters[0] = new SqlCeParameter("@countercode", countercode);
            parameters[1] = new SqlCeParameter("@warecode", warecode);

            Database.SqlDB mydb = new Database.SqlDB();
            bRst = mydb.ExecQuerySql(strQuery, parameters, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;

            return bRst;
        }

        /// <summary>
        /// 更据主店编号获取对应的连锁店信息
        /// </summary>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool GetShopWare(string shopcode, string warecode)
        {
            bool bRst = false;
            string strOut = "";

            // Reads from v_gw_wareprice only rows with shopflag 0 whose parent shop code
            // (sjshopcode) is the given code, for one ware. The shopcode argument is bound to
            // @sjshopcode.
            string strQuery = "select shopname,sccode,ishighvalue from v_gw_wareprice where shopflag=0 and sjshopcode = @sjshopcode and warecode = @warecode ";

            SqlCeParameter[] parameters = new System.Data.SqlServerCe.SqlCeParameter[2];
            parameters[0] = new SqlCeParameter("@sjshopcode", shopcode);
            parameters[1] = new SqlCeParameter("@warecode", warecode);
            Database.SqlDB mydb = new Database.SqlDB();
            bRst = mydb.ExecQuerySql(strQuery, parameters, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bRst;
        }
    }
}
