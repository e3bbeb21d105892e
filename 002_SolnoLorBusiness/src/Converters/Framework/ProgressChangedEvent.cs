using Prism.Events;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// The meeting's stored progress stage (MEETING_PROCESS value) has changed.
    /// </summary>
    public class ProgressChangedEvent : PubSubEvent<decimal>
    {
    }
}
