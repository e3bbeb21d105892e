/*
 * Settable holder record for a meeting with decimal collection-account, attendance count and
 * voter_identification members, each 0 until set, plus audit strings.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    /// <summary>
    /// 网络投票人员信息表
    /// </summary>
    public class networkVotersEntity
    {
        public string meeting_id { get; set; }
        public string holder_name { get; set; }
        public string certificate_id { get; set; }
        public decimal a_b_distinguish { get; set; }
        public decimal if_collection_account { get; set; }
        public decimal attend_cnt { get; set; }
        public decimal voter_identification { get; set; }
        public string update_user { get; set; }
        public string update_time { get; set; }
        public string create_user { get; set; }
        public string create_time { get; set; }
    }
}
