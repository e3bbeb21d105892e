/*
 * Settable record of one credit account row for a meeting, holding names, codes and two decimal
 * share counts, with no parsing or validation.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class creditDetailEntity
    {
        public string meeting_id { get; set; }
        public decimal row_no { get; set; }
        public string credit_account_name { get; set; }
        public string certificate_id { get; set; }
        public string credit_account_code { get; set; }
        public string securities_name { get; set; }
        public string securities_code { get; set; }
        public decimal freeze_holding_cnt { get; set; }
        public string current_address { get; set; }
        public decimal credit_holding_cnt { get; set; }
        /// <summary>
        /// A string, so any date ordering or comparison depends on the text format the filling code
        /// uses.
        /// </summary>
        public string record_date { get; set; }
        public string update_user { get; set; }
        public string update_time { get; set; }
        public string create_user { get; set; }
        public string create_time { get; set; }
    }
}
