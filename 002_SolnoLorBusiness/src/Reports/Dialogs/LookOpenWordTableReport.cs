using CrystalDecisions.CrystalReports.Engine;

namespace SolnoLor.Business.Reports.Dialogs
{
    /// <summary>
    /// 开场词报表（LookOpenWordTableReport.rpt）
    /// </summary>
    public class LookOpenWordTableReport : ReportClass
    {
    }
}
