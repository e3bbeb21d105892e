using Prism.Mvvm;

namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// One holder row in the holder-choice dialog. Only btn_isenable raises change notification;
    /// every other member is a plain value read when the row is bound.
    /// </summary>
    public class ChoiceHolderDTO : BindableBase
    {
        /// <summary>
        /// 累计投票数
        /// </summary>
        public string choice_cnt { get; set; }
        /// <summary>
        /// 会议ID
        /// </summary>
        public string meeting_id { get; set; }
        /// <summary>
        /// 议案ID
        /// </summary>
        public string motion_id { get; set; }
        /// <summary>
        /// 股东/代理人姓名
        /// </summary>
        public string holder_name { get; set; }
        /// <summary>
        /// 股东/代理人证件号码
        /// </summary>
        public string certificate_id { get; set; }
        /// <summary>
        /// AB股区分
        /// </summary>
        public string a_b_distinguish { get; set; }
        /// <summary>
        /// AB股区分Hidden
        /// </summary>
        public string a_b_distinguish_hid { get; set; }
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
        public string holding_cnt_ratio { get; set; }
        /// <summary>
        /// 出席会议次数
        /// </summary>
        public string attend_cnt { get; set; }
        /// <summary>
        /// 签名
        /// </summary>
        public string sign { get; set; }
        /// <summary>
        /// 预登记情况
        /// </summary>
        public string pre_registration { get; set; }
        /// <summary>
        /// 参会类型
        /// </summary>
        public string attend_type { get; set; }
        /// <summary>
        /// 投票权ID
        /// </summary>
        public string vote_id { get; set; }
        /// <summary>
        /// 当前地址
        /// </summary>
        public string current_address { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string telephone { get; set; }
        /// <summary>
        /// 邮编
        /// </summary>
        public string postal_code { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>
        public string update_user { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string update_time { get; set; }

        /// <summary>
        /// Backing field for btn_isenable. It stays false until set, so the delete button starts
        /// disabled.
        /// </summary>
        private bool _btn_isenable;
        /// <summary>
        /// 删除按钮是否可操作
        /// </summary>
        public bool btn_isenable
        {
            get { return this._btn_isenable; }
            set
            {
                // SetProperty notifies only when the value actually changes.
                this.SetProperty(ref this._btn_isenable, value);
                // This raises a second notification under the same name. It fires even when
                // SetProperty found the value unchanged.
                this.RaisePropertyChanged("btn_isenable");
            }
        }
        /// <summary>
        /// 选中标识
        /// </summary>
        public long selectflg { get; set; }

        /// <summary>
        /// 董事/监事/高管
        /// </summary>
        public string directorsflg { get; set; }

        /// <summary>
        /// 董事/候选董事姓名
        /// </summary>
        public string directors_name { get; set; }

        /// <summary>
        /// 信用账户
        /// </summary>
        public string creditflg { get; set; }


        public string icon_flag { get; set; }
    }
}
