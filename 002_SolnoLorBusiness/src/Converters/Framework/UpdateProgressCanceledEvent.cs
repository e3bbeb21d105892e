using Prism.Events;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// A download or job was cancelled.
    /// </summary>
    public class UpdateProgressCanceledEvent : PubSubEvent<bool>
    {
    }
}
