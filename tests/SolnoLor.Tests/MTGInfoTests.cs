/*
 * Tests meeting set-up, from roster import to pre-registration, against a fresh database per test.
 * Roster and credit files are DBF tables that TestFiles.WriteDbf writes from NAME:width field
 * specs and string rows. They are then fed to MTGInfoRosterImportService, with DBFImportService as
 * the reader. NewMeeting seeds the company, meeting and progress rows, sets the static Context,
 * and swaps Utility.MessageBoxHandler so prompts are recorded and answered without a dialog.
 * Imported, Motions and Choose build on it to reach later stages: an imported roster, a motion
 * tree, and holders picked as the selection dialog would pick them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.DTO.MTGInfo;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Services.MTGInfo;
using SolnoLor.Business.ViewModels;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.ViewModels.MTGInfo;
using VOCore.Services;
using Xunit;

namespace SolnoLor.Tests
{
    /// <summary>
    /// Meeting set-up: roster import from DBF files the tests write, the
    /// imported roster, motions and avoid voters, pre-registration, directors, non-minority holders.
    /// </summary>
    [Collection("db")]
    public class MTGInfoTests
    {
        private const string Meeting = "M1";

        // Shenzhen roster layout: row 0 is the summary row (column 11 = short name).
        private static readonly string[] SzFields = { "YMTH:10", "ZQZH:10", "ZQZHMC:40", "ZJDM:20", "CGSL:16", "CGBL:10", "TXDZ:40", "DHHM:20", "YZBM:6", "DJGS:16", "CYRLB:4", "ZQJC:20" };

        /// <summary>
        /// Row 0 is the summary: column 0 gives the account count 3, column 4 the total 100000,
        /// column 7 the record date, and column 11 the short name checked against the company's.
        /// The next rows hold two accounts of one person (30000 + 10000) and a company holder of
        /// 60000. The import drops the company's '#' (see 843).
        /// </summary>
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
        /// A fresh database with the company (Shenzhen unless said), the meeting (A record date
        /// 2024-03-15) and its progress; prompts are recorded and answered OK.
        /// </summary>
        private static List<string> NewMeeting(int shanghai = 0)
        {
            TestEnv.NewDatabase();
            // s_h_distinguish is bound as @p0 from the shanghai argument: 0 for the Shenzhen
            // layout, 1 for the Shanghai one (see 869).
            Exec("INSERT INTO globle_info (a_code, a_abbreviation, s_h_distinguish) VALUES ('000001', '测试公司', @p0)", shanghai);
            // The meeting's A record date matches the one in the roster files.
            // ImportWithAnotherRecordDate changes it to force the date prompt.
            Exec("INSERT INTO meeting_info_table (meeting_id, meeting_name, a_register_date) VALUES ('M1', '2024年第一次临时股东大会', '2024-03-15')");
            Exec("INSERT INTO meeting_process_info_table (meeting_id, meeting_process) VALUES ('M1', 110)");
            Context.currentMeetingID = Meeting;
            Context.currentMeetingProcess = Constant.MEETING_PROCESS.BASIC_INFO;
            Context.a_b_distinguish = "0";
            List<string> messages = new List<string>();
            // Every prompt is recorded and answered OK, so imports never wait on a dialog and
            // tests can assert which messages appeared. Tests that need another answer replace the
            // handler after this call.
            Utility.MessageBoxHandler = (message, button, texts) => { messages.Add(message); return VOUI.Controls.MessageBoxResult.OK; };
            return messages;
        }

        private static void Exec(string sql, params object[] values)
        {
            // Values bind by position as @p0, @p1 and so on.
            DBService.ExecuteSql(sql, values.Select((v, i) => new System.Data.SQLite.SQLiteParameter("@p" + i, v)).ToArray());
        }

        private static DataTable Rows(string sql)
        {
            return DBService.Query(sql).Tables[0];
        }

        /// <summary>
        /// a is the A roster path and c the credit roster path; an empty string skips that file
        /// (ReimportCreditAlone passes only c). The method returns the error flag: 0 on success,
        /// and 1 for each error in ImportErrors.
        /// </summary>
        private static int Import(string a, string c = "")
        {
            int errorFlg = 0;
            new MTGInfoRosterImportService().ImportFile(a, "", c, new DBFImportService(), ref errorFlg, null);
            return errorFlg;
        }

        // Shenzhen credit roster, layout 1 (row 0 carries the record date under TXDZ).
        private static readonly string[] SzCreditFields = { "XYZQMC:40", "XYZQZH:10", "XYZHZJDM:20", "CGSL:16", "DJGS:16", "HZZQZHMC:40", "TXDZ:40" };

        private static string SzCredit()
        {
            // Row 0 carries only the record date. The two rows below are one holder's accounts,
            // 500 + 300, which LookCreditRoster sees merged as 800.
            return TestFiles.WriteDbf("credit.dbf", SzCreditFields,
                new[] { "", "", "", "", "", "", "20240315" },
                new[] { "李四", "0600000001", "310101198001011234", "500", "0", "某证券公司信用交易担保证券账户", "" },
                new[] { "李四", "0600000002", "310101198001011234", "300", "0", "某证券公司信用交易担保证券账户", "" });
        }

        /// <summary>
        /// A meeting whose Shenzhen A roster (张三 40000, 甲公司 60000) and credit roster are imported.
        /// </summary>
        private static List<string> Imported()
        {
            List<string> messages = NewMeeting();
            // Both files import with flag 0, and the roster yields two merged holders totalling
            // 100000.
            Assert.Equal(0, Import(TestFiles.WriteDbf("roster.dbf", SzFields, SzRows("测试公司")), SzCredit()));
            return messages;
        }

        /// <summary>
        /// Motions 1 (children 1.1, 1.2, cumulative, electing 2) and 2 (mutex with 3), all voted.
        /// </summary>
        private static void Motions()
        {
            // m1 is a cumulative parent (type 2, two to elect) of m11 and m12. m2 and m3 have an
            // empty father id rather than NULL, yet are still listed at level 0. Both set
            // mutex_motion and share group g1.
            Exec("INSERT INTO motion_info_table (motion_id, meeting_id, father_motion_id, bill_no_sort, motion_no, motion_name, motion_type, need_vote, mutex_motion, select_person_num) VALUES " +
                "('m1', 'M1', NULL, 1, '1', '选举董事', 2, 1, 0, 2), ('m11', 'M1', 'm1', 2, '1.01', '选举甲', 0, 1, 0, 0), ('m12', 'M1', 'm1', 3, '1.02', '选举乙', 0, 1, 0, 0)," +
                "('m2', 'M1', '', 4, '2', '方案一', 0, 1, 1, 0), ('m3', 'M1', '', 5, '3', '方案二', 0, 1, 1, 0)");
            Exec("INSERT INTO mutex_motion_table (meeting_id, group_id, motion_id) VALUES ('M1', 'g1', 'm2'), ('M1', 'g1', 'm3')");
            // The static motion tree is rebuilt from these rows, so code reading
            // Context.rootNodeMotion sees them.
            Context.rootNodeMotion = new MotionTreeNode().createMotionTree(Meeting);
        }

        /// <summary>
        /// What the holder-picker dialog does: load its lists, add the named holders, save.
        /// </summary>
        private static void Choose(SELECT_HOLDER_FROM from, string motionId, params string[] names)
        {
            ChoiceHolderService service = new ChoiceHolderService();
            ChoiceHolderDTO param = new ChoiceHolderDTO { meeting_id = Meeting, motion_id = motionId };
            ObservableCollection<ChoiceHolderDTO> holders = null, selected = null, backup = null;
            bool empty = false;
            string count = null;
            // Loads both lists for the given source, then puts each named holder from the
            // available list at the front of the selection. First throws if a name is missing, so
            // the test fails at this step.
            service.loadholderInfoUser(ref holders, param, from, ref selected);
            service.loadSelectedUser(ref selected, ref backup, ref holders, param, from, ref empty, ref count);
            foreach (string name in names)
            {
                selected.Insert(0, holders.First(h => h.holder_name == name));
            }
            // The save gets the new selection together with the backup that loadSelectedUser
            // filled.
            service.SaveConfirm(ref selected, ref backup, param, from);
        }

        [Fact]
        public void ImportShenzhenARoster_MergesHoldersAndStoresTotalsBigHoldersAndPath()
        {
            List<string> messages = NewMeeting();
            string a = TestFiles.WriteDbf("roster.dbf", SzFields, SzRows("测试公司"));

            Assert.Equal(0, Import(a));

            // A clean import raises no prompt at all.
            Assert.Empty(messages);
            DataTable merged = Rows("SELECT holder_name, certificate_id, min_security_account, holding_cnt, holding_cnt_ratio, a_b_distinguish FROM merge_holding_info_table WHERE meeting_id = 'M1' ORDER BY holding_cnt");
            // The person's two accounts merge into one row: 30000 + 10000 = 40000 at ratio 40,
            // under the smaller account 0000000001. The company row loses its '#'.
            Assert.Equal(2, merged.Rows.Count);
            Assert.Equal("张三", merged.Rows[0]["holder_name"]);
            Assert.Equal("0000000001", merged.Rows[0]["min_security_account"]);
            Assert.Equal(40000m, Convert.ToDecimal(merged.Rows[0]["holding_cnt"]));
            Assert.Equal(40.0, Convert.ToDouble(merged.Rows[0]["holding_cnt_ratio"]));
            Assert.Equal("甲公司", merged.Rows[1]["holder_name"]);
            DataRow total = Rows("SELECT * FROM holding_total_info_table WHERE meeting_id = 'M1'").Rows[0];
            // The record date comes from the summary row. The counts are 3 accounts, of which 2
            // are person and 1 organization accounts, and 40000 + 60000 = 100000 shares.
            Assert.Equal("20240315", total["a_authorized_date"]);
            Assert.Equal(new[] { 3m, 2m, 1m, 40000m, 60000m, 100000m },
                new[] { "a_account_cnt", "a_natural_personal_account_cnt", "a_organization_account_cnt", "a_natural_personal_holding_cnt", "a_organization_holding_cnt", "a_total_cnt" }
                    .Select(col => Convert.ToDecimal(total[col])));
            // Both merged holders are stored as big holders, and the A roster path is kept for the
            // meeting.
            Assert.Equal(2, Rows("SELECT * FROM roster_big_holder_table WHERE meeting_id = 'M1'").Rows.Count);
            Assert.Equal(a, Rows("SELECT a_import_roster_url FROM roster_path_table WHERE meeting_id = 'M1'").Rows[0][0]);
        }

        [Fact]
        public void ReadDbf_KeepsFileOrderSkipsDeletedRecordsAndTrimsGbkTextWhateverTheExtension()
        {
            NewMeeting();
            // The .315 extension still reads as DBF. The rows are an 802 row, a deleted record
            // marked with '*', and two 801 rows, one of them with a full-width name.
            string path = TestFiles.WriteDbf("gh600000.315", new[] { "SJLX:3", "CYRMC:20" },
                new[] { "802", "" }, new[] { "*801", "已删除" }, new[] { "801", "王五" }, new[] { "801", "Ａ公司" });

            DataTable dt = new DBFImportService().ReadDBF(path);

            Assert.Equal(new[] { "SJLX", "CYRMC" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The deleted record is skipped and file order is kept. The empty name reads back as
            // an empty string.
            Assert.Equal(new[] { "802|", "801|王五", "801|Ａ公司" }, dt.Rows.Cast<DataRow>().Select(r => r[0] + "|" + r[1]));
        }

        [Fact]
        public void ImportShanghaiARosterAndCredit_Reads801HoldersAnd802TotalsAndStoresCreditRows()
        {
            List<string> messages = NewMeeting(shanghai: 1);
            string[] fields = { "SJLX:3", "XH:8", "ZQDM:6", "QYDJR:8", "CYRMC:60", "ZQZHHM:10", "ZJHM:20", "CYSL:16", "CYBL:10", "TXDZ:60", "LXDH:20", "YZBM:6", "ZQZSL:16", "QZGRCYHJ:16", "JGCYHJ:16", "ZHS:10", "QZGRHSHJ:10", "JGHSHJ:10" };
            // Shanghai layout: the 802 row carries the totals read back below (100000 shares, 3
            // accounts, 2 of them natural-person), and the 801 rows are holders.
            string a = TestFiles.WriteDbf("gh000001.315", fields,
                new[] { "802", "0", "000001", "20240315", "", "", "", "", "", "", "", "", "100000", "40000", "60000", "3", "2", "1" },
                new[] { "801", "1", "000001", "20240315", "张三", "A000000001", "110101199001011234", "40000", "40.00", "北京", "138", "100000", "", "", "", "", "", "" },
                new[] { "801", "2", "000001", "20240315", "甲公司", "B000000001", "91110000MA000000X", "60000", "60.00", "上海", "021", "200000", "", "", "", "", "", "" });
            // The credit file uses the same 802/801 split, and its 801 row gives 800 shares.
            string c = TestFiles.WriteDbf("xy000001.315", new[] { "SJLX:3", "ZQZJDBZHMC:40", "TZZQDBZHMC:40", "TZZQDBZH:10", "ZQMX:16", "ZJHM:20", "DJ:4", "QYDJR:8" },
                new[] { "802", "", "", "", "", "", "", "20240315" },
                new[] { "801", "某证券", "李四", "E000000001", "800", "310101198001011234", "", "20240315" });

            Assert.Equal(0, Import(a, c));

            Assert.Empty(messages);
            Assert.Equal(new[] { "张三|40000", "甲公司|60000" }, Rows("SELECT holder_name, holding_cnt FROM merge_holding_info_table WHERE meeting_id = 'M1' ORDER BY holding_cnt")
                .Rows.Cast<DataRow>().Select(r => r[0] + "|" + Convert.ToDecimal(r[1])));
            DataRow total = Rows("SELECT a_total_cnt, a_account_cnt, a_natural_personal_account_cnt, a_authorized_date FROM holding_total_info_table WHERE meeting_id = 'M1'").Rows[0];
            Assert.Equal("100000|3|2|20240315", Convert.ToDecimal(total[0]) + "|" + Convert.ToDecimal(total[1]) + "|" + Convert.ToDecimal(total[2]) + "|" + total[3]);
            DataRow credit = Rows("SELECT credit_account_name, credit_holding_cnt, record_date FROM credit_detail_table WHERE meeting_id = 'M1'").Rows[0];
            // The credit row's 8-digit date is stored with dashes.
            Assert.Equal("李四|800|2024-03-15", credit[0] + "|" + Convert.ToDecimal(credit[1]) + "|" + credit[2]);
        }

        [Fact]
        public void ImportErrors_WrongShortNameFileInUseAndMissingColumnReportAndKeepTheStoredRoster()
        {
            List<string> messages = Imported();

            // A roster whose short name differs from the company's fails with E0031.
            Assert.Equal(1, Import(TestFiles.WriteDbf("other.dbf", SzFields, SzRows("别的公司"))));
            Assert.Equal(MessageInfo.getMessageInfo("E0031"), messages.Last());

            string roster = TestFiles.WriteDbf("roster2.dbf", SzFields, SzRows("测试公司"));
            // Opening the file with FileShare.None makes the import's read fail, and E0011 then
            // names the path.
            using (new FileStream(roster, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.Equal(1, Import(roster));
            }
            Assert.Equal(MessageInfo.getMessageInfo("E0011", roster), messages.Last());

            // Drops CGBL from the field list and index 5 from every row, so the file lacks that
            // column, and the import fails with E0015.
            Assert.Equal(1, Import(TestFiles.WriteDbf("short.dbf", SzFields.Where(f => !f.StartsWith("CGBL")).ToArray(), SzRows("测试公司").Select(r => r.Where((v, i) => i != 5).ToArray()).ToArray())));
            Assert.Equal(MessageInfo.getMessageInfo("E0015"), messages.Last());

            // There is one message per failed import, and the roster stored by Imported is
            // untouched.
            Assert.Equal(3, messages.Count);
            Assert.Equal(2, Rows("SELECT * FROM merge_holding_info_table WHERE meeting_id = 'M1'").Rows.Count);
        }

        [Fact]
        public void ImportWithAnotherRecordDate_StopsWhenChoosingTheFileAgainElseGoesOn()
        {
            List<string> messages = NewMeeting();
            // A meeting date that differs from the roster's makes the import ask Q0024.
            Exec("UPDATE meeting_info_table SET a_register_date = '2024-03-14'");
            string a = TestFiles.WriteDbf("roster.dbf", SzFields, SzRows("测试公司"));
            // The handler reads answer when it is called, so changing answer below changes the
            // reply to the next prompt.
            VOUI.Controls.MessageBoxResult answer = VOUI.Controls.MessageBoxResult.Yes;
            Utility.MessageBoxHandler = (message, button, texts) => { messages.Add(message); return answer; };

            // Yes stops the import with a non-zero flag and nothing stored. No, at 924, lets the
            // import go on and store the roster. Each import asks exactly once.
            Assert.NotEqual(0, Import(a));
            Assert.Equal(0, Rows("SELECT * FROM merge_holding_info_table").Rows.Count);

            answer = VOUI.Controls.MessageBoxResult.No;
            Assert.Equal(0, Import(a));
            Assert.Equal(Enumerable.Repeat(MessageInfo.getMessageInfo("Q0024"), 2), messages);
            Assert.Equal(2, Rows("SELECT * FROM merge_holding_info_table").Rows.Count);
        }

        [Fact]
        public void ReimportCreditAlone_ReplacesCreditRowsAndKeepsTheRoster()
        {
            Imported();
            string c = TestFiles.WriteDbf("credit2.dbf", SzCreditFields,
                new[] { "", "", "", "", "", "", "20240316" },
                new[] { "赵六", "0600000009", "440101198001011234", "700", "0", "某证券", "" });

            // Credit only: the old two credit rows are replaced by the one new row, with the new
            // file's record date. The merged roster and the A total stay as they were.
            Assert.Equal(0, Import("", c));

            Assert.Equal("赵六|20240316", Rows("SELECT credit_account_name || '|' || record_date FROM credit_detail_table WHERE meeting_id = 'M1'").Rows.Cast<DataRow>().Single()[0]);
            Assert.Equal(2, Rows("SELECT * FROM merge_holding_info_table WHERE meeting_id = 'M1'").Rows.Count);
            Assert.Equal(100000m, Convert.ToDecimal(DBService.GetSingle("SELECT a_total_cnt FROM holding_total_info_table WHERE meeting_id = 'M1'", null)));
        }

        [Fact]
        public void BasicInfoNext_ShowsTheMeetingAndRecordsRosterImport()
        {
            NewMeeting();
            Exec("UPDATE meeting_info_table SET conven_place = '会议室', plan_time = '1:30'");

            MTGInfoBasicInfoViewModel vm = new MTGInfoBasicInfoViewModel(new MTGInfoBasicInfoService());
            // NextCmd loads the meeting into BaseInfo, shows "--" for the recorder left unset, and
            // moves Context to the roster-import stage.
            vm.NextCmd.Execute(null);

            Assert.Equal("会议室", vm.BaseInfo.conven_place);
            Assert.Equal("--", vm.BaseInfo.recorder);
            Assert.Equal(Constant.MEETING_PROCESS.ROSTER_IMPORT, Context.currentMeetingProcess);
        }

        [Fact]
        public void AfterImport_ListsCountsSearchesAndNextRecordsMotionInfo()
        {
            Imported();

            MTGInfoAfterImportViewModel vm = new MTGInfoAfterImportViewModel();
            // The company holder is listed before the person holder.
            Assert.Equal(new[] { "甲公司", "张三" }, vm.Contacts.Select(c => c.holder_name));
            // The count text reports 2 holders and says that at most the first 100 are shown.
            Assert.Equal("共2条股东数据，默认显示前100条", vm.HolderCount);
            Assert.True(vm.ViewEnabled);

            // A name fragment narrows the list, and an empty search brings back both holders.
            vm.TextBoxSearchButtonCmd.Execute("张");
            Assert.Equal("张三", vm.Contacts.Single().holder_name);
            vm.TextBoxSearchButtonCmd.Execute("");
            Assert.Equal(2, vm.Contacts.Count);

            // Next writes progress 130 to the meeting's progress row.
            vm.NextCmd.Execute(null);
            Assert.Equal(130L, Convert.ToInt64(DBService.GetSingle("SELECT meeting_process FROM meeting_process_info_table WHERE meeting_id = 'M1'", null)));
        }

        [Fact]
        public void LookCreditRoster_ListsMergedCreditHoldersWithRecordDateAndSearches()
        {
            Imported();
            // Built by the container, as the view's auto-wiring does.
            LookCreditRosterViewModel vm = Unity.UnityContainerExtensions.Resolve<LookCreditRosterViewModel>(TestEnv.Container);

            // Initializing loads the merged credit holders. One holder's 500 + 300 becomes a
            // single row of 800, and the record date comes from the credit file's first row.
            vm.Initializing();
            LookCreditRosterDTO row = vm.CreditContacts.Single();
            Assert.Equal("李四|800", row.credit_account_name + "|" + row.credit_holding_cnt);
            Assert.Equal("信用股东名册时间：20240315", vm.RecordDate);

            vm.TextBoxSearchButtonCmd.Execute("李");
            Assert.Single(vm.CreditContacts);
            // A fragment that matches nobody empties the list.
            vm.TextBoxSearchButtonCmd.Execute("王");
            Assert.Empty(vm.CreditContacts);
        }

        [Fact]
        public void MotionInfo_FlattensTheTreeMarksMutexAndCumulativeAndSavesTheMinHolderFlag()
        {
            NewMeeting();
            Motions();
            MTGInfoMotionInfoService service = new MTGInfoMotionInfoService();
            ObservableCollection<MTGInfoMotionInfoDTO> list = new ObservableCollection<MTGInfoMotionInfoDTO>();

            // The tree is flattened in bill order, with children at level 1 below their parent.
            // The cumulative parent's remark gives its number to elect, and each mutex motion is
            // remarked as mutex.
            service.loadMotionInfo(Meeting, ref list);

            Assert.Equal(new[] { "1|0|应选2人", "1.01|1|", "1.02|1|", "2|0|互斥议案", "3|0|互斥议案" }, list.Select(m => m.motion_no + "|" + m.level + "|" + m.remark));
            // Motion 2's mutex list holds every motion of its group, itself included.
            Assert.Equal(new[] { "2", "3" }, list[3].MutexMotionInfoList.Select(m => m.motion_no));
            foreach (MTGInfoMotionInfoDTO motion in list)
            {
                // Only motion 2 is flagged, and saving writes the flag to m2 alone.
                motion.min_holder_independent_cnt = motion.motion_no == "2";
            }
            service.saveMinHolderIndependentCntToMotionInfo(list);
            Assert.Equal("m2", Rows("SELECT motion_id FROM motion_info_table WHERE min_holder_independent_cnt = 1").Rows.Cast<DataRow>().Single()[0]);
        }

        [Fact]
        public void AvoidVoters_SavedForTheMotionAndItsChildrenThenDeletedWithThem()
        {
            Imported();
            Motions();

            // Choosing the holder as avoid voter of the parent m1 writes a row for m1 and one for
            // each of its children.
            Choose(SELECT_HOLDER_FROM.Avoid_voter, "m1", "张三");

            Assert.Equal(new[] { "m1", "m11", "m12" }, Rows("SELECT motion_id FROM avoid_voter_table WHERE meeting_id = 'M1' AND holder_name = '张三' ORDER BY motion_id").Rows.Cast<DataRow>().Select(r => r[0]));
            MTGInfoMotionInfoService service = new MTGInfoMotionInfoService();
            Assert.True(service.motionHasAvoidVoter(Meeting, "m1"));
            // Deleting by the parent removes the children's rows too.
            service.deleteAvoidVoters(Meeting, "m1");
            Assert.Equal(0, Rows("SELECT * FROM avoid_voter_table").Rows.Count);
        }

        [Fact]
        public void PreRegistration_GivesVoteIdsInTurnAndTheFinishPageListsSearchesTotalsAndSkipsToLiveSign()
        {
            Imported();

            // Uses two sources of the picker, each adding one holder.
            Choose(SELECT_HOLDER_FROM.Attend_holder_no, null, "甲公司");
            Choose(SELECT_HOLDER_FROM.Attend_holder_finish, null, "张三");

            // vote_id numbers follow the order of saving, A0001 then A0002. Both holders are
            // pre-registered whichever source added them.
            Assert.Equal(new[] { "A0001|甲公司|1", "A0002|张三|1" }, Rows("SELECT vote_id, holder_name, pre_registration FROM implication_holder_table ORDER BY vote_id")
                .Rows.Cast<DataRow>().Select(r => r[0] + "|" + r[1] + "|" + Convert.ToInt32(r[2])));
            MTGInfoAttendRegisterFinishViewModel vm = new MTGInfoAttendRegisterFinishViewModel(new MTGInfoAttendRegisterFinishService());
            Assert.Equal(2, vm.PreAttendList.Count);
            MTGInfoAttendRegisterFinishDTO total = vm.SharesTotalList.Single();
            // Both holders are pre-registered: 40000 + 60000 = 100,000 of 100,000 shares, so the
            // ratio is 100.0000%. Counts carry thousands separators.
            Assert.Equal("100,000|2|100,000|100.0000%", total.totalCnt + "|" + total.preAttend_personCnt + "|" + total.preAttend_totalCnt + "|" + total.preAttend_totalRatio);
            vm.TextBoxSearchButtonCmd.Execute("甲");
            Assert.Equal("甲公司", vm.PreAttendList.Single().holder_name);
            // A blank search brings back the full list.
            vm.TextBoxSearchButtonCmd.Execute(" ");
            Assert.Equal(2, vm.PreAttendList.Count);

            // Pass moves progress to 210, skipping ahead to live sign-in.
            vm.PassCommand.Execute(null);
            Assert.Equal(210L, Convert.ToInt64(DBService.GetSingle("SELECT meeting_process FROM meeting_process_info_table", null)));
        }

        [Fact]
        public void FinishPageDelete_RemovesTheHolderAndRollsProgressBackOnlyFromPastNetworkVote()
        {
            Imported();
            Choose(SELECT_HOLDER_FROM.Attend_holder_no, null, "甲公司", "张三");
            // Both holders are pre-registered, with progress at 210 and Context at live sign-in.
            Exec("UPDATE meeting_process_info_table SET meeting_process = 210");
            Context.currentMeetingProcess = Constant.MEETING_PROCESS.LIVE_SIGN;
            MTGInfoAttendRegisterFinishViewModel vm = new MTGInfoAttendRegisterFinishViewModel(new MTGInfoAttendRegisterFinishService());

            // The command takes a DataGrid and deletes its SelectedItem. The list, the table row
            // and the totals (now 60,000) all update, and progress stays at 210 at this stage.
            vm.DeleteHolderCmd.Execute(new System.Windows.Controls.DataGrid { SelectedItem = vm.PreAttendList.First(h => h.holder_name == "张三") });

            Assert.Equal("甲公司", vm.PreAttendList.Single().holder_name);
            Assert.Equal("甲公司", Rows("SELECT holder_name FROM implication_holder_table").Rows.Cast<DataRow>().Single()[0]);
            Assert.Equal("60,000", vm.SharesTotalList.Single().preAttend_totalCnt);
            Assert.Equal(210L, Convert.ToInt64(DBService.GetSingle("SELECT meeting_process FROM meeting_process_info_table", null)));

            // From the vote-total stage, the same delete moves the stored progress back to 225.
            Context.currentMeetingProcess = Constant.MEETING_PROCESS.VOTE_TOTAL;
            vm.DeleteHolderCmd.Execute(new System.Windows.Controls.DataGrid { SelectedItem = vm.PreAttendList.Single() });
            Assert.Empty(vm.PreAttendList);
            Assert.Equal(225L, Convert.ToInt64(DBService.GetSingle("SELECT meeting_process FROM meeting_process_info_table", null)));
        }

        [Fact]
        public void Directors_HolderOfTheSameNameIsOfferedThenBound()
        {
            Imported();
            // Director d1 has the person holder's name, while d2 matches no holder.
            Exec("INSERT INTO directors_info_table (meeting_id, directors_id, number_id, directors_name, directors_position) VALUES ('M1', 'd1', 1, '张三', '董事'), ('M1', 'd2', 2, '王五', '监事')");
            Choose(SELECT_HOLDER_FROM.Not_min_holder, null, "张三");
            BindingDirectorsService service = new BindingDirectorsService();

            // The holder added as non-minority is offered with a director list in which the
            // director of the same name is flagged is_directors.
            BindingDirectorsDTO holder = service.getAllNotBindingDirectorsInfoList(Meeting).Single();
            BindingDirectorsDTO director = holder.DirectorsInfoList.Single(d => d.is_directors);
            // Binding stores the holder's certificate on d1 with if_matching 1. It also removes
            // the holder from the non-minority table and takes the director out of the unbound
            // list.
            service.saveBindingDirectorsInfo(Meeting, Context.username, new ObservableCollection<BindingDirectorsDTO>
            {
                new BindingDirectorsDTO { certificate_id = holder.certificate_id, directors_id = director.directors_id, directors_name = director.directors_name }
            });

            Assert.Equal("d1|1|110101199001011234", Rows("SELECT directors_id, if_matching, certificate_id FROM directors_info_table WHERE if_matching = 1").Rows.Cast<DataRow>()
                .Select(r => r[0] + "|" + Convert.ToInt32(r[1]) + "|" + r[2]).Single());
            Assert.Equal(0, Rows("SELECT * FROM non_min_holder_table").Rows.Count);
            Assert.DoesNotContain(new ChoiceHolderService().getNotBindingDirectorsInfoList(Meeting), d => d.directors_name == "张三");
        }

        [Fact]
        public void NonMinorityHolders_AddedHolderAndDirectorsAreListedAndSearched()
        {
            Imported();
            // A director with no holder row, to be listed beside the added holder.
            Exec("INSERT INTO directors_info_table (meeting_id, directors_id, number_id, directors_name, directors_position) VALUES ('M1', 'd2', 1, '王五', '监事')");

            Choose(SELECT_HOLDER_FROM.Not_min_holder, null, "甲公司");

            NonMinShareMaintainService service = new NonMinShareMaintainService();
            ObservableCollection<NonMinShareMaintainDTO> list = null;
            service.loadNonMinShareMaintainList(ref list, null);
            // The unfiltered list holds both names. OrderBy puts the non-company name first, so
            // the check ignores the service's order.
            Assert.Equal(new[] { "王五", "甲公司" }, list.Select(h => h.holder_name).OrderBy(n => n == "甲公司"));
            // A fragment search leaves only the company holder.
            service.loadNonMinShareMaintainList(ref list, "甲");
            Assert.Equal("甲公司", list.Single().holder_name);
        }
    }
}
