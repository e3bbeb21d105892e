using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using CloudServer;
using Newtonsoft.Json.Linq;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DAO.Home;
using SolnoLor.Business.DTO.Home;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Services.Home;
using VOCore.Services;
using Xunit;

namespace SolnoLor.Tests
{
    /// <summary>
    /// The start-up jobs against the cloud stand-in (stubs/CloudServer) on a loopback port,
    /// answering from the sample cloud-data.json (company 000001, token TOKEN).
    /// </summary>
    [Collection("db")]
    public class StartupTests : IDisposable
    {
        private Server cloud;

        /// <summary>
        /// A fresh database, the sample data (edited as given) and the session values the start sets.
        /// </summary>
        private JObject StartCloud(Action<JObject> edit = null)
        {
            // Runs first so that the edited data file written below lands in the new temp working
            // folder, not in the output folder.
            TestEnv.NewDatabase();
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(TestEnv.BinDir, "cloud-data.json")));
            edit?.Invoke(data);
            File.WriteAllText("cloud-data.json", data.ToString());
            cloud = TestEnv.StartCloud("cloud-data.json");
            // The running version that the update check compares against.
            Context.curVerNo = "1.0.0.0";
            return data;
        }

        public void Dispose()
        {
            cloud?.Stop();
        }

        private static long Count(string table)
        {
            // COUNT(*) comes back boxed and is converted to long for the asserts.
            return Convert.ToInt64(DBService.GetSingle("SELECT COUNT(*) FROM " + table));
        }

        [Fact]
        public void StartupSync_StoresCompanyInfo_ListsMeetings_RemovesLocalMeetingGoneFromCloud()
        {
            StartCloud();
            // A local meeting and motion of company 000001 that the sample cloud data does not
            // list.
            DBService.ExecuteSql("INSERT INTO meeting_info_table (meeting_id, company_code, version) VALUES ('GONE', '000001', 1)");
            DBService.ExecuteSql("INSERT INTO motion_info_table (meeting_id, motion_id) VALUES ('GONE', 'X1')");
            SplashScreenService service = new SplashScreenService();
            globleInfoEntity globle = new globleInfoEntity();
            IList<JToken> meetings = null;
            string error = null;

            // The three calls run in this order: the company call fills globle, the list call
            // fills meetings, and the compare takes both.
            Assert.Equal(0, service.loadCompanyABShareInfo(new HTTPRequestService(), ref globle, ref error));
            Assert.Equal(0, service.savecurrentMeeting(new HTTPRequestService(), ref meetings, ref error));
            Assert.True(service.CompareMeetingInfoData(globle, meetings));

            Assert.Equal(new[] { "M2024001", "M2024002" }, Context.netMeetingList.Select(m => m.meeting_id));
            DataRow info = DBService.Query("SELECT a_code, b_code FROM globle_info").Tables[0].Rows[0];
            Assert.Equal("200001", info["b_code"]);
            Assert.Equal("2", Context.a_b_distinguish);
            // The GONE meeting and its motion are both deleted, which leaves both tables empty.
            Assert.Equal(0, Count("meeting_info_table"));
            Assert.Equal(0, Count("motion_info_table"));
        }

        /// <summary>
        /// MeetingLoadingScreenViewModel.LoadEventAsync without its screen updates, for a meeting the
        /// cloud has (new or already local).
        /// </summary>
        private static void OpenMeeting(string meetingId)
        {
            Context.currentMeetingID = meetingId;
            Context.currentMeetingProcess = Constant.MEETING_PROCESS.NOTSTARTED;
            MeetingLoadingScreenDAO meetingDao = new MeetingLoadingScreenDAO();
            MeetingInfoNetDTO net = new MeetingInfoNetDTO();
            meetingInfoEntity local = null;
            string error = null;
            // Loading and storing run in one transaction, which is committed before the progress
            // is read.
            DBService.beginTrans();
            // A return of 0 means the meeting is already stored locally.
            int localStatus = meetingDao.loadMeetingDataByMeetingid(ref local);
            Assert.Equal(0, new MeetingLoadingScreenService().loadMeetingDataByMeetingid(new HTTPRequestService(), ref net, ref error));
            // A known meeting is updated against its stored copy; an unknown one is inserted
            // whole.
            if (localStatus == 0)
            {
                new SplashScreenDAO().UpdateSingleDataBasedOnChangeFlag(net, local);
            }
            else
            {
                new SplashScreenDAO().AddNewMeetingSingleDataToDB(net);
            }
            DBService.commitTrans();
            decimal progress = meetingDao.LoadcurrentMeetingProgress();
            // A stored progress of 0 leaves the process at NOTSTARTED.
            if (progress != 0)
            {
                Context.currentMeetingProcess = (Constant.MEETING_PROCESS)progress;
            }
            // The last argument tells whether a progress was already stored.
            new ComProcessServices().updateMeetingProcess(meetingId, Constant.MEETING_PROCESS.BASIC_INFO, progress != 0);
            Context.rootNodeMotion = new MotionTreeNode().createMotionTree(meetingId);
        }

        private static long MeetingProcess()
        {
            // Reads only the first row. The tests that call it keep one meeting's row in this
            // table.
            return Convert.ToInt64(DBService.GetSingle("SELECT meeting_process FROM meeting_process_info_table"));
        }

        [Fact]
        public void OpenMeeting_StoresMeetingMotionsMutexDirectorsLawyers_AndBuildsMotionTree()
        {
            StartCloud();

            OpenMeeting("M2024001");

            Assert.Equal("2024年第一次临时股东大会", DBService.GetSingle("SELECT meeting_name FROM meeting_info_table WHERE meeting_id = 'M2024001'"));
            Assert.Equal(6, Count("motion_info_table"));
            Assert.Equal(2, Count("mutex_motion_table"));
            Assert.Equal(3, Count("directors_info_table"));
            Assert.Equal(2, Count("lawyer_table"));
            // The progress stored after a first open is 110.
            Assert.Equal(110, MeetingProcess());
            Assert.Equal(4, Context.rootNodeMotion.GetChildNodeCount());
            Assert.Equal("B04", Context.rootNodeMotion.findNodeById("B0402").getParentNode().motionID);
        }

        [Fact]
        public void OpenMeetingAgain_AfterCloudVersionRise_ReloadsMotionsAndStepsProgressBack()
        {
            JObject data = StartCloud();
            OpenMeeting("M2024001");
            // Makes the meeting look as if it had already moved on locally before the reopen.
            DBService.ExecuteSql("UPDATE meeting_process_info_table SET meeting_process = 210");
            JObject meeting = (JObject)data["companies"][0]["meetings"][0];
            meeting["version"] = 2;
            meeting["motions"].First(m => (string)m["motionId"] == "B03").Remove();
            meeting["exclusiveBills"].Last.Remove();
            File.WriteAllText("cloud-data.json", data.ToString());

            OpenMeeting("M2024001");

            Assert.Equal(5, Count("motion_info_table"));
            Assert.Equal(1, Count("mutex_motion_table"));
            // Progress steps back from 210 to 130 after the reload.
            Assert.Equal(130, MeetingProcess());
            Assert.Equal(2L, Convert.ToInt64(DBService.GetSingle("SELECT version FROM meeting_info_table")));
        }

        [Fact]
        public void WrongToken_IsRefused_ListLoadFailsWithServerMessage_UploadNotKept()
        {
            StartCloud();
            DBService.ExecuteSql("INSERT INTO meeting_info_table (meeting_id, company_code) VALUES ('M2024001', '000001')");
            DBService.ExecuteSql("INSERT INTO meeting_process_info_table (meeting_id, meeting_process) VALUES ('M2024001', 110)");
            // StartCloud set TOKEN, which is the token the sample data accepts.
            Context.accessToken = "WRONG";
            IList<JToken> meetings = null;
            string error = null;
            ObservableCollection<motionInfoEntity> motions = new ObservableCollection<motionInfoEntity>();

            // Both loads return -3 when the server refuses the token, and the error text is taken
            // from the server's reply.
            Assert.Equal(-3, new SplashScreenService().savecurrentMeeting(new HTTPRequestService(), ref meetings, ref error));
            Assert.Equal("accessToken invalid", error);
            Assert.Equal(-3, new SplashScreenService().loadMotionInfo("M2024001", ref motions));
            new ProgressUploadOnExitService().doUploadProgress();
            // After the exit upload runs with the wrong token, Received is still empty.
            Assert.Empty(cloud.Received);
        }

        [Fact]
        public void UpdateCheck_OffersNewestVersion_DownloadUnzipsToUpdatePath()
        {
            StartCloud(data =>
            {
                ((JArray)data["versions"]).Add(JObject.Parse("{version:'1.0.9.0',updateContent:'old'}"));
                ((JArray)data["versions"]).Add(JObject.Parse("{version:'1.0.10.0',updateContent:'new'}"));
            });
            // Placed under update in the working folder, to match the /update/ path of the
            // download URL below.
            Directory.CreateDirectory("update");
            File.WriteAllText("update/SolnoLor_Windows_Update.exe", "installer");
            DownloadUpdateService service = new DownloadUpdateService();

            Assert.Equal(0, service.getVersionsUpdate(Context.curVerNo));
            Assert.Equal("1.0.10.0", Context.sVersionNo);
            Assert.Equal("new", Context.sUpdateContent);
            // Returns -2 when the current version is already the newest.
            Assert.Equal(-2, service.getVersionsUpdate("1.0.10.0"));

            // The installer can't be started here; the download and the unzip come first.
            Assert.Throws<System.ComponentModel.Win32Exception>(() => service.setUpdateContent(Constant.UPDATE_PATH + Constant.UPDATE_NAME, Context.enterpriseUrl + "/update/" + Constant.UPDATE_NAME));
            // Reading the written text back from UPDATE_PATH shows that the download and unpacking
            // finished before starting the installer threw.
            Assert.Equal("installer", File.ReadAllText(Path.Combine(Constant.UPDATE_PATH, "SolnoLor_Windows_Update.exe")));
        }

        [Fact]
        public void ProgressUploadOnExit_SendsEachMeetingsProgress()
        {
            StartCloud();
            // OTHER belongs to a different company code than the 000001 set by NewDatabase.
            DBService.ExecuteSql("INSERT INTO meeting_info_table (meeting_id, company_code) VALUES ('M2024001', '000001'), ('OTHER', '999999')");
            DBService.ExecuteSql("INSERT INTO meeting_process_info_table (meeting_id, meeting_process) VALUES ('M2024001', 130), ('OTHER', 110)");

            new ProgressUploadOnExitService().doUploadProgress();

            // Assert.Single fails unless exactly one request arrived.
            KeyValuePair<string, System.Collections.Specialized.NameValueCollection> upload = Assert.Single(cloud.Received);
            Assert.Equal("saveLocalStatusCode", upload.Key);
            Assert.Equal("TOKEN", upload.Value["accessToken"]);
            // Only M2024001 is sent, with its progress as the string '130'.
            Assert.Equal(JArray.Parse("[{meetingId:'M2024001',localStatus:'130'}]").ToString(), JArray.Parse(upload.Value["data"]).ToString());
        }
    }
}
