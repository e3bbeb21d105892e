// Stand-in for Prism 6 (Prism.Core), not served by NuGet here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Prism.Events
{
    /// <summary>
    /// Event with a payload. Publish calls the subscribers at once, on the publishing thread.
    /// As in Prism, a subscriber's object is held weakly: a view model dropped from its region
    /// stops receiving once it has been collected.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public void Subscribe(Action<TPayload> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            lock (subscriptions)
            {
                subscriptions.Add(new Subscription(action));
            }
        }

        public void Publish(TPayload payload)
        {
            List<Action<TPayload>> live = new List<Action<TPayload>>();
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s =>
                {
                    Action<TPayload> action = s.GetAction();
                    if (action != null)
                    {
                        live.Add(action);
                    }
                    return action == null;
                });
            }
            foreach (Action<TPayload> action in live)
            {
                action(payload);
            }
        }

        private class Subscription
        {
            private readonly Action<TPayload> staticAction;
            private readonly WeakReference target;
            private readonly MethodInfo method;

            public Subscription(Action<TPayload> action)
            {
                if (action.Target == null)
                {
                    staticAction = action;
                }
                else
                {
                    target = new WeakReference(action.Target);
                    method = action.Method;
                }
            }

            /// <summary>
            /// The subscriber's delegate, or null once its object has been collected.
            /// </summary>
            public Action<TPayload> GetAction()
            {
                if (staticAction != null)
                {
                    return staticAction;
                }
                object instance = target.Target;
                return instance == null ? null
                    : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), instance, method);
            }
        }
    }
}
