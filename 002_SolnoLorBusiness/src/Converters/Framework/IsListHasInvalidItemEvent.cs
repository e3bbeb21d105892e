using Prism.Events;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// Whether the conflict list holds invalid tickets.
    /// </summary>
    public class IsListHasInvalidItemEvent : PubSubEvent<bool>
    {
    }
}
