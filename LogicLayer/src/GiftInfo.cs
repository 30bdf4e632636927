/*
 * Maintains the gift catalogue table sp_shop.tblGiftInfo through single inserts, updates and
 * deletes from a delimited field string, lookups by code or text columns, and a bulk import from
 * XML. Each method hands its SQL to a new SqlDB and reports through the inherited OutParameter.
 * The queries pass the base-class flags bXmlFormat and bWithSchema to ExecQuerySql as they stand
 * at call time. Add, Save and SaveAll compute giftpurtextpym from the gift name, so that column
 * follows the name on every write.
 */
using Utility;
using Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;
using System.Data;

namespace LogicLayer
{
    public class GiftInfo : BussLogicBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool Add(string strGiftInfo)
        {
            // Fields are read by position as code, name, full name, pack fee and size, so at least
            // five are needed and any extra are ignored.
            string[] pvalue = StringDealer.ParseStringParam_sx(strGiftInfo);
            if (pvalue == null || pvalue.Length < 5)
            {
                // OutParameter gets a fixed message prefix followed by the raw input.
                OutParameter = "µýÅŽœášźÂë£º" + strGiftInfo;
                return false;
            }

            bool bOK = false;
            string strNum = "";
            // Pack fee and size go through str2double and str2int32. giftpurtextpym is not taken
            // from the input but computed from the name by GetTextpym. The parameter @giftsiz
            // feeds the giftsize column.
            SqlCeParameter[] parameters =  {
											  new SqlCeParameter("@giftcode", pvalue[0]),
											  new SqlCeParameter("@giftname", pvalue[1]),
											  new SqlCeParameter("@giftfullname",pvalue[2]),
											  new SqlCeParameter("@giftpackfee", StringConvert.str2double(pvalue[3])),
											  new SqlCeParameter("@giftsiz", StringConvert.str2int32(pvalue[4])),
											  new SqlCeParameter("@giftpurtextpym",StringConvert.GetTextpym(pvalue[1]))};
            string strSql = "insert into sp_shop.tblGiftInfo(giftcode, giftname,giftfullname, giftpackfee, giftsize,giftpurtextpym) values (@giftcode,@giftname,@giftfullname,@giftpackfee,@giftsiz,@giftpurtextpym)";
            SqlDB sqldb = new SqlDB();
            int effectrecord = sqldb.ExecNonQuerySql(strSql, parameters, ref strNum);
            // Success means at least one row was inserted, and only then is strNum copied, so a
            // failed insert leaves OutParameter unchanged.
            if (1 <= effectrecord)
            {
                OutParameter = strNum;
                bOK = true;
            }
            return bOK;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool Delete(string giftcode)
        {
            bool bOK = false;
            string strNum = "";
            string strSql = "delete sp_shop.tblGiftInfo  where giftcode=@giftcode";
            // A null code becomes an empty string, so only rows whose code is empty would be
            // deleted.
            SqlCeParameter[] parameters =  { new SqlCeParameter("@giftcode", giftcode ?? "") };
			SqlDB sqldb = new SqlDB();
            int effectrecord = sqldb.ExecNonQuerySql(strSql, parameters, ref strNum);
            // Deleting zero rows, for example because of an unknown code, counts as failure. Only
            // that path copies strNum to OutParameter.
            if (1 <= effectrecord)
            {
                bOK = true;
            }
            else
            {
                OutParameter = strNum;
            }
            return bOK;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool Get()
        {
            bool bOK = false;
            string strNum = "";
			// isnull turns a missing pack fee into 0 and a missing size into 1, so readers of the
			// result see no nulls in those columns.
			string strSql = "SELECT giftcode,giftname,giftfullname,isnull(giftpackfee,0) as giftpackfee,isnull(giftsize,1) as giftsize from sp_shop.tblGiftInfo";
			SqlDB sqldb = new SqlDB();
            bOK = sqldb.ExecQuerySql(strSql, (SqlCeParameter[])null, ref strNum, bXmlFormat, bWithSchema);
            OutParameter = strNum;
            return bOK;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool GetByValue(int type, string queryvalue)
        {
            // Passes an empty shop code, which skips the warehouse exclusion in the other
            // overload.
            return this.GetByValue(type, queryvalue, "");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool GetByValue(int type, string queryvalue, string strQueryShop)
        {
            bool bOK = false;
            string strNum = "";
            string strSql = "SELECT giftcode,giftname,giftfullname,isnull(giftpackfee,0) as giftpackfee,isnull(giftsize,1) as giftsize from sp_shop.tblGiftInfo where ";
            string strSqlWhere = "";
            string strLikeValue = "";
            // type picks the column and match form. 0 is code, 1 is name, 2 is full name, and 3
            // matches giftpurtextpym anywhere. 4 matches giftpurtextpym by prefix. For example,
            // "ab" binds "%ab%" for type 3 but "ab%" for type 4.
            switch (type)
            {
                case 0:
                    {
                        strSqlWhere = "giftcode like @queryvalue";
                        strLikeValue = "%" + queryvalue + "%";
                        break;
                    }
                case 1:
                    {
                        strSqlWhere = "giftname like @queryvalue";
                        strLikeValue = "%" + queryvalue + "%";
                        break;
                    }
                case 2:
                    {
                        strSqlWhere = "giftfullname like @queryvalue";
                        strLikeValue = "%" + queryvalue + "%";
                        break;
                    }
                case 3:
                    {
                        strSqlWhere = "giftpurtextpym like @queryvalue";
                        strLikeValue = "%" + queryvalue + "%";
                        break;
                    }
                case 4:
                    {
                        strSqlWhere = "giftpurtextpym like @queryvalue";
                        strLikeValue = queryvalue + "%";
                        break;
                    }
            }
            strSql += strSqlWhere;
            List<SqlCeParameter> parameterList = new List<SqlCeParameter>();
            // @queryvalue is added only when a case set a condition, keeping the parameters in
            // step with the placeholders.
            if (!String.IsNullOrEmpty(strSqlWhere))
            {
                parameterList.Add(new SqlCeParameter("@queryvalue", strLikeValue));
            }
            // With a shop code, only gifts with no tblWareHouse row for that shop are returned.
            if (!String.IsNullOrEmpty(strQueryShop))
            {
                strSql += " and  giftcode not in (select distinct giftcode from sp_shop.tblWareHouse where ShopCode = @shopcode)";
                parameterList.Add(new SqlCeParameter("@shopcode", strQueryShop));
            }
            SqlCeParameter[] parameters = parameterList.Count > 0 ? parameterList.ToArray() : null;
			SqlDB sqldb = new SqlDB();
            bOK = sqldb.ExecQuerySql(strSql, parameters, ref strNum,  bXmlFormat, bWithSchema);
            OutParameter = strNum;
            return bOK;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool Get(string giftcode)
        {
            bool bOK = false;
            string strNum = "";

            string strSql;
            SqlCeParameter[] parameters;
            // When VadidateLetter rejects the input, it is used as a fragment matched anywhere in
            // giftpurtextpym, and the result also includes that column. Otherwise it is an exact
            // giftcode lookup.
            if (!ValidationRegex.VadidateLetter(giftcode))
            {
                strSql = "SELECT giftcode,giftname,giftfullname,isnull(giftpackfee,0) as giftpackfee,isnull(giftsize,1) as giftsize,isnull(giftpurtextpym,'') as giftpurtextpym from sp_shop.tblGiftInfo where giftpurtextpym like @giftcode";
                parameters = new SqlCeParameter[] { new SqlCeParameter("@giftcode", "%" + giftcode + "%") };
            }
            else
            {
                strSql = "SELECT giftcode,giftname,giftfullname,isnull(giftpackfee,0) as giftpackfee,isnull(giftsize,1) as giftsize from sp_shop.tblGiftInfo where giftcode = @giftcode";
                parameters = new SqlCeParameter[] { new SqlCeParameter("@giftcode", giftcode ?? "") };
            }

                SqlDB sqldb = new SqlDB();
            bOK = sqldb.ExecQuerySql(strSql, parameters, ref strNum, bXmlFormat, bWithSchema);
            OutParameter = strNum;
            return bOK;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool Save(string strGiftInfo)
        {
            // Same layout as Add: position 0 finds the row, and positions 1 to 4 replace name,
            // full name, pack fee and size.
            string[] pvalue = StringDealer.ParseStringParam_sx(strGiftInfo);
            if (pvalue == null || pvalue.Length < 5)
            {
                OutParameter = "data error!";
                return false;
            }

            bool bOK = false;
            string strNum = "";
            string strSql = "update sp_shop.tblGiftInfo set giftname = @giftname,giftfullname = @giftfullname ,giftpackfee=@giftpackfee,giftsize=@giftsize,giftpurtextpym=@giftpurtextpym where giftcode=@giftcode";
            SqlCeParameter[] parameters =  {
					new SqlCeParameter("@giftname", pvalue[1]),
					new SqlCeParameter("@giftfullname",pvalue[2]),
					new SqlCeParameter("@giftpackfee", StringConvert.str2double(pvalue[3])),
					new SqlCeParameter("@giftsize", StringConvert.str2int32(pvalue[4])),
					new SqlCeParameter("@giftcode", pvalue[0]),
					new SqlCeParameter("@giftpurtextpym",StringConvert.GetTextpym(pvalue[1]))};
			SqlDB sqldb = new SqlDB();
            int effectrecord = sqldb.ExecNonQuerySql(strSql, parameters, ref strNum);
            // An unknown code updates no rows, so the method returns false without touching
            // OutParameter.
            if (1 <= effectrecord)
            {
                OutParameter = strNum;
                bOK = true;
            }
            return bOK;

        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool SaveAll(string strXmlGiftInfo)
        {
            try
            {
                // A null table is reported as the input text followed by a fixed message.
                DataTable dtSource = XMLDataSetConverter.XMLToDataTable(strXmlGiftInfo);
                if (dtSource == null)
                {
                    this.OutParameter = strXmlGiftInfo + "Êý¹ÝŒÓÔØÊ§°Ü";
                    return false;
                }
                string strId;
                bool bAutoID = true;
                // Every row of the table is checked here and inserted in the loop below, so an
                // import of N rows writes N.
                for (int n = 0; n < dtSource.Rows.Count; n++)
                {
                    // The scan stops at the first code already stored. Quotes are doubled because
                    // the code is embedded in literal SQL.
                    strId = dtSource.Rows[n]["giftcode"].ToString();
                    if (CommonTool.IsExistRecord(string.Format("select 1 from sp_shop.tblGiftInfo where giftcode = '{0}'", strId.Replace("'", "''"))))
                    {
                        bAutoID = false;
                        break;
                    }
                }//for
                SqlDB sqldb = new SqlDB();
                string strSql;
                //clear all
                if (!bAutoID)
                {
                    // If any imported code already exists, the whole table is cleared first and
                    // the import replaces the catalogue. Otherwise rows are appended. The delete
                    // is queued before the inserts.
                    strSql = @"delete from sp_shop.tblGiftInfo";
                    sqldb.AddSQL(strSql);
                }

                //add for null field
                if (!dtSource.Columns.Contains("giftpackfee"))
                {
                    // Missing optional columns are added so the row lookups below do not throw.
                    // Their DBNull values give empty strings to the converters.
                    dtSource.Columns.Add("giftpackfee");
                }
                if (!dtSource.Columns.Contains("giftsize"))
                {
                    dtSource.Columns.Add("giftsize");
                }


                strSql = "insert into Sp_Shop.tblGiftInfo(giftcode,giftname,giftfullname,giftpackfee,giftpurtextpym,giftsize) " +
                    "values (@giftcode,@giftname,@giftfullname,@giftpackfee,@giftpurtextpym,@giftsize)";
                for (int n = 0; n < dtSource.Rows.Count; n++)
                {
                    // giftcode, giftname and giftfullname must exist in the XML, because a missing
                    // one makes the indexer throw and the catch returns false.
                    SqlCeParameter[] parameters =  {
                                             new SqlCeParameter("@giftcode",dtSource.Rows[n]["giftcode"].ToString()),
                                             new SqlCeParameter("@giftname",dtSource.Rows[n]["giftname"].ToString()),
                                             new SqlCeParameter("@giftfullname",dtSource.Rows[n]["giftfullname"].ToString()),
                                              new SqlCeParameter("@giftpackfee",StringConvert.str2double(dtSource.Rows[n]["giftpackfee"].ToString())),
                                             new SqlCeParameter("@giftpurtextpym",StringConvert.GetTextpym(dtSource.Rows[n]["giftname"].ToString())),
                                             new SqlCeParameter("@giftsize",StringConvert.str2int32(dtSource.Rows[n]["giftsize"].ToString()))};
                    sqldb.AddSQL(strSql, parameters);

                }//for
                string strNum = "";
                // Nothing is written until ExecSQLTran runs the queued statements. On failure, its
                // strNum text becomes OutParameter.
                bool bOk = sqldb.ExecSQLTran(ref strNum);
                if (!bOk)
                {
                    OutParameter = strNum;
                }
                return bOk;
            }
            catch (Exception e)
            {
                // Any exception returns false and leaves OutParameter as it was.
                return false;
            }
        }
    }
}
