// Stand-in for Prism 6 (Prism.Core), not served by NuGet here.
namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
