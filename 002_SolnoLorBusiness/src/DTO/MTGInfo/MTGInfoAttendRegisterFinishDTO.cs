/*
 * Serves as a row for the attendance-registration view: summary totals and ratios with their
 * captions sit beside one holder's identity, account and holding. Only SelectedRow and
 * if_collection_account raise change notifications, so the UI follows edits to those two alone;
 * the rest are plain auto-properties read when bound.
 */
using Prism.Mvvm;

namespace SolnoLor.Business.DTO.MTGInfo
{
    public class MTGInfoAttendRegisterFinishDTO : BindableBase
    {
        /// <summary>
        /// 公司的基本信息
        /// </summary>
        public  string totalCnt { get; set; }
        public  string preAttend_totalCnt { get; set; }
        public  string preAttend_personCnt { get; set; }
        public  string preAttend_totalRatio { get; set; }
        public  string totalCnt_title { get; set; }       
        public  string preAttend_personCnt_title { get; set; }       
        public  string preAttend_totalCnt_title { get; set; }
        public  string preAttend_totalRatio_title { get; set; }



        /// <summary>
        /// 股东信息
        /// </summary>
        public  string holder_name { get; set; }
        public  string certificate_id { get; set; }
        /// <summary>
        /// a_b_distinguish is a string here, with a_b_distinguish_hid kept alongside it, unlike the
        /// decimal code used in other DTOs.
        /// </summary>
        public  string a_b_distinguish { get; set; }
        public  string a_b_distinguish_hid { get; set; }
        public  string min_security_account  { get; set; }
        public  decimal holding_cnt { get; set; }
        /// <summary>
        /// holding_cnt_report is a separate string, so it is not recomputed when holding_cnt
        /// changes; holding_cnt_ratio is a double.
        /// </summary>
        public  string holding_cnt_report { get; set; }
        public double holding_cnt_ratio { get; set; }

        private bool _SelectedRow; //选中出席方式行触发确认出席的按钮
        public bool SelectedRow
        {
            get { return _SelectedRow; }
            set
            {
                SetProperty(ref _SelectedRow, value);
            }
        }

        private bool _if_collection_account;

        public bool if_collection_account
        {
            get { return _if_collection_account; }
            set
            { 
                SetProperty(ref _if_collection_account, value);
            }
        }
        public int row_no { get; set; }
    }
}
