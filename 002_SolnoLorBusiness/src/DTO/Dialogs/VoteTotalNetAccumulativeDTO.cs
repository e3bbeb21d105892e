/*
 * Holds one row of the network vote totals view for a motion, including cumulative-vote
 * sub-motions that also carry their parent's number and name. For A shares, B shares, small and
 * medium investors and all holders, it keeps agree, oppose, waiver and not-voted counts, each
 * paired with a ratio. All of these are strings that raise PropertyChanged through Prism's
 * SetProperty. Two flags switch the A and B tables on and off, and a string sets the row
 * background. Nothing here computes a ratio or a total: every value is assigned from outside, and
 * a count and its ratio change independently.
 */
using Prism.Mvvm;

namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// The identity fields, motion_id through motion_type, are auto-properties with no
    /// notification, so changing them after binding does not refresh the view. Only the count,
    /// ratio, flag and colour members below notify.
    /// </summary>
    public class VoteTotalNetAccumulativeDTO : BindableBase
    {
        /// <summary>
        /// 议案Id
        /// </summary>
        public string motion_id { get; set; }
        /// <summary>
        /// 会议Id
        /// </summary>
        public string meeting_id { get; set; }
        /// <summary>
        /// 议案序号
        /// </summary>
        public string motion_no { get; set; }
        /// <summary>
        /// 累计决议为子议案时父议案序号
        /// </summary>
        public string motion_father_no { get; set; }
        /// <summary>
        /// 议案名称
        /// </summary>
        public string motion_name { get; set; }
        /// <summary>
        /// 累计决议子议案时父议案名称
        /// </summary>
        public string motion_father_name { get; set; }
        /// <summary>
        /// 议案类型
        /// </summary>
        public string motion_type { get; set; }
        /// <summary>
        /// A股网络赞成票数
        /// </summary>
        private string _a_net_agree_cnt;
        /// <summary>
        /// Counts are strings here, unlike the long counts of MotionNetCountDetailDTO, so whatever
        /// fills this row decides the number format shown.
        /// </summary>
        public string a_net_agree_cnt
        {
            // Returns the backing field as stored, with no formatting or null handling.
            get { return this._a_net_agree_cnt; }
            set
            {
                // Example: assigning "120" raises PropertyChanged for a_net_agree_cnt. Assigning
                // "120" again is ignored by SetProperty, since the value is equal.
                this.SetProperty(ref this._a_net_agree_cnt, value);
            }
        }
        /// <summary>
        /// A股网络赞成票占总的A股网络出席票数的比例
        /// </summary>
        private string _a_net_agree_cnt_ratio;
        /// <summary>
        /// Setting a_net_agree_cnt does not update this ratio. The caller must assign both, or the
        /// row shows a new count beside the old percentage.
        /// </summary>
        public string a_net_agree_cnt_ratio
        {
            get { return this._a_net_agree_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._a_net_agree_cnt_ratio, value);
            }
        }
        /// <summary>
        /// A股网络反对票数
        /// </summary>
        private string _a_net_oppose_cnt;
        /// <summary>
        /// Oppose, waiver and not-voted follow the same pattern as agree: a string count, then its
        /// ratio, each with its own backing field and notification.
        /// </summary>
        public string a_net_oppose_cnt
        {
            get { return this._a_net_oppose_cnt; }
            set
            {
                this.SetProperty(ref this._a_net_oppose_cnt, value);
            }
        }
        /// <summary>
        /// A股网络反对票占A股网络总数
        /// </summary>
        private string _a_net_oppose_cnt_ratio;
        public string a_net_oppose_cnt_ratio
        {
            get { return this._a_net_oppose_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._a_net_oppose_cnt_ratio, value);
            }
        }
        /// <summary>
        /// A股网络弃权票数
        /// </summary>
        private string _a_net_waiver_cnt;
        public string a_net_waiver_cnt
        {
            get { return this._a_net_waiver_cnt; }
            set
            {
                this.SetProperty(ref this._a_net_waiver_cnt, value);
            }
        }
        /// <summary>
        /// A股网络弃权票占A股网络总数比例
        /// </summary>
        private string _a_net_waiver_cnt_ratio;
        public string a_net_waiver_cnt_ratio
        {
            get { return this._a_net_waiver_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._a_net_waiver_cnt_ratio, value);
            }
        }
        /// <summary>
        /// A股网络未投票数
        /// </summary>
        private string _a_net_not_vote_cnt;
        /// <summary>
        /// Null until assigned, like every string member here, so a bound cell stays empty rather
        /// than showing zero.
        /// </summary>
        public string a_net_not_vote_cnt
        {
            get { return this._a_net_not_vote_cnt; }
            set
            {
                this.SetProperty(ref this._a_net_not_vote_cnt, value);
            }
        }
        /// <summary>
        /// A股网络未投票数占A网络总数比例
        /// </summary>
        private string _a_net_not_vote_cnt_ratio;
        /// <summary>
        /// The four A-share ratios are set one by one. Nothing checks that they add up to a whole.
        /// </summary>
        public string a_net_not_vote_cnt_ratio
        {
            get { return this._a_net_not_vote_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._a_net_not_vote_cnt_ratio, value);
            }
        }
        /// <summary>
        /// B股网络赞成票数
        /// </summary>
        private string _b_net_agree_cnt;
        /// <summary>
        /// The B-share block mirrors the A-share block. bDataBEnabled near the end is the separate
        /// flag for the B table.
        /// </summary>
        public string b_net_agree_cnt
        {
            get { return this._b_net_agree_cnt; }
            set
            {
                this.SetProperty(ref this._b_net_agree_cnt, value);
            }
        }
        /// <summary>
        /// B股网络赞成票占总的B股网络出席票数的比例
        /// </summary>
        private string _b_net_agree_cnt_ratio;
        public string b_net_agree_cnt_ratio
        {
            get { return this._b_net_agree_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._b_net_agree_cnt_ratio, value);
            }
        }
        /// <summary>
        /// B股网络反对票数
        /// </summary>
        private string _b_net_oppose_cnt;
        public string b_net_oppose_cnt
        {
            get { return this._b_net_oppose_cnt; }
            set
            {
                this.SetProperty(ref this._b_net_oppose_cnt, value);
            }
        }
        /// <summary>
        /// B股网络反对票占B股网络总数
        /// </summary>
        private string _b_net_oppose_cnt_ratio;
        public string b_net_oppose_cnt_ratio
        {
            get { return this._b_net_oppose_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._b_net_oppose_cnt_ratio, value);
            }
        }
        /// <summary>
        /// B股网络弃权票数
        /// </summary>
        private string _b_net_waiver_cnt;
        public string b_net_waiver_cnt
        {
            get { return this._b_net_waiver_cnt; }
            set
            {
                this.SetProperty(ref this._b_net_waiver_cnt, value);
            }
        }
        /// <summary>
        /// B股网络弃权票占B股网络总数比例
        /// </summary>
        private string _b_net_waiver_cnt_ratio;
        public string b_net_waiver_cnt_ratio
        {
            get { return this._b_net_waiver_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._b_net_waiver_cnt_ratio, value);
            }
        }
        /// <summary>
        /// B股网络未投票数
        /// </summary>
        private string _b_net_not_vote_cnt;
        public string b_net_not_vote_cnt
        {
            get { return this._b_net_not_vote_cnt; }
            set
            {
                this.SetProperty(ref this._b_net_not_vote_cnt, value);
            }
        }

        /// <summary>
        /// B股网络未投票数占B股网络总数比例
        /// </summary>
        private string _b_net_not_vote_cnt_ratio;
        /// <summary>
        /// Each notification carries the public property name, here b_net_not_vote_cnt_ratio,
        /// because Prism's SetProperty takes it from the calling member.
        /// </summary>
        public string b_net_not_vote_cnt_ratio
        {
            get { return this._b_net_not_vote_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._b_net_not_vote_cnt_ratio, value);
            }
        }

        /// <summary>
        /// 中小投资者网络赞成数
        /// </summary>
        private string _net_min_holder_agree_cnt;
        /// <summary>
        /// Small and medium investor counts are held apart from the A and B counts, with no link to
        /// them in this class.
        /// </summary>
        public string net_min_holder_agree_cnt
        {
            get { return this._net_min_holder_agree_cnt; }
            set
            {
                this.SetProperty(ref this._net_min_holder_agree_cnt, value);
            }
        }
        //中小投资者网络赞成数占比
        private string _net_min_holder_agree_cnt_ratio;
        /// <summary>
        /// Ratio paired with the small and medium investor agree count. Like the others, it is text
        /// the caller formats.
        /// </summary>
        public string net_min_holder_agree_cnt_ratio
        {
            get { return this._net_min_holder_agree_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._net_min_holder_agree_cnt_ratio, value);
            }
        }
        /// <summary>
        /// 中小投资者网络反对数
        /// </summary>
        private string _net_min_holder_oppose_cnt;
        public string net_min_holder_oppose_cnt
        {
            get { return this._net_min_holder_oppose_cnt; }
            set
            {
                this.SetProperty(ref this._net_min_holder_oppose_cnt, value);
            }
        }
        /// <summary>
        /// 中小投资者网络反对数占比
        /// </summary>
        private string _net_min_holder_oppose_cnt_ratio;
        /// <summary>
        /// If both a count and its ratio change, two notifications are raised, one per property, in
        /// the order the caller assigns them.
        /// </summary>
        public string net_min_holder_oppose_cnt_ratio
        {
            get { return this._net_min_holder_oppose_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._net_min_holder_oppose_cnt_ratio, value);
            }
        }
        /// <summary>
        /// 中小投资者网络弃权数
        /// </summary>
        private string _net_min_holder_waiver_cnt;
        public string net_min_holder_waiver_cnt
        {
            get { return this._net_min_holder_waiver_cnt; }
            set
            {
                this.SetProperty(ref this._net_min_holder_waiver_cnt, value);
            }
        }
        /// <summary>
        /// 中小投资者网络弃权数占比
        /// </summary>
        private string _net_min_holder_waiver_cnt_ratio;
        public string net_min_holder_waiver_cnt_ratio
        {
            get { return this._net_min_holder_waiver_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._net_min_holder_waiver_cnt_ratio, value);
            }
        }
        /// <summary>
        /// 中小投资者网络未投票数
        /// </summary>
        private string _net_min_holder_not_vote_cnt;
        /// <summary>
        /// Not-voted count for small and medium investors, held as text like the rest. An empty or
        /// null string is stored as is.
        /// </summary>
        public string net_min_holder_not_vote_cnt
        {
            get { return this._net_min_holder_not_vote_cnt; }
            set
            {
                this.SetProperty(ref this._net_min_holder_not_vote_cnt, value);
            }
        }
        /// <summary>
        /// 中小投资者网络未投票数占比
        /// </summary>
        private string _net_min_holder_not_vote_cnt_ratio;
        public string net_min_holder_not_vote_cnt_ratio
        {
            get { return this._net_min_holder_not_vote_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._net_min_holder_not_vote_cnt_ratio, value);
            }
        }
        /// <summary>
        /// 全体网络赞成数
        /// </summary>
        private string _all_net_agree_cnt;
        /// <summary>
        /// The all_net_* values are set on their own, not summed from the A and B fields, so they
        /// match those only if the caller makes them match.
        /// </summary>
        public string all_net_agree_cnt
        {
            get { return this._all_net_agree_cnt; }
            set
            {
                this.SetProperty(ref this._all_net_agree_cnt, value);
            }
        }
        /// <summary>
        /// 全体网络赞成数占比
        /// </summary>
        private string _all_net_agree_cnt_ratio;
        public string all_net_agree_cnt_ratio
        {
            get { return this._all_net_agree_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._all_net_agree_cnt_ratio, value);
            }
        }
        /// <summary>
        /// 全体网络反对票数
        /// </summary>
        private string _all_net_oppose_cnt;
        /// <summary>
        /// Oppose total for all network votes. A change here does not touch the agree, waiver or
        /// not-voted totals or any ratio.
        /// </summary>
        public string all_net_oppose_cnt
        {
            get { return this._all_net_oppose_cnt; }
            set
            {
                this.SetProperty(ref this._all_net_oppose_cnt, value);
            }
        }
        /// <summary>
        /// 全体网络反对票数占比
        /// </summary>
        private string _all_net_oppose_cnt_ratio;
        public string all_net_oppose_cnt_ratio
        {
            get { return this._all_net_oppose_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._all_net_oppose_cnt_ratio, value);
            }
        }
        /// <summary>
        /// 全体网络弃权数
        /// </summary>
        private string _all_net_waiver_cnt;
        public string all_net_waiver_cnt
        {
            get { return this._all_net_waiver_cnt; }
            set
            {
                this.SetProperty(ref this._all_net_waiver_cnt, value);
            }
        }
        /// <summary>
        /// 全体网络弃权数占比
        /// </summary>
        private string _all_net_waiver_cnt_ratio;
        public string all_net_waiver_cnt_ratio
        {
            get { return this._all_net_waiver_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._all_net_waiver_cnt_ratio, value);
            }
        }
        /// <summary>
        /// 全体网络未投票数
        /// </summary>
        private string _all_net_not_vote_cnt;
        public string all_net_not_vote_cnt
        {
            get { return this._all_net_not_vote_cnt; }
            set
            {
                this.SetProperty(ref this._all_net_not_vote_cnt, value);
            }
        }
        /// <summary>
        /// 全体网络未投票数占比
        /// </summary>
        private string _all_net_not_vote_cnt_ratio;
        /// <summary>
        /// Last pair of the all-holders block. With the blocks above, that makes sixteen count
        /// properties and sixteen ratio properties.
        /// </summary>
        public string all_net_not_vote_cnt_ratio
        {
            get { return this._all_net_not_vote_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._all_net_not_vote_cnt_ratio, value);
            }
        }
        /// <summary>
        /// A股表格是否可用
        /// </summary>
        private bool _bDataAEnabled;
        /// <summary>
        /// Defaults to false, so the A-share table starts disabled until a caller sets this to
        /// true. The setter notifies so the view can re-enable it.
        /// </summary>
        public bool bDataAEnabled
        {
            get { return this._bDataAEnabled; }
            set
            {
                // Setting the same value again raises no event, so assigning false while already
                // false does not re-trigger a bound handler.
                this.SetProperty(ref this._bDataAEnabled, value);
            }
        }

        /// <summary>
        /// B股表格是否可用
        /// </summary>
        private bool _bDataBEnabled;
        /// <summary>
        /// Independent of bDataAEnabled. The two flags may be both true, both false or mixed, and
        /// nothing here ties them together.
        /// </summary>
        public bool bDataBEnabled
        {
            get { return this._bDataBEnabled; }
            set
            {
                this.SetProperty(ref this._bDataBEnabled, value);
            }
        }
        //背景色
        private string _sBackgroundColor;
        /// <summary>
        /// Background colour held as a string and null by default. Whatever binds it must be able
        /// to read the text it is given.
        /// </summary>
        public string sBackgroundColor
        {
            get { return this._sBackgroundColor; }
            set
            {
                this.SetProperty(ref this._sBackgroundColor, value);
            }
        }

    }
}
