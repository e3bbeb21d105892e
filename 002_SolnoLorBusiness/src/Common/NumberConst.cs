/*
 * Named integer constants for zero and one, shared by the business code.
 */
namespace SolnoLor.Business.Common
{
    /// <summary>
    /// 数值常量
    /// </summary>
    public static class NumberConst
    {
        /// <summary>
        /// 整数常量
        /// </summary>
        public static class IntDef
        {
            public const int INT_ZERO = 0;
            public const int INT_ONE = 1;
        }
    }
}
