using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using SolnoLor.Business.Common;
using SolnoLor.Business.Services.MTGInfo;
using VOCore.Services;
using Xunit;

namespace SolnoLor.Tests
{
    /// <summary>
    /// Meeting set-up (mtginfo.md J1-J12): roster import from DBF files the tests write, the
    /// imported roster, motions and avoid voters, pre-registration, directors, non-minority holders.
    /// </summary>
    [Collection("db")]
    public class MTGInfoTests
    {
        private const string Meeting = "M1";

        // Shenzhen roster layout: row 0 is the summary row (column 11 = short name).
        private static readonly string[] SzFields = { "YMTH:10", "ZQZH:10", "ZQZHMC:40", "ZJDM:20", "CGSL:16", "CGBL:10", "TXDZ:40", "DHHM:20", "YZBM:6", "DJGS:16", "CYRLB:4", "ZQJC:20" };

        private static string[][] SzRows(string shortName)
        {
            return new[]
            {
                new[] { "3", "1", "", "", "100000", "100", "", "20240315", "", "60000", "", shortName },
                new[] { "", "0000000001", "张三", "110101199001011234", "30000", "30.00", "北京", "13800000000", "100000", "0", "", "" },
                new[] { "", "0000000002", "张三", "110101199001011234", "10000", "10.00", "北京", "13800000000", "100000", "0", "", "" },
                new[] { "", "0800000001", "甲公司#", "91110000MA000000X", "60000", "60.00", "上海", "021000000", "200000", "0", "", "" },
            };
        }

        /// <summary>
        /// Writes a dBASE III file: character fields "NAME:len", GBK text, rows whose first value
        /// starts with '*' are written as deleted records (the '*' is dropped).
        /// </summary>
        private static string WriteDbf(string name, string[] fields, params string[][] rows)
        {
            Encoding gbk = Encoding.GetEncoding(936);
            int[] lengths = fields.Select(f => int.Parse(f.Split(':')[1])).ToArray();
            int recordLength = 1 + lengths.Sum();
            string path = Path.Combine(Directory.GetCurrentDirectory(), name);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write((byte)0x03);
                w.Write(new byte[] { 124, 3, 15 });
                w.Write(rows.Length);
                w.Write((short)(32 + 32 * fields.Length + 1));
                w.Write((short)recordLength);
                w.Write(new byte[20]);
                foreach (string f in fields)
                {
                    byte[] fieldName = new byte[11];
                    Encoding.ASCII.GetBytes(f.Split(':')[0]).CopyTo(fieldName, 0);
                    w.Write(fieldName);
                    w.Write((byte)'C');
                    w.Write(new byte[4]);
                    w.Write((byte)int.Parse(f.Split(':')[1]));
                    w.Write(new byte[15]);
                }
                w.Write((byte)0x0D);
                foreach (string[] row in rows)
                {
                    bool deleted = row[0].StartsWith("*");
                    w.Write((byte)(deleted ? '*' : ' '));
                    for (int c = 0; c < fields.Length; c++)
                    {
                        byte[] value = gbk.GetBytes(c == 0 && deleted ? row[0].Substring(1) : row[c]);
                        byte[] cell = Enumerable.Repeat((byte)' ', lengths[c]).ToArray();
                        Array.Copy(value, cell, Math.Min(value.Length, lengths[c]));
                        w.Write(cell);
                    }
                }
                w.Write((byte)0x1A);
            }
            return path;
        }

        /// <summary>
        /// A fresh database with the company (Shenzhen unless said), the meeting and its progress;
        /// prompts are recorded and answered with answer.
        /// </summary>
        private static List<string> NewMeeting(int shanghai = 0, VOUI.Controls.MessageBoxResult answer = VOUI.Controls.MessageBoxResult.OK)
        {
            TestEnv.NewDatabase();
            Exec("INSERT INTO globle_info (a_code, a_abbreviation, s_h_distinguish) VALUES ('000001', '测试公司', @p0)", shanghai);
            Exec("INSERT INTO meeting_info_table (meeting_id, meeting_name, a_register_date) VALUES ('M1', '2024年第一次临时股东大会', '2024-03-15')");
            Exec("INSERT INTO meeting_process_info_table (meeting_id, meeting_process) VALUES ('M1', 110)");
            Context.currentMeetingID = Meeting;
            Context.currentMeetingProcess = Constant.MEETING_PROCESS.BASIC_INFO;
            Context.a_b_distinguish = "0";
            List<string> messages = new List<string>();
            Utility.MessageBoxHandler = (message, button, texts) => { messages.Add(message); return answer; };
            return messages;
        }

        private static void Exec(string sql, params object[] values)
        {
            DBService.ExecuteSql(sql, values.Select((v, i) => new System.Data.SQLite.SQLiteParameter("@p" + i, v)).ToArray());
        }

        private static DataTable Rows(string sql)
        {
            return DBService.Query(sql).Tables[0];
        }

        private static int Import(string a, string c = "")
        {
            int errorFlg = 0;
            new MTGInfoRosterImportService().ImportFile(a, "", c, new DBFImportService(), ref errorFlg, null);
            return errorFlg;
        }

        [Fact]
        public void ImportShenzhenARoster_MergesHoldersAndStoresTotalsBigHoldersAndPath()
        {
            List<string> messages = NewMeeting();
            string a = WriteDbf("roster.dbf", SzFields, SzRows("测试公司"));

            Assert.Equal(0, Import(a));

            Assert.Empty(messages);
            DataTable merged = Rows("SELECT holder_name, certificate_id, min_security_account, holding_cnt, holding_cnt_ratio, a_b_distinguish FROM merge_holding_info_table WHERE meeting_id = 'M1' ORDER BY holding_cnt");
            Assert.Equal(2, merged.Rows.Count);
            Assert.Equal("张三", merged.Rows[0]["holder_name"]);
            Assert.Equal("0000000001", merged.Rows[0]["min_security_account"]);
            Assert.Equal(40000m, Convert.ToDecimal(merged.Rows[0]["holding_cnt"]));
            Assert.Equal(40.0, Convert.ToDouble(merged.Rows[0]["holding_cnt_ratio"]));
            Assert.Equal("甲公司", merged.Rows[1]["holder_name"]);
            DataRow total = Rows("SELECT * FROM holding_total_info_table WHERE meeting_id = 'M1'").Rows[0];
            Assert.Equal("20240315", total["a_authorized_date"]);
            Assert.Equal(new[] { 3m, 2m, 1m, 40000m, 60000m, 100000m },
                new[] { "a_account_cnt", "a_natural_personal_account_cnt", "a_organization_account_cnt", "a_natural_personal_holding_cnt", "a_organization_holding_cnt", "a_total_cnt" }
                    .Select(col => Convert.ToDecimal(total[col])));
            Assert.Equal(2, Rows("SELECT * FROM roster_big_holder_table WHERE meeting_id = 'M1'").Rows.Count);
            Assert.Equal(a, Rows("SELECT a_import_roster_url FROM roster_path_table WHERE meeting_id = 'M1'").Rows[0][0]);
        }
    }
}
