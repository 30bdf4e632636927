namespace LogicLayer
{
    public partial class ConditionHelper
    {
        /// <summary>
        /// 条件连接词，与GetParameters生成的条件一致
        /// </summary>
        public const string AndString = " AND ";
        public const string WhereString = " where ";
        public const string CrossTableInfoAndString = " AND ";

        // Filters whose text the source does not carry: empty (see README).
        public const string NotCancelStateString = "";
        public const string InWareRepairbillCondistionString = "";
    }
}
