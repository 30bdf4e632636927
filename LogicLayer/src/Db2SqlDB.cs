/*
 * Converts between DbType and SqlDbType by setting one type on a throwaway SqlCeParameter and
 * reading back the other, so the provider's own mapping decides the result.
 */
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public class Db2SqlDB
    {
        
        public static System.Data.SqlDbType DbType2SqlDbType(System.Data.DbType pSourceType)
        {
            SqlCeParameter pSqlCeParameter = new SqlCeParameter();
            pSqlCeParameter.DbType = pSourceType;
            return pSqlCeParameter.SqlDbType;
        }
        public System.Data.DbType SqlDbType2DbType(System.Data.SqlDbType pSourceType)
        {
            SqlCeParameter pSqlCeParameter = new SqlCeParameter();
            pSqlCeParameter.SqlDbType = pSourceType;
            return pSqlCeParameter.DbType;
        }
    }
}
