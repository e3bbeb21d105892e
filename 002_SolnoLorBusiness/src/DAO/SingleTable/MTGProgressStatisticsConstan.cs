/*
 * Named integer values and the percent sign, kept as constants for the vote statistics code.
 * Because they are const, their values are compiled into each caller.
 */
namespace SolnoLor.Business.DAO.SingleTable
{
    /// <summary>
    /// 表决统计用常量
    /// </summary>
    public static class MTGProgressStatisticsConstan
    {
        public const int NUMBER_ZERO = 0;
        public const int NUMBER_ONE = 1;
        /// <summary>
        /// 比例的小数位数
        /// </summary>
        public const int NUMBER_FOUR = 4;
        public const int NUMBER_ONE_HUNDRED = 100;
        public const string STR_PERCENT = "%";
    }
}
