// Stand-in for Prism 6 (Prism.Wpf), not served by NuGet here.
namespace Prism.Regions
{
    /// <summary>
    /// Implemented by a view or its DataContext: false drops the view when it is navigated away
    /// from; true (or not implemented) keeps it in the region for reuse.
    /// </summary>
    public interface IRegionMemberLifetime
    {
        bool KeepAlive { get; }
    }
}
