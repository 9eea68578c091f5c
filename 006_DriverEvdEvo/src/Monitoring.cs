/*
 * Keeps one shared set of monitored variable descriptors and a periodic timer that calls a
 * registered callback at a fixed interval. Callers set the sample time and the callback, add or
 * remove descriptors, then drive the timer through SetMode. Start only arms the timer when the
 * sample time is positive and a callback is set. Reset empties the set and stops the timer, while
 * Stop only halts the timer.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace DriverEvdEvo
{
    public class Monitoring
    {
        public enum MonitorMode { Reset, Start, Stop };
        public static readonly Monitoring Monitor = new Monitoring();

        private IDriver.delegateMethod callback;
        /// <summary>
        /// Descriptors are the keys; every value stored here is 0.
        /// </summary>
        private Dictionary<MonitoredVar, int> vars;
        private Timer timer;
        private int sampleTime;
        private TimerCallback timerCallbackDelegate;
        private bool running;

        private Monitoring()
        {
            vars = new Dictionary<MonitoredVar, int>();
        }

        public bool SetSampleTime(int sampleTime)
        {
            this.sampleTime = sampleTime;
            return true;
        }

        public bool SetCallback(IDriver.delegateMethod method)
        {
            if (method != null)
            {
                callback = method;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Two descriptors with the same address and bit position but different lengths count as
        /// the same key, so the first one added is kept.
        /// </summary>
        public bool AddVar(int address, int bitPosition, int length)
        {
            MonitoredVar var = new MonitoredVar(address, bitPosition, length);
            if (!vars.ContainsKey(var))
            {
                vars.Add(var, 0);
            }
            return true;
        }

        /// <summary>
        /// Matching ignores length, so removing (8, 2, 4) also removes a stored (8, 2, 16).
        /// </summary>
        public bool RemoveVar(int address, int bitPosition, int length)
        {
            MonitoredVar var = new MonitoredVar(address, bitPosition, length);
            if (vars.ContainsKey(var))
            {
                vars.Remove(var);
            }
            return true;
        }

        public bool SetMode(MonitorMode mode)
        {
            switch (mode)
            {
                case MonitorMode.Reset:
                    vars.Clear();
                    StopTimer();
                    break;
                case MonitorMode.Start:
                    StartTimer();
                    break;
                case MonitorMode.Stop:
                    StopTimer();
                    break;
            }
            return true;
        }

        /// <summary>
        /// The timer is created once and reused on later starts. Change(0, sampleTime) fires the
        /// first tick at once and then repeats every sampleTime milliseconds.
        /// </summary>
        private bool StartTimer()
        {
            if (timerCallbackDelegate == null)
            {
                timerCallbackDelegate = new TimerCallback(CallbackHandler);
            }
            if (sampleTime > 0 && callback != null)
            {
                if (timer == null)
                {
                    timer = new Timer(timerCallbackDelegate);
                }
                timer.Change(0, sampleTime);
                running = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs on a timer thread. Checking running lets a tick that arrives after StopTimer pass
        /// without calling the callback.
        /// </summary>
        private void CallbackHandler(object stateInfo)
        {
            if (running && callback != null)
            {
                callback.Invoke();
            }
        }

        private bool StopTimer()
        {
            if (timer != null)
            {
                // Infinite for both due time and period suspends the timer without disposing it,
                // so StartTimer can rearm the same instance.
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                running = false;
            }
            return true;
        }

        /// <summary>
        /// Identity is the address and bit position pair; length is stored but takes no part in
        /// ordering, equality or hashing.
        /// </summary>
        private class MonitoredVar : IComparable<Monitoring.MonitoredVar>
        {
            private int address;
            private int bitPosition;
            private int length;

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
            /// Orders by address first, then by bit position. For example, (5, 1) against (5, 3)
            /// returns -1.
            /// </summary>
            public int CompareTo(MonitoredVar other)
            {
                if (address < other.Address || (address == other.Address && bitPosition < other.BitPosition))
                {
                    return -1;
                }
                if (address > other.Address || (address == other.Address && bitPosition > other.BitPosition))
                {
                    return 1;
                }
                return 0;
            }

            public override bool Equals(object obj)
            {
                MonitoredVar other = obj as MonitoredVar;
                return other != null && CompareTo(other) == 0;
            }

            /// <summary>
            /// Hashes the same two fields that Equals uses. For example, address 2 and bit 3 give
            /// 794 ^ 3 = 793.
            /// </summary>
            public override int GetHashCode()
            {
                return (address * 397) ^ bitPosition;
            }
        }
    }
}
