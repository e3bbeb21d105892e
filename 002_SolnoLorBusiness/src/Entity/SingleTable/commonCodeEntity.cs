/*
 * Two decimal codes, each beside a string name, plus audit strings; the codes default to 0 until
 * set.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class commonCodeEntity
    {
        public decimal classify_code { get; set; }

        public string classify_name { get; set; }

        public decimal project_code { get; set; }

        public string project_name { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }

    }
}
