/*
 * Settable record of a lawyer entry for a meeting, with a decimal client_lawyer_id alongside a
 * string lawyer_id and name and company strings.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    /// <summary>
    /// 律师类
    /// </summary>
    public class lawyerEntity
    {
        public string meeting_id { get; set; }

        public decimal client_lawyer_id { get; set; }

        public string lawyer_id { get; set; }

        public string lawyer_name { get; set; }

        public string lawyer_company { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }
        public string create_time { get; set; }
    }
}
