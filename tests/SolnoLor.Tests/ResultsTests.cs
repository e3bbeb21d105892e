using System.Collections.Generic;
using System.IO;
using System.Linq;
using CloudServer;
using Newtonsoft.Json.Linq;
using System.Reflection;
using DocumentFormat.OpenXml.Packaging;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Services.MTGProgress;
using SolnoLor.Business.ViewModels.Dialogs;
using VOCore.Services;
using Xunit;

namespace SolnoLor.Tests
{
    /// <summary>
    /// Results jobs on a meeting with live and net votes.
    /// </summary>
    [Collection("db")]
    public class ResultsTests
    {
        /// <summary>
        /// Filled by the message-box handler set in NewMeeting with the text of every box shown
        /// during one test, in order, so messages[0] is the first box.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        /// <summary>
        /// Meeting M1, A shares only, 100,000 shares. Live: 张三 6,000 (a big holder), 李四 2,000,
        /// 王五 1,000 (also voted on the net and chose net, so his live votes drop out). Net:
        /// 2,000 shares, all minority. Motions: 1.00 ordinary, 2.00 special, 3.00 a cumulative
        /// election of two seats (not voted itself) with candidates 3.01 and 3.02.
        /// </summary>
        private void NewMeeting()
        {
            // Must run first: it makes a new temp working folder and database, so the inserts
            // below and every file a job writes land where no other test looks.
            TestEnv.NewDatabase();
            Context.currentMeetingID = "M1";
            // "0" is the one-class setting. The A/B test switches it to "2" after this call, and
            // ExportExcel adds the per-class steps only for "2".
            Context.a_b_distinguish = "0";
            // Answers every box with OK and keeps its text, so jobs that would wait on a dialog
            // carry on, and a failed export can report what it said.
            Utility.MessageBoxHandler = (msg, button, texts) => { messages.Add(msg); return VOUI.Controls.MessageBoxResult.OK; };
            DBService.ExecuteSql(@"
INSERT INTO meeting_info_table (meeting_id, meeting_name, conven_date) VALUES ('M1', '2024年第一次临时股东大会', '2024-06-28');
INSERT INTO holding_total_info_table (meeting_id, a_total_cnt, b_total_cnt) VALUES ('M1', 100000, 0);
INSERT INTO motion_info_table (meeting_id, motion_id, father_motion_id, bill_no_sort, motion_no, motion_name, motion_type, need_vote, select_person_num, min_holder_independent_cnt) VALUES
 ('M1', 'm1', NULL, 1, '1.00', '关于利润分配的议案', 0, 1, NULL, 1),
 ('M1', 'm2', NULL, 2, '2.00', '关于修改公司章程的议案', 1, 1, NULL, 0),
 ('M1', 'm3', NULL, 3, '3.00', '关于选举董事的议案', 2, 0, 2, 1),
 ('M1', 'm31', 'm3', 4, '3.01', '候选人甲', 2, 1, NULL, 0),
 ('M1', 'm32', 'm3', 5, '3.02', '候选人乙', 2, 1, NULL, 0);
INSERT INTO implication_holder_table (meeting_id, holder_name, certificate_id, a_b_distinguish, attend_cnt, sign, attend_type) VALUES
 ('M1', '张三', 'C1', 0, 6000, 1, 1), ('M1', '李四', 'C2', 0, 2000, 1, 1), ('M1', '王五', 'C3', 0, 1000, 1, 2);
INSERT INTO roster_big_holder_table (meeting_id, holder_name, certificate_id, create_user) VALUES ('M1', '张三', 'C1', 'tester');
INSERT INTO live_net_conflict_manage_table (meeting_id, holder_name, certificate_id, if_live_net, create_user) VALUES ('M1', '王五', 'C3', 1, 'tester');
INSERT INTO holder_vote_detail_table (meeting_id, holder_name, certificate_id, a_b_distinguish, motion_id, holder_account_agree_cnt, holder_account_oppose_cnt, holder_account_waiver_cnt, sum_motion_holder_vote_cnt) VALUES
 ('M1', '张三', 'C1', 0, 'm1', 6000, 0, 0, NULL), ('M1', '李四', 'C2', 0, 'm1', 0, 2000, 0, NULL), ('M1', '王五', 'C3', 0, 'm1', 1000, 0, 0, NULL),
 ('M1', '张三', 'C1', 0, 'm2', 6000, 0, 0, NULL), ('M1', '李四', 'C2', 0, 'm2', 0, 2000, 0, NULL),
 ('M1', '张三', 'C1', 0, 'm31', NULL, NULL, NULL, 6000), ('M1', '李四', 'C2', 0, 'm31', NULL, NULL, NULL, 2000),
 ('M1', '张三', 'C1', 0, 'm32', NULL, NULL, NULL, 6000), ('M1', '李四', 'C2', 0, 'm32', NULL, NULL, NULL, 2000);
INSERT INTO network_vote_info_table (meeting_id, a_network_vote_shares_cnt, a_network_vote_holder_cnt, network_vote_shares_cnt, network_vote_holder_cnt, network_vote_ratio,
 a_min_holder_vote_shares_cnt, a_min_holder_vote_holder_cnt, min_holder_vote_shares_cnt, min_holder_vote_holder_cnt, min_holder_vote_ratio) VALUES ('M1', 2000, 2, 2000, 2, 2, 2000, 2, 2000, 2, 2);
INSERT INTO network_voters_table (meeting_id, holder_name, certificate_id, a_b_distinguish, attend_cnt, voter_identification) VALUES
 ('M1', '王五', 'C3', 0, 1000, 1), ('M1', '赵六', 'C4', 0, 1000, 1);
INSERT INTO motion_net_count_detail_table (meeting_id, motion_id, a_net_agree_cnt, a_net_oppose_cnt, a_net_waiver_cnt, net_min_holder_agree_cnt, net_min_holder_oppose_cnt, net_min_holder_waiver_cnt, all_net_agree_cnt, all_net_oppose_cnt, all_net_waiver_cnt) VALUES
 ('M1', 'm1', 1000, 500, 500, 1000, 500, 500, 1000, 500, 500),
 ('M1', 'm2', 0, 2000, 0, 0, 2000, 0, 0, 2000, 0),
 ('M1', 'm31', 1000, NULL, NULL, 1000, NULL, NULL, 1000, NULL, NULL),
 ('M1', 'm32', 3000, NULL, NULL, 3000, NULL, NULL, 3000, NULL, NULL);");
        }

        [Fact]
        public void MeetingResult_AddsNetToLiveVotes_LessConflictsChosenNet()
        {
            NewMeeting();

            // Traced for 1.00: live agree is 6,000 from C1, because C3's 1,000 drops out through
            // its conflict row marked net. Live oppose is 2,000, and the net adds 1,000/500/500.
            // That gives 7,000/2,500/500, with an effective 8,000 live + 2,000 net = 10,000.
            List<MTGProgressMeetingResultDTO> rows = new MTGProgressMeetingResultService().getMeetingMontionResultInfo();

            MTGProgressMeetingResultDTO m1 = rows.Single(r => r.motion_id == "m1");
            Assert.Equal(new[] { "7000", "2500", "500", "10000" }, new[] { m1.vote_status_yes_cnt, m1.vote_status_no_cnt, m1.vote_status_waive_cnt, m1.effective_vote_cnt });
            // Minority holders: 李四 live and the net votes; 张三 is a big holder.
            Assert.Equal(new[] { "1000", "2500", "500", "4000" }, new[] { m1.min_holder_vote_status_yes_cnt, m1.min_holder_vote_status_no_cnt, m1.min_holder_vote_status_waive_cnt, m1.min_holder_effective_vote_cnt });
            // Cumulative: votes for the candidate; the effective figure counts votes (shares x seats), the ratio base shares.
            MTGProgressMeetingResultDTO m31 = rows.Single(r => r.motion_id == "m31");
            // Worked: 6,000 + 2,000 live + 1,000 net = 9,000 votes; the effective figure is 10,000
            // shares × 2 seats = 20,000; the ratio base stays at 10,000 shares.
            Assert.Equal(new[] { "9000", "20000", "10000" }, new[] { m31.vote_status_yes_cnt, m31.effective_vote_cnt, m31.effective_vote_cnt_compute_ratio });
            // The parent election 3.00 has need_vote 0, and its row carries an empty string
            // instead of a count.
            Assert.Equal("", rows.Single(r => r.motion_id == "m3").vote_status_yes_cnt);
        }

        [Fact]
        public void ExportExcel_WritesSheetsWithFiguresAndPassRules()
        {
            NewMeeting();

            XSSFWorkbook book = ExportExcel();
            // With one share class the export writes exactly these five sheets, in this order.
            Assert.Equal(new[] { "出席及表决情况汇总", "表决结果汇总", "中小股东表决结果", "现场表决结果", "网络表决结果" }, SheetNames(book));
            ISheet sheet = book.GetSheet("表决结果汇总");
            // Ordinary motion passes over 1/2; the special one fails at 60% (under 2/3).
            Assert.Equal(new[] { "1.00", "关于利润分配的议案", "--", "10,000", "7,000", "70.0000%", "2,500", "25.0000%", "500", "5.0000%", "通过" }, Cells(sheet.GetRow(2), 11));
            // 2.00 gets 6,000 live agree and 2,000 net oppose of 10,000 effective, so 60%. Cell 5
            // is the agree ratio and cell 10 the pass result.
            Assert.Equal(new[] { "2.00", "60.0000%", "不通过" }, new[] { Cells(sheet.GetRow(3), 11)[0], Cells(sheet.GetRow(3), 11)[5], Cells(sheet.GetRow(3), 11)[10] });
            // Row 4 holds the unvoted 3.00, so candidate 3.01 is on row 5, with its count in cell
            // 4 and its ratio in cell 5: 9,000 of 10,000 shares gives 90%.
            Assert.Equal(new[] { "3.01", "9,000", "90.0000%" }, new[] { Cells(sheet.GetRow(5), 6)[0], Cells(sheet.GetRow(5), 6)[4], Cells(sheet.GetRow(5), 6)[5] });
        }

        [Fact]
        public void ExportExcel_PassRules_UseTheUnroundedRatio_TwoThirdsIncluded()
        {
            NewMeeting();
            // Live votes only, 30,000,000 shares: 张三 for both motions, 李四 against 1.00 and for 2.00, 王五 against both.
            DBService.ExecuteSql(@"DELETE FROM live_net_conflict_manage_table; DELETE FROM network_voters_table; DELETE FROM motion_net_count_detail_table; DELETE FROM network_vote_info_table;
UPDATE implication_holder_table SET attend_type = 1, attend_cnt = CASE holder_name WHEN '张三' THEN 15000001 WHEN '李四' THEN 4999998 ELSE 10000001 END;
UPDATE holder_vote_detail_table SET holder_account_agree_cnt = 15000001 WHERE holder_name = '张三' AND motion_id IN ('m1', 'm2');
UPDATE holder_vote_detail_table SET holder_account_agree_cnt = 0, holder_account_oppose_cnt = 4999998 WHERE holder_name = '李四' AND motion_id = 'm1';
UPDATE holder_vote_detail_table SET holder_account_agree_cnt = 4999998, holder_account_oppose_cnt = 0 WHERE holder_name = '李四' AND motion_id = 'm2';
INSERT INTO holder_vote_detail_table (meeting_id, holder_name, certificate_id, a_b_distinguish, motion_id, holder_account_agree_cnt, holder_account_oppose_cnt, holder_account_waiver_cnt) VALUES
 ('M1', '王五', 'C3', 0, 'm2', 0, 10000001, 0);
UPDATE holder_vote_detail_table SET holder_account_agree_cnt = 0, holder_account_oppose_cnt = 10000001 WHERE holder_name = '王五' AND motion_id = 'm1';");

            ISheet sheet = ExportExcel().GetSheet("表决结果汇总");
            // 15,000,001 of 30,000,000 is over half though shown as 50.0000%; 19,999,999 is under two thirds though shown as 66.6667%.
            Assert.Equal(new[] { "50.0000%", "通过" }, new[] { Cells(sheet.GetRow(2), 11)[5], Cells(sheet.GetRow(2), 11)[10] });
            // 2.00's agree votes are C1's 15,000,001 plus C2's 4,999,998; C3's 10,000,001 opposes.
            Assert.Equal(new[] { "66.6667%", "不通过" }, new[] { Cells(sheet.GetRow(3), 11)[5], Cells(sheet.GetRow(3), 11)[10] });

            // Exactly two thirds (20,000,000) passes.
            DBService.ExecuteSql(@"UPDATE implication_holder_table SET attend_cnt = attend_cnt + 1 WHERE holder_name = '李四';
UPDATE implication_holder_table SET attend_cnt = attend_cnt - 1 WHERE holder_name = '王五';
UPDATE holder_vote_detail_table SET holder_account_agree_cnt = 4999999 WHERE holder_name = '李四' AND motion_id = 'm2';");
            // Moving one share from C3 to C2 keeps the total at 30,000,000, and raising C2's agree
            // to 4,999,999 makes 2.00 get exactly 20,000,000, two thirds, which must count as
            // passing.
            Assert.Equal("通过", Cells(ExportExcel().GetSheet("表决结果汇总").GetRow(3), 11)[10]);
        }

        [Fact]
        public void ExportExcel_AAndBShares_AddsSheetsPerClass()
        {
            NewMeeting();
            // Set after NewMeeting because NewMeeting writes "0". With "2", ExportExcel adds the
            // six per-class steps.
            Context.a_b_distinguish = "2";
            // Moves C2 to class B in both the holder and the vote rows and gives class B 50,000
            // shares, so each class has votes to report.
            DBService.ExecuteSql(@"UPDATE implication_holder_table SET a_b_distinguish = 1 WHERE holder_name = '李四';
UPDATE holder_vote_detail_table SET a_b_distinguish = 1 WHERE holder_name = '李四';
UPDATE holding_total_info_table SET b_total_cnt = 50000;");

            XSSFWorkbook book = ExportExcel();
            // Five common sheets plus a summary, a live and a net sheet for each of the two
            // classes: 5 + 3 × 2 = 11.
            Assert.Equal(11, book.NumberOfSheets);
            Assert.Equal(new[] { "A股表决结果汇总", "B股表决结果汇总", "A股现场表决结果", "B股现场表决结果", "A股网络表决结果", "B股网络表决结果" }, SheetNames(book).Skip(5));
            // B shares: 李四's 2,000 live shares against motion 1.00, no B net votes.
            Assert.Equal(new[] { "1.00", "关于利润分配的议案", "--", "2,000", "0", "0.0000%", "2,000", "100.0000%" }, Cells(book.GetSheet("B股表决结果汇总").GetRow(2), 8));
        }

        [Fact]
        public void ExportWord_FillsMotionNamesAndFiguresFromTemplate()
        {
            NewMeeting();
            // As the start does: the template source compiled to the .dfw the export loads. Under
            // Mono the path's closing '\' is no separator, so it is pointed at the copied folder.
            string templatePath = Constant.TEMPLATE_PATH;
            // Kept and set back after the export, so later tests see the start's template path
            // again.
            Constant.TEMPLATE_PATH = Path.Combine(TestEnv.BinDir, "Template") + Path.DirectorySeparatorChar;
            string dfw = Constant.TEMPLATE_PATH + "exportWordMeetingResultTemplate.dfw";
            // The template is compiled only when no .dfw exists yet, so it happens once per output
            // folder.
            if (!File.Exists(dfw))
            {
                DocxFactory.WordProcessingCompiler.Compile(Constant.TEMPLATE_PATH + "exportWordMeetingResultTemplate.xml", dfw);
            }
            // Resolves inside the temp working folder that NewMeeting made.
            string path = Path.GetFullPath("result.docx");

            bool exported = new MTGProgressMeetingResultService().exportWordFile(path);
            Constant.TEMPLATE_PATH = templatePath;

            // The collected message-box texts become the failure message, so a failed export shows
            // what it reported.
            Assert.True(exported, string.Join("\n", messages));

            using (WordprocessingDocument doc = WordprocessingDocument.Open(path, false))
            {
                // Each body paragraph's text becomes one entry. The indexes below follow the
                // template's paragraph order; lines[1] is not checked.
                List<string> lines = doc.MainDocumentPart.Document.Body.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Select(p => p.InnerText).ToList();
                Assert.Equal("股东大会表决结果", lines[0]);
                Assert.Equal("1.00、关于利润分配的议案", lines[2]);
                Assert.Contains("同意7,000股，占出席会议有效表决权股份总数的70.0000%；反对2,500股", lines[3]);
                Assert.Contains("中小股东表决情况：", lines[4]);
                // 1,000 minority agree of 4,000 minority effective gives 25%.
                Assert.Contains("同意1,000股，占出席会议中小股东有效表决权股份总数的25.0000%", lines[5]);
                Assert.Contains("3.00、关于选举董事的议案（不表决议案）", lines);
                // The candidate is found by its text because the unvoted 3.00 comes before it. The
                // next paragraph holds its figures: 9,000 of 10,000 shares.
                int candidate = lines.IndexOf("3.01、候选人甲");
                Assert.Contains("获得选举票数9,000票，占出席会议有效表决权股份总数的90.0000%", lines[candidate + 1]);
            }
        }

        [Fact]
        public void OpeningWords_PrintsAttendanceWithChineseNumerals()
        {
            NewMeeting();
            LookOpenWordViewModel viewModel = new LookOpenWordViewModel(new LookOpenWordService());

            viewModel.PrintOpenWordEvent();

            // The first box shown by the print is message I0013.
            Assert.Equal(MessageInfo.getMessageInfo("I0013"), messages[0]);
            // Single fails unless the print wrote exactly one .txt file in the working folder.
            string printed = Directory.GetFiles(".", "*.txt").Select(File.ReadAllText).Single();
            Assert.Contains("2024年第一次临时股东大会", printed);
            // Three signed-in holders with 6,000 + 2,000 + 1,000 = 9,000 shares of 100,000, which
            // is 9.0000%. The counts also appear written out in Chinese numerals.
            Assert.Contains("\t3\t9,000\t玖仟\t100,000\t壹拾万\t9.0000", printed);
        }

        /// <summary>
        /// exportExcelFile(path, window) names a WPF type Mono can't load: its steps are run here
        /// as it runs them, and the written file is read back.
        /// </summary>
        private XSSFWorkbook ExportExcel()
        {
            MTGProgressMeetingResultService service = new MTGProgressMeetingResultService();
            // Each entry is a method name and its argument array. The five common steps take no
            // arguments, hence null, and the steps run in list order.
            List<object[]> steps = new[] { "makeSummaryAttendanceAndVotingData", "makeSummaryVoteResultsData", "makeSmallAndMediumShareholdersVoteResultsData", "makeLiveVoteResultsData", "makeNetVoteResultsData" }
                .Select(name => new object[] { name, null }).ToList();
            if (Context.a_b_distinguish == "2")
            {
                // Each per-class step runs twice, with argument 0 and then 1, which matches the
                // sheet order the A/B test expects.
                foreach (string name in new[] { "makeSummaryVoteResultsByAOrBData", "makeLiveVoteResultsByAOrBData", "makeNetVoteResultsByAOrBData" })
                {
                    steps.Add(new object[] { name, new object[] { 0 } });
                    steps.Add(new object[] { name, new object[] { 1 } });
                }
            }
            // Writing the file must come last, after every sheet's data is made. The full path
            // puts it in the temp working folder.
            steps.Add(new object[] { "exportDataToExcelFile", new object[] { Path.GetFullPath("result.xlsx") } });
            foreach (object[] step in steps)
            {
                // NonPublic in the flags lets private step methods be found. An unknown name makes
                // GetMethod return null, and the call then throws.
                typeof(MTGProgressMeetingResultService).GetMethod((string)step[0], BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(service, (object[])step[1]);
            }
            // The file is read back as written, and the stream is closed once the workbook has
            // loaded.
            using (FileStream stream = File.OpenRead("result.xlsx"))
            {
                return new XSSFWorkbook(stream);
            }
        }

        private static string[] SheetNames(XSSFWorkbook book)
        {
            return Enumerable.Range(0, book.NumberOfSheets).Select(i => book.GetSheetName(i)).ToArray();
        }

        private static string[] Cells(IRow row, int count)
        {
            // Missing cells come back as "", so a row compares cleanly even where the export left
            // cells out.
            return Enumerable.Range(0, count).Select(i => row.GetCell(i) == null ? "" : row.GetCell(i).StringCellValue).ToArray();
        }

        [Fact]
        public void Archive_PostsMeetingBillsAndAttendanceToTheCloud()
        {
            NewMeeting();
            Server cloud = TestEnv.StartCloud(Path.Combine(TestEnv.BinDir, "cloud-data.json"));
            try
            {
                // Built from the seeded motions before the upload data is gathered from the
                // session.
                Context.rootNodeMotion = new MotionTreeNode().createMotionTree("M1");
                // doUploadData's steps, without the titles it sets on the WPF wait dialog.
                MTGProgressUploadService service = new MTGProgressUploadService();
                MTGProgressUploadMeetingDTO meeting = new MTGProgressUploadMeetingDTO();
                List<MTGProgressUploadBillDataDTO> bills = new List<MTGProgressUploadBillDataDTO>();
                MTGProgressUploadAttendMeetingDTO attend = new MTGProgressUploadAttendMeetingDTO();
                // Fills the three objects in place through ref.
                service.getUploadData(ref meeting, ref bills, ref attend);
                string error = "";
                // Each upload returns 0 on success, and all three share one error string.
                Assert.Equal(new[] { 0, 0, 0 }, new[] { service.uploadMeetingInfo(meeting, ref error), service.uploadBillData(bills, ref error), service.uploadAttendMeetingInfo(attend, ref error) });

                // Received keeps requests in arrival order, so the keys follow the three calls.
                Assert.Equal(new[] { "saveHolderAttendMeetingInfo", "saveBillData", "saveAttendMeetingIfo" }, cloud.Received.Select(r => r.Key));
                // Each request's data field is a JSON array; the first item of the meeting upload
                // names M1.
                Assert.Equal("M1", (string)JArray.Parse(cloud.Received[0].Value["data"])[0]["meetingId"]);
                Assert.Contains(JArray.Parse(cloud.Received[1].Value["data"]), b => (string)b["billId"] == "m1");
            }
            finally
            {
                cloud.Stop();
            }
        }
    }
}
