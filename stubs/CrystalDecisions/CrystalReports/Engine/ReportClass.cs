// Stand-in for CrystalDecisions.CrystalReports.Engine.ReportClass of the Crystal Reports runtime
// (not served): the base of the typed reports generated from .rpt files.
namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportClass : ReportDocument
    {
    }
}
