using Prism.Events;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// true while a long job runs: the shells disable their menus; false when it is over.
    /// </summary>
    public class DataProcessingEvent : PubSubEvent<bool>
    {
    }
}
