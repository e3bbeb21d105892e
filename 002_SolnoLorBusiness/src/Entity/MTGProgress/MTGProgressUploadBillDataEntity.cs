/*
 * Collects per-motion holder counts for agree, oppose and abstain for the a, b and min groups,
 * plus four all-group totals, all as plain long values that start at zero.
 */
namespace SolnoLor.Business.Entity.MTGProgress
{
    /// <summary>
    /// 顺序议案上传数据Model
    /// </summary>
    public class MTGProgressUploadBillDataEntity
    {
        public long aNetAgreeHolderNum { get; set; }
        public long bNetAgreeHolderNum { get; set; }
        public long minNetAgreeHolderNum { get; set; }

        public long aNetOpposeHolderNum { get; set; }
        public long bNetOpposeHolderNum { get; set; }
        public long minNetOpposeHolderNum { get; set; }

        public long aNetAbstainHolderNum { get; set; }
        public long bNetAbstainHolderNum { get; set; }
        public long minNetAbstainHolderNum { get; set; }

        /// <summary>
        /// These all_ totals are set on their own and are not computed from the fields above.
        /// </summary>
        public long all_net_not_vote_cnt { get; set; }

        public long all_net_agree_cnt { get; set; }

        public long all_net_oppose_cnt { get; set; }

        public long all_net_waiver_cnt { get; set; }
    }
}
