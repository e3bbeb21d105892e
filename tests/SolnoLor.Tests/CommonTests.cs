/*
 * Runs shared business services against a freshly built test database: a company-info DAO inside
 * explicit transactions, message lookup with placeholder filling, meeting-progress updates, and
 * Word template filling where a placeholder pulls in a whole sub-document. The tests rely on
 * static state, DBService's connection and transaction and the Context fields, which every test in
 * the "db" collection resets. xUnit runs the tests of one collection one at a time, so that state
 * is never shared between tests running together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DAO.Home;
using SolnoLor.Business.Entity.SingleTable;
using VOCore.Services;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace SolnoLor.Tests
{
    [Collection("db")]
    public class CommonTests
    {
        [Fact]
        public void RefreshCompanyABShareInfo_InsertsThenUpdatesInTransaction_RollbackLeavesNothing()
        {
            // Each test starts from an empty schema, so the row counts below start from zero.
            TestEnv.NewDatabase();
            SplashScreenDAO dao = new SplashScreenDAO();
            globleInfoEntity info = new globleInfoEntity { a_code = "000001", a_abbreviation = "平安银行", s_h_distinguish = 1 };

            DBService.beginTrans();
            // The first call inserts the row. The second, made after b_code is set, must update
            // that same row rather than add another. The single-row check after the commit proves
            // this.
            Assert.True(dao.refreshCompanyABShareInfo(info));
            info.b_code = "200001";
            Assert.True(dao.refreshCompanyABShareInfo(info));
            DBService.commitTrans();

            DataTable rows = DBService.Query("SELECT a_code, b_code, s_h_distinguish FROM globle_info").Tables[0];
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("200001", rows.Rows[0]["b_code"]);

            // The table is emptied outside any transaction, so the rollback check below starts
            // from nothing.
            DBService.ExecuteSql("DELETE FROM globle_info");
            DBService.beginTrans();
            dao.refreshCompanyABShareInfo(info);
            // The insert made inside this transaction is undone. The re-read table is then passed
            // to Utility.JudgeDs, which must return true for it.
            DBService.rollbackTrans();
            Assert.True(Utility.JudgeDs(DBService.Query("SELECT * FROM globle_info")));
        }

        [Fact]
        public void GetMessageInfo_FillsPlaceholdersFromMsgIni()
        {
            // E0011's text carries a {&1} placeholder that the second argument fills. The checks
            // require the file name to appear and no raw placeholder to remain.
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

            // A forward call, then a backward one. The stored 120 after both shows that the
            // backward call was ignored and the forward one kept.
            service.updateMeetingProcess("M1", Constant.MEETING_PROCESS.ROSTER_IMPORT);
            service.updateMeetingProcess("M1", Constant.MEETING_PROCESS.BASIC_INFO);
            Assert.Equal(120L, System.Convert.ToInt64(DBService.GetSingle("SELECT meeting_process FROM meeting_process_info_table WHERE meeting_id = 'M1'")));

            // With the third argument false, the backward step is written: the row returns to 110
            // and Context.currentMeetingProcess follows it.
            service.updateMeetingProcess("M1", Constant.MEETING_PROCESS.BASIC_INFO, false);
            Assert.Equal(110L, System.Convert.ToInt64(DBService.GetSingle("SELECT meeting_process FROM meeting_process_info_table WHERE meeting_id = 'M1'")));
            Assert.Equal(Constant.MEETING_PROCESS.BASIC_INFO, Context.currentMeetingProcess);
        }

        [Fact]
        public void WordSubTemplate_BringsItsPictureAndLinkIntoTheDocument()
        {
            // A unique folder per run keeps the three documents of repeated runs apart.
            string dir = Path.Combine(Path.GetTempPath(), "solno-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string main = Path.Combine(dir, "main.docx"), sub = Path.Combine(dir, "sub.docx"), output = Path.Combine(dir, "out.docx");
            using (WordprocessingDocument doc = WordprocessingDocument.Create(main, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                // The placeholder sits in a single run. The dictionary key at 402 is the same text
                // without its brackets.
                doc.AddMainDocumentPart().Document = new W.Document(new W.Body(new W.Paragraph(new W.Run(new W.Text("[模板.附件]")))));
            }
            using (WordprocessingDocument doc = WordprocessingDocument.Create(sub, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                MainDocumentPart part = doc.AddMainDocumentPart();
                ImagePart image = part.AddImagePart(ImagePartType.Png);
                image.FeedData(new MemoryStream(new byte[] { 1, 2, 3 }));
                // The image and the external hyperlink are relationships of the sub-document's
                // main part, so the body's Embed and Id values only resolve there. Copying the
                // body alone would leave them pointing at nothing in the output.
                string link = part.AddHyperlinkRelationship(new Uri("http://example.com/"), true).Id;
                part.Document = new W.Document(new W.Body(new W.Paragraph(
                    new W.Run(new W.Drawing(new A.Wordprocessing.Inline(new A.Graphic(new A.GraphicData(new A.Pictures.Picture(new A.Pictures.BlipFill(new A.Blip { Embed = part.GetIdOfPart(image) }))))))),
                    new W.Hyperlink(new W.Run(new W.Text("网站"))) { Id = link })));
            }

            // The dictionary value is the sub-document's path. The factory must replace the
            // bracketed placeholder in main with that document's content and write the result to
            // output.
            Assert.True(new WordOpenXmlFactory().ProcessWordTemplate(main, output, new Dictionary<string, object> { { "模板.附件", sub } }));

            using (WordprocessingDocument doc = WordprocessingDocument.Open(output, false))
            {
                MainDocumentPart part = doc.MainDocumentPart;
                MemoryStream bytes = new MemoryStream();
                // Follows the output's single Blip Embed id to its part and compares the bytes.
                // This passes only if the image part was carried into the new document and the
                // reference resolves there.
                part.GetPartById(part.Document.Descendants<A.Blip>().Single().Embed).GetStream().CopyTo(bytes);
                Assert.Equal(new byte[] { 1, 2, 3 }, bytes.ToArray());
                // The hyperlink's Id must likewise resolve to a relationship of the output's main
                // part that keeps the original URI.
                Assert.Equal("http://example.com/", part.HyperlinkRelationships.Single(h => h.Id == part.Document.Descendants<W.Hyperlink>().Single().Id).Uri.ToString());
            }
        }
    }
}
