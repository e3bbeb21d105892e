/*
 * Builds the one-table DataSet for the directors' sign-in report. Its nine columns are all strings
 * and are filled only through AddMTGProgressDirectorsSignTableDataTableRow, so counts, ratios and
 * page_no_flg arrive already formatted as text.
 */
using System.Data;

namespace SolnoLor.Business.ReportsDataSet.MTGProgress
{
    /// <summary>
    /// 董监高签到表报表数据
    /// </summary>
    public class MTGProgressDirectorsSignTableDataSet : DataSet
    {
        public MTGProgressDirectorsSignTableDataSet()
        {
            DataSetName = "MTGProgressDirectorsSignTableDataSet";
            MTGProgressDirectorsSignTableDataTable = new MTGProgressDirectorsSignTableDataTableDataTable();
            Tables.Add(MTGProgressDirectorsSignTableDataTable);
        }

        public MTGProgressDirectorsSignTableDataTableDataTable MTGProgressDirectorsSignTableDataTable { get; private set; }

        public class MTGProgressDirectorsSignTableDataTableDataTable : DataTable
        {
            public MTGProgressDirectorsSignTableDataTableDataTable() : base("MTGProgressDirectorsSignTableDataTable")
            {
                // Column order here is the argument order of the add-row method below. Inserting a
                // column in the middle shifts every later value unless the method changes too.
                foreach (string column in new[] { "company_name", "meeting_name", "number_id", "directors_name", "directors_position",
                    "directors_identity", "holding_cnt", "holding_cnt_ratio", "page_no_flg" })
                {
                    Columns.Add(column);
                }
            }

            public DataRow AddMTGProgressDirectorsSignTableDataTableRow(string company_name, string meeting_name, string number_id,
                string directors_name, string directors_position, string directors_identity, string holding_cnt, string holding_cnt_ratio,
                string page_no_flg)
            {
                // Values go in by position. Because every column is a string, a misordered
                // argument lands in the wrong column without any error.
                return Rows.Add(company_name, meeting_name, number_id, directors_name, directors_position, directors_identity, holding_cnt,
                    holding_cnt_ratio, page_no_flg);
            }
        }
    }
}
