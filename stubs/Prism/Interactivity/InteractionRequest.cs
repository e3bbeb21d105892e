// Stand-in for Prism 6 (Prism.Wpf), not served by NuGet here.
using System;

namespace Prism.Interactivity.InteractionRequest
{
    public interface INotification
    {
        string Title { get; set; }

        object Content { get; set; }
    }

    public class Notification : INotification
    {
        public string Title { get; set; }

        public object Content { get; set; }
    }

    public class InteractionRequestedEventArgs : EventArgs
    {
        public InteractionRequestedEventArgs(INotification context)
        {
            Context = context;
        }

        public INotification Context { get; private set; }
    }

    /// <summary>
    /// A view model's request for the view to show something: Raise fires Raised with it.
    /// </summary>
    public class InteractionRequest<T> where T : INotification
    {
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        public void Raise(T context)
        {
            EventHandler<InteractionRequestedEventArgs> handler = Raised;
            if (handler != null)
            {
                handler(this, new InteractionRequestedEventArgs(context));
            }
        }
    }
}
