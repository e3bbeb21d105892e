/*
 * Settable row tying a motion_id to a group_id within a meeting, all as strings, plus audit
 * strings.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class mutexMotionEntity
    {
        public string meeting_id { get; set; }

        public string group_id { get; set; }

        public string motion_id { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }
}
