/*
 * One row of the vote-entry grid: header captions, total, A and B share counts, attendance and
 * ratios, all as strings, then one holder's identity, holding, attendance and vote result. Only
 * if_collection_account raises change notifications; every other property is a plain
 * auto-property.
 */
using Prism.Mvvm;

namespace SolnoLor.Business.DTO.MTGProgress
{
    public class MTGProgressVoteInputDTO:BindableBase
    {

        public string totalCnt_title { get; set; }
        public string attend_total_account_title { get; set; }
        public string ticket_total_cnt_title { get; set; }
        public string ticket_person_cnt_title { get; set; }
        public string total_cnt { get; set; }
        public string a_total_cnt { get; set; }
        public string b_total_cnt { get; set; }
        public string attend_total_account { get; set; }
        public string a_attend_account { get; set; }
        public string b_attend_account { get; set; }
        public string ticket_total_cnt { get; set; }
        public string a_attend_cnt { get; set; }
        public string b_attend_cnt { get; set; }
        public string ticket_person_cnt { get; set; }
        public string a_ticket_person_cnt { get; set; }
        public string b_ticket_person_cnt { get; set; }
        public string a_attend_ratio { get; set; }
        public string b_attend_ratio { get; set; }



        public string meeting_id { get; set; }

        public string holder_name { get; set; }
        public string certificate_id { get; set; }
        public string min_security_account { get; set; }
        /// <summary>
        /// a_b_distinguish is decimal here with a_b_distinguish_name as its display text;
        /// holding_cnt is decimal and holding_cnt_ratio a double.
        /// </summary>
        public decimal a_b_distinguish { get; set; }
        public string a_b_distinguish_name { get; set; }
        public decimal holding_cnt { get; set; }
        public double holding_cnt_ratio { get; set; }


        /// <summary>
        /// attend_cnt is decimal while attend_type is a string.
        /// </summary>
        public decimal attend_cnt { get; set; }

        public string attend_type { get; set; }

        private bool _if_collection_account;

        public bool if_collection_account
        {
            get { return _if_collection_account; }
            set { SetProperty(ref _if_collection_account, value); }
        }

        public string vote_result { get; set; }

        /// <summary>
        /// vote_cnt_flag is a long, held apart from the vote_result and vote_status strings.
        /// </summary>
        public long vote_cnt_flag { get; set; }

        public string vote_id { get; set; }

        public string vote_status { get; set; }
    }
}
