using System.Data;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DAO.Home;
using SolnoLor.Business.Entity.SingleTable;
using VOCore.Services;
using Xunit;

namespace SolnoLor.Tests
{
    [Collection("db")]
    public class CommonTests
    {
        [Fact]
        public void RefreshCompanyABShareInfo_InsertsThenUpdatesInTransaction_RollbackLeavesNothing()
        {
            TestEnv.NewDatabase();
            SplashScreenDAO dao = new SplashScreenDAO();
            globleInfoEntity info = new globleInfoEntity { a_code = "000001", a_abbreviation = "平安银行", s_h_distinguish = 1 };

            DBService.beginTrans();
            Assert.True(dao.refreshCompanyABShareInfo(info));
            info.b_code = "200001";
            Assert.True(dao.refreshCompanyABShareInfo(info));
            DBService.commitTrans();

            DataTable rows = DBService.Query("SELECT a_code, b_code, s_h_distinguish FROM globle_info").Tables[0];
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("200001", rows.Rows[0]["b_code"]);

            DBService.ExecuteSql("DELETE FROM globle_info");
            DBService.beginTrans();
            dao.refreshCompanyABShareInfo(info);
            DBService.rollbackTrans();
            Assert.True(Utility.JudgeDs(DBService.Query("SELECT * FROM globle_info")));
        }

        [Fact]
        public void GetMessageInfo_FillsPlaceholdersFromMsgIni()
        {
            string text = MessageInfo.getMessageInfo("E0011", "roster.dbf");
            Assert.Contains("roster.dbf", text);
            Assert.DoesNotContain("{&1}", text);
        }

        [Fact]
        public void UpdateMeetingProcess_MovesForwardOnlyUnlessForced()
        {
            TestEnv.NewDatabase();
            DBService.ExecuteSql("INSERT INTO meeting_process_info_table (meeting_id, meeting_process) VALUES ('M1', 110)");
            Context.currentMeetingProcess = Constant.MEETING_PROCESS.BASIC_INFO;
            ComProcessServices service = new ComProcessServices();

            service.updateMeetingProcess("M1", Constant.MEETING_PROCESS.ROSTER_IMPORT);
            service.updateMeetingProcess("M1", Constant.MEETING_PROCESS.BASIC_INFO);
            Assert.Equal(120L, System.Convert.ToInt64(DBService.GetSingle("SELECT meeting_process FROM meeting_process_info_table WHERE meeting_id = 'M1'")));

            service.updateMeetingProcess("M1", Constant.MEETING_PROCESS.BASIC_INFO, false);
            Assert.Equal(110L, System.Convert.ToInt64(DBService.GetSingle("SELECT meeting_process FROM meeting_process_info_table WHERE meeting_id = 'M1'")));
            Assert.Equal(Constant.MEETING_PROCESS.BASIC_INFO, Context.currentMeetingProcess);
        }
    }
}
