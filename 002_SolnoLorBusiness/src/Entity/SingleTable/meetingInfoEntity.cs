/*
 * Settable meeting record whose date and time members are held as strings, so no parsing or range
 * checks happen here and any comparison is textual.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class meetingInfoEntity
    {
        public string meeting_id { get; set; }
        public string meeting_name { get; set; }
        public string company_code { get; set; }
        /// <summary>
        /// A decimal status with no enum behind it; a new instance reads 0.
        /// </summary>
        public decimal meeting_status { get; set; }
        public string conven_date { get; set; }
        public string conven_datetime { get; set; }
        public string plan_time { get; set; }
        public string notice_time { get; set; }
        public string a_register_date { get; set; }
        public string b_register_date { get; set; }
        public string conven_place { get; set; }
        public string meeting_contacts { get; set; }
        public string recorder { get; set; }
        public string vote_counter { get; set; }
        public string scrutiteer { get; set; }
        public string convener { get; set; }
        public string persenter { get; set; }
        public string server_update_time { get; set; }
        /// <summary>
        /// An int that defaults to 0; the class itself never increments or compares it.
        /// </summary>
        public int version { get; set; }
        /// <summary>
        /// A decimal flag that stays 0 until set.
        /// </summary>
        public decimal lawyer_change_flag { get; set; }
        public string update_user { get; set; }
        public string update_time { get; set; }
        public string create_user { get; set; }
        public string create_time { get; set; }
    }
}
