/*
 * Models the network vote statistics screen as a tree: MTGProgressNetworkVoteDTO nodes carry a
 * level and a Children collection, so nodes can nest. Each node holds A-share, B-share and
 * combined network share counts, holder counts and ratios, the same three for small investors, and
 * the final agree, oppose, waiver and not-voted tallies, all as strings. The eighteen count
 * properties notify through SetProperty, so edited or generated values show in the grid; the
 * tallies and flags are plain auto-properties. MTGProgressNetworkVoteParamDTO flattens one node's
 * share counts, with its meeting and parent motion, into a parameter object.
 */
using Prism.Mvvm;
using global::System.Collections.ObjectModel;

namespace SolnoLor.Business.DTO.MTGProgress
{
    public class MTGProgressNetworkVoteDTO : BindableBase
    {
        /// <summary>
        /// The empty constructor leaves every other property at its default; only the Children
        /// collection exists after construction.
        /// </summary>
        public MTGProgressNetworkVoteDTO()
        {
        }

        /// <summary>
        /// Created inline and exposed without a setter, so Children is never null and callers fill
        /// it with Add rather than replacing it.
        /// </summary>
        private ObservableCollection<MTGProgressNetworkVoteDTO> _children = new ObservableCollection<MTGProgressNetworkVoteDTO>();
        public int level { get; set; }
        public string motion_id { get; set; }
        public string motion_no { get; set; }

        public string motion_name { get; set; }

        public int motion_type { get; set; }

        public string motion_type_name { get; set; }

        public string vote_entry_state { get; set; }

        public string vote_entry_state_tip { get; set; }


        /// <summary>
        /// vote_entry_state_flg is the int beside the vote_entry_state text and its tip; the three
        /// are set independently.
        /// </summary>
        public int vote_entry_state_flg { get; set; }

        /// <summary>
        /// SetProperty stores the value and raises PropertyChanged only when it differs from the
        /// current one, so reassigning the same count triggers no refresh.
        /// </summary>
        private string _a_network_vote_shares_cnt;
        public string a_network_vote_shares_cnt 
        {
            get
            {
                return _a_network_vote_shares_cnt;
            }
            set
            {
                SetProperty(ref _a_network_vote_shares_cnt, value);
            }
        }

        private string _a_network_vote_holder_cnt;
        public string a_network_vote_holder_cnt
        {
            get
            {
                return _a_network_vote_holder_cnt;
            }
            set
            {
                SetProperty(ref _a_network_vote_holder_cnt, value);
            }
        }

        private string _a_network_vote_ratio;
        public string a_network_vote_ratio
        {
            get
            {
                return _a_network_vote_ratio;
            }
            set
            {
                SetProperty(ref _a_network_vote_ratio, value);
            }
        }

        private string _b_network_vote_shares_cnt;
        public string b_network_vote_shares_cnt
        {
            get
            {
                return _b_network_vote_shares_cnt;
            }
            set
            {
                SetProperty(ref _b_network_vote_shares_cnt, value);
            }
        }

        /// <summary>
        /// The backing field name differs from the property, but SetProperty takes the caller's
        /// member name, so the notification still reads b_network_vote_holder_cnt.
        /// </summary>
        private string _b_network_vote_holder_cntame;
        public string b_network_vote_holder_cnt
        {
            get
            {
                return _b_network_vote_holder_cntame;
            }
            set
            {
                SetProperty(ref _b_network_vote_holder_cntame, value);
            }
        }

        private string _b_network_vote_ratio;
        public string b_network_vote_ratio
        {
            get
            {
                return _b_network_vote_ratio;
            }
            set
            {
                SetProperty(ref _b_network_vote_ratio, value);
            }
        }

        /// <summary>
        /// The combined network figures are separate fields; nothing here sums the A and B values
        /// into them, so whoever sets A or B also sets these.
        /// </summary>
        private string _network_vote_shares_cnt;
        public string network_vote_shares_cnt
        {
            get
            {
                return _network_vote_shares_cnt;
            }
            set
            {
                SetProperty(ref _network_vote_shares_cnt, value);
            }
        }

        private string _network_vote_holder_cnt;
        public string network_vote_holder_cnt
        {
            get
            {
                return _network_vote_holder_cnt;
            }
            set
            {
                SetProperty(ref _network_vote_holder_cnt, value);
            }
        }

        private string _network_vote_ratio;
        public string network_vote_ratio
        {
            get
            {
                return _network_vote_ratio;
            }
            set
            {
                SetProperty(ref _network_vote_ratio, value);
            }
        }

        /// <summary>
        /// Small-investor figures follow the same A, B and combined pattern as the network figures
        /// above.
        /// </summary>
        private string _a_min_holder_vote_shares_cnt;
        public string a_min_holder_vote_shares_cnt
        {
            get
            {
                return _a_min_holder_vote_shares_cnt;
            }
            set
            {
                SetProperty(ref _a_min_holder_vote_shares_cnt, value);
            }
        }

