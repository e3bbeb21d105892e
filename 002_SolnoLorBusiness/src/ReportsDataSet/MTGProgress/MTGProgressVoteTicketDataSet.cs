/*
 * Builds the one-table DataSet for printed vote tickets, with seventeen string columns.
 * AddVoteTicketDataTableRow appends one row whose arguments map to columns by position, so flags
 * such as need_vote and motion_type are stored as text, not numbers.
 */
using System.Data;

namespace SolnoLor.Business.ReportsDataSet.MTGProgress
{
    /// <summary>
    /// 表决票报表数据：每个议案一行，股东信息在各行重复
    /// </summary>
    public class MTGProgressVoteTicketDataSet : DataSet
    {
        public MTGProgressVoteTicketDataSet()
        {
            DataSetName = "MTGProgressVoteTicketDataSet";
            VoteTicketDataTable = new VoteTicketDataTableDataTable();
            Tables.Add(VoteTicketDataTable);
        }

        public VoteTicketDataTableDataTable VoteTicketDataTable { get; private set; }

        public class VoteTicketDataTableDataTable : DataTable
        {
            public VoteTicketDataTableDataTable() : base("VoteTicketDataTable")
            {
                // These seventeen names, in this order, define the argument order of
                // AddVoteTicketDataTableRow. Adding or moving a column means changing that method
                // the same way.
                foreach (string column in new[] { "company_name", "meeting_name", "holder_name", "min_security_account", "certificate_id",
                    "attend_cnt", "motion_no", "motion_name", "need_vote", "motion_type", "cumulation_motion_show_info", "mutex_motion_info",
                    "print_date", "vote_id", "remark", "mandatary_name", "mandatary_certificate" })
                {
                    Columns.Add(column);
                }
            }

            public DataRow AddVoteTicketDataTableRow(string company_name, string meeting_name, string holder_name, string min_security_account,
                string certificate_id, string attend_cnt, string motion_no, string motion_name, string need_vote, string motion_type,
                string cumulation_motion_show_info, string mutex_motion_info, string print_date, string vote_id, string remark,
                string mandatary_name, string mandatary_certificate)
            {
                // Values are matched to columns by position only, so the argument list must stay
                // in step with the constructor's column list.
                return Rows.Add(company_name, meeting_name, holder_name, min_security_account, certificate_id, attend_cnt, motion_no,
                    motion_name, need_vote, motion_type, cumulation_motion_show_info, mutex_motion_info, print_date, vote_id, remark,
                    mandatary_name, mandatary_certificate);
            }
        }
    }
}
