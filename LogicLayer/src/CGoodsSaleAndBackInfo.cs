/*
 * Reads sale and return reports through SqlDB, storing each result text in the inherited
 * OutParameter and returning the query's success flag. GetBackDetail and GetSaleDetail each take
 * one shop and day. They share the same optional goods-code fragment and parameter, differing only
 * in the base template. GetCGoodsSaleInfo covers a time range instead, and there the shop filter
 * is the optional part rather than the goods code.
 */
namespace LogicLayer
{
    using Database;
    using System;
    using System.Data.SqlServerCe;
    using System.Runtime.CompilerServices;

    public class CGoodsSaleAndBackInfo : BussLogicBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetBackDetail(string shopcode, string date, string cgoodscode)
        {
            bool flag = false;
            string outParameter = "";
            // A null or empty code leaves the placeholder empty with two parameters. Any other
            // code inserts the fragment and binds the code as the third parameter.
            string sql = string.Format(StringPool.Get(145510), string.IsNullOrEmpty(cgoodscode) ? "" : StringPool.Get(145956));
            int count = string.IsNullOrEmpty(cgoodscode) ? 2 : 3;
            SqlCeParameter[] parameterArray = new SqlCeParameter[count];
            parameterArray[0] = new SqlCeParameter(StringPool.Get(13502), shopcode);
            // The day string goes through DateTime.Parse, so unreadable text throws out of this
            // method.
            parameterArray[1] = new SqlCeParameter(StringPool.Get(126386), DateTime.Parse(date));
            if (count == 3)
            {
                parameterArray[2] = new SqlCeParameter(StringPool.Get(134634), cgoodscode);
            }
            flag = new SqlDB().ExecQuerySql(sql, parameterArray, ref outParameter, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = outParameter;
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetSaleDetail(string shopcode, string date, string cgoodscode)
        {
            bool flag = false;
            string outParameter = "";
            // Uses the same fragment and parameter name as GetBackDetail, so both detail reports
            // filter a goods code identically.
            string sql = string.Format(StringPool.Get(145998), string.IsNullOrEmpty(cgoodscode) ? "" : StringPool.Get(145956));
            int count = string.IsNullOrEmpty(cgoodscode) ? 2 : 3;
            SqlCeParameter[] parameterArray = new SqlCeParameter[count];
            parameterArray[0] = new SqlCeParameter(StringPool.Get(13502), shopcode);
            parameterArray[1] = new SqlCeParameter(StringPool.Get(126386), DateTime.Parse(date));
            if (count == 3)
            {
                parameterArray[2] = new SqlCeParameter(StringPool.Get(134634), cgoodscode);
            }
            flag = new SqlDB().ExecQuerySql(sql, parameterArray, ref outParameter, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = outParameter;
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetCGoodsSaleInfo(string shopcode, string startTime, string endTime)
        {
            bool flag = false;
            string outParameter = "";
            // Here the shop code is the optional filter. An empty shopcode leaves out the shop
            // fragment and its parameter, so only the two time parameters remain.
            string sql = string.Format(StringPool.Get(146420), string.IsNullOrEmpty(shopcode) ? "" : StringPool.Get(146988));
            int count = string.IsNullOrEmpty(shopcode) ? 2 : 3;
            SqlCeParameter[] parameterArray = new SqlCeParameter[count];
            parameterArray[0] = new SqlCeParameter(StringPool.Get(17820), DateTime.Parse(startTime));
            parameterArray[1] = new SqlCeParameter(StringPool.Get(17844), DateTime.Parse(endTime));
            if (count == 3)
            {
                // The shop parameter goes last because the two time parameters always fill slots 0
                // and 1, whatever shopcode holds.
                parameterArray[2] = new SqlCeParameter(StringPool.Get(13502), shopcode);
            }
            flag = new SqlDB().ExecQuerySql(sql, parameterArray, ref outParameter, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = outParameter;
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CGoodsSaleAndBackInfo()
        {
            RemotingChecker.FlagChecker();
        }
    }
}
