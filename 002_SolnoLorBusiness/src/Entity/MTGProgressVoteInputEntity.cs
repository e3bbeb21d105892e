/*
 * Flat, settable row carrying holder, attendance, a_ and b_ totals, motion and per-account vote
 * members, with no logic of its own. Several vote members are decimal?, so a missing value stays
 * null instead of reading as 0; .Value on a null one throws InvalidOperationException, while
 * GetValueOrDefault() yields 0. The using directive is what lets Nullable<decimal> be written
 * unqualified.
 */
using System;

namespace SolnoLor.Business.Entity
{
    public class MTGProgressVoteInputEntity
    {
        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public decimal  a_b_distinguish { get; set; }
        
        public string a_b_distinguish_name { get; set; }
        
        public string min_security_account { get; set; }

        public decimal holding_cnt { get; set; }

        public double holding_cnt_ratio { get; set; }
        public decimal  attend_cnt { get; set; }

        public decimal attend_type { get; set; }

        public  string attend_type_name { get; set; }

        public decimal  if_collection_account { get; set; }

        public string  vote_id { get; set; }

        public string motion_id { get; set; }
        
        /// <summary>
        /// A long, whereas holdingTotalInfoEntity.a_total_cnt is decimal, so copying that in needs
        /// an explicit cast that drops any fraction.
        /// </summary>
        public long a_total_cnt { get; set; }

        public long b_total_cnt { get; set; }
        
        public long a_attend_account { get; set; }

        public long b_attend_account { get; set; }
        
        public long a_attend_cnt { get; set; }

        public long b_attend_cnt { get; set; }
        
        public long vote_cnt_flag { get; set; }

        /// <summary>
        /// Nullable here but a plain decimal in motionInfoEntity, so assigning this back needs
        /// .Value or a default.
        /// </summary>
        public Nullable<decimal> motion_type { get; set; }
        
        public decimal need_vote { get; set; }

        public string aVoidFlag { get; set; }

        public long ab_attend_account { get; set; }
        
        public long ab_holder_count { get; set; }

        public string security_account { get; set; }
        
        public string motion_no { get; set; }

        public Nullable<decimal> vote_status { get; set; }
        
        public Nullable<decimal> sum_motion_holder_vote_cnt { get; set; }
        
        public decimal mutex_motion { get; set; }

        public string meeting_id { get; set; }
        /// <summary>
        /// These three match holderVoteDetailEntity's non-nullable decimals by name, so a null must
        /// be resolved before copying there, e.g. null becomes 0 via GetValueOrDefault().
        /// </summary>
        public Nullable<decimal> holder_account_agree_cnt { get; set; }
        public Nullable<decimal> holder_account_oppose_cnt { get; set; }
        public Nullable<decimal> holder_account_waiver_cnt { get; set; }

        public string  update_user { get; set; }
        public string  create_user { get; set; }
    }
}
