namespace SolnoLor.Business.Common
{
    /// <summary>
    /// A/B股区分
    /// </summary>
    public static class AShareType
    {
        /// <summary>
        /// 值与Constant.A_B_SHARES_TYPE相同，与Context.a_b_distinguish（其数值的字符串）比较
        /// </summary>
        public enum AB_Type
        {
            A_Distinguish = 0,      // A股（含H股）
            B_Distinguish = 1,      // B股
            ALL_Distinguish = 2     // A+B股
        }
    }
}
