/*
 * Settable row naming one holder in a meeting by name, certificate and a_b_distinguish, with audit
 * strings and no holdings or other data.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    /// <summary>
    /// 非中小股东表
    /// </summary>
    public class  nonMinHolderEntity
    {
        public string meeting_id { get; set; }

        public  string  holder_name  { get; set; }

        public   string certificate_id { get; set; }

        public   decimal  a_b_distinguish { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }
}
