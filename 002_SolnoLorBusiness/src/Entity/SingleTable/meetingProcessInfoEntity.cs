/*
 * Settable record of one meeting's process stage plus audit strings; meeting_process defaults to
 * 0, which is none of the stages listed below, until assigned.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    /// <summary>
    /// 会议进程管理表
    /// </summary>
    public class meetingProcessInfoEntity
    {
        public string meeting_id { get; set; }

        /// <summary>
        /// (1:会议创建；2:会中；3:会后)
        /// </summary>
        public decimal meeting_process { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }
}
