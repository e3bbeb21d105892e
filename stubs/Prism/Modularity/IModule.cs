// Stand-in for Prism 6 (Prism.Core), not served by NuGet here.
namespace Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}
