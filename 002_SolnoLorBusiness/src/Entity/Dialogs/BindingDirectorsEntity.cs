/*
 * Plain settable record pairing a holder's name, certificate and account with a holding count.
 */
namespace SolnoLor.Business.Entity.Dialogs
{
    /// <summary>
    /// 独立董事声明是否找不到匹配关系列表
    /// </summary>
    public class BindingDirectorsEntity
    {
        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public string  a_b_distinguish { get; set; }

        public string min_security_account { get; set; }
        /// <summary>
        /// A long here, unlike the decimal holding_cnt in most entities alongside, so copying one
        /// in needs a cast that truncates, e.g. 10.9m becomes 10.
        /// </summary>
        public long holding_cnt { get; set; }
    }
}
