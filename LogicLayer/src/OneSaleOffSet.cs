/*
 * Reads and replaces the per-shop single-item discount rows in branchsaleoffsetinfo. Get and
 * GetAll run the same shop-filtered query and rename columns to uniquecode, gdskindcode and
 * gdskindname. Save expects incoming XML rows to use exactly those names, so the read output and
 * the write input share one layout. Save replaces a shop's rows as a whole: it queues a delete,
 * then one insert per row, on a single SqlDB and runs them together through ExecSQLTran.
 */
using System;
using Utility;
using System.Data;
using Database;
using System.Data.SqlServerCe;

namespace LogicLayer {
    public class OneSaleOffSet : BussLogicBase {

        /// <summary>
        /// 单品折扣设置
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Get(string shopcode)
        {
            bool mView = false;

            string mDesp = "";
            string strSql;
            SqlCeParameter[] spc;

            // Columns gdsheadCode, gdskind and name are aliased here, and Save reads the same
            // aliases back. Renaming an alias on either side breaks the other.
            strSql = @"select [shopcode]
                            ,[gdsheadCode] as [uniquecode]
                            ,[gdskind] as [gdskindcode]
	                        ,[name] as [gdskindname]
                            ,[serialfrom]
                            ,[serialto]
                            ,[pkgsaleoff]            
	                    from [branchsaleoffsetinfo]
	                     where [shopcode]=@shopcode
	                        ";

            // A null shopcode is bound as an empty string, which matches only rows stored with an
            // empty shop code.
            spc = new SqlCeParameter[]{
                    new SqlCeParameter("@shopcode",shopcode??"")
                };

            mView = new
                SqlDB().ExecQuerySql(
                    strSql,
                    spc,
                    ref mDesp,
                    bXmlFormat,
                    bWithSchema);

            // OutParameter receives the query text even when the call returns false.
            OutParameter = mDesp;

            return mView;
        }

        /// <summary>
        /// Runs the same filtered query as Get, so despite its name it also returns only one shop's
        /// rows.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetAll(string shopcode)
        {
            bool mView = false;

            string mDesp = "";
            string strSql;
            SqlCeParameter[] spc;

            strSql = @"
                                    select [shopcode]
                                            ,[gdsheadCode] as [uniquecode]
                                            ,[gdskind] as [gdskindcode]
	                                        ,[name] as [gdskindname]
                                            ,[serialfrom]
                                            ,[serialto]
                                            ,[pkgsaleoff]            
	                               from [branchsaleoffsetinfo] 
	                                where [shopcode]=@shopcode
	                            ";

            spc = new SqlCeParameter[]{
                    new SqlCeParameter("@shopcode",shopcode??"")
                };

            mView = new
                SqlDB().ExecQuerySql(
                    strSql,
                    spc,
                    ref mDesp,
                    bXmlFormat,
                    bWithSchema);

            OutParameter = mDesp;

            return mView;
        }

        /// <summary>
        /// 用于接收订货单把单品折扣信息保存到商品设置表
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Save(string recvshopcode, string opcode, string strXmlOneRateInfo)
        {
            try
            {
                string mInParamDesrp = "";

                SqlDB mDB = new SqlDB();
                // A null table counts as an empty order and only clears the shop's rows. Any
                // exception raised while converting the XML ends in the catch below.
                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlOneRateInfo);
                if (dt != null)
                {
                    string stSql2 = @"delete from branchsaleoffsetinfo where shopcode=@recvshopcode";
                    SqlCeParameter[] spc2 = new SqlCeParameter[]{
                             new SqlCeParameter("@recvshopcode",recvshopcode)
                        };

                    // The delete is queued first so the inserts after it rebuild the shop's rows
                    // from nothing. No statement runs until ExecSQLTran.
                    mDB.AddSQL(stSql2, spc2);

                    string strSql3 = @"
                        insert into branchsaleoffsetinfo(
                            shopcode,
                            gdsheadCode,
                            [gdskind],
                            [name],
                            [serialfrom],
                            [serialto],
                            [pkgsaleoff],
                            lastmodityopcode
	                        )  
                    values(
                            @recvshopcode,
                            @gdsheadCode,
                            @gdskind,
                            @name,
                            @serialfrom,
                            @serialto,
                            @pkgsaleoff,
                            @opcode
                            )
                           ";

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each cell is read by its alias and bound as a string, so a DBNull cell
                        // becomes an empty string through ToString. A missing column throws, which
                        // the catch turns into false. The receiving shop code and the operator
                        // code are stamped on every row.
                        SqlCeParameter[] spc3 = new SqlCeParameter[]{
                             new SqlCeParameter("@recvshopcode",recvshopcode),
                             new SqlCeParameter("@gdsheadCode",dt.Rows[i]["uniquecode"].ToString()),
                             new SqlCeParameter("@gdskind",dt.Rows[i]["gdskindcode"].ToString()),
                             new SqlCeParameter("@name",dt.Rows[i]["gdskindname"].ToString()),
                            new SqlCeParameter("@serialfrom",dt.Rows[i]["serialfrom"].ToString()),
                           new SqlCeParameter("@serialto",dt.Rows[i]["serialto"].ToString()),
                             new SqlCeParameter("@pkgsaleoff",dt.Rows[i]["pkgsaleoff"].ToString()),
                            new SqlCeParameter("@opcode",opcode)
                        };
                        mDB.AddSQL(strSql3, spc3);
                    }
                }
                else {
                    // With no table, the shop's discount rows are still deleted, leaving it with
                    // none.
                    string stSql2 = @"delete from branchsaleoffsetinfo where shopcode=@recvshopcode";
                    SqlCeParameter[] spc2 = new SqlCeParameter[]{
                             new SqlCeParameter("@recvshopcode",recvshopcode)
                        };

                    mDB.AddSQL(stSql2, spc2);
                }

                // All queued statements are handed to ExecSQLTran in one call. OutParameter is
                // written only when that call returns false, so on success it keeps its earlier
                // value.
                bool bret = mDB.ExecSQLTran(ref mInParamDesrp);
                if (!bret)
                {
                    OutParameter = mInParamDesrp;
                }
                return bret;
            }
            catch (Exception)
            {
                // Any exception, whether from parsing, column lookup or execution, returns false
                // without setting OutParameter, so the caller gets no reason text.
                return false;
            }
        }
    }

}
