/*
 * Settable record holding every member of mandataryInfoEntity under the same names and types, plus
 * five more members, so the shared ones copy across one to one.
 */
namespace SolnoLor.Business.Entity.Dialogs
{
    /// <summary>
    /// 委托凭证导入画面
    /// </summary>
    public class MandataryVoucherEntity
    {
        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public string meeting_id { get; set; }

        public  decimal a_b_distinguish { get; set; }

        /// <summary>
        /// 代理人姓名
        /// </summary>
        public string mandatary_name { get; set; }

        /// <summary>
        /// 代理人身份证/护照/其他有效证件号
        /// </summary>
        public string mandatary_certificate { get; set; }

        public string  mandatary_id { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
        /// <summary>
        /// A long that defaults to 0 until set; nothing in the class limits its values.
        /// </summary>
        public long changeFlg { get; set; }
        public string new_voucher_file_url { get; set; }

        public string  min_security_account { get; set; }
        public decimal attend_cnt { get; set; }
        public decimal holding_cnt { get; set; }
    }
}
