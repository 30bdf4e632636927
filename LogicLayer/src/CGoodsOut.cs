/*
 * Provides two per-day detail queries and one condition-driven summary query, each run through a
 * new SqlDB with its output copied to the inherited OutParameter. GetInDetail and GetOutDetail
 * differ only in the base template. Both insert the same optional goods-code fragment and bind the
 * same named parameter. GetSynthesis takes its where clause and parameters from ConditionHelper.
 * Each instance calls RemotingChecker.FlagChecker in its constructor, so that check runs before
 * any query method can be called.
 */
namespace LogicLayer
{
    using Database;
    using System;
    using System.Data.SqlServerCe;
    using System.Runtime.CompilerServices;

    public class CGoodsOut : BussLogicBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetInDetail(string shopcode, string date, string cgoodscode)
        {
            bool flag = false;
            string outParameter = "";
            // If cgoodscode is null or empty, the placeholder becomes empty and the array stays at
            // two entries. Otherwise the fragment and a third parameter are added together; for
            // example, "A01" gives three parameters.
            string sql = string.Format(StringPool.Get(134852), string.IsNullOrEmpty(cgoodscode) ? "" : StringPool.Get(126328));
            int count = string.IsNullOrEmpty(cgoodscode) ? 2 : 3;
            SqlCeParameter[] parameterArray = new SqlCeParameter[count];
            parameterArray[0] = new SqlCeParameter(StringPool.Get(13502), shopcode);
            parameterArray[1] = new SqlCeParameter(StringPool.Get(126386), DateTime.Parse(date));
            if (count == 3)
            {
                parameterArray[2] = new SqlCeParameter(StringPool.Get(126400), cgoodscode);
            }
            flag = new SqlDB().ExecQuerySql(sql, parameterArray, ref outParameter, base.bXmlFormat, base.bWithSchema);
            // OutParameter is set whether or not the query succeeded, so read it only after
            // checking the returned flag.
            base.OutParameter = outParameter;
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetOutDetail(string shopcode, string date, string cgoodscode)
        {
            bool flag = false;
            string outParameter = "";
            // Uses the same filter fragment and parameter name as GetInDetail, so both detail
            // reports filter a goods code the same way.
            string sql = string.Format(StringPool.Get(135242), string.IsNullOrEmpty(cgoodscode) ? "" : StringPool.Get(126328));
            int count = string.IsNullOrEmpty(cgoodscode) ? 2 : 3;
            SqlCeParameter[] parameterArray = new SqlCeParameter[count];
            parameterArray[0] = new SqlCeParameter(StringPool.Get(13502), shopcode);
            parameterArray[1] = new SqlCeParameter(StringPool.Get(126386), DateTime.Parse(date));
            if (count == 3)
            {
                parameterArray[2] = new SqlCeParameter(StringPool.Get(126400), cgoodscode);
            }
            flag = new SqlDB().ExecQuerySql(sql, parameterArray, ref outParameter, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = outParameter;
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetSynthesis(string condition)
        {
            bool flag = false;
            string outParameter = "";
            string sql = StringPool.Get(135628);
            string strWhere = "";
            SqlCeParameter[] parameters = ConditionHelper.GetParameters(condition, out strWhere);
            // strWhere is appended unchanged after the pooled base text.
            sql = sql + strWhere;
            flag = new SqlDB().ExecQuerySql(sql, parameters, ref outParameter, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = outParameter;
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CGoodsOut()
        {
            RemotingChecker.FlagChecker();
        }
    }
}
