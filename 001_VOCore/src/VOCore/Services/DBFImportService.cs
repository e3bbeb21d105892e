/*
 * Loads rows into a DataTable of string columns from either a dBASE file or an Excel sheet.
 * ReadDBF parses the header itself: a 32-byte prefix with counts and lengths, then 32-byte field
 * descriptors up to 0x0D, then fixed-width records cut by the collected widths.
 * GetDataTableFromExcel lets NPOI open the workbook and copies each row's formatted cell text.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using NPOI.SS.UserModel;

namespace VOCore.Services
{
    /// <summary>
    /// ImportService over dBASE files (read whatever the extension) and, through NPOI, Excel files.
    /// Every column is text: values are GBK-decoded and trimmed, rows keep their file order and
    /// deleted records are skipped.
    /// </summary>
    public class DBFImportService : ImportService
    {
        public DataTable ReadDBF(string path)
        {
            Encoding gbk = Encoding.GetEncoding(936);
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                // Skips the version byte and the last-update date, so the record count is read
                // from offset 4.
                reader.ReadBytes(4);
                int recordCount = reader.ReadInt32();
                int headerLength = reader.ReadInt16();
                int recordLength = reader.ReadInt16();
                // Skips reserved bytes 12 to 31, which leaves the reader at the first field
                // descriptor.
                reader.ReadBytes(20);

                DataTable dt = new DataTable();
                var lengths = new System.Collections.Generic.List<int>();
                byte[] field;
                while ((field = reader.ReadBytes(32)).Length == 32 && field[0] != 0x0D)
                {
                    // A name takes up to 11 bytes and is cut at its first zero byte.
                    int end = Array.IndexOf(field, (byte)0, 0, 11);
                    dt.Columns.Add(gbk.GetString(field, 0, end < 0 ? 11 : end).Trim(), typeof(string));
                    lengths.Add(field[16]);
                }

                // The 32-byte read that met the terminator went past it, so records are read from
                // the header length.
                reader.BaseStream.Position = headerLength;
                for (int r = 0; r < recordCount; r++)
                {
                    byte[] record = reader.ReadBytes(recordLength);
                    if (record.Length < recordLength) break;
                    if (record[0] == (byte)'*') continue;
                    DataRow row = dt.NewRow();
                    // Byte 0 of a record is the deletion flag, so with widths 10 and 8 a 19-byte
                    // record holds its fields at offsets 1 and 11.
                    int offset = 1;
                    for (int c = 0; c < lengths.Count; c++)
                    {
                        row[c] = gbk.GetString(record, offset, lengths[c]).Trim('\0', ' ');
                        offset += lengths[c];
                    }
                    dt.Rows.Add(row);
                }
                return dt;
            }
        }

        public DataTable GetDataTableFromExcel(string Path, bool isColumnName, int? sheetIndex = null)
        {
            using (FileStream fs = File.OpenRead(Path))
            {
                ISheet sheet = WorkbookFactory.Create(fs).GetSheetAt(sheetIndex ?? 0);
                DataTable dt = new DataTable();
                DataFormatter formatter = new DataFormatter();
                int first = sheet.FirstRowNum;
                IRow head = sheet.GetRow(first);
                // The column count comes from the first row's LastCellNum, so later rows that are
                // wider lose their extra cells.
                for (int c = 0; head != null && c < head.LastCellNum; c++)
                {
                    dt.Columns.Add(isColumnName ? formatter.FormatCellValue(head.GetCell(c)) : "Column" + c);
                }
                for (int r = isColumnName ? first + 1 : first; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null) continue;
                    DataRow dr = dt.NewRow();
                    for (int c = 0; c < dt.Columns.Count; c++)
                    {
                        dr[c] = formatter.FormatCellValue(row.GetCell(c)).Trim();
                    }
                    dt.Rows.Add(dr);
                }
                return dt;
            }
        }
    }
}
