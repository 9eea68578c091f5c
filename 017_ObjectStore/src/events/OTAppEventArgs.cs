using System;
using System.Collections.Generic;

namespace ObjectStore.events
{
    /// <summary>
    /// Argument of an application event. EventData carries the request to the handlers and their
    /// replies back to the raiser (a synchronous raise returns after every handler has written).
    /// </summary>
    public class OTAppEventArgs : EventArgs
    {
        private Dictionary<string, object> eventData = new Dictionary<string, object>();
        private bool cancel;
        private bool doIt;
        private bool needPreventiveCheck;

        /// <summary>
        /// src names who raises the event; no handler reads it.
        /// </summary>
        public OTAppEventArgs(string src)
        {
        }

        public Dictionary<string, object> EventData
        {
            get { return eventData; }
        }

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        public bool DoIt
        {
            get { return doIt; }
            set { doIt = value; }
        }

        public bool NeedPreventiveCheck
        {
            get { return needPreventiveCheck; }
            set { needPreventiveCheck = value; }
        }
    }
}
