using System;
using System.Collections.Generic;
using System.Threading;
using IDriver;

namespace DriverMPXPro
{
    /// <summary>
    /// Manage all monitoring steps for MPX Micro-modules
    /// </summary>
    public class Monitoring
    {
        /// <summary>
        /// Single shared instance; the constructor is private, so every caller uses this one
        /// object.
        /// </summary>
        public static readonly Monitoring Monitor = new Monitoring();

        /// <summary>
        /// All changes will be notified throw this callback.
        /// It can be null.
        /// </summary>
        private IDriver.delegateMethod callback;

        /// <summary>
        /// Only the keys are used here; the int value is always 0.
        /// </summary>
        private Dictionary<MonitoredVar, int> vars;

        /// <summary>
        /// It is used to send a message in sample time to update values in view.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// It is used to update values on view in time determined by user.
        /// </summary>
        private int sampleTime;

        private TimerCallback timerCallbackDelegate;

        /// <summary>
        /// to perform this class only once.
        /// </summary>
        private Monitoring()
        {
            this.vars = new Dictionary<MonitoredVar, int>();
        }

        /// <summary>
        /// It gets time in millisecond for the sample time to update view.
        /// </summary>
        /// <param name="sampleTime">time in millisecond</param>
        /// <returns>true</returns>
        public bool SetSampleTime(int sampleTime)
        {
            // Not checked here; zero or negative values are only refused at Start.
            this.sampleTime = sampleTime;
            return true;
        }

        /// <summary>
        /// This function is assigned by user for getting notification.
        /// </summary>
        /// <param name="method">the delegate is assigned by user.</param>
        /// <returns>true for accepting the delegate, false otherwise.</returns>
        public bool SetCallback(IDriver.delegateMethod method)
        {
            // A null callback is rejected, so once set the callback is never cleared back to null
            // by this method.
            if (method != null)
            {
                this.callback = method;
                return true;
            }
            return false;
        }

        /// <summary>
        /// To add a telegram parameter for monitoring.
        /// </summary>
        /// <param name="address">word address of telegram parameter</param>
        /// <param name="bitPosition">bit position of telegram parameter</param>
        /// <param name="length">length of telegram parameter in bit</param>
        /// <returns>true</returns>
        public bool AddVar(int address, int bitPosition, int length)
        {
            MonitoredVar var = new MonitoredVar(address, bitPosition, length);
            if (!vars.ContainsKey(var))
                vars.Add(var, 0);
            return true;
        }

        public bool RemoveVar(int address, int bitPosition, int length)
        {
            MonitoredVar var = new MonitoredVar(address, bitPosition, length);
            if (vars.ContainsKey(var))
                vars.Remove(var);
            return true;
        }

        /// <summary>
        /// It determines acting of monitoring class
        /// </summary>
        /// <param name="mode">method of monitoring</param>
        /// <returns>true if done, false otherwise.</returns>

        public bool SetMode(MonitorMode mode)
        {
            switch (mode)
            {
                case MonitorMode.Reset:
                    // Reset also stops the timer; the sample time and callback are kept for the
                    // next Start.
                    vars.Clear();
                    StopTimer();
                    break;
                case MonitorMode.Start:
                    StartTimer();
                    break;
                case MonitorMode.Stop:
                    this.StopTimer();
                    break;
            }
            return true;
        }

        #region helpers

        /// <summary>
        /// It initiates timer and start timer with sample time.
        /// </summary>
        /// <returns>true for correct starting, false on failure.</returns>
        private bool StartTimer()
        {
            // The delegate is created once and kept for as long as the timer refers to it.
            if (timerCallbackDelegate == null)
                timerCallbackDelegate = new TimerCallback(CallbackHandler);
            // Starting with no positive sample time or no callback leaves any existing timer as it
            // was and returns false, which SetMode does not pass on.
            if (sampleTime > 0 && callback != null)
            {
                if (timer == null)
                    timer = new Timer(timerCallbackDelegate);
                // Due time 0 fires the first notification at once, then every sampleTime
                // milliseconds; calling Start again while running restarts that schedule.
                timer.Change(0, sampleTime);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method will point to TIMER_CALLBACK delegate.
        /// </summary>
        /// <param name="stateInfo">state of callback</param>
        private void CallbackHandler(Object stateInfo)
        {
            // Runs on a thread pool thread, not the caller's thread; notification carries no data
            // about which vars changed.
            if (this.callback != null)
                this.callback();
        }

        /// <summary>
        /// It stops the timer.
        /// </summary>
        /// <returns>true for termination, false otherwise.</returns>
        private bool StopTimer()
        {
            if (timer != null)
                timer.Change(-1, -1);
            return true;
        }

        #endregion

        #region Inner classes

        /// <summary>
        /// This class is used to identify a byte (or word) in vars.
        /// </summary>
        class MonitoredVar: IComparable<MonitoredVar>
        {
            int address;
            int bitPosition;
            int length;
            public MonitoredVar(int address, int bitPosition, int length)
            {
                this.address = address;
                this.bitPosition = bitPosition;
                this.length = length;
            }

            public int Address
            {
                get { return address; }
            }

            public int BitPosition
            {
                get { return bitPosition; }
            }

            /// <summary>
            /// it makes MonitoredVar comparable.
            /// </summary>
            public int CompareTo(MonitoredVar other)
            {
                // Orders by word address first, then by bit position; length takes no part, so two
                // entries differing only in length compare as 0.
                if (address < other.Address ||
                    address == other.Address && bitPosition < other.BitPosition)
                    return -1;
                if (address > other.Address ||
                    address == other.Address && bitPosition > other.BitPosition)
                    return 1;
                return 0;
            }

            /// <summary>
            /// Dictionary lookups go through this, so AddVar with an existing address and bit
            /// position but a new length adds nothing, and RemoveVar removes the entry whatever
            /// length it was added with.
            /// </summary>
            public override bool Equals(object obj)
            {
                MonitoredVar other = obj as MonitoredVar;
                return other != null && CompareTo(other) == 0;
            }

            /// <summary>
            /// Equal keys must hash alike, so only address and bit position feed the hash, matching
            /// CompareTo; length is ignored. Example: address 4, bit 3 gives 4 * 31 + 3 = 127.
            /// </summary>
            public override int GetHashCode()
            {
                return address * 31 + bitPosition;
            }
        }
        
        public enum MonitorMode
        {
            Reset,
            Start,
            Stop,
        }
        #endregion
    }
}
