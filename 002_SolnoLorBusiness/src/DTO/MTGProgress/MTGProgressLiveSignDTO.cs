/*
 * One bindable row type serves several live sign-in grids: summary totals with captions plus
 * company and meeting names, holder rows with attendance count, type and warning, director rows
 * with attendance status and absence visibility, and client lawyer rows. Fields for all these
 * groups sit on the same type. Values changed during sign-in raise notifications through
 * SetProperty; the descriptive fields are plain auto-properties and are not refreshed after
 * binding.
 */
using Prism.Mvvm;

namespace SolnoLor.Business.DTO.MTGProgress
{
    public class MTGProgressLiveSignDTO : BindableBase
    {
        /// <summary>
        /// 公司的基本信息
        /// </summary>
        public string totalCnt { get; set; }
        public string attend_totalCnt { get; set; }
        public string attend_personCnt { get; set; }
        public string attend_totalRatio { get; set; }
        public string totalCnt_title { get; set; }       
        public string attend_personCnt_title { get; set; }       
        public string attend_totalCnt_title { get; set; }
        public string attend_totalRatio_title { get; set; }

        public string company_name { get; set; }
        public string meeting_name { get; set; }

        private bool _SelectedRow; //选中出席方式行触发确认出席的按钮
        public bool SelectedRow
        {
            get { return _SelectedRow; }
            set
            {
                SetProperty(ref _SelectedRow, value);
            }
        }




        /// <summary>
        /// 股东信息
        /// </summary>
        public string holder_name { get; set; }
        public string certificate_id { get; set; }
        public string a_b_distinguish { get; set; }
        public string a_b_distinguish_hid { get; set; }
        public string min_security_account { get; set; }
        public decimal holding_cnt { get; set; }
        public string holding_cnt_report { get; set; }

        /// <summary>
        /// attend_cnt is a string, distinct from the decimal holding_cnt; nothing in this class
        /// links or checks the two.
        /// </summary>
        private string _attend_cnt;

        public string attend_cnt
        {
            get { return _attend_cnt; }
            set { SetProperty(ref _attend_cnt, value); }
        }

        /// <summary>
        /// attend_type, attend_status and the two visibility strings notify, so changing them on a
        /// row updates its bound controls at once.
        /// </summary>
        private int _attend_type;

        public int attend_type
        {
            get { return _attend_type; }
            set { SetProperty(ref _attend_type, value); }
        }


        private bool _if_collection_account;

        public bool if_collection_account
        {
            get { return _if_collection_account; }
            set { SetProperty(ref _if_collection_account, value); }
        }



        /// <summary>
        /// 做不同操作时可见性设置，emuVisibilityStatus 枚举 AttendMeetingVisibilityStatus
        /// </summary>
        private string _visibilityStatus;

        /// <summary>
        /// Stored as a string rather than the enum, so any value is accepted here without checking.
        /// </summary>
        public string VisibilityStatus
        {
            get { return _visibilityStatus; }
            set { SetProperty(ref _visibilityStatus, value); }
        }

        private bool _warningFlg;
        public bool WarningFlg
        {
            get { return _warningFlg; }
            set { SetProperty(ref _warningFlg, value); }
        }
        public int row_no { get; set; }

        /// <summary>
        /// number_id and row_no are plain ints and do not notify when renumbered.
        /// </summary>
        public int number_id { get; set; }
        /// <summary>
        /// 董事信息
        /// </summary>
        public string directors_name { get; set; }
        public string directors_position { get; set; }
        public string directors_identity { get; set; }

        private int _attend_status;

        public int attend_status
        {
            get { return _attend_status; }
            set { SetProperty(ref _attend_status, value); }
        }
        public string directors_id { get; set; }

        private string _absentReasonVisibilityStatus;
        public string AbsentReasonVisibilityStatus
        {
            get { return _absentReasonVisibilityStatus; }
            set { SetProperty(ref _absentReasonVisibilityStatus, value); }
        }

        /// <summary>
        /// 客户律师信息
        /// </summary>
        public int row_no_lawyer { get; set; }

        /// <summary>
        /// client_lawyer_id is a decimal while directors_id is a string.
        /// </summary>
        public decimal client_lawyer_id { get; set; }

        public string lawyer_name { get; set; }

        public string lawyer_company { get; set; }
    }
}
