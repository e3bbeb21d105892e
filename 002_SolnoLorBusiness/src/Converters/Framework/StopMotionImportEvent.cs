using Prism.Events;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// The network vote import has stopped (finished or failed).
    /// </summary>
    public class StopMotionImportEvent : PubSubEvent<bool>
    {
    }
}
