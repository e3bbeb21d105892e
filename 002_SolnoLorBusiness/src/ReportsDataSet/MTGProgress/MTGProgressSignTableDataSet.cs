/*
 * Builds the one-table DataSet for the shareholder sign-in report, with seven string columns. Each
 * row is added through AddSignTableDataTableRow, which fills columns by position.
 */
using System.Data;

namespace SolnoLor.Business.ReportsDataSet.MTGProgress
{
    /// <summary>
    /// 股东签到表报表数据
    /// </summary>
    public class MTGProgressSignTableDataSet : DataSet
    {
        public MTGProgressSignTableDataSet()
        {
            DataSetName = "MTGProgressSignTableDataSet";
            SignTableDataTable = new SignTableDataTableDataTable();
            Tables.Add(SignTableDataTable);
        }

        public SignTableDataTableDataTable SignTableDataTable { get; private set; }

        public class SignTableDataTableDataTable : DataTable
        {
            public SignTableDataTableDataTable() : base("SignTableDataTable")
            {
                // This order is the positional contract for AddSignTableDataTableRow. row_no and
                // holding_cnt are text, so callers number and format them.
                foreach (string column in new[] { "row_no", "holder_name", "min_security_account", "holding_cnt", "meeting_name", "company_name", "page_no_flg" })
                {
                    Columns.Add(column);
                }
            }

            public DataRow AddSignTableDataTableRow(string row_no, string holder_name, string min_security_account, string holding_cnt,
                string meeting_name, string company_name, string page_no_flg)
            {
                // Rows.Add throws if given more values than there are columns; misordered values
                // are stored without complaint.
                return Rows.Add(row_no, holder_name, min_security_account, holding_cnt, meeting_name, company_name, page_no_flg);
            }
        }
    }
}
