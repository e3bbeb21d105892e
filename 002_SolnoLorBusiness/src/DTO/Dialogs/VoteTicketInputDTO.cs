using Prism.Mvvm;
using System;

namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// One ballot line for a holder on one motion. Cumulative and exclusive motion checks use
    /// need_vote, select_person_num, mutex_motion and the warning members.
    /// </summary>
    public class VoteTicketInputDTO : BindableBase
    {
        /// <summary>
        /// 会议ID
        /// </summary>
        public string meeting_id { get; set; }

        /// <summary>
        /// 股东姓名
        /// </summary>
        public string holder_name { get; set; }

        /// <summary>
        /// 股东/代理人证件号码
        /// </summary>
        public string certificate_id { get; set; }

        /// <summary>
        /// AB股区分
        /// </summary>
        public decimal a_b_distinguish { get; set; }

        /// <summary>
        /// B股保有账户
        /// </summary>
        public string a_b_distinguish_name { get; set; }

        /// <summary>
        /// 是否集合账户
        /// </summary>
        public decimal if_collection_account { get; set; }

        /// <summary>
        /// 最低保有证券账户
        /// </summary>
        public string min_security_account { get; set; }

        /// <summary>
        /// 持股数
        /// </summary>
        public decimal holding_cnt { get; set; }

        /// <summary>
        /// 持股比例
        /// </summary>
        public double holding_cnt_ratio { get; set; }

        /// <summary>
        /// 出席会议次数
        /// </summary>
        public string attend_cnt { get; set; }

        /// <summary>
        /// 出席会议次数百分比（改页面显示用）
        /// </summary>
        public string attend_cnt_ratio { get; set; }

        /// <summary>
        /// 投票权ID
        /// </summary>
        public string vote_id { get; set; }

        /// <summary>
        /// 议案ID
        /// </summary>
        public string motion_id { get; set; }

        /// <summary>
        /// 累积投票的父议案Id
        /// </summary>
        public string father_motion_id { get; set; }

        /// <summary>
        /// 议案序号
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
        /// 议案类型名称
        /// </summary>
        public string motion_type_name { get; set; }

        /// <summary>
        /// 需选人数
        /// </summary>
        public decimal need_vote { get; set; }

        /// <summary>
        /// 互斥议案
        /// </summary>
        public decimal mutex_motion { get; set; }

        /// <summary>
        /// 该股东可投数
        /// </summary>
        public decimal select_person_num { get; set; }

        /// <summary>
        /// 投票状态
        /// </summary>
        private decimal? vote_status;
        /// <summary>
        /// A value of -1 is ignored, so the earlier status is kept. The change notification is
        /// still raised.
        /// </summary>
        public decimal? Vote_status
        {
            get
            {
                return vote_status;
            }
            set
            {
                // A null value passes this check and clears the status.
                if (value != -1)
                {
                    vote_status = value;
                }
                this.RaisePropertyChanged("Vote_status");
            }
        }

        /// <summary>
        /// 代理人名称
        /// </summary>
        public string mandatary_name { get; set; }

        /// <summary>
        /// 代理人证件号
        /// </summary>
        public string mandatary_certificate { get; set; }

        /// <summary>
        /// (制表用)议案已投票数
        /// </summary>
        private string sum_motion_holder_vote_cnt;
        public string Sum_motion_holder_vote_cnt
        {
            get
            {
                return sum_motion_holder_vote_cnt;
            }
            set
            {
                // SetProperty already notifies under the property name. The next line also raises
                // the field's name for anything bound to that name.
                this.SetProperty(ref sum_motion_holder_vote_cnt, value);
                this.RaisePropertyChanged("sum_motion_holder_vote_cnt");
            }

        }

        /// <summary>
        /// 议案对应的股东帐户赞成数
        /// </summary>
        private string holder_account_agree_cnt;
        public string Holder_account_agree_cnt
        {
            get { return holder_account_agree_cnt; }
            set
            {
                this.SetProperty(ref holder_account_agree_cnt, value);
                this.RaisePropertyChanged("holder_account_agree_cnt");
            }
        }

        /// <summary>
        /// 议案对应的股东帐户反对数
        /// </summary>
        private string holder_account_oppose_cnt;
        public string Holder_account_oppose_cnt
        {
            get { return holder_account_oppose_cnt; }
            set
            {
                this.SetProperty(ref holder_account_oppose_cnt, value);
                this.RaisePropertyChanged("holder_account_oppose_cnt");
            }
        }

        /// <summary>
        /// 议案对应的股东帐户弃权数
        /// </summary>
        private string holder_account_waiver_cnt;
        public string Holder_account_waiver_cnt
        {
            get { return holder_account_waiver_cnt; }
            set
            {
                this.SetProperty(ref holder_account_waiver_cnt, value);
                this.RaisePropertyChanged("holder_account_waiver_cnt");
            }
        }

        /// <summary>
        /// 议案类型标记
        /// </summary>
        public string motion_type_flag { get; set; }

        /// <summary>
        /// aVoidFlag判定结果
        /// </summary>
        public string aVoidFlag { get; set; }

        /// <summary>
        /// 错误信息提示表示
        /// </summary>
        public bool WarningFalg
        {
            get { return warningFalg; }
            set
            {
                this.SetProperty(ref warningFalg, value);
                // The notification is raised under the field's spelling, which differs in case
                // from the property name.
                this.RaisePropertyChanged("warningFalg");
            }
        }
        private Boolean warningFalg;

        /// <summary>
        /// 议案组Id 
        /// </summary>
        public string group_id { get; set; }

        /// <summary>
        /// 错误提示文言
        /// </summary>
        public string warningInfo { get; set; }

        /// <summary>
        /// 错误提示文言
        /// </summary>
        public string warningError { get; set; }

        /// <summary>
        /// 错误类型
        /// </summary>
        public ErrorType errorType { get; set; }

        /// <summary>
        /// 剩余可投数
        /// </summary>
        public string SurplusCnt
        {
            get
            {
                return surplusCnt;
            }
            set
            {
                this.SetProperty(ref surplusCnt, value);
                // SurplusCnt is a string. Any arithmetic on the remaining vote count must parse it
                // first.
                this.RaisePropertyChanged("surplusCnt");
            }
        }
        private String surplusCnt;

        /// <summary>
        /// 剩余可投数是否大于等于0默认为0
        /// </summary>
        public int Surplus_cnt_flag
        {
            get
            {
                return surplus_cnt_flag;
            }
            set
            {
                this.SetProperty(ref surplus_cnt_flag, value);
                // This flag defaults to 0.
                this.RaisePropertyChanged("surplus_cnt_flag");
            }
        }
        private int surplus_cnt_flag;

        /// <summary>
        /// 错误类型
        /// </summary>
        public enum ErrorType
        {
            /// <summary>
            /// ISNULL is the first member, so a new VoteTicketInputDTO starts with errorType set to
            /// ISNULL.
            /// </summary>
            ISNULL,             // 没有错误信息
            CumulativeCntError,  // 累计投票数错误
            MutexError         //互斥议案错误
        }
    }
}
