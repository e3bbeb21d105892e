/*
 * Settable report row pairing a person's number, name, certificate, position and identity with a
 * holding count and ratio.
 */
namespace SolnoLor.Business.Entity.Reports
{
    /// <summary>
    /// 董监高签到表模版
    /// </summary>
    public class ReportDirectorSignTableEntity
    {
        /// <summary>
        /// A decimal here, though ChoiceHolderCntEntity.number_id is a long.
        /// </summary>
        public decimal number_id { get; set; }
        public string directors_name { get; set; }

        public string certificate_id { get; set; }

        public string directors_position { get; set; }

        public string directors_identity { get; set; }

        public long holding_cnt { get; set; }

        public double holding_cnt_ratio { get; set; }
    }
}
