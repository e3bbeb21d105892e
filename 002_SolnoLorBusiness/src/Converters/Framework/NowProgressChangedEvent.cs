using Prism.Events;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// The stage now on screen (MEETING_PROCESS value) has changed.
    /// </summary>
    public class NowProgressChangedEvent : PubSubEvent<decimal>
    {
    }
}
