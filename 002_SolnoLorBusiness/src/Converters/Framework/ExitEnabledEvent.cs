using Prism.Events;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// Whether the main window may be closed now.
    /// </summary>
    public class ExitEnabledEvent : PubSubEvent<bool>
    {
    }
}
