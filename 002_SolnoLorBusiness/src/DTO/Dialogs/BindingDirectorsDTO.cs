/*
 * Carries one shareholder-to-director binding row for a dialog, with the holder, account, share
 * count and director fields held as plain strings. It derives from Prism's BindableBase, but only
 * the is_directors checkbox raises PropertyChanged, and the other setters change silently. Each
 * instance also owns a DirectorsInfoList of its own type, so one object can hold the child rows.
 */
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace SolnoLor.Business.DTO.Dialogs
{
    public class BindingDirectorsDTO : BindableBase
    {
        /// <summary>
        /// 绑定董事/候选董事信息
        /// </summary>
        public string holder_idx { get; set; }
        /// <summary>
        /// 持有人AB股区分
        /// </summary>
        public string a_b_distinguish { get; set; }
        /// <summary>
        /// 股东/代理人姓名
        /// </summary>
        public string holder_name { get; set; }
        /// <summary>
        /// 最低保有账户
        /// </summary>
        public string min_security_account { get; set; }
        /// <summary>
        /// 股东/代理人证件号码
        /// </summary>
        public string certificate_id { get; set; }
        /// <summary>
        /// 持股数
        /// </summary>
        public string holding_cnt { get; set; }
        /// <summary>
        /// 董事/候选董事ID
        /// </summary>
        public string directors_id { get; set; }
        /// <summary>
        /// 董事/候选董事姓名
        /// </summary>
        public string directors_name { get; set; }
        /// <summary>
        /// 董事/候选董事区分
        /// </summary>
        public string directors_position { get; set; }
        /// <summary>
        /// 绑定董事/候选董事复选框
        /// </summary>
        private bool _is_directors;
        /// <summary>
        /// Bound to the checkbox. SetProperty stores the value and raises PropertyChanged only when
        /// it differs, so setting true twice in a row notifies once.
        /// </summary>
        public bool is_directors
        {
            get
            {
                return this._is_directors;
            }
            set
            {
                this.SetProperty(ref this._is_directors, value);
            }
        }
        /// <summary>
        /// 绑定董事/候选董事序号
        /// </summary>
        public string directors_idx { get; set; }

       /// <summary>
       /// 绑定董事/候选董事信息List
       /// </summary>
        public ObservableCollection<BindingDirectorsDTO> DirectorsInfoList { get { return this._directorsInfoList; } }
        /// <summary>
        /// Created once per instance and returned by the getter above. Adding or removing items
        /// raises CollectionChanged, but replacing this field raises nothing.
        /// </summary>
        public ObservableCollection<BindingDirectorsDTO> _directorsInfoList = new ObservableCollection<BindingDirectorsDTO>();

    }
}
