using CrystalDecisions.CrystalReports.Engine;

namespace SolnoLor.Business.Reports.MTGProgress
{
    /// <summary>
    /// 表决票报表（MTGProgressVoteTicketReport.rpt）
    /// </summary>
    public class MTGProgressVoteTicketReport : ReportClass
    {
    }
}
