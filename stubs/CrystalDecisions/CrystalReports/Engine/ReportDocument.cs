// Stand-in for CrystalDecisions.CrystalReports.Engine.ReportDocument of the Crystal Reports runtime
// (not served). No report layout is read: Load only remembers the .rpt path, and the report is
// rendered as its data (each table: name, columns, rows, tab-separated). PrintToPrinter appends
// that text, once per copy, to "<printer name>.txt" in the current directory. Close and Dispose
// forget the loaded path and data.
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : IDisposable
    {
        private string _fileName;
        private DataSet _dataSet;

        public ReportDocument()
        {
            PrintOptions = new PrintOptions();
        }

        public PrintOptions PrintOptions { get; private set; }

        public void Load(string filename)
        {
            _fileName = filename;
        }

        public void SetDataSource(DataSet dataSet)
        {
            _dataSet = dataSet;
        }

        /// <summary>
        /// Pages are not laid out, so startPageN/endPageN (0, 0 = all) select nothing.
        /// </summary>
        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            string printer = string.IsNullOrEmpty(PrintOptions.PrinterName) ? "printer" : PrintOptions.PrinterName;
            foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':' }))
            {
                printer = printer.Replace(c, '_');
            }
            string text = ToString();
            StringBuilder output = new StringBuilder();
            for (int i = 0; i < nCopies; i++)
            {
                output.Append(text);
            }
            File.AppendAllText(printer + ".txt", output.ToString());
        }

        public void Close()
        {
            _fileName = null;
            _dataSet = null;
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// The report as text: its file (or type) name, then every table of its data.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("report: " + (_fileName ?? GetType().Name));
            if (_dataSet != null)
            {
                foreach (DataTable table in _dataSet.Tables)
                {
                    sb.AppendLine("[" + table.TableName + "]");
                    sb.AppendLine(string.Join("\t", table.Columns.Cast<DataColumn>().Select(col => col.ColumnName)));
                    foreach (DataRow row in table.Rows)
                    {
                        sb.AppendLine(string.Join("\t", row.ItemArray));
                    }
                }
            }
            return sb.ToString();
        }
    }
}
