/*
 * Declares VipSumQuery, a business class deriving from BussLogicBase with no members.
 */
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    public class VipSumQuery : BussLogicBase
    {
    }
}
