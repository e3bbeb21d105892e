/*
 * Settable record linking a holder in a meeting to a mandatary's name and certificate;
 * MandataryVoucherEntity repeats each of its members with the same name and type.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class mandataryInfoEntity
    {
        public string  mandatary_id { get; set; }

        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public   decimal  a_b_distinguish { get; set; }

        public string  meeting_id { get; set; }
        public string mandatary_name { get; set; }
        public string mandatary_certificate { get; set; }
        public string update_user { get; set; }
        public string update_time { get; set; }
        public string create_user { get; set; }
        public string create_time { get; set; }
    }
}
