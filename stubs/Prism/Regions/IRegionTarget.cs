// Stand-in for Prism 6 (Prism.Wpf), not served by NuGet here.
namespace Prism.Regions
{
    /// <summary>
    /// The control that hosts a region (see RegionHost); keeps WPF types out of RegionManager.
    /// </summary>
    internal interface IRegionTarget
    {
        void Show(object view);

        object DataContextOf(object view);
    }
}
