/*
 * Runs the on-site voting services against a new database for each test: the constructor seeds
 * meeting M1 with six motions, three holders and a proxy, and sets the static Context fields those
 * services read. The constructor also replaces Utility.MessageBoxHandler, so every prompt is
 * recorded in _messages and answered without a user. Most tests first call SaveTicket to store
 * 张三's paper ticket in holder_vote_detail_table, then read the result back through a service, a
 * DAO, a view model, raw SQL or a written file. Context and the handler are static, so each test
 * depends on the constructor running first. xUnit builds a new instance for each test, and the
 * "db" collection keeps these tests from running in parallel with the rest of that collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Services.MTGInfo;
using SolnoLor.Business.Services.MTGProgress;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.ViewModels.MTGProgress;
using Unity;
using VOCore.Services;
using VOUI.Controls;
using Xunit;

namespace SolnoLor.Tests
{
    /// <summary>
    /// On-site jobs: printing, paper vote entry, live and overall totals.
    /// </summary>
    [Collection("db")]
    public class VoteInputTests
    {
        /// <summary>
        /// Meeting id passed to the services; it must equal the 'M1' literal written into every
        /// seeded row.
        /// </summary>
        private const string M = "M1";

        /// <summary>
        /// Prompt texts in the order they were shown; tests check the Single or Last entry after an
        /// action.
        /// </summary>
        private readonly List<string> _messages = new List<string>();

        /// <summary>
        /// Meeting M1 (A shares, 100,000 issued): motion 1 ordinary, 2 and 3 mutex, 4 cumulative
        /// electing 2 of 4.01/4.02. 张三 attends in person (1,000), 李四 by proxy (2,500), 王五 not.
        /// Prompts are recorded and answered Yes (or closed, for OK boxes).
        /// </summary>
        public VoteInputTests()
        {
            // Must run before any Exec, since all the seed rows go into the database created here.
            TestEnv.NewDatabase();
            // OK boxes get Close and all other prompts get Yes, so a confirmation lets the action
            // go ahead; the collective-flag test depends on that Yes.
            Utility.MessageBoxHandler = (message, button, texts) =>
            {
                _messages.Add(message);
                return button == MessageBoxButton.OK ? MessageBoxResult.Close : MessageBoxResult.Yes;
            };
            // Static state the services read instead of taking parameters; it has to be set before
            // any service is built.
            Context.currentMeetingID = M;
            Context.currentMeetingProcess = Constant.MEETING_PROCESS.VOTE_INPUT;
            Context.a_b_distinguish = "0";
            Context.a_code = "600001";
            Context.companyfullname = "示例股份有限公司";
            // The export test expects the file name sse2vote_20261220_600001.txt, which combines
            // this date with a_code.
            Context.meetinginfo[M] = new meetingInfoEntity { meeting_id = M, meeting_name = "临时股东大会", conven_date = "2026-12-20" };
            Exec("INSERT INTO meeting_info_table (meeting_id, meeting_name, conven_date) VALUES ('M1', '临时股东大会', '2026-12-20')");
            // Only A shares are issued (b_total_cnt 0), which matches a_b_distinguish "0" above.
            Exec("INSERT INTO holding_total_info_table (meeting_id, a_total_cnt, b_total_cnt) VALUES ('M1', 100000, 0)");
            // bill_no_sort fixes the order 1, 2, 3, 4, 4.01, 4.02; the index-based edits in
            // SaveTicket depend on it. Motions b and c carry the mutex flag, d is the cumulative
            // parent with select_person_num 2, and d1 and d2 hang under it through
            // father_motion_id.
            Exec(@"INSERT INTO motion_info_table (meeting_id, motion_id, father_motion_id, bill_no_sort, motion_no, motion_name, motion_type, need_vote, mutex_motion, select_person_num) VALUES
                ('M1', 'a', NULL, 1, '1', '利润分配', 0, 1, 0, 0), ('M1', 'b', NULL, 2, '2', '方案甲', 0, 1, 1, 0),
                ('M1', 'c', NULL, 3, '3', '方案乙', 0, 1, 1, 0), ('M1', 'd', NULL, 4, '4', '选举董事', 2, 1, 0, 2),
                ('M1', 'd1', 'd', 5, '4.01', '董事甲', 2, 1, 0, 0), ('M1', 'd2', 'd', 6, '4.02', '董事乙', 2, 1, 0, 0)");
            // Puts b and c in one mutex group, so a ticket that agrees to both is refused.
            Exec("INSERT INTO mutex_motion_table (meeting_id, group_id, motion_id) VALUES ('M1', 'G1', 'b'), ('M1', 'G1', 'c')");
            // 张三 (attend_type 1) and 李四 (attend_type 2) both attend, giving 3,500 attending shares
            // over 2 holders. 王五 has attend_cnt 0 and sign 0, so he is left out of the vote entry
            // list and the one-key agree.
            Exec(@"INSERT INTO implication_holder_table (meeting_id, holder_name, certificate_id, a_b_distinguish, if_collection_account, min_security_account, holding_cnt, attend_cnt, sign, attend_type, vote_id) VALUES
                ('M1', '张三', '110101', 0, 0, 'A001', 1000, 1000, 1, 1, '1'), ('M1', '李四', '110102', 0, 0, 'A002', 2500, 2500, 1, 2, '2'),
                ('M1', '王五', '110103', 0, 0, 'A003', 800, 0, 0, 0, NULL)");
            // Proxy 赵六 for 李四; the name and certificate end each line of 李四's printed ticket.
            Exec("INSERT INTO mandatary_info_table (mandatary_id, holder_name, certificate_id, a_b_distinguish, meeting_id, mandatary_name, mandatary_certificate) VALUES (1, '李四', '110102', 0, 'M1', '赵六', '110109')");
            // Built from the motion rows, so it must follow the inserts. It is not rebuilt when a
            // test deletes motions later.
            Context.rootNodeMotion = new MotionTreeNode().createMotionTree(M);
        }

        private static void Exec(string sql)
        {
            DBService.ExecuteSql(sql);
        }

        /// <summary>
        /// Search key used by the ticket dialog service: holder name, certificate and the A-share
        /// flag 0.
        /// </summary>
        private static MTGProgressVoteInputDTO Holder(string name, string certificate)
        {
            return new MTGProgressVoteInputDTO { holder_name = name, certificate_id = certificate, a_b_distinguish = 0, a_b_distinguish_name = "A股" };
        }

        /// <summary>
        /// Enters 张三's ticket through the ticket dialog's service: 1 agree, 2 agree, 3 oppose,
        /// 4.01 1,200 and 4.02 800 votes.
        /// </summary>
        private static void SaveTicket()
        {
            // getHolderInfo fills holder and getMotionList then fills one row per motion in bill
            // order. Index 3 is the cumulative parent, which is left untouched, and 4 and 5 are
            // 4.01 and 4.02.
            VoteTicketInputService service = new VoteTicketInputService();
            MTGProgressVoteInputDTO param = Holder("张三", "110101");
            param.meeting_id = M;
            VoteTicketInputDTO holder = null;
            ObservableCollection<VoteTicketInputDTO> motions = null;
            string warning = null, image = null;
            service.getHolderInfo(ref holder, param);
            service.getMotionList(ref motions, param, ref holder);
            // Vote_status 1 records agree and 0 records oppose; the export writes that 0 as
            // direction 2.
            motions[0].Vote_status = 1;
            motions[1].Vote_status = 1;
            motions[2].Vote_status = 0;
            // 1,200 + 800 = 2,000, exactly 1,000 shares × 2 seats, so the cumulative limit is met
            // and not exceeded.
            motions[4].Sum_motion_holder_vote_cnt = "1200";
            motions[5].Sum_motion_holder_vote_cnt = "800";
            // A result of 0 means the ticket was stored. Any other value fails the calling test
            // here, before its own assertions.
            Assert.Equal(0, service.saveMotionInfo(ref motions, ref holder, param, ref warning, ref image));
        }

        [Fact]
        public void SignTables_ListSignedHoldersAndDirectorsUnderTheMeetingName()
        {
            // Director row; its holding and ratio come from the merge_holding row inserted next,
            // matched on the same name and certificate.
            Exec("INSERT INTO directors_info_table (meeting_id, directors_id, number_id, directors_name, certificate_id, directors_position) VALUES ('M1', '1', 1, '张三', '110101', '董事长')");
            Exec("INSERT INTO merge_holding_info_table (meeting_id, holder_name, certificate_id, a_b_distinguish, holding_cnt, holding_cnt_ratio) VALUES ('M1', '张三', '110101', 0, 1000, 1.0)");

            // Read from meeting_info_table through the seeded meeting name.
            Assert.Equal("临时股东大会", ComGetPrintInfoServices.getMeetingName());
            // The sign list holds all three holders, including 王五 who did not attend. The rows are
            // sorted as strings because their order is not fixed, which puts "800" after "2,500".
            Assert.Equal(new[] { "1,000", "2,500", "800" }, new MTGInfoAttendRegisterFinishService().getSignHolderDatas().Select(row => row.holding_cnt_report).OrderBy(s => s));
            var director = new MTGProgressLiveSignService().getDirectorDatas().Single();
            // Holding 1000 and ratio 1.0 from merge_holding_info_table come back formatted as
            // "1,000" and "1.00%".
            Assert.Equal(new[] { "张三", "1,000", "1.00%" }, new[] { director.directors_name, director.holding_cnt, director.holding_cnt_ratio });
        }

        [Fact]
        public void VoteTickets_FilledAndBlankTicketsGoToThePrinterPerMotion()
        {
            PrintBlankVoteTicketsViewModel printer = new PrintBlankVoteTicketsViewModel();
            // The print output is read back from a text file named after this title, "Ticket
            // Printer.txt".
            printer.Initializing("Ticket Printer", ComGetPrintInfoServices.getMutexMotionInfo(), ComGetPrintInfoServices.getVoteDataList(), true, null);

            // Prints the filled ticket for 李四 (account A002, 2,500 shares), and the next call
            // prints the blank set.
            printer.printVoteTicketReport("李四", "110102", "A002", "2,500", "0");
            printer.printBlankVoteTicketReport();

            string[] lines = File.ReadAllLines("Ticket Printer.txt");
            string[] filled = lines.Where(line => line.StartsWith("示例股份有限公司\t临时股东大会\t李四\t")).ToArray();
            // Six lines, one per motion row, including the cumulative parent 4 and its two
            // candidates.
            Assert.Equal(6, filled.Length);
            Assert.Contains("\t2,500\t4\t选举董事\t是\t累计议案\t应选2人\t2,3\t", filled[3]);
            Assert.EndsWith("\t2\t\t赵六\t110109", filled[3]);
            Assert.Contains("\t2\t方案甲\t是\t普通议案\t\t2,3\t", filled[1]);
            // Motion 2 is tagged 互斥议案 from its mutex flag, and the line still ends with the
            // proxy's name and certificate.
            Assert.EndsWith("\t互斥议案\t赵六\t110109", filled[1]);
            // Blank tickets also give six lines, with the holder fields left empty.
            Assert.Equal(6, lines.Count(line => line.StartsWith("示例股份有限公司\t临时股东大会\t\t\t\t\t")));
            // One report line per print call, each naming the same .rpt layout.
            Assert.Equal(2, lines.Count(line => line.StartsWith("report: ") && line.EndsWith("MTGProgressVoteTicketReport.rpt")));
        }

        [Fact]
        public void VoteInputScreen_TotalsAndAttendingHoldersWithSearch()
        {
            SaveTicket();
            MTGProgressVoteInputService service = new MTGProgressVoteInputService();
            ObservableCollection<MTGProgressVoteInputDTO> totals = null, holders = null;

            service.getTotalInfo(ref totals);
            service.getVoteInputHolderList(ref holders, "");

            MTGProgressVoteInputDTO total = totals.Single();
            // 3,500 = 1,000 + 2,500 attending shares over 2 holders. Only 张三's ticket is saved, so
            // 1,000 ticket shares from 1 person.
            Assert.Equal(new[] { "3,500", "2", "1,000", "1" }, new[] { total.total_cnt, total.attend_total_account, total.ticket_total_cnt, total.ticket_person_cnt });
            Assert.Equal(new[] { "张三", "李四" }, holders.Select(h => h.holder_name));
            // vote_cnt_flag is 1 for the holder who already has stored votes and 0 for 李四.
            Assert.Equal(new long[] { 1, 0 }, holders.Select(h => h.vote_cnt_flag));
            // The search text also matches a security account, not only a name.
            service.getVoteInputHolderList(ref holders, "A002");
            Assert.Equal("李四", holders.Single().holder_name);
        }

        [Fact]
        public void PaperTicket_RefusesCumulativeOverTheLimitAndTwoMutexAgrees_ThenSaves()
        {
            VoteTicketInputService service = new VoteTicketInputService();
            MTGProgressVoteInputDTO param = Holder("张三", "110101");
            param.meeting_id = M;
            VoteTicketInputDTO holder = null;
            ObservableCollection<VoteTicketInputDTO> motions = null;
            string warning = null, image = null;
            Assert.Equal(0, service.getHolderInfo(ref holder, param));
            Assert.Equal(0, service.getMotionList(ref motions, param, ref holder));
            // 1,000 shares × 2 seats = 2,000 votes left to spread over 4.01 and 4.02.
            Assert.Equal("剩余票数：2,000", motions[3].SurplusCnt);

            motions[0].Vote_status = 1;
            motions[1].Vote_status = 1;
            motions[2].Vote_status = 1;
            motions[4].Sum_motion_holder_vote_cnt = "1500";
            motions[5].Sum_motion_holder_vote_cnt = "600";
            // Two errors together: 1,500 + 600 = 2,100 goes over 2,000, and b and c are both
            // agreed. The save returns 2 and the flags below mark the rows the service chose.
            Assert.Equal(2, service.saveMotionInfo(ref motions, ref holder, param, ref warning, ref image));
            Assert.Equal(new[] { true, false, false, true, false, false }, motions.Select(m => m.WarningFalg));
            Assert.True(Utility.JudgeDs(DBService.Query("SELECT * FROM holder_vote_detail_table")));

            // Setting c to oppose clears the mutex conflict, and 1,500 + 500 = 2,000 now equals
            // the limit, so the save returns 0.
            motions[2].Vote_status = 0;
            motions[5].Sum_motion_holder_vote_cnt = "500";
            warning = null;
            Assert.Equal(0, service.saveMotionInfo(ref motions, ref holder, param, ref warning, ref image));
            var saved = DBService.Query("SELECT motion_id, vote_status, sum_motion_holder_vote_cnt, security_account FROM holder_vote_detail_table ORDER BY motion_id").Tables[0].Rows;
            // Non-cumulative rows keep a count of 0. Cumulative rows, parent d included, have an
            // empty vote_status and carry the count, with the parent at 0.
            Assert.Equal("a:1:0 b:1:0 c:0:0 d::0 d1::1500 d2::500", string.Join(" ", saved.Cast<System.Data.DataRow>().Select(r => r[0] + ":" + r[1] + ":" + r[2])));
            // The security account is copied from the holder, not entered on the ticket.
            Assert.Equal("A001", saved[0]["security_account"]);
        }

        [Fact]
        public void OneKeyAgree_RefusedWithSpecialMotions_ElseEveryAttendingHolderAgreesToEveryMotion()
        {
            MTGProgressVoteInputService service = new MTGProgressVoteInputService();
            ObservableCollection<MTGProgressVoteInputDTO> holders = null;
            service.getVoteInputHolderList(ref holders, "");

            // The seeded meeting has mutex and cumulative motions, so the first call only shows
            // I0037 and stores no votes.
            service.oneKeyAgreement(ref holders);
            Assert.Equal(MessageInfo.getMessageInfo("I0037"), _messages.Single());

            // Leaves only ordinary motion a. The holder list loaded earlier is reused, so 王五 is
            // still not included.
            Exec("DELETE FROM motion_info_table WHERE motion_id <> 'a'");
            service.oneKeyAgreement(ref holders);
            Assert.Equal(MessageInfo.getMessageInfo("I0038"), _messages.Last());
            var rows = DBService.Query("SELECT holder_name, vote_status FROM holder_vote_detail_table WHERE motion_id = 'a' ORDER BY holder_name").Tables[0].Rows;
            Assert.Contains(rows.Cast<System.Data.DataRow>(), r => r[0].Equals("张三") && r[1].ToString() == "1");
            Assert.Contains(rows.Cast<System.Data.DataRow>(), r => r[0].Equals("李四") && r[1].ToString() == "1");
            Assert.DoesNotContain(rows.Cast<System.Data.DataRow>(), r => r[0].Equals("王五"));
        }

        [Fact]
        public void CollectiveFlag_SetAndUnsetDropTheHoldersVotes()
        {
            SaveTicket();
            MTGProgressVoteInputService service = new MTGProgressVoteInputService();
            // At this point 张三 has a saved ticket and a flag of 0.
            Assert.True(service.getCollectionStatus("张三", "110101", "0"));

            // By the test's name, setting the flag also drops 张三's votes.
            service.UpdateCollectionStatus("张三", "110101", "0", 1);
            Assert.Equal(1L, System.Convert.ToInt64(DBService.GetSingle("SELECT if_collection_account FROM implication_holder_table WHERE holder_name = '张三'")));
            Assert.False(service.getCollectionStatus("张三", "110101", "0"));

            service.UpdateCollectionStatus("张三", "110101", "0", 0);
            Assert.Equal(0L, System.Convert.ToInt64(DBService.GetSingle("SELECT if_collection_account FROM implication_holder_table WHERE holder_name = '张三'")));

            // Unset on a collective account with votes asks Q0020; Yes means it stays collective.
            SaveTicket();
            // The flag is set in SQL rather than through the service, so the votes just saved stay
            // in place.
            Exec("UPDATE implication_holder_table SET if_collection_account = 1 WHERE holder_name = '张三'");
            MTGProgressVoteInputViewModel vm = new MTGProgressVoteInputViewModel(service);
            // The DataGrid only carries the selected row, and the command reads that row from it.
            vm.UnSetAsCollectionVoterCmd.Execute(new System.Windows.Controls.DataGrid { SelectedItem = vm.HolderList.First(h => h.holder_name == "张三") });
            Assert.Equal(MessageInfo.getMessageInfo("Q0020"), _messages.Last());
            Assert.Equal(1L, System.Convert.ToInt64(DBService.GetSingle("SELECT if_collection_account FROM implication_holder_table WHERE holder_name = '张三'")));
            // The result is true while the flag is 1, but it was false after the service set the
            // flag; the difference is that here votes were saved after the flag was set.
            Assert.True(service.getCollectionStatus("张三", "110101", "0"));
        }

        [Fact]
        public void ExportSse2vote_OneLinePerVoteDirectionOrCumulativeCount()
        {
            SaveTicket();

            // Returns the written file paths, and exactly one is expected for this meeting.
            string file = new MTGProgressVoteInputService().exportLiveVoteDetailsFile(M).Single();

            Assert.EndsWith("sse2vote_20261220_600001.txt", file);
            // Each line is code|motion_no|account|value. Agree is written as 1 and oppose as 2,
            // the candidates carry their vote counts, and the cumulative parent 4 gets no line.
            Assert.Equal(new[] { "600001|1|A001|1", "600001|2|A001|1", "600001|3|A001|2", "600001|4.01|A001|1200", "600001|4.02|A001|800" }, File.ReadAllLines(file));
        }

        [Fact]
        public void FinishVoteInput_StopsOnAHolderWithNoVotesOrVotesForOnlySomeMotions()
        {
            MTGProgressVoteInputService service = new MTGProgressVoteInputService();
            SaveTicket();
            // 李四 attends but has no votes at all, so the check returns -1.
            Assert.Equal(-1, service.checkVoteInputHolder());

            Exec("INSERT INTO holder_vote_detail_table (meeting_id, holder_name, certificate_id, a_b_distinguish, security_account, motion_id, vote_status, if_collection_account) VALUES ('M1', '李四', '110102', 0, 'A002', 'a', 2, 0)");
            // 李四 now has a vote for motion a only, so it is still -1.
            Assert.Equal(-1, service.checkVoteInputHolder());

            Exec(@"INSERT INTO holder_vote_detail_table (meeting_id, holder_name, certificate_id, a_b_distinguish, security_account, motion_id, vote_status, if_collection_account) VALUES
                ('M1', '李四', '110102', 0, 'A002', 'b', 2, 0), ('M1', '李四', '110102', 0, 'A002', 'c', 2, 0), ('M1', '李四', '110102', 0, 'A002', 'd', NULL, 0),
                ('M1', '李四', '110102', 0, 'A002', 'd1', NULL, 0), ('M1', '李四', '110102', 0, 'A002', 'd2', NULL, 0)");
            // 0 once 李四 has a row for each of the six motions, even with NULL status on the
            // cumulative rows. 王五 does not attend, so he is never required.
            Assert.Equal(0, service.checkVoteInputHolder());
        }

        [Fact]
        public void LiveTotals_PerMotionAndTheMotionsLiveDetail()
        {
            SaveTicket();
            MTGProgressVoteTotalLiveService service = new MTGProgressVoteTotalLiveService();
            ObservableCollection<MTGProgressVoteTotalLiveDTO> attend = new ObservableCollection<MTGProgressVoteTotalLiveDTO>();
            ObservableCollection<MTGProgressVoteTotalLiveDTO> motions = new ObservableCollection<MTGProgressVoteTotalLiveDTO>();

            service.makeAttendInfoList(M, "0", ref attend);
            service.loadMotionVoteInfoList(M, "0", false, ref motions);

            // The live figure counts only holders with saved tickets: 1,000, not the 3,500
            // attending.
            Assert.Equal("1,000", attend[0].attendTotalCnt);
            MTGProgressVoteTotalLiveDTO first = motions.First(m => m.motion_id == "a");
            Assert.Equal(new[] { "1,000", "0" }, new[] { first.agree_cnt, first.oppose_cnt });
            // The oppose on motion 3 adds 张三's full 1,000 shares.
            Assert.Equal("1,000", motions.First(m => m.motion_id == "c").oppose_cnt);
            ObservableCollection<LiveVoteDetailDTO> detail = null;
            new LiveVoteDetailService().getLiveVoteDetailList(M, "a", "0", false, ref detail);
            Assert.Equal("A001", detail.Single().security_account);
        }

        [Fact]
        public void OverallTotals_AndAllVoteDetailShowsTheConflictStatus()
        {
            SaveTicket();
            // With no network votes, the overall totals below equal the live figures of 1,000.
            Exec("INSERT INTO network_vote_info_table (meeting_id, a_network_vote_shares_cnt, a_network_vote_holder_cnt, a_min_holder_vote_shares_cnt, a_min_holder_vote_holder_cnt) VALUES ('M1', 0, 0, 0, 0)");
            MTGProgressVoteTotalService service = new MTGProgressVoteTotalService();
            ObservableCollection<MTGProgressVoteTotalDTO> attend = new ObservableCollection<MTGProgressVoteTotalDTO>();
            ObservableCollection<MTGProgressVoteTotalDTO> motions = new ObservableCollection<MTGProgressVoteTotalDTO>();

            service.makeAttendInfoList(M, "0", ref attend);
            service.loadMotionVoteInfoList(M, "0", false, ref motions);
            Assert.Equal("1,000", attend[0].attendTotalCnt);
            Assert.Equal("1,000", motions.First(m => m.motion_id == "a").agree_cnt);

            Exec("INSERT INTO live_net_conflict_manage_table (meeting_id, holder_name, certificate_id, if_live_net) VALUES ('M1', '张三', '110101', 0)");
            // While a conflict row with if_live_net 0 exists, the DAO reports status 0. With no
            // row it reports 99.
            Assert.Equal(0L, new VoteDetailDAO().getAllVoteDetailsInfoList(M, "a", "0").Single().vote_status);
            Exec("DELETE FROM live_net_conflict_manage_table");
            Assert.Equal(99L, new VoteDetailDAO().getAllVoteDetailsInfoList(M, "a", "0").Single().vote_status);

            AllVoteDetailViewModel detail = TestEnv.Container.Resolve<AllVoteDetailViewModel>();
            detail.Initializing(new VoteDetailDTO { meeting_id = M, motion_id = "a", a_b_distinguish = "0" });
            // The filter offers the two categories shown here, and 张三's agree appears as 同意.
            Assert.Equal(new[] { "正常票", "未投票默认弃权" }, detail.ItemList);
            Assert.Equal("同意", detail.disVoteDetailDTOList.Single().vote_result);
            // Choosing only the 未投票默认弃权 category hides 张三's row, since it is not in that category.
            detail.SelectedItemList = new List<string> { "未投票默认弃权" };
            Assert.Empty(detail.disVoteDetailDTOList);
        }
    }
}
