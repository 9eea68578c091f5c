using System;
using System.Collections.Generic;
using System.Threading;
using ObjectStore.events;
using ObjectStore.stdout;
using Xunit;

namespace Tests.ObjectStore
{
    public class EventTests
    {
        /// <summary>
        /// SubscriptionManager.Instance is shared by all tests, so each test raises its own event
        /// name.
        /// </summary>
        private static string NewName()
        {
            return "TEST_" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void RaiseEventCallsHandlersInTurnAndReturnsTheirReplies()
        {
            string ev = NewName();
            SubscriptionManager.Instance.AddDelegateSubscription(ev, a => a.EventData["REPLY"] = "first");
            // The second handler reads what the first one wrote. This shows handlers run in the
            // order they were added and share one args object.
            SubscriptionManager.Instance.AddDelegateSubscription(ev, new List<OTHandler> { a => a.EventData["SEEN"] = a.EventData["REPLY"] });

            OTAppEventArgs args = new OTAppEventArgs("test");
            SubscriptionManager.Instance.RaiseEvent(ev, args);

            Assert.Equal("first", args.EventData["REPLY"]);
            Assert.Equal("first", args.EventData["SEEN"]);
        }

        [Fact]
        public void RaiseAsyncEventReturnsBeforeTheHandlerOrWaitsForAll()
        {
            string ev = NewName();
            // release holds the handler back, so the test can see the raise return before the
            // handler finishes.
            ManualResetEventSlim release = new ManualResetEventSlim();
            ManualResetEventSlim done = new ManualResetEventSlim();
            SubscriptionManager.Instance.AddDelegateSubscription(ev, a =>
            {
                release.Wait();
                a.EventData["DONE"] = true;
                done.Set();
            });

            OTAppEventArgs args = new OTAppEventArgs("test");
            SubscriptionManager.Instance.RaiseAsyncEvent(ev, args);
            Assert.False(done.IsSet);   // the handler is still held, yet the raise has returned
            release.Set();
            // The wait is bounded, so a handler that hangs fails the test instead of blocking it.
            Assert.True(done.Wait(60000));

            OTAppEventArgs waited = new OTAppEventArgs("test");
            // With the third argument true, the raise waits for the handlers, so DONE is already
            // set when it returns.
            SubscriptionManager.Instance.RaiseAsyncEvent(ev, waited, true);
            Assert.True((bool)waited.EventData["DONE"]);
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so this count starts at 0 every time.
        /// </summary>
        private int calls;
        private void CountCall(OTAppEventArgs a) { calls++; }

        [Fact]
        public void HandlerByNameAndUnsubscribing()
        {
            string ev = NewName();
            // GetHandler finds a method by name on the given object; an unknown name gives null.
            OTHandler h = SubscriptionManager.GetHandler("CountCall", this, GetType());
            Assert.Null(SubscriptionManager.GetHandler("NoSuchMethod", this, GetType()));
            List<OTHandler> list = new List<OTHandler> { h };
            SubscriptionManager.Instance.AddDelegateSubscription(ev, list);
            SubscriptionManager.Instance.RaiseEvent(ev, new OTAppEventArgs("test"));
            // Removing with the same list drops the handler, so the second raise is not counted
            // and calls stays at 1.
            SubscriptionManager.Instance.RemoveDelegateSubscription(ev, list);
            SubscriptionManager.Instance.RaiseEvent(ev, new OTAppEventArgs("test"));
            Assert.Equal(1, calls);
        }

        [Fact]
        public void HandlerErrorsReachASyncRaiserOnly()
        {
            string ev = NewName();
            SubscriptionManager.Instance.AddDelegateSubscription(ev, a => { throw new InvalidOperationException("boom"); });
            Assert.Throws<InvalidOperationException>(() => SubscriptionManager.Instance.RaiseEvent(ev, new OTAppEventArgs("test")));
            // The async raise does not pass the handler's exception on, even when it waits; the
            // test fails if it throws.
            SubscriptionManager.Instance.RaiseAsyncEvent(ev, new OTAppEventArgs("test"), true);
        }

        [Fact]
        public void StdOutputWritesReachTheOtStdOutTarget()
        {
            List<string> lines = new List<string>();
            OTHandler h = a => lines.Add(a.EventData[OtStdOutputParams.PLUGIN_NAME_PARAM] + ":" + a.EventData[OtStdOutputParams.OUTPUT_STRING_PARAM]);
            string name = OtStdOutput.OTSTDOUT_NAME + "." + OtStdOutputEvents.FLUSH_TO_OTSTDOUT_EVENT;
            SubscriptionManager.Instance.AddDelegateSubscription(name, h);
            try
            {
                OtStdOutput.Write("PlugA", "hello");
                // A write with empty text sends nothing, so only one line is expected.
                OtStdOutput.Write("");
            }
            finally
            {
                // The subscription is removed in finally because this event name is shared by
                // everything that writes to the output.
                SubscriptionManager.Instance.RemoveDelegateSubscription(name, new List<OTHandler> { h });
            }
            Assert.Equal(new[] { "PlugA:hello" }, lines);
        }
    }
}
