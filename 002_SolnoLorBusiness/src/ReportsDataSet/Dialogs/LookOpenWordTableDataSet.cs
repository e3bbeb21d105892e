/*
 * Builds, without a designer, the two-table DataSet for the opening-speech report: a one-column
 * table for the meeting name and a seven-column table for attendance figures. Columns.Add with
 * only a name makes string columns, so every value is stored as text and callers format numbers
 * first.
 */
using System.Data;

namespace SolnoLor.Business.ReportsDataSet.Dialogs
{
    /// <summary>
    /// 开场词报表数据：会议名称表和开场词数值表
    /// </summary>
    public class LookOpenWordTableDataSet : DataSet
    {
        public LookOpenWordTableDataSet()
        {
            DataSetName = "LookOpenWordTableDataSet";
            MeetingNameDataTable = new MeetingNameDataTableDataTable();
            TxtDataTable = new TxtDataTableDataTable();
            // Add order fixes the indexes: MeetingNameDataTable is Tables[0] and TxtDataTable is
            // Tables[1].
            Tables.Add(MeetingNameDataTable);
            Tables.Add(TxtDataTable);
        }

        public MeetingNameDataTableDataTable MeetingNameDataTable { get; private set; }

        public TxtDataTableDataTable TxtDataTable { get; private set; }

        public class MeetingNameDataTableDataTable : DataTable
        {
            public MeetingNameDataTableDataTable() : base("MeetingNameDataTable")
            {
                Columns.Add("meetingName");
            }

            public DataRow AddMeetingNameDataTableRow(string meetingName)
            {
                // Rows.Add with values creates the row, fills it and returns it in one step.
                return Rows.Add(meetingName);
            }
        }

        public class TxtDataTableDataTable : DataTable
        {
            public TxtDataTableDataTable() : base("TxtDataTable")
            {
                // This column order is the positional order that AddTxtDataTableRow fills.
                foreach (string column in new[] { "time", "holderNumber", "holderCnt", "holderCntShort", "totalCnt", "totalCntShort", "attendratio" })
                {
                    Columns.Add(column);
                }
            }

            public DataRow AddTxtDataTableRow(string time, string holderNumber, string holderCnt, string holderCntShort, string totalCnt, string totalCntShort, string attendratio)
            {
                // Values map to columns by position. Swapping two arguments silently puts text in
                // the wrong column, and Rows.Add throws if given more values than there are
                // columns.
                return Rows.Add(time, holderNumber, holderCnt, holderCntShort, totalCnt, totalCntShort, attendratio);
            }
        }
    }
}
