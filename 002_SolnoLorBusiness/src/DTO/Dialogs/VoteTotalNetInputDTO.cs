/*
 * Holds one motion's vote totals as text for a bound view. Four groups (a_net, b_net,
 * net_min_holder, all_net) each carry agree, oppose, waiver and not_vote counts, each count paired
 * with a ratio, plus two enable flags and a background colour string. The identifying fields are
 * plain auto-properties. Every count, ratio, flag and the colour go through Prism's SetProperty,
 * so a view bound to them refreshes when they change. Nothing here computes or checks values, so
 * whoever fills the object must keep counts, ratios and totals consistent.
 */
using Prism.Mvvm;

namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// Derives from BindableBase to get SetProperty and the PropertyChanged event; the setters
    /// below depend on both.
    /// </summary>
    public class VoteTotalNetInputDTO : BindableBase
    {
        /// <summary>
        /// The six identifiers up to vote_type are auto-properties that raise no PropertyChanged,
        /// so a change made after binding does not reach a view already showing the object.
        /// </summary>
        public string motion_id { get; set; }

        public string meeting_id { get; set; }

        public string motion_no { get; set; }

        public string motion_name { get; set; }

        /// <summary>
        /// Kept as a string here, whereas LiveVoteDetailDTO stores motion_type as an int, so moving
        /// a value between the two needs a conversion.
        /// </summary>
        public string motion_type { get; set; }

        public string vote_type { get; set; }


        /// <summary>
        /// Each notifying property has a private underscore-prefixed backing field. Writing the
        /// field directly skips both the change check and the notification.
        /// </summary>
        private string _a_net_agree_cnt;

        /// <summary>
        /// SetProperty compares the new value with the field, assigns it, and raises
        /// PropertyChanged with the given name only when the two differ; assigning "12" twice
        /// notifies once. The literal must match the property name exactly, or bound controls stop
        /// updating.
        /// </summary>
        public string a_net_agree_cnt
        {
            get { return _a_net_agree_cnt; }
            set { SetProperty(ref _a_net_agree_cnt, value, "a_net_agree_cnt"); }
        }

        /// <summary>
        /// Ratios are stored as separate text and are never derived from the counts. Setting
        /// a_net_agree_cnt to "30" leaves this ratio as it was, so the caller has to set both.
        /// </summary>
        private string _a_net_agree_cnt_ratio;

        public string a_net_agree_cnt_ratio
        {
            get { return _a_net_agree_cnt_ratio; }
            set { SetProperty(ref _a_net_agree_cnt_ratio, value, "a_net_agree_cnt_ratio"); }
        }

        /// <summary>
        /// Oppose, waiver and not_vote below follow the same count-plus-ratio pattern as agree,
        /// each with its own name literal.
        /// </summary>
        private string _a_net_oppose_cnt;

        public string a_net_oppose_cnt
        {
            get { return _a_net_oppose_cnt; }
            set { SetProperty(ref _a_net_oppose_cnt, value, "a_net_oppose_cnt"); }
        }

        private string _a_net_oppose_cnt_ratio;

        public string a_net_oppose_cnt_ratio
        {
            get { return _a_net_oppose_cnt_ratio; }
            set { SetProperty(ref _a_net_oppose_cnt_ratio, value, "a_net_oppose_cnt_ratio"); }
        }

        private string _a_net_waiver_cnt;

        public string a_net_waiver_cnt
        {
            get { return _a_net_waiver_cnt; }
            set { SetProperty(ref _a_net_waiver_cnt, value, "a_net_waiver_cnt"); }
        }

        private string _a_net_waiver_cnt_ratio;

        public string a_net_waiver_cnt_ratio
        {
            get { return _a_net_waiver_cnt_ratio; }
            set { SetProperty(ref _a_net_waiver_cnt_ratio, value, "a_net_waiver_cnt_ratio"); }
        }

        /// <summary>
        /// not_vote closes the a_net group of eight properties. Values are free text, so an empty
        /// or non-numeric string is accepted as is.
        /// </summary>
        private string _a_net_not_vote_cnt;

        public string a_net_not_vote_cnt
        {
            get { return _a_net_not_vote_cnt; }
            set { SetProperty(ref _a_net_not_vote_cnt, value, "a_net_not_vote_cnt"); }
        }

        private string _a_net_not_vote_cnt_ratio;

        public string a_net_not_vote_cnt_ratio
        {
            get { return _a_net_not_vote_cnt_ratio; }
            set { SetProperty(ref _a_net_not_vote_cnt_ratio, value, "a_net_not_vote_cnt_ratio"); }
        }

        /// <summary>
        /// The b_net group repeats the a_net layout field for field. An edit copied from one group
        /// must also change each name literal, since a stale literal notifies the wrong property.
        /// </summary>
        private string _b_net_agree_cnt;

        public string b_net_agree_cnt
        {
            get { return _b_net_agree_cnt; }
            set { SetProperty(ref _b_net_agree_cnt, value, "b_net_agree_cnt"); }
        }

        private string _b_net_agree_cnt_ratio;

        public string b_net_agree_cnt_ratio
        {
            get { return _b_net_agree_cnt_ratio; }
            set { SetProperty(ref _b_net_agree_cnt_ratio, value, "b_net_agree_cnt_ratio"); }
        }

        private string _b_net_oppose_cnt;

        public string b_net_oppose_cnt
        {
            get { return _b_net_oppose_cnt; }
            set { SetProperty(ref _b_net_oppose_cnt, value, "b_net_oppose_cnt"); }
        }

        private string _b_net_oppose_cnt_ratio;

        public string b_net_oppose_cnt_ratio
        {
            get { return _b_net_oppose_cnt_ratio; }
            set { SetProperty(ref _b_net_oppose_cnt_ratio, value, "b_net_oppose_cnt_ratio"); }
        }

        private string _b_net_waiver_cnt;

        public string b_net_waiver_cnt
        {
            get { return _b_net_waiver_cnt; }
            set { SetProperty(ref _b_net_waiver_cnt, value, "b_net_waiver_cnt"); }
        }

        private string _b_net_waiver_cnt_ratio;

        public string b_net_waiver_cnt_ratio
        {
            get { return _b_net_waiver_cnt_ratio; }
            set { SetProperty(ref _b_net_waiver_cnt_ratio, value, "b_net_waiver_cnt_ratio"); }
        }

        private string _b_net_not_vote_cnt;

        public string b_net_not_vote_cnt
        {
            get { return _b_net_not_vote_cnt; }
            set { SetProperty(ref _b_net_not_vote_cnt, value, "b_net_not_vote_cnt"); }
        }

        private string _b_net_not_vote_cnt_ratio;

        public string b_net_not_vote_cnt_ratio
        {
            get { return _b_net_not_vote_cnt_ratio; }
            set { SetProperty(ref _b_net_not_vote_cnt_ratio, value, "b_net_not_vote_cnt_ratio"); }
        }

        /// <summary>
        /// The net_min_holder group has the same eight count and ratio properties. It is filled
        /// independently and is not linked to the a_net or b_net values.
        /// </summary>
        private string _net_min_holder_agree_cnt;

        public string net_min_holder_agree_cnt
        {
            get { return _net_min_holder_agree_cnt; }
            set { SetProperty(ref _net_min_holder_agree_cnt, value, "net_min_holder_agree_cnt"); }
        }

        private string _net_min_holder_agree_cnt_ratio;

        public string net_min_holder_agree_cnt_ratio
        {
            get { return _net_min_holder_agree_cnt_ratio; }
            set { SetProperty(ref _net_min_holder_agree_cnt_ratio, value, "net_min_holder_agree_cnt_ratio"); }
        }

        private string _net_min_holder_oppose_cnt;

        public string net_min_holder_oppose_cnt
        {
            get { return _net_min_holder_oppose_cnt; }
            set { SetProperty(ref _net_min_holder_oppose_cnt, value, "net_min_holder_oppose_cnt"); }
        }

        private string _net_min_holder_oppose_cnt_ratio;

        public string net_min_holder_oppose_cnt_ratio
        {
            get { return _net_min_holder_oppose_cnt_ratio; }
            set { SetProperty(ref _net_min_holder_oppose_cnt_ratio, value, "net_min_holder_oppose_cnt_ratio"); }
        }

        private string _net_min_holder_waiver_cnt;

        public string net_min_holder_waiver_cnt
        {
            get { return _net_min_holder_waiver_cnt; }
            set { SetProperty(ref _net_min_holder_waiver_cnt, value, "net_min_holder_waiver_cnt"); }
        }

        private string _net_min_holder_waiver_cnt_ratio;

        public string net_min_holder_waiver_cnt_ratio
        {
            get { return _net_min_holder_waiver_cnt_ratio; }
            set { SetProperty(ref _net_min_holder_waiver_cnt_ratio, value, "net_min_holder_waiver_cnt_ratio"); }
        }

        private string _net_min_holder_not_vote_cnt;

        public string net_min_holder_not_vote_cnt
        {
            get { return _net_min_holder_not_vote_cnt; }
            set { SetProperty(ref _net_min_holder_not_vote_cnt, value, "net_min_holder_not_vote_cnt"); }
        }

        private string _net_min_holder_not_vote_cnt_ratio;

        public string net_min_holder_not_vote_cnt_ratio
        {
            get { return _net_min_holder_not_vote_cnt_ratio; }
            set { SetProperty(ref _net_min_holder_not_vote_cnt_ratio, value, "net_min_holder_not_vote_cnt_ratio"); }
        }

        /// <summary>
        /// The all_net group is not summed from the other groups. With a_net_agree_cnt "10" and
        /// b_net_agree_cnt "5", all_net_agree_cnt stays null until something sets it.
        /// </summary>
        private string _all_net_agree_cnt;

        public string all_net_agree_cnt
        {
            get { return _all_net_agree_cnt; }
            set { SetProperty(ref _all_net_agree_cnt, value, "all_net_agree_cnt"); }
        }

        private string _all_net_agree_cnt_ratio;

        public string all_net_agree_cnt_ratio
        {
            get { return _all_net_agree_cnt_ratio; }
            set { SetProperty(ref _all_net_agree_cnt_ratio, value, "all_net_agree_cnt_ratio"); }
        }

        private string _all_net_oppose_cnt;

        public string all_net_oppose_cnt
        {
            get { return _all_net_oppose_cnt; }
            set { SetProperty(ref _all_net_oppose_cnt, value, "all_net_oppose_cnt"); }
        }

        private string _all_net_oppose_cnt_ratio;

        public string all_net_oppose_cnt_ratio
        {
            get { return _all_net_oppose_cnt_ratio; }
            set { SetProperty(ref _all_net_oppose_cnt_ratio, value, "all_net_oppose_cnt_ratio"); }
        }

        private string _all_net_waiver_cnt;

        public string all_net_waiver_cnt
        {
            get { return _all_net_waiver_cnt; }
            set { SetProperty(ref _all_net_waiver_cnt, value, "all_net_waiver_cnt"); }
        }

        private string _all_net_waiver_cnt_ratio;

        public string all_net_waiver_cnt_ratio
        {
            get { return _all_net_waiver_cnt_ratio; }
            set { SetProperty(ref _all_net_waiver_cnt_ratio, value, "all_net_waiver_cnt_ratio"); }
        }

        private string _all_net_not_vote_cnt;

        public string all_net_not_vote_cnt
        {
            get { return _all_net_not_vote_cnt; }
            set { SetProperty(ref _all_net_not_vote_cnt, value, "all_net_not_vote_cnt"); }
        }

        private string _all_net_not_vote_cnt_ratio;

        public string all_net_not_vote_cnt_ratio
        {
            get { return _all_net_not_vote_cnt_ratio; }
            set { SetProperty(ref _all_net_not_vote_cnt_ratio, value, "all_net_not_vote_cnt_ratio"); }
        }

        /// <summary>
        /// Both enable flags start false and are independent of the counts; switching one off does
        /// not clear any count or ratio.
        /// </summary>
        private bool _bDataAEnabled;

        public bool bDataAEnabled
        {
            get { return _bDataAEnabled; }
            set { SetProperty(ref _bDataAEnabled, value, "bDataAEnabled"); }
        }

        /// <summary>
        /// Raises PropertyChanged under "bDataBEnabled" only when the value changes, so assigning
        /// false to a new object sends nothing.
        /// </summary>
        private bool _bDataBEnabled;

        public bool bDataBEnabled
        {
            get { return _bDataBEnabled; }
            set { SetProperty(ref _bDataBEnabled, value, "bDataBEnabled"); }
        }

        /// <summary>
        /// Any string is accepted here, including null or empty, and the value stays null until
        /// set.
        /// </summary>
        private string _sBackgroundColor;

        public string sBackgroundColor
        {
            get { return _sBackgroundColor; }
            set { SetProperty(ref _sBackgroundColor, value, "sBackgroundColor"); }
        }
    }
}
