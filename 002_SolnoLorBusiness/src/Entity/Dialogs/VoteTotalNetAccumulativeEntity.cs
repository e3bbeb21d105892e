/*
 * Carries one motion's tally row for a meeting: agree, oppose, waiver and not-voted counts and
 * ratios, split into a_, b_, net_min_holder_ and all_net_ groups. Every figure is a nullable
 * decimal, so a value that was never set stays null rather than becoming zero, and readers must
 * check HasValue before doing arithmetic.
 */
namespace SolnoLor.Business.Entity.Dialogs
{
    /// <summary>
    /// Being internal, this type is visible only inside its own assembly. Its members match
    /// VoteTotalNetInputEntity one for one, but the two are separate classes, so a change to one is
    /// not carried to the other.
    /// </summary>
    internal class VoteTotalNetAccumulativeEntity
    {

        /// <summary>
        /// 回执ID
        /// </summary>
        public string motion_id { get; set; }
        /// <summary>
        /// 届次
        /// </summary>
        public string meeting_id { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public string motion_no { get; set; }
        /// <summary>
        /// 议案名称
        /// </summary>
        public string motion_name { get; set; }
        /// <summary>
        /// 议案类型
        /// </summary>
        public decimal? motion_type { get; set; }

        /// <summary>
        /// Each count below is paired with a _ratio property, and nothing in this class ties the
        /// two together, so whoever fills a count must also set its ratio.
        /// </summary>
        public decimal? a_net_agree_cnt { get; set; }

        public decimal? a_net_agree_cnt_ratio { get; set; }


        public decimal? a_net_oppose_cnt { get; set; }

        public decimal? a_net_oppose_cnt_ratio { get; set; }

        public decimal? a_net_waiver_cnt { get; set; }

        public decimal? a_net_waiver_cnt_ratio { get; set; }

        public decimal? a_net_not_vote_cnt { get; set; }

        public decimal? a_net_not_vote_cnt_ratio { get; set; }




        public decimal? b_net_agree_cnt { get; set; }

        public decimal? b_net_agree_cnt_ratio { get; set; }


        public decimal? b_net_oppose_cnt { get; set; }

        public decimal? b_net_oppose_cnt_ratio { get; set; }

        public decimal? b_net_waiver_cnt { get; set; }

        public decimal? b_net_waiver_cnt_ratio { get; set; }

        public decimal? b_net_not_vote_cnt { get; set; }

        public decimal? b_net_not_vote_cnt_ratio { get; set; }




        public decimal? net_min_holder_agree_cnt { get; set; }

        public decimal? net_min_holder_agree_cnt_ratio { get; set; }


        public decimal? net_min_holder_oppose_cnt { get; set; }

        public decimal? net_min_holder_oppose_cnt_ratio { get; set; }

        public decimal? net_min_holder_waiver_cnt { get; set; }

        public decimal? net_min_holder_waiver_cnt_ratio { get; set; }

        public decimal? net_min_holder_not_vote_cnt { get; set; }

        public decimal? net_min_holder_not_vote_cnt_ratio { get; set; }



        public decimal? all_net_agree_cnt { get; set; }

        public decimal? all_net_agree_cnt_ratio { get; set; }


        public decimal? all_net_oppose_cnt { get; set; }

        public decimal? all_net_oppose_cnt_ratio { get; set; }

        public decimal? all_net_waiver_cnt { get; set; }

        public decimal? all_net_waiver_cnt_ratio { get; set; }

        public decimal? all_net_not_vote_cnt { get; set; }

        public decimal? all_net_not_vote_cnt_ratio { get; set; }
    }
}
