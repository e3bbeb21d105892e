using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SolnoLor.Tests
{
    /// <summary>
    /// Input files the tests write: dBASE III tables as the registrar and the exchange ship them.
    /// </summary>
    public static class TestFiles
    {
        /// <summary>
        /// Writes a dBASE III table in the working folder and returns its full path. Fields are
        /// "NAME:len" (text) or "NAME:type:len" (N: numbers, right-aligned); names and values are
        /// GBK; a row whose first value starts with '*' is written as a deleted record (the '*'
        /// is dropped).
        /// </summary>
        public static string WriteDbf(string name, string[] fields, params string[][] rows)
        {
            Encoding gbk = Encoding.GetEncoding(936);
            string[][] parts = fields.Select(f => f.Split(':')).ToArray();
            int[] lengths = parts.Select(p => int.Parse(p.Last())).ToArray();
            string path = Path.GetFullPath(name);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write((byte)0x03);
                w.Write(new byte[] { 124, 3, 15 });
                w.Write(rows.Length);
                w.Write((short)(32 + 32 * fields.Length + 1));
                w.Write((short)(1 + lengths.Sum()));
                w.Write(new byte[20]);
                foreach (string[] p in parts)
                {
                    byte[] field = new byte[32];
                    byte[] fieldName = gbk.GetBytes(p[0]);
                    Array.Copy(fieldName, field, fieldName.Length);
                    field[11] = (byte)(p.Length == 3 ? p[1][0] : 'C');
                    field[16] = (byte)int.Parse(p.Last());
                    w.Write(field);
                }
                w.Write((byte)0x0D);
                foreach (string[] row in rows)
                {
                    bool deleted = row[0].StartsWith("*");
                    w.Write((byte)(deleted ? '*' : ' '));
                    for (int c = 0; c < fields.Length; c++)
                    {
                        byte[] value = gbk.GetBytes(c == 0 && deleted ? row[0].Substring(1) : row[c]);
                        int length = Math.Min(value.Length, lengths[c]);
                        byte[] cell = Enumerable.Repeat((byte)' ', lengths[c]).ToArray();
                        Array.Copy(value, 0, cell, parts[c].Length == 3 && parts[c][1] == "N" ? lengths[c] - length : 0, length);
                        w.Write(cell);
                    }
                }
                w.Write((byte)0x1A);
            }
            return path;
        }
    }
}
