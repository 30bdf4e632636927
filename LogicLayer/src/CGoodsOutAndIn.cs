/*
 * Builds period reports for a shop between a start and end time, each with an optional goods-code
 * filter. Each report runs through SqlDB and its output is copied to the inherited OutParameter.
 * GetCrossTabInfo fills two template slots with different fragments, while GetGiftOutAndIn puts
 * one join fragment in both slots. In each case the goods-code parameter is appended only when a
 * fragment is inserted, which keeps the query text and the parameter list in step.
 */
namespace LogicLayer
{
    using Database;
    using System;
    using System.Data.SqlServerCe;
    using System.Runtime.CompilerServices;

    public class CGoodsOutAndIn : BussLogicBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetCrossTabInfo(string shopcode, string startTime, string endTime, string cgoodscode)
        {
            bool flag = false;
            string outParameter = "";
            // Both fragments are empty for a null or empty code and both are present otherwise, so
            // the template never receives only one of them.
            string codeFilter = string.IsNullOrEmpty(cgoodscode) ? "" : StringPool.Get(126328);
            string joinFilter = string.IsNullOrEmpty(cgoodscode) ? "" : StringPool.Get(136292);
            string sql = string.Format(StringPool.Get(136346), codeFilter, joinFilter);
            // Three parameters cover the shop and the two times; a goods code adds a fourth.
            int count = string.IsNullOrEmpty(cgoodscode) ? 3 : 4;
            SqlCeParameter[] parameterArray = new SqlCeParameter[count];
            parameterArray[0] = new SqlCeParameter(StringPool.Get(13502), shopcode);
            // Both times go through DateTime.Parse, which throws for unreadable text, and that
            // exception reaches the caller.
            parameterArray[1] = new SqlCeParameter(StringPool.Get(17820), DateTime.Parse(startTime));
            parameterArray[2] = new SqlCeParameter(StringPool.Get(17844), DateTime.Parse(endTime));
            if (count == 4)
            {
                parameterArray[3] = new SqlCeParameter(StringPool.Get(126400), cgoodscode);
            }
            flag = new SqlDB().ExecQuerySql(sql, parameterArray, ref outParameter, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = outParameter;
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetGiftOutAndIn(string shopcode, string startTime, string endTime, string cgoodscode)
        {
            bool flag = false;
            string outParameter = "";
            string joinFilter = string.IsNullOrEmpty(cgoodscode) ? "" : StringPool.Get(136292);
            // The same fragment fills both placeholders, so the single named code parameter serves
            // both occurrences.
            string sql = string.Format(StringPool.Get(140142), joinFilter, joinFilter);
            int count = string.IsNullOrEmpty(cgoodscode) ? 3 : 4;
            SqlCeParameter[] parameterArray = new SqlCeParameter[count];
            parameterArray[0] = new SqlCeParameter(StringPool.Get(13502), shopcode);
            parameterArray[1] = new SqlCeParameter(StringPool.Get(17820), DateTime.Parse(startTime));
            parameterArray[2] = new SqlCeParameter(StringPool.Get(17844), DateTime.Parse(endTime));
            if (count == 4)
            {
                parameterArray[3] = new SqlCeParameter(StringPool.Get(126400), cgoodscode);
            }
            flag = new SqlDB().ExecQuerySql(sql, parameterArray, ref outParameter, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = outParameter;
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CGoodsOutAndIn()
        {
            RemotingChecker.FlagChecker();
        }
    }
}
