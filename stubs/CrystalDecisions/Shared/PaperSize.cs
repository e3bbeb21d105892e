// Stand-in for CrystalDecisions.Shared.PaperSize of the Crystal Reports runtime (not served).
namespace CrystalDecisions.Shared
{
    public enum PaperSize
    {
        DefaultPaperSize = 0,
        PaperA4 = 9
    }
}
