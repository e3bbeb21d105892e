/*
 * Exercises the network-vote flow against a fresh test database: each test builds the meeting
 * through NewMeeting, writes exchange-style DBF detail files through TestFiles.WriteDbf (sometimes
 * zipped), and feeds them to NetDetailImportService. Later tests drive the conflict dialog, the
 * totals-entry service and the detail view on the data that import left behind. Results are
 * checked by reading tables back through Rows, which flattens each row to a pipe-joined string.
 * The class is in the "db" collection, and every test starts by rebuilding the database, so tests
 * do not depend on each other's data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.ViewModels.Dialogs;
using VOCore.Services;
using Xunit;

namespace SolnoLor.Tests
{
    /// <summary>
    /// Network votes: import of the exchange's DBF detail files, live/net conflicts and
    /// the committed totals, totals entry per motion, the per-holder detail.
    /// </summary>
    [Collection("db")]
    public class NetVoteTests
    {
        /// <summary>
        /// The tests show that both the company code in brackets and the share-class letter in the
        /// name are checked. Code 000002 is refused with 3, and at an A-share meeting a B file is
        /// not taken up.
        /// </summary>
        private const string Ordinary = "示例科技(000001)-A-普通议题.xls";
        private const string Cumulative = "示例科技(000001)-A-累计议题.xls";

        /// <summary>
        /// Each entry is name, DBF type (C character, N numeric) and width. The cumulative layout
        /// has no vote-result column and carries the cast shares in 表决股份 instead of 表决数.
        /// </summary>
        private static readonly string[] OrdinaryFields =
            { "股东代码:C:10", "股东姓名:C:40", "股东证件号:C:30", "出席股数:N:18", "表决数:N:18", "议题号:N:6", "子议题号:N:6", "表决结果:C:60", "表决方式:C:20", "表决时间:C:19" };
        private static readonly string[] CumulativeFields =
            { "股东代码:C:10", "股东姓名:C:40", "股东证件号:C:30", "出席股数:N:18", "表决股份:N:18", "议题号:N:6", "子议题号:N:6", "表决方式:C:20", "表决时间:C:19" };

        /// <summary>
        /// Stores each file under its bare name; IsUnicodeText flags the Chinese entry names as
        /// UTF-8. Disposing the stream finishes the archive before its full path is returned.
        /// </summary>
        private static string Zip(string zipName, params string[] files)
        {
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipName)))
            {
                foreach (string file in files)
                {
                    zip.PutNextEntry(new ZipEntry(Path.GetFileName(file)) { IsUnicodeText = true });
                    byte[] bytes = File.ReadAllBytes(file);
                    zip.Write(bytes, 0, bytes.Length);
                }
            }
            return Path.GetFullPath(zipName);
        }

        /// <summary>
        /// An A-share meeting on 2024-06-28: motion 1.00 (ordinary) and 2.00 (cumulative, 2 seats,
        /// candidates 2.01-2.03); 王五 also voted on site.
        /// </summary>
        private static void NewMeeting()
        {
            // Rebuilds the database, then sets the Context values the services read: meeting M1, A
            // shares only.
            TestEnv.NewDatabase();
            Context.currentMeetingID = "M1";
            Context.a_b_distinguish = "0";
            Context.companySimpleName = "示例科技";
            // Motion 2.00 takes no votes itself and has 2 seats, so each holder may cast twice
            // their attended shares across 2.01-2.03. The 100,000 A-share total is the base of the
            // network ratio, and 王五's site vote on m1 is what later clashes with his online vote.
            DBService.ExecuteSql(@"
INSERT INTO meeting_info_table (meeting_id, meeting_name, conven_date) VALUES ('M1', '2024年年度股东大会', '2024-06-28');
INSERT INTO motion_info_table (motion_id, meeting_id, father_motion_id, bill_no_sort, motion_no, motion_name, motion_type, need_vote, select_person_num) VALUES
    ('m1', 'M1', NULL, 1, '1.00', '年度报告', 0, 1, NULL),
    ('m2', 'M1', NULL, 2, '2.00', '选举董事', 2, 0, 2),
    ('m21', 'M1', 'm2', 3, '2.01', '候选人甲', 2, 1, NULL),
    ('m22', 'M1', 'm2', 4, '2.02', '候选人乙', 2, 1, NULL),
    ('m23', 'M1', 'm2', 5, '2.03', '候选人丙', 2, 1, NULL);
INSERT INTO holding_total_info_table (meeting_id, a_total_cnt, b_total_cnt) VALUES ('M1', 100000, 0);
INSERT INTO merge_holding_info_table (meeting_id, holder_name, certificate_id, a_b_distinguish, holding_cnt) VALUES ('M1', '王五', '110101198001010033', 0, 2000);
INSERT INTO implication_holder_table (meeting_id, holder_name, certificate_id, a_b_distinguish, attend_cnt, sign, attend_type, create_user)
    VALUES ('M1', '王五', '110101198001010033', 0, 2000, 1, 1, 'tester');
INSERT INTO holder_vote_detail_table (meeting_id, holder_name, certificate_id, a_b_distinguish, motion_id, vote_status, sum_motion_holder_vote_cnt, create_user)
    VALUES ('M1', '王五', '110101198001010033', 0, 'm1', 1, 2000, 'tester');");
            // The motion tree is built only after the motions are inserted, because it is read
            // from the database.
            Context.rootNodeMotion = new MotionTreeNode().createMotionTree("M1");
        }

        /// <summary>
        /// Values follow the OrdinaryFields order. Passing a null result drops that column, so the
        /// same helper also fills CumulativeFields rows. The assertions show issue 1000 with sub 0
        /// landing on m1, and subs 2010 and 2020 landing on m21 and m22.
        /// </summary>
        private static string[] Row(string code, string name, string attend, string count, string issue, string sub, string result, string mode, string time)
        {
            // The certificate number is derived from the code, so each code gets a distinct
            // number.
            List<string> row = new List<string> { code, name, "1101011980010100" + code.Substring(2), attend, count, issue, sub };
            if (result != null)
            {
                row.Add(result);
            }
            row.Add(mode);
            row.Add(time);
            return row.ToArray();
        }

        /// <summary>
        /// 张三 votes 1.00 twice in two modes (the later is invalid), 李四 votes as a collection
        /// account and over-casts on 2.00, 王五 votes 1.00 on line as well as on site.
        /// </summary>
        private static int ImportSample()
        {
            // Expected outcome: 张三's cumulative 1,500 + 500 = 2,000 fits his 2 × 1,000 limit,
            // while 李四's 600 + 600 = 1,200 exceeds 2 × 500.
            NewMeeting();
            string ordinary = TestFiles.WriteDbf(Ordinary, OrdinaryFields,
                Row("A011", "张三", "1000", "1000", "1000", "0", "同意", "互联网投票", "2024-06-27 10:15:30"),
                Row("A011", "张三", "1000", "1000", "1000", "0", "反对", "交易系统投票", "2024-06-27 10:20:00"),
                Row("A022", "李四", "500", "500", "1000", "0", "同意300股反对200股", "交易系统投票", "2024-06-27 11:00:00"),
                Row("A033", "王五", "2000", "2000", "1000", "0", "反对", "互联网投票", "2024-06-27 12:00:00"));
            string cumulative = TestFiles.WriteDbf(Cumulative, CumulativeFields,
                Row("A011", "张三", "1000", "1500", "2000", "2010", null, "互联网投票", "2024-06-27 10:16:00"),
                Row("A011", "张三", "1000", "500", "2000", "2020", null, "互联网投票", "2024-06-27 10:16:00"),
                Row("A022", "李四", "500", "600", "2000", "2010", null, "交易系统投票", "2024-06-27 11:01:00"),
                Row("A022", "李四", "500", "600", "2000", "2020", null, "交易系统投票", "2024-06-27 11:01:00"));
            string zip = Zip("网络投票.zip", ordinary, cumulative);
            // The loose DBFs are removed, so the import can only read them out of the archive.
            File.Delete(ordinary);
            File.Delete(cumulative);
            return Import(zip);
        }

        /// <summary>
        /// Returns the import's status code: 0 on success, and 3, 4 and 5 for the refusals tested
        /// below. The share and conflict lists it fills are discarded.
        /// </summary>
        private static int Import(params string[] files)
        {
            List<MTGProgressNetDetailImportShareDTO> shares = null;
            List<NetDetailImportConflictDTO> conflicts = null;
            return new NetDetailImportService().ImportMain(new DBFImportService(), files.ToList(), ref shares, ref conflicts);
        }

        private static List<string> Rows(string sql)
        {
            // string.Join renders DBNull as empty text, so an unset column appears as nothing
            // after its separator, as in "王五|".
            return DBService.Query(sql).Tables[0].Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToList();
        }

        [Fact]
        public void ImportMain_ZipOfDbfFiles_StoresDetailWithInvalidAndRepairTicketsAndConflicts()
        {
            Assert.Equal(0, ImportSample());

            // Reason 0 marks 张三's second record in another mode. Reason 2 marks 李四's over-cast,
            // which invalidates both of his candidate votes.
            Assert.Equal(new[] { "m1|张三|0", "m21|李四|2", "m22|李四|2" },
                Rows("SELECT motion_id, holder_name, invalid_ticket_reason FROM net_vote_detail_table WHERE if_invalid_ticket = 1 ORDER BY motion_id"));
            // Repair tickets fill the candidates a holder left unvoted: 2.03 for everyone, and all
            // three for 王五, who sent no cumulative records; 王五's m23 row also appears in this
            // list.
            Assert.Equal(new[] { "m21|王五", "m22|王五", "m23|张三", "m23|李四", "m23|王五" },
                Rows("SELECT motion_id, holder_name FROM net_vote_detail_table WHERE if_repair_ticket = 1 ORDER BY motion_id, holder_name"));
            // The collection-account text "同意300股反对200股" splits into 300 agree and 200 oppose,
            // which together use all 500 attended shares, so nothing is left as non-vote.
            Assert.Equal(new[] { "李四|300|200|0" },
                Rows("SELECT holder_name, collection_account_agree_cnt, collection_account_oppose_cnt, non_vote_cnt FROM net_vote_detail_table WHERE if_collection_account = 1 AND motion_id = 'm1'"));
            // The conflict row starts with if_live_net unset; the choice is made later in the
            // conflict dialog.
            Assert.Equal(new[] { "王五|" }, Rows("SELECT holder_name, if_live_net FROM live_net_conflict_manage_table"));
            // One voter row for each of the three holders in the sample.
            Assert.Equal(3, Rows("SELECT * FROM network_voters_table").Count);
        }

        [Fact]
        public void ImportMain_CandidateVotedTwiceInOneMode_MergedSharesCountTowardsTheCumulativeLimit()
        {
            NewMeeting();
            // 赵六 may cast 2 x 1,000; his two same-mode records for 2.01 merge into 2,400.
            Assert.Equal(0, Import(TestFiles.WriteDbf(Cumulative, CumulativeFields,
                Row("A044", "赵六", "1000", "1200", "2000", "2010", null, "互联网投票", "2024-06-27 10:16:00"),
                Row("A044", "赵六", "1000", "1200", "2000", "2010", null, "互联网投票", "2024-06-27 10:17:00"))));

            // The merged 2,400 exceeds 2 × 1,000, so it is invalid with the same reason 2 as 李四's
            // over-cast, and the merged count is kept in collection_account_agree_cnt.
            Assert.Equal(new[] { "m21|赵六|2400|2" },
                Rows("SELECT motion_id, holder_name, collection_account_agree_cnt, invalid_ticket_reason FROM net_vote_detail_table WHERE if_invalid_ticket = 1"));
        }

        [Fact]
        public void ImportMain_RefusesWrongCompanyCodeMissingColumnAndLiveVotes()
        {
            NewMeeting();
            string[] row = Row("A011", "张三", "1000", "1000", "1000", "0", "同意", "互联网投票", "2024-06-27 10:15:30");

            Assert.Equal(3, Import(TestFiles.WriteDbf("示例科技(000002)-A-普通议题.xls", OrdinaryFields, row)));
            // Drops the result column together with its value, so the row still lines up with the
            // remaining fields.
            Assert.Equal(4, Import(TestFiles.WriteDbf(Ordinary, OrdinaryFields.Where(f => !f.StartsWith("表决结果")).ToArray(),
                row.Where(v => v != "同意").ToArray())));
            // Index 8 is the voting mode. An on-site mode inside a network file is refused with 5.
            row[8] = "现场投票";
            Assert.Equal(5, Import(TestFiles.WriteDbf(Ordinary, OrdinaryFields, row)));
            // None of the three refused imports leaves any detail rows behind.
            Assert.Empty(Rows("SELECT * FROM net_vote_detail_table"));
        }

        /// <summary>
        /// The file dialog answering with the given paths.
        /// </summary>
        private class PickFiles : IDialogService
        {
            private readonly List<string> files;
            public PickFiles(params string[] files) { this.files = files.ToList(); }
            /// <summary>
            /// Only the multi-file dialog answers; the other dialogs return null.
            /// </summary>
            public List<string> ExecuteMultiFileDialog(object owner, string extFilter) { return files; }
            public string ExecuteSingleFileDialog(object owner, string extFilter) { return null; }
            public string SaveSingleFileDialog(object owner, string extFilter, string meetingName) { return null; }
            public string SaveWordFileDialog(object owner, string extFilter, string meetingName) { return null; }
        }

        [Fact]
        public void SetFileUrlList_AShareMeeting_StopsAtBShareFiles()
        {
            NewMeeting();
            List<string> urls = new List<string>();
            ObservableCollection<MTGProgressNetDetailFileInfoDTO> grid = new ObservableCollection<MTGProgressNetDetailFileInfoDTO>();
            // Status 0 even though the B file is left out.
            Assert.Equal(0, new NetDetailImportService().setFileUrlList(new PickFiles(Ordinary, "示例科技(000001)-B-普通议题.xls"), ref urls, ref grid));
            Assert.Equal(new[] { Ordinary }, urls);
        }

        [Fact]
        public void ConflictChoice_UnsetThenNet_CommitsNetworkAndMotionTotals()
        {
            ImportSample();
            VotingChannelsConflictChooseViewModel vm = new VotingChannelsConflictChooseViewModel();
            vm.Initializing("import");
            // No conflict has been chosen yet.
            Assert.Equal(0, vm.Selected_Index);
            vm.textBoxText = "李四";
            vm.SearchCommand.Execute(null);
            Assert.True(vm.importSuccessfulInfoList.Count > 0 && vm.importSuccessfulInfoList.All(t => t.holder_name == "李四"));
            // Filtering the expired list by the repeat-vote reason leaves only 张三's second record.
            vm.invalidTicketReasonInfoList = new List<string> { "重复投票" };
            Assert.Equal("张三", vm.importExpiredInfoList.Single().holder_name);

            VotingChannelsConflictChooseService service = new VotingChannelsConflictChooseService();
            // A null list gives 1. Once the single conflict is set to "1" (net), the check passes
            // with 0.
            Assert.Equal(1, service.allSelectedCheck(null));

            ObservableCollection<VotingChannelsConflictChooseMainDTO> conflicts = new VotingChannelsConflictChooseMainService().getVotingChannelsConflictChooseListFromDB();
            conflicts.Single().if_live_net = "1";
            Assert.Equal(0, service.allSelectedCheck(conflicts));
            // The network summary is written first, then the per-motion totals.
            service.submitNetworkVoteInfo();
            service.submitMotionNetCountDetail();

            // 1,000 + 500 + 2,000 attended shares from 3 holders; 3,500 / 100,000 × 100 = 3.5.
            Assert.Equal(new[] { "3500|3|3.5" },
                Rows("SELECT network_vote_shares_cnt, network_vote_holder_cnt, network_vote_ratio FROM network_vote_info_table"));
            // m1 agree 1,300 = 张三 1,000 + 李四 300, and oppose 2,200 = 李四 200 + 王五 2,000, counted
            // because the net was chosen. m21 and m22 hold only 张三's valid 1,500 and 500, since
            // 李四's votes are invalid.
            Assert.Equal(new[] { "m1|1300|2200", "m21|1500|0", "m22|500|0", "m23|0|0" },
                Rows("SELECT motion_id, all_net_agree_cnt, all_net_oppose_cnt FROM motion_net_count_detail_table ORDER BY motion_id"));
        }

        [Fact]
        public void VoteTotalNetInput_RefusesTotalsOverNetShares_SavesValidOnes()
        {
            NewMeeting();
            List<string> shown = new List<string>();
            // Replaces the message box with a recorder that always answers OK, so no dialog opens
            // and the shown text can be asserted.
            Utility.MessageBoxHandler = (message, button, texts) => { shown.Add(message); return VOUI.Controls.MessageBoxResult.OK; };
            MTGProgressNetworkVoteParamDTO param = new MTGProgressNetworkVoteParamDTO
            {
                meeting_id = "M1", motion_id = "m1", motion_no = "1.00", motion_name = "年度报告", motion_type = "0",
                network_vote_shares_cnt = "3000", a_network_vote_shares_cnt = "3000", min_holder_vote_shares_cnt = "3000", a_min_holder_vote_shares_cnt = "3000",
            };
            VoteTotalNetInputService service = new VoteTotalNetInputService();
            VoteTotalNetInputDTO dto = null;
            service.setVoteTotalNetInitialize(param, ref dto);

            dto.all_net_agree_cnt = "2500";
            dto.all_net_oppose_cnt = "600";
            // The edited totals are passed through updateVoteTotalNetInitialize before each save
            // attempt.
            service.updateVoteTotalNetInitialize(param, ref dto);
            // 2,500 + 600 = 3,100 exceeds the 3,000 network shares, so the save returns 1, shows
            // E0016 and writes nothing.
            Assert.Equal(1, service.setVoteTotalInputInfo(dto, param));
            Assert.Equal(MessageInfo.getMessageInfo("E0016"), shown.Single());
            Assert.Empty(Rows("SELECT * FROM motion_net_count_detail_table"));

            dto.all_net_oppose_cnt = "500";
            service.updateVoteTotalNetInitialize(param, ref dto);
            // 2,500 + 500 equals the 3,000 limit and is saved. At an A-share-only meeting the A
            // columns and the all-share columns carry the same numbers.
            Assert.NotEqual(1, service.setVoteTotalInputInfo(dto, param));
            Assert.Equal(new[] { "2500|500|2500|500" },
                Rows("SELECT a_net_agree_cnt, a_net_oppose_cnt, all_net_agree_cnt, all_net_oppose_cnt FROM motion_net_count_detail_table WHERE motion_id = 'm1'"));
        }

        [Fact]
        public void NetVoteDetail_ListsMotionVotesAndFiltersByStatus()
        {
            ImportSample();
            // Every live/net conflict is resolved in favour of the network vote.
            DBService.ExecuteSql("UPDATE live_net_conflict_manage_table SET if_live_net = 1");
            NetVoteDetailViewModel vm = new NetVoteDetailViewModel(new NetVoteDetailService());
            vm.Initializing(new NetVoteDetailDTO { meeting_id = "M1", motion_id = "m1", a_b_distinguish = "0" });
            Assert.Equal(3, vm.disVoteDetailDTOList.Count);

            vm.SelectedItemList = new List<string> { "以网络为准的表决票" };
            // The net-prevails filter leaves only 王五, the one holder who voted both on site and
            // online.
            Assert.Equal("王五", vm.disVoteDetailDTOList.Single().holder_name);
        }
    }
}
