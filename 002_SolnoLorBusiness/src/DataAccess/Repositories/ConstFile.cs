namespace SolnoLor.Business.DataAccess.Repositories
{
    /// <summary>
    /// 画面用常量
    /// </summary>
    public static class ConstFile
    {
        /// <summary>
        /// A-B视图区分（值与Constant.A_B_SHARES_TYPE、Context.a_b_distinguish相同）
        /// </summary>
        public enum AB_VIEW_DISTINGUISH
        {
            A = 0,  // A股
            B = 1,  // B股
            S = 2   // A+B股
        }
    }
}
