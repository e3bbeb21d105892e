using Prism.Events;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// Status text of a running import.
    /// </summary>
    public class UpdateProgressTextEvent : PubSubEvent<string>
    {
    }
}
