using Prism.Events;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// Percentage done of a download, import or print job.
    /// </summary>
    public class UpdateProgressChangedEvent : PubSubEvent<float>
    {
    }
}
