/*
 * Publishes before-change and after-change notices of any object through two static events, and
 * forwards each notice to the listeners linked to its sender. Publish runs the handlers first,
 * then publishes each linked listener as changed as a whole, recursively, so one change can fan
 * out along chains of links. While handlers run, a frame records every notice they cause, so a
 * listener that a handler already published is skipped. All state is static and shared by every
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Quarovan.Standard.EventPublisher.Enum;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Publishes the changes of all data objects through two static events; the sender of an
    /// event is the changed object.
    /// </summary>
    public static class DataEventPublisher
    {
        /// <summary>
        /// The listener of each link is published as changed whenever its sender is.
        /// </summary>
        private static readonly List<Tuple<EventType, object, object>> listenerSenderLinks = new List<Tuple<EventType, object, object>>();

        /// <summary>
        /// For each event whose handlers are running, the events published meanwhile.
        /// </summary>
        private static readonly List<List<Tuple<EventType, object>>> publishedWhileHandling = new List<List<Tuple<EventType, object>>>();

        public static event EventHandler<PublishEventArgs> OnBeforeChange;

        public static event EventHandler<PublishEventArgs> OnAfterChange;

        public static void BeforeChange(object sender, string property)
        {
            Publish(EventType.BeforeChange, sender, property);
        }

        /// <summary>
        /// property must be a member access such as x =&gt; x.HeadPl1, because any other body fails
        /// the cast to MemberExpression.
        /// </summary>
        public static void BeforeChange<T, TValue>(T sender, Expression<Func<T, TValue>> property)
        {
            Publish(EventType.BeforeChange, sender, ((MemberExpression) property.Body).Member.Name);
        }

        public static void AfterChange(object sender, string property)
        {
            Publish(EventType.AfterChange, sender, property);
        }

        public static void AfterChange<T, TValue>(T sender, Expression<Func<T, TValue>> property)
        {
            Publish(EventType.AfterChange, sender, ((MemberExpression) property.Body).Member.Name);
        }

        /// <summary>
        /// A null property name marks a change of the whole object.
        /// </summary>
        public static void AfterChange(object sender)
        {
            Publish(EventType.AfterChange, sender, null);
        }

        /// <summary>
        /// Links are added as given, so a link added twice is kept twice and makes Publish forward
        /// the listener twice.
        /// </summary>
        public static void AddListenerForSenders(EventType eventType, object listener, params object[] senders)
        {
            foreach (object sender in senders)
            {
                listenerSenderLinks.Add(Tuple.Create(eventType, listener, sender));
            }
        }

        /// <summary>
        /// Links match by reference on listener and sender, and every matching copy is removed.
        /// </summary>
        public static void RemoveListenerForSenders(EventType eventType, object listener, params object[] senders)
        {
            listenerSenderLinks.RemoveAll(link => link.Item1 == eventType && ReferenceEquals(link.Item2, listener) &&
                                                  senders.Any(sender => ReferenceEquals(link.Item3, sender)));
        }

        private static void Publish(EventType eventType, object sender, string property)
        {
            // Each outer Publish whose handlers are still running records this notice, so its skip
            // check below sees it.
            foreach (var published in publishedWhileHandling)
            {
                published.Add(Tuple.Create(eventType, sender));
            }

            var publishedMeanwhile = new List<Tuple<EventType, object>>();
            publishedWhileHandling.Add(publishedMeanwhile);
            try
            {
                // Copying the delegate first keeps the null check and the call on the same handler
                // list.
                var handler = eventType == EventType.BeforeChange ? OnBeforeChange : OnAfterChange;
                if (handler != null)
                {
                    handler(sender, new PublishEventArgs(property));
                }
            }
            finally
            {
                // The frame is dropped even when a handler throws, and the exception then skips
                // the forwarding below.
                publishedWhileHandling.Remove(publishedMeanwhile);
            }

            // A listener that a handler already published as changed is not published twice.
            var listeners = listenerSenderLinks.Where(link => link.Item1 == eventType && ReferenceEquals(link.Item3, sender))
                                               .Select(link => link.Item2).ToList();
            foreach (object listener in listeners)
            {
                // For example, with heads linked to location, a handler that already raised
                // AfterChange(location) during AfterChange(heads, "HeadPl1") stops a second
                // AfterChange(location, null) here.
                if (!publishedMeanwhile.Any(p => p.Item1 == eventType && ReferenceEquals(p.Item2, listener)))
                {
                    Publish(eventType, listener, null);
                }
            }
        }
    }
}
