/*
 * Settable per-meeting record of two roster import URLs, stored as plain strings with no path or
 * URL checks; globleInfoEntity carries members of the same names.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    /// <summary>
    /// 花名册路径保存表
    /// </summary>
    public class rosterPathEntity
    {
        public string meeting_id { get; set; }

        ///<summary>
        /// A股花名册导入地址
        ///</summary>
        public string a_import_roster_url { get; set; }

        /// <summary>
        /// B股花名册导入地址
        /// </summary>
        public string b_import_roster_url { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }
}
