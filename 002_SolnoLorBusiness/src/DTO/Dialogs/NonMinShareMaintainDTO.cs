/*
 * Holds one row of a dialog that matches a director candidate to a shareholder: holder identity,
 * account, A/B class, shares and ratio, a match value and three display states. It is built on
 * Prism's BindableBase. The account, class, share, match and state members raise PropertyChanged
 * through SetProperty. directors_id, holder_name, directors_position and directors_identity are
 * auto-properties that never notify, so the view refreshes only for the former after the row is
 * shown.
 */
using Prism.Mvvm;

namespace SolnoLor.Business.DTO.Dialogs
{
    public class NonMinShareMaintainDTO : BindableBase
    {
        /// <summary>
        /// 董监候选人ID
        /// </summary>
        public string directors_id { get; set; }

        /// <summary>
        /// 股东姓名
        /// </summary>
        public string holder_name { get; set; }

        /// <summary>
        /// 股东证件
        /// </summary>
        private string _certificate_id;
        public string certificate_id
        {
            get { return this._certificate_id; }
            set
            {
                // SetProperty compares the new value with the current one and raises
                // PropertyChanged named certificate_id only on a change. Assigning the same number
                // again leaves bound controls untouched.
                this.SetProperty(ref this._certificate_id, value);
            }
        }
        /// <summary>
        /// 最低保有账户
        /// </summary>
        private string _min_security_account;
        public string min_security_account
        {
            get { return this._min_security_account; }
            set
            {
                this.SetProperty(ref this._min_security_account, value);
            }
        }

        /// <summary>
        /// AB股
        /// </summary>
        private string _a_b_distinguish;
        public string a_b_distinguish
        {
            get { return this._a_b_distinguish; }
            set
            {
                this.SetProperty(ref this._a_b_distinguish, value);
            }
        }
        /// <summary>
        /// AB股HiddenValue
        /// </summary>
        private string _a_b_distinguish_hid;
        public string a_b_distinguish_hid
        {
            get { return this._a_b_distinguish_hid; }
            set
            {
                this.SetProperty(ref this._a_b_distinguish_hid, value);
            }
        }
        /// <summary>
        /// 持股数
        /// </summary>
        private string _holding_cnt;
        /// <summary>
        /// The share count is kept as text, as is its ratio below, so formatting and any numeric
        /// check belong to the caller. Nothing here keeps the two consistent.
        /// </summary>
        public string holding_cnt
        {
            get { return this._holding_cnt; }
            set
            {
                this.SetProperty(ref this._holding_cnt, value);
            }
        }
        /// <summary>
        /// 持股比例
        /// </summary>
        private string _holding_cnt_ratio;
        public string holding_cnt_ratio
        {
            get { return this._holding_cnt_ratio; }
            set
            {
                this.SetProperty(ref this._holding_cnt_ratio, value);
            }
        }

        /// <summary>
        /// 董监候选人区分
        /// </summary>
        public string directors_position { get; set; }
        /// <summary>
        /// 董监候选人特殊身份
        /// </summary>
        public string directors_identity { get; set; }

        /// <summary>
        /// Backing field for if_matching. It is 0 until a value is assigned.
        /// </summary>
        private decimal _if_matching;
        /// <summary>
        /// 是否匹配
        /// </summary>
        public decimal if_matching
        {
            get { return this._if_matching; }
            set
            {
                this.SetProperty(ref this._if_matching, value);
            }
        }

        // 遮罩状态
        private string _mateVisibilityStatus;
        /// <summary>
        /// The state strings go to bindings unchecked, so callers must supply text the bound target
        /// can read. All three start as null.
        /// </summary>
        public string mateVisibilityStatus
        {
            get { return this._mateVisibilityStatus; }
            set
            {
                this.SetProperty(ref this._mateVisibilityStatus, value);
            }
        }

        //未匹配状态
        private string _noMateVisibilityStatus;
        public string noMateVisibilityStatus
        {
            get { return this._noMateVisibilityStatus; }
            set
            {
                this.SetProperty(ref this._noMateVisibilityStatus, value);
            }
        }

        //删除
        private string _delVisibilityStatus;
        public string delVisibilityStatus
        {
            get { return this._delVisibilityStatus; }
            set
            {
                this.SetProperty(ref this._delVisibilityStatus, value);
            }
        }
    }
}
