/*
 * Bindable summary row for one holder across live and net channels, carrying attend counts as
 * strings and a list of per-motion entries. Only the five flag and text properties with backing
 * fields notify a bound view. The name, id, attend counts and motion list are auto-properties that
 * stay silent when changed.
 */
using System.Collections.Generic;

namespace SolnoLor.Business.DTO.Dialogs
{
    public class VotingChannelsConflictChooseMainDTO:Prism.Mvvm.BindableBase
    {
        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public string a_b_distinguish { get; set; }

        public string a_live_attend_cnt { get; set; }

        public string a_net_attend_cnt { get; set; }

        public string b_live_attend_cnt { get; set; }

        public string b_net_attend_cnt { get; set; }

        /// <summary>
        /// A plain List that is null until assigned; adding or removing items raises no collection
        /// or property notification.
        /// </summary>
        public List<VotingChannelsConflictChooseMainMotionDTO> motionDtoList { get; set; }

        private bool _if_a_vis = false;

        public bool if_a_vis
        {
            get { return _if_a_vis; }
            set { SetProperty(ref _if_a_vis, value, "if_a_vis"); }
        }

        private bool _if_b_vis = false;

        public bool if_b_vis
        {
            get { return _if_b_vis; }
            set { SetProperty(ref _if_b_vis, value, "if_b_vis"); }
        }

        private string _if_live_net;

        public string if_live_net
        {
            get { return _if_live_net; }
            set { SetProperty(ref _if_live_net, value, "if_live_net"); }
        }

        private string _if_live_net_str;

        public string if_live_net_str
        {
            get { return _if_live_net_str; }
            set { SetProperty(ref _if_live_net_str, value, "if_live_net_str"); }
        }

        /// <summary>
        /// Defaults to false like both visibility flags. It notifies under the literal
        /// "WarningFalg", which must keep matching the property name.
        /// </summary>
        private bool _WarningFalg = false;

        public bool WarningFalg
        {
            get { return _WarningFalg; }
            set { SetProperty(ref _WarningFalg, value, "WarningFalg"); }
        }
    }
}