        private string _a_min_holder_vote_holder_cnt;
        public string a_min_holder_vote_holder_cnt
        {
            get
            {
                return _a_min_holder_vote_holder_cnt;
            }
            set
            {
                SetProperty(ref _a_min_holder_vote_holder_cnt, value);
            }
        }

        private string _a_min_holder_vote_ratio;
        public string a_min_holder_vote_ratio
        {
            get
            {
                return _a_min_holder_vote_ratio;
            }
            set
            {
                SetProperty(ref _a_min_holder_vote_ratio, value);
            }
        }

        private string _b_min_holder_vote_shares_cnt;
        public string b_min_holder_vote_shares_cnt
        {
            get
            {
                return _b_min_holder_vote_shares_cnt;
            }
            set
            {
                SetProperty(ref _b_min_holder_vote_shares_cnt, value);
            }
        }

        private string _b_min_holder_vote_holder_cnt;
        public string b_min_holder_vote_holder_cnt
        {
            get
            {
                return _b_min_holder_vote_holder_cnt;
            }
            set
            {
                SetProperty(ref _b_min_holder_vote_holder_cnt, value);
            }
        }

        private string _b_min_holder_vote_ratio;
        public string b_min_holder_vote_ratio
        {
            get
            {
                return _b_min_holder_vote_ratio;
            }
            set
            {
                SetProperty(ref _b_min_holder_vote_ratio, value);
            }
        }

        private string _min_holder_vote_shares_cnt;
        public string min_holder_vote_shares_cnt
        {
            get
            {
                return _min_holder_vote_shares_cnt;
            }
            set
            {
                SetProperty(ref _min_holder_vote_shares_cnt, value);
            }
        }

        private string _min_holder_vote_holder_cnt;
        public string min_holder_vote_holder_cnt
        {
            get
            {
                return _min_holder_vote_holder_cnt;
            }
            set
            {
                SetProperty(ref _min_holder_vote_holder_cnt, value);
            }
        }

        private string _min_holder_vote_ratio;
        public string min_holder_vote_ratio
        {
            get
            {
                return _min_holder_vote_ratio;
            }
            set
            {
                SetProperty(ref _min_holder_vote_ratio, value);
            }
        }

        /// <summary>
        /// The final tallies below are plain auto-properties: assigning them after the row is bound
        /// raises no PropertyChanged, so the grid keeps the old text until rebound.
        /// </summary>
        public string vote_shares_cnt { get; set; }

        public string need_vote_shares_cnt { get; set; }

        public string agree_cnt { get; set; }

        public string agree_ratio { get; set; }

        public string oppose_cnt { get; set; }

        public string oppose_ratio { get; set; }

        public string waiver_cnt { get; set; }

        public string waiver_ratio { get; set; }

        public string not_vote_cnt { get; set; }

        public string not_vote_cnt_ratio { get; set; }

        /// <summary>
        /// Returns the same _children instance on every call, so bindings see additions through the
        /// collection's own change events.
        /// </summary>
        public ObservableCollection<MTGProgressNetworkVoteDTO> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// 一键生成按钮是否可用
        /// </summary>
        public bool button_Enabled { get; set; }

        /// <summary>
        /// A股网络投票显示标识 0：显示；1：不显示
        /// </summary>
        public string netAVisFlg { get; set; }

        /// <summary>
        /// B股网络投票显示标识 0：显示；1：不显示
        /// </summary>
        public string netBVisFlg { get; set; }

        /// <summary>
        /// A股投出网络现场中小投资者投票票数显示标识 0：显示；1：不显示
        /// </summary>
        public string minAVisFlg { get; set; }

        /// <summary>
        /// B股投出网络现场中小投资者投票票数显示标识 0：显示；1：不显示
        /// </summary>
        public string minBVisFlg { get; set; }
    }

    /// <summary>
    /// 网络投票统计参数DTO
    /// </summary>
    public class MTGProgressNetworkVoteParamDTO
    {
        /// <summary>
        /// All members are strings, including motion_type, which is an int on the node class and
        /// must be converted when copied.
        /// </summary>
        public string meeting_id { get; set; }
        public string motion_id { get; set; }
        public string motion_name { get; set; }
        public string motion_no { get; set; }
        /// <summary>
        /// The node class has no link to its parent, so the parent's name and number are copied
        /// here from the enclosing node.
        /// </summary>
        public string motion_father_name { get; set; }
        public string motion_father_no { get; set; }
        public string motion_type { get; set; }

        /// <summary>
        /// Only share counts are carried; holder counts and ratios stay on the node.
        /// </summary>
        public string a_network_vote_shares_cnt { get; set; }

        public string b_network_vote_shares_cnt { get; set; }

        public string network_vote_shares_cnt { get; set; }

        public string a_min_holder_vote_shares_cnt { get; set; }

        public string b_min_holder_vote_shares_cnt { get; set; }

        public string min_holder_vote_shares_cnt { get; set; }
    }
}
