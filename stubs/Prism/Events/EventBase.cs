// Stand-in for Prism 6 (Prism.Core), not served by NuGet here.
namespace Prism.Events
{
    /// <summary>
    /// Base of every event the EventAggregator hands out.
    /// </summary>
    public abstract class EventBase
    {
    }
}
