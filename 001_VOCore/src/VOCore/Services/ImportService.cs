/*
 * Declares reading a DBF file or Excel sheet into a DataTable.
 */
using System.Data;

namespace VOCore.Services
{
    public interface ImportService
    {
        DataTable ReadDBF(string path);
        DataTable GetDataTableFromExcel(string Path, bool isColumnName, int? sheetIndex = null);
    }
}
