// Stand-in for Prism 6 (Prism.Wpf), not served by NuGet here.
using System;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        /// <summary>
        /// Shows a view of the type in the region whenever that region appears (at once if it exists).
        /// </summary>
        void RegisterViewWithRegion(string regionName, Type viewType);

        /// <summary>
        /// Shows in the region the view registered for navigation under that name.
        /// </summary>
        void RequestNavigate(string regionName, string target);

        void RequestNavigate(string regionName, Uri target);
    }
}
