using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace ObjectStore.events
{
    /// <summary>
    /// Application-wide publish/subscribe of named events. Handlers are called in the order they
    /// subscribed. RaiseEvent calls them on the raiser's thread, one after the other, on the same
    /// OTAppEventArgs, so what they write into EventData is there when it returns. RaiseAsyncEvent
    /// calls each of them on a pool thread and, when asked, waits until all have returned.
    /// SendEvent sends a data dictionary to one named target: its handlers are those subscribed
    /// to "target.event".
    /// </summary>
    public class SubscriptionManager
    {
        private static readonly SubscriptionManager instance = new SubscriptionManager();

        private readonly Dictionary<string, List<OTHandler>> subscriptions = new Dictionary<string, List<OTHandler>>();

        private SubscriptionManager() { }

        public static SubscriptionManager Instance
        {
            get { return instance; }
        }

        #region Subscriptions
        public void AddDelegateSubscription(string eventName, OTHandler handler)
        {
            AddDelegateSubscription(eventName, new List<OTHandler>(new OTHandler[] { handler }));
        }

        public void AddDelegateSubscription(string eventName, List<OTHandler> handlers)
        {
            lock (subscriptions)
            {
                List<OTHandler> list;
                if (!subscriptions.TryGetValue(eventName, out list))
                {
                    list = new List<OTHandler>();
                    subscriptions.Add(eventName, list);
                }
                list.AddRange(handlers);
            }
        }

        public void RemoveDelegateSubscription(string eventName, List<OTHandler> handlers)
        {
            lock (subscriptions)
            {
                List<OTHandler> list;
                if (!subscriptions.TryGetValue(eventName, out list))
                    return;
                foreach (OTHandler handler in handlers)
                    list.Remove(handler);
                if (list.Count == 0)
                    subscriptions.Remove(eventName);
            }
        }

        private OTHandler[] GetSubscribers(string eventName)
        {
            lock (subscriptions)
            {
                List<OTHandler> list;
                if (!subscriptions.TryGetValue(eventName, out list))
                    return new OTHandler[0];
                return list.ToArray();
            }
        }
        #endregion

        #region Raise
        /// <summary>
        /// Calls every handler of the event in turn; an exception of a handler reaches the raiser.
        /// </summary>
        public void RaiseEvent(string eventName, OTAppEventArgs args)
        {
            foreach (OTHandler handler in GetSubscribers(eventName))
                handler(args);
        }

        /// <summary>
        /// Returns at once; the handlers run on pool threads.
        /// </summary>
        public void RaiseAsyncEvent(string eventName, OTAppEventArgs args)
        {
            RaiseAsyncEvent(eventName, args, false);
        }

        /// <summary>
        /// Starts every handler on a pool thread; with waitForAllCompleted, returns once all have
        /// returned. A handler's exception is written to standard error.
        /// </summary>
        public void RaiseAsyncEvent(string eventName, OTAppEventArgs args, bool waitForAllCompleted)
        {
            OTHandler[] handlers = GetSubscribers(eventName);
            if (handlers.Length == 0)
                return;

            CountdownEvent pending = new CountdownEvent(handlers.Length);
            foreach (OTHandler handler in handlers)
            {
                OTHandler h = handler;
                ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        h(args);
                    }
                    catch (Exception e)
                    {
                        SupportClass.WriteStackTrace(e, Console.Error);
                    }
                    finally
                    {
                        pending.Signal();
                    }
                });
            }

            if (waitForAllCompleted)
                pending.Wait();
        }
        #endregion

        #region Helpers
        /// <summary>
        /// The handler for a method of the target (public or not) that takes an OTAppEventArgs;
        /// null when the type has no such method.
        /// </summary>
        public static OTHandler GetHandler(string methodName, object target, Type targetType)
        {
            MethodInfo method = null;
            // A private method is seen only from its own class, so the base classes are searched too.
            for (Type t = targetType; method == null && t != null; t = t.BaseType)
                method = t.GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, new Type[] { typeof(OTAppEventArgs) }, null);
            if (method == null)
                return null;
            if (method.IsStatic)
                return (OTHandler)Delegate.CreateDelegate(typeof(OTHandler), method, false);
            return (OTHandler)Delegate.CreateDelegate(typeof(OTHandler), target, method, false);
        }

        /// <summary>
        /// Raises "target.eventName" synchronously with the given data; data then holds what the
        /// handlers left in it.
        /// </summary>
        public static void SendEvent(string target, string eventName, ref Dictionary<string, object> data)
        {
            OTAppEventArgs args = new OTAppEventArgs(target);
            foreach (KeyValuePair<string, object> pair in data)
                args.EventData.Add(pair.Key, pair.Value);

            Instance.RaiseEvent(target + "." + eventName, args);

            data = args.EventData;
        }
        #endregion
    }
}
