/*
 * Settable record holding parallel a_ and b_ codes, abbreviations and roster import URLs, a
 * decimal flag and an export URL, with no logic.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    /// <summary>
    /// 全局情報エンティティ
    /// </summary>
    public class globleInfoEntity
    {
        public string a_code { get; set; }
        public string b_code { get; set; }
        public string a_abbreviation { get; set; }
        public string b_abbreviation { get; set; }
        /// <summary>
        /// Same names as the URL members of rosterPathEntity, so values copy across by name.
        /// </summary>
        public string a_import_roster_url { get; set; }
        public string b_import_roster_url { get; set; }
        public decimal s_h_distinguish { get; set; }
        public string file_export_url { get; set; }

        public string update_user { get; set; }
        public string update_time { get; set; }
        public string create_user { get; set; }
        public string create_time { get; set; }
    }
}
