/*
 * Derives the company's A/B share type from the share codes stored in globle_info.
 */
using System.Data;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;

namespace SolnoLor.Business.Common.Services
{
    /// <summary>
    /// 公司A/B股区分
    /// </summary>
    public class ComABFlgServices
    {
        /// <summary>
        /// 根据globle_info的A股代码、B股代码取得公司的A/B股区分：
        /// 两者都有为A_B_SHARES，只有B股代码为B_SHARES，其他为A_SHARES
        /// </summary>
        /// <param name="inTrans">true：在DBService已开始的事务中读取</param>
        public Constant.A_B_SHARES_TYPE getCompanyABFlg(bool inTrans)
        {
            string sql = "SELECT a_code, b_code FROM globle_info";
            // With inTrans the query runs on DBService's open transaction and sees that
            // transaction's uncommitted writes.
            DataSet ds = inTrans ? VOCore.Services.DBService.QueryTrans(sql) : VOCore.Services.DBService.Query(sql);

            // When globle_info has no row, a new, unfilled entity is used instead.
            globleInfoEntity globleInfo = Utility.JudgeDs(ds)
                ? new globleInfoEntity()
                : ModelHandler<globleInfoEntity>.FillModel(ds.Tables[0].Rows[0]);
            // A code of only spaces counts as missing, so a_code " " with b_code "900001" gives
            // B_SHARES.
            bool hasA = !string.IsNullOrWhiteSpace(globleInfo.a_code);
            bool hasB = !string.IsNullOrWhiteSpace(globleInfo.b_code);

            if (hasA && hasB)
            {
                return Constant.A_B_SHARES_TYPE.A_B_SHARES;
            }
            if (hasB)
            {
                return Constant.A_B_SHARES_TYPE.B_SHARES;
            }
            return Constant.A_B_SHARES_TYPE.A_SHARES;
        }
    }
}
