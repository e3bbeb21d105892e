// Stand-in for CrystalDecisions.CrystalReports.Engine.PrintOptions of the Crystal Reports runtime (not served).
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class PrintOptions
    {
        public string PrinterName { get; set; }

        public PaperSize PaperSize { get; set; }

        public PaperOrientation PaperOrientation { get; set; }
    }
}
