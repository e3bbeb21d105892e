using Prism.Events;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// Status text of a running roster import.
    /// </summary>
    public class ImportLoadTextDisplayEvent : PubSubEvent<string>
    {
    }
}
