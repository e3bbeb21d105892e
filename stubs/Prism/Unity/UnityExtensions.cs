// Stand-in for Prism 6 (Prism.Unity), not served by NuGet here.
using Unity;

namespace Prism.Unity
{
    public static class UnityExtensions
    {
        /// <summary>
        /// Registers the view under its class name (or the given name) so that
        /// RegionManager.RequestNavigate can resolve it by that name.
        /// </summary>
        public static IUnityContainer RegisterTypeForNavigation<TView>(this IUnityContainer container, string name = null)
        {
            return container.RegisterType(typeof(object), typeof(TView), name ?? typeof(TView).Name, null);
        }
    }
}
