using Prism.Events;

namespace SolnoLor.Business.Converters.Framework
{
    /// <summary>
    /// A popup has closed; the page behind it reloads its data.
    /// </summary>
    public class PopCloseRefreshEvent : PubSubEvent<bool>
    {
    }
}
