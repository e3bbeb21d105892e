/*
 * Drives on-site sign-in through its service, DAO and view-model layers against a fresh database
 * per test, checking results with direct SQL. NewMeeting seeds a meeting, its share totals and a
 * roster, while Attend, Vote and Roster add single rows by formatted SQL. ID-card reads take their
 * data from a KEY=value file named by the IDCARD_FILE environment variable. The static Context
 * fields carry the current meeting, share classes and stage into the services, which is why every
 * test calls NewMeeting first.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DAO.MTGProgress;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Services.MTGProgress;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.ViewModels.MTGProgress;
using VOCore.Services;
using Xunit;
using static SolnoLor.Business.Common.Constant;

namespace SolnoLor.Tests
{
    /// <summary>
    /// On-site sign-in: sign-in list and totals, batch attendance, row edits,
    /// ID card through the reader stand-in, proxies, directors and lawyers.
    /// </summary>
    [Collection("db")]
    public class LiveSignTests
    {
        /// <summary>
        /// Certificate id shared by the first holder's A and B rows, so that roster, attendance and
        /// vote rows all match the same holder.
        /// </summary>
        private const string ZHANG = "110101199001011234";

        /// <summary>
        /// Meeting M1 (A and B shares) with a roster of 张三 (A 300, B 100) and 李四 (A 200).
        /// </summary>
        private static void NewMeeting()
        {
            TestEnv.NewDatabase();
            Context.currentMeetingID = "M1";
            // A and B shares are both in play. The totals 1000 and 500 inserted below are the
            // denominators of the attendance ratios checked in SignList_TotalsAndSearch.
            Context.a_b_distinguish = "2";
            Context.currentMeetingProcess = MEETING_PROCESS.LIVE_SIGN;
            DBService.ExecuteSql("INSERT INTO holding_total_info_table (meeting_id, a_total_cnt, b_total_cnt) VALUES ('M1', 1000, 500)");
            DBService.ExecuteSql("INSERT INTO meeting_info_table (meeting_id, meeting_name, lawyer_change_flag) VALUES ('M1', '2026年第一次临时股东大会', 0)");
            DBService.ExecuteSql("INSERT INTO meeting_process_info_table (meeting_id, meeting_process) VALUES ('M1', 210)");
            // The first holder has one roster row per share class under the same certificate. The
            // second holder has A shares only.
            Roster("张三", ZHANG, 0, 300);
            Roster("张三", ZHANG, 1, 100);
            Roster("李四", "2", 0, 200);
        }

        /// <summary>
        /// min_security_account is 'A' plus the count, so each row gets its own account. The {3}
        /// placeholder fills both that column and holding_cnt, and the ratio is left at 0.
        /// </summary>
        private static void Roster(string name, string cert, int ab, int cnt)
        {
            DBService.ExecuteSql(string.Format("INSERT INTO merge_holding_info_table (meeting_id, holder_name, certificate_id, a_b_distinguish, min_security_account, holding_cnt, holding_cnt_ratio) VALUES ('M1', '{0}', '{1}', {2}, 'A{3}', {3}, 0)", name, cert, ab, cnt));
        }

        /// <summary>
        /// attend_cnt equals holding_cnt, and sign follows attendType: type 0 gives sign 0, any
        /// other type gives sign 1. For example, Attend(..., 2) writes sign 1 and attend_type 2.
        /// </summary>
        private static void Attend(string name, string cert, int ab, int cnt, int attendType)
        {
            DBService.ExecuteSql(string.Format("INSERT INTO implication_holder_table (meeting_id, holder_name, certificate_id, a_b_distinguish, if_collection_account, min_security_account, holding_cnt, attend_cnt, sign, attend_type) VALUES ('M1', '{0}', '{1}', {2}, 0, 'A{3}', {3}, {3}, {4}, {5})", name, cert, ab, cnt, attendType == 0 ? 0 : 1, attendType));
        }

        private static void Vote(string name, string cert, int ab, string motion)
        {
            // Writes one vote row with vote_status 1 for the holder and motion, so tests can check
            // which operations clear votes.
            DBService.ExecuteSql(string.Format("INSERT INTO holder_vote_detail_table (meeting_id, holder_name, certificate_id, a_b_distinguish, motion_id, vote_status) VALUES ('M1', '{0}', '{1}', {2}, '{3}', 1)", name, cert, ab, motion));
        }

        /// <summary>
        /// Convert.ToInt64 takes whatever scalar the query returns, so this serves both for
        /// COUNT(*) and for reading a single flag column (see 561).
        /// </summary>
        private static long Count(string sql)
        {
            return Convert.ToInt64(DBService.GetSingle(sql));
        }

        [Fact]
        public void ContainerNavigate_SetsTheStageShown()
        {
            NewMeeting();
            // The container view model is built only after the meeting has an entry in the static
            // Context.meetinginfo dictionary.
            Context.meetinginfo["M1"] = new meetingInfoEntity { meeting_name = "2026年第一次临时股东大会" };
            MTGProgressContainerViewModel vm = new MTGProgressContainerViewModel();

            // The command parameter is a view name. The stage the view model then reports must be
            // the one that view belongs to.
            vm.NavigateCommand.Execute("MTGProgressVoteInput");

            Assert.Equal(MEETING_PROCESS.VOTE_INPUT, vm.nowMeetingProgress);
        }

        [Fact]
        public void SignList_TotalsAndSearch()
        {
            NewMeeting();
            // Attendance types 1, 2 and 0. The type-0 row gets sign 0, so only the first holder's
            // two rows count as attended.
            Attend("张三", ZHANG, 0, 300, 1);
            Attend("张三", ZHANG, 1, 100, 2);
            Attend("李四", "2", 0, 200, 0);
            MTGProgressLiveSignService service = new MTGProgressLiveSignService();
            ObservableCollection<MTGProgressLiveSignDTO> totals = null, holders = null;

            Assert.Equal(0, service.loadAttendTotalInfo(ref totals));
            // The rows are total, A and B. The first holder's A and B rows count as one person in
            // the total. Shares are 300 + 100 = 400. The ratios have four decimals: 400 / (1000 +
            // 500) = 26.6667%, 300 / 1000 = 30.0000% and 100 / 500 = 20.0000%.
            Assert.Equal(new[] { "1", "1", "1" }, totals.Select(t => t.attend_personCnt));
            Assert.Equal(new[] { "400", "300", "100" }, totals.Select(t => t.attend_totalCnt));
            Assert.Equal(new[] { "26.6667%", "30.0000%", "20.0000%" }, totals.Select(t => t.attend_totalRatio));

            Assert.Equal(0, service.loadSignHolderList(ref holders));
            Assert.Equal(3, holders.Count);
            // The type-2 row's VisibilityStatus is "Visible".
            Assert.Equal("Visible", holders.Single(h => h.attend_type == 2).VisibilityStatus);
            // A search narrows the same collection to names containing the fragment and returns 0.
            // A name with no match returns -1.
            Assert.Equal(0, service.searchSignHoldersList(ref holders, "李"));
            Assert.Equal("李四", holders.Single().holder_name);
            Assert.Equal(-1, service.searchSignHoldersList(ref holders, "王五"));
        }

        [Fact]
        public void BatchAttendance_SignsTickedRowsAndDropsProxiesOfFormerEntrustRows()
        {
            NewMeeting();
            Attend("张三", ZHANG, 0, 300, 2);
            Attend("李四", "2", 0, 200, 0);
            // A proxy row for the first holder, whose type-2 attendance is changed to live below.
            DBService.ExecuteSql("INSERT INTO mandatary_info_table (mandatary_id, holder_name, certificate_id, a_b_distinguish, meeting_id, mandatary_name) VALUES (1, '张三', '" + ZHANG + "', 0, 'M1', '王五')");
            MTGProgressLiveSignService service = new MTGProgressLiveSignService();
            ObservableCollection<MTGProgressLiveSignDTO> holders = null;
            service.loadSignHolderList(ref holders);

            // as the screen does: ticked rows are set to live before the batch
            foreach (MTGProgressLiveSignDTO h in holders)
            {
                h.SelectedRow = true;
                h.attend_type = (int)ATTEND_TYPE.LIVE;
            }
            // The batch signs every ticked row and drops the proxy rows of the row that was type
            // 2. Both checks below depend on the attend_type change made in the loop above.
            service.batchUpdateSignHolderAttendTypeToLive(holders);

            Assert.Equal(2, Count("SELECT COUNT(*) FROM implication_holder_table WHERE attend_type = 1 AND sign = 1"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM mandatary_info_table"));
        }

        [Fact]
        public void RowEdits_ChangeCheckAttendedSharesCollectiveFlagAndDelete()
        {
            NewMeeting();
            Attend("张三", ZHANG, 0, 300, 1);
            Vote("张三", ZHANG, 0, "1");
            DBService.ExecuteSql("INSERT INTO net_vote_detail_table (meeting_id, motion_id, holder_name) VALUES ('M1', '1', '赵六')");
            MTGProgressLiveSignService service = new MTGProgressLiveSignService();

            // Returns 1 when the given count equals the stored 300, and 0 for a different count
            // such as 250.
            Assert.Equal(1, service.checkAttendCntChangeStatus("张三", ZHANG, "0", "300"));
            Assert.Equal(0, service.checkAttendCntChangeStatus("张三", ZHANG, "0", "250"));
            Assert.Equal(0, service.checkAttendTypeChangeStatus("张三", ZHANG, "0", "0"));
            // True before the DAO call below and false after it; that call also deletes the
            // holder's vote info.
            Assert.True(service.getCollectionStatus("张三", ZHANG, "0"));
            // True while the one net_vote_detail_table row exists. The false at 567 shows that
            // deleting the attendance also cleared that table.
            Assert.True(service.getNetDatasExist());

            new MTGProgressLiveSignDAO().updateHolderAttendCntAndDelVoteInfo("M1", "张三", ZHANG, "0", "250");
            // The DAO writes 250 as the attend count, and getBefChangeAttendCnt then returns it as
            // a decimal.
            Assert.Equal(250m, service.getBefChangeAttendCnt("张三", ZHANG, "0"));
            Assert.False(service.getCollectionStatus("张三", ZHANG, "0"));

            Vote("张三", ZHANG, 0, "1");
            // Setting the collection flag to 1 writes if_collection_account 1 and removes the vote
            // added just before, leaving the vote table empty.
            service.UpdateCollectionStatus("张三", ZHANG, "0", 1);
            Assert.Equal(1, Count("SELECT if_collection_account FROM implication_holder_table"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM holder_vote_detail_table"));

            // The delete check returns 1 for a holder with an attendance row. The static delete
            // then removes that row.
            Assert.Equal(1, DeleteAttendService.checkDelHolderStatus("张三", ZHANG, "0"));
            DelAttendEntityService.DelAttendEntityHolder("张三", "M1", ZHANG, "0");
            Assert.Equal(0, Count("SELECT COUNT(*) FROM implication_holder_table"));
            Assert.False(service.getNetDatasExist());
        }

        private static ReadPersonInfoByIdCardViewModel CardReader(int flag, string name, string cert)
        {
            // The card file is written to the working directory as KEY=value lines, and
            // IDCARD_FILE is pointed at it. The reader takes the card from that file, and a
            // cleared variable reads as no card (see 615).
            string card = Path.Combine(Directory.GetCurrentDirectory(), "card.txt");
            File.WriteAllText(card, "NAME=" + name + "\nSEX=1\nNATION=01\nBIRTHDAY=19900101\nADDRESS=北京市东城区\nIC_NO=" + cert
                + "\nDEPARTMENT=北京市公安局东城分局\nSTARTDATE=20150101\nENDDATE=20350101\n");
            Environment.SetEnvironmentVariable("IDCARD_FILE", card);
            ReadPersonInfoByIdCardViewModel vm = new ReadPersonInfoByIdCardViewModel(new ReadPersonInfoByIdCardService());
            // The flag selects the reading mode: live sign-in, adding proxies, or 0 as in the
            // error test.
            vm.Initializing(flag);
            return vm;
        }

        [Fact]
        public void SignInByIdCard_SignsEveryShareClassOfTheHolder()
        {
            NewMeeting();
            // Before the read, only the B-share row exists, and it is unsigned (type 0).
            Attend("张三", ZHANG, 1, 100, 0);
            ReadPersonInfoByIdCardViewModel vm = CardReader((int)READ_IDCARD_FLG.READ_IDCARD_FLG_LIVESIGN, "张三", ZHANG);

            // One read signs every share class. Two rows must then be signed with type 1, so the A
            // row from the roster is added beside the existing B row. The card text shows the
            // validity dates joined by dots.
            vm.ReadIdCard();

            Assert.Equal("Visible", vm.ResultVisibility);
            Assert.Contains("北京市东城区", vm.CardText);
            Assert.Contains("2015.01.01-2035.01.01", vm.CardText);
            // After a successful read, PhotoPath must point at an existing file.
            Assert.True(File.Exists(vm.PhotoPath));
            Assert.Equal(2, Count("SELECT COUNT(*) FROM implication_holder_table WHERE holder_name = '张三' AND sign = 1 AND attend_type = 1"));

            // A second read of the same card reports the holder as already signed in.
            vm.ReadIdCard();
            Assert.Contains("已现场签到", vm.Info);
        }

        [Fact]
        public void IdCardErrors_NoCardNotInRosterCreditHolder()
        {
            NewMeeting();
            // A credit-account holder who is not on the roster, used to trigger the credit
            // message.
            DBService.ExecuteSql("INSERT INTO credit_detail_table (meeting_id, credit_account_name, certificate_id) VALUES ('M1', '王五', '3')");

            // A card whose holder is on neither the roster nor the credit list gives the
            // not-in-roster error and sets ErrorVisibility.
            ReadPersonInfoByIdCardViewModel vm = CardReader(0, "赵六", "4");
            vm.ReadIdCard();
            Assert.Equal("Visible", vm.ErrorVisibility);
            Assert.Contains("股东名册中不存在", vm.Info);

            vm = CardReader(0, "王五", "3");
            vm.ReadIdCard();
            Assert.Contains("信用股东", vm.Info);

            // Clearing the variable makes the same view model report that no card was found. None
            // of the three failed reads added an attendance row.
            Environment.SetEnvironmentVariable("IDCARD_FILE", null);
            vm.ReadIdCard();
            Assert.Contains("未检测到身份证", vm.Info);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM implication_holder_table"));
        }

        [Fact]
        public void Proxies_ReadFromCardsAndSaved_InvalidOnesRefused()
        {
            NewMeeting();
            Attend("张三", ZHANG, 0, 300, 2);
            ReadPersonInfoByIdCardViewModel reader = CardReader((int)READ_IDCARD_FLG.READ_IDCARD_FLG_ADDMANDATARY, "王五", "3");
            // Two reads of the same card in proxy mode leave one list entry. No attendance row is
            // created for the proxy.
            reader.ReadIdCard();
            reader.ReadIdCard();
            Assert.Equal("王五", reader.MandataryList.Single().holder_name);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM implication_holder_table WHERE holder_name = '王五'"));

            AddMandataryService service = new AddMandataryService();
            AddMandataryDTO param = new AddMandataryDTO { meeting_id = "M1", holder_name = "张三", certificate_id = ZHANG, a_b_distinguish = 0 };
            ObservableCollection<AddMandataryDTO> rows = new ObservableCollection<AddMandataryDTO>
            {
                new AddMandataryDTO { mandatary_name = "王五", mandatary_certificate = "3" },
                new AddMandataryDTO { mandatary_name = "钱七", mandatary_certificate = "5-5" }
            };
            ObservableCollection<AddMandataryDTO> backup = new ObservableCollection<AddMandataryDTO>();
            string warn = null, flag = null;

            // One malformed certificate ('5-5') refuses the whole save with -1 and a format
            // warning. Not even the valid first row is stored.
            Assert.Equal(-1, service.SaveEvent(ref rows, param, ref warn, ref flag, ref backup));
            Assert.Contains("证件号码格式错误", warn);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM mandatary_info_table"));

            // A digits-only certificate passes. The reload lists both proxies, which are sorted
            // here so the check does not depend on the service's order.
            rows[1].mandatary_certificate = "55";
            Assert.Equal(0, service.SaveEvent(ref rows, param, ref warn, ref flag, ref backup));
            service.getMandataryHolder(ref rows, param, ref backup);
            Assert.Equal(new[] { "王五", "钱七" }, rows.Select(r => r.mandatary_name).OrderBy(n => n));
        }

        [Fact]
        public void Directors_AttendanceAndNonAttendanceReason()
        {
            NewMeeting();
            // Both directors start with attend_status 4.
            DBService.ExecuteSql("INSERT INTO directors_info_table (meeting_id, directors_id, number_id, directors_name, attend_status) VALUES ('M1', 'D1', 1, '孙八', 4), ('M1', 'D2', 2, '周九', 4)");
            MTGProgressLiveSignService service = new MTGProgressLiveSignService();
            ObservableCollection<MTGProgressLiveSignDTO> directors = null;

            // Marking D1 as not attending makes its absent-reason column visible.
            service.updateDirectorAttendStatus("D1", (int)ATTEND_STATUS.ATTEND_NO);
            service.loadDirectorsList(ref directors);
            Assert.Equal("Visible", directors.Single(d => d.directors_id == "D1").AbsentReasonVisibilityStatus);
            string reason = "出差";
            // The reason is saved and read back through separate service instances, so it must
            // round-trip through the database.
            new NonAttendanceReasonService().SaveReason("M1", new NonAttendanceReasonDTO { directors_id = "D1" }, ref reason);
            string read = null;
            new NonAttendanceReasonService().getSaveReason("M1", new NonAttendanceReasonDTO { directors_id = "D1" }, ref read);
            Assert.Equal("出差", read);

            // Setting every director to live brings the attending count to "2".
            service.setDirectorAttendStatusToLive();
            Assert.Equal("2", service.loadAttendDirectorsCount());
        }

        [Fact]
        public void Lawyers_AddedCountedAndDeleted()
        {
            NewMeeting();
            string name = "吴十", firm = "示例律师事务所";
            // The firm name is reused for the second lawyer; only the name changes.
            new ManualAddlawyersService().SaveConfirm("M1", ref name, ref firm);
            name = "郑一";
            new ManualAddlawyersService().SaveConfirm("M1", ref name, ref firm);
            MTGProgressLiveSignService service = new MTGProgressLiveSignService();
            ObservableCollection<MTGProgressLiveSignDTO> lawyers = null;

            Assert.Equal(0, service.loadLawyersList(ref lawyers));
            // Ids are assigned 1 and 2 in the order added. Adding lawyers sets lawyer_change_flag
            // to 1, where NewMeeting stored 0.
            Assert.Equal(new[] { 1m, 2m }, lawyers.Select(l => l.client_lawyer_id));
            Assert.Equal("2", service.loadAttendLawyersCount());
            Assert.Equal(1, Count("SELECT lawyer_change_flag FROM meeting_info_table"));

            MTGProgressLiveSignDAO dao = new MTGProgressLiveSignDAO();
            // Deleting id "1" and then updating the flag leaves a count of "1".
            dao.deleteLawyerInfo("M1", "1");
            dao.updateLawyerFlg("M1");
            Assert.Equal("1", service.loadAttendLawyersCount());
        }
    }
}
