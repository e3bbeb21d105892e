/*
 * Declares exporting a DataTable to a local file path in docx, xls or xlsx format.
 */
using System.Data;

namespace VOCore.Services
{
    public interface IExportService
    {
        void ExportDocx(string localFilePath, DataTable dtSource);
        void ExportXls(string localFilePath, DataTable dtSource);
        void ExportXlsx(string localFilePath, DataTable dtSource);
    }

}
