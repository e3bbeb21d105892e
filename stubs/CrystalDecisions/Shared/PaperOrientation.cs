// Stand-in for CrystalDecisions.Shared.PaperOrientation of the Crystal Reports runtime (not served).
namespace CrystalDecisions.Shared
{
    public enum PaperOrientation
    {
        DefaultPaperOrientation = 0
    }
}
