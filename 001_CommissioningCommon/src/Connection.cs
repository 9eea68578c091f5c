/*
 * Drives a device connection through Idle, Connecting and Connected by calling connect,
 * poll-result and disconnect delegates that a derived class assigns in InitDelegates. Connect is
 * shaped as a thread entry point: it unboxes a ConnectionType and runs ConnectMT, which starts an
 * attempt, polls GetResultExt every 100 ms until success, failure or abort, and starts again while
 * retry stays set. Disconnect and CallbackOffLine can run on other threads and act on the attempt
 * loop only through the state, abort and retry flags, each read and written under one
 * ReaderWriterLock. Subscribers follow progress through four events whose add and remove use
 * compare-and-swap loops instead of a lock.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading;

namespace CommissioningCommon
{
    /// <summary>
    /// Abstract so that a derived class can supply the driver delegates; the base InitDelegates
    /// assigns none of them.
    /// </summary>
    public abstract class Connection
    {
        /// <summary>
        /// ConnectMT calls these without a null check, so they must be assigned by the time an
        /// attempt starts; InitDelegates runs at the start of every attempt and is the place to do
        /// it.
        /// </summary>
        protected ConnectDelegate ConnectExt;
        protected GetResultDelegate GetResultExt;
        protected DisconnectDelegate DisconnectExt;
        /// <summary>
        /// Stored by the constructor; nothing in this class invokes them, they are protected for
        /// derived classes.
        /// </summary>
        protected SetStatusBarProgressDelegate SetStatusBarProgress;
        protected SetStatusBarTextDelegate SetStatusBarText;
        protected SetOnLineDelegate SetOnLine;
        protected IDriver.offline_delegateMethod callbackOffLine;

        // return value for Connect()
        public const int ResOk = 0;
        /// <summary>
        /// ResStarted means the attempt is under way and must be polled, ResBusy means the driver
        /// cannot take it yet and ConnectMT waits 500 ms and tries again, ResError means an
        /// immediate failure that also stops further retries.
        /// </summary>
        public const int ResStarted = 1;
        public const int ResBusy = 2;
        public const int ResError = 3;

        /// <summary>
        /// Backing fields for the events below; the class raises them by invoking these fields
        /// directly after a null check.
        /// </summary>
        private OnConnectingDelegate FOnConnecting;
        private OnConnectedDelegate FOnConnected;
        private OnDisconnectedDelegate FOnDisconnected;
        private OnErrorConnectingDelegate FOnErrorConnecting;

        /// <summary>
        /// Compared with the operRes value filled in by GetResultExt, not with the driver return
        /// codes, even though it shares the number 3 with ResError.
        /// </summary>
        public const int ResultCode_ExecutedSuccessfully = 3;

        // lock timeout in milliseconds
        private const int Accessdelay = 500;

        // Connection status
        public enum Status
        {
            /// <summary>
            /// Idle is the default value, so a new instance starts Idle even before the constructor
            /// sets it.
            /// </summary>
            Idle,
            Connecting,
            Connected
        }

        // called before aconnection attempt
        public event OnConnectingDelegate OnConnecting
        {
            // Reads the current list, builds the combined list and stores it only if the field
            // still holds what was read; if another thread changed it meanwhile, the loop retries
            // so neither subscription is lost.
            add
            {
                OnConnectingDelegate originalValue, comparand;
                do
                {
                    originalValue = FOnConnecting;
                    OnConnectingDelegate value2 =
                        (OnConnectingDelegate) Delegate.Combine(originalValue, value);
                    comparand = Interlocked.CompareExchange(ref FOnConnecting, value2, originalValue);
                }
                while (comparand != originalValue);
            }
            // Same retry loop as add; when the last handler is removed Delegate.Remove yields
            // null, which the null checks before each raise rely on.
            remove
            {
                OnConnectingDelegate originalValue, comparand;
                do
                {
                    originalValue = FOnConnecting;
                    OnConnectingDelegate value2 =
                        (OnConnectingDelegate) Delegate.Remove(originalValue, value);
                    comparand = Interlocked.CompareExchange(ref FOnConnecting, value2, originalValue);
                }
                while (comparand != originalValue);
            }
        }

        // called after connection achieved
        public event OnConnectedDelegate OnConnected
        {
            // Same compare-and-swap subscription pattern as OnConnecting.
            add
            {
                OnConnectedDelegate originalValue, comparand;
                do
                {
                    originalValue = FOnConnected;
                    OnConnectedDelegate value2 =
                        (OnConnectedDelegate) Delegate.Combine(originalValue, value);
                    comparand = Interlocked.CompareExchange(ref FOnConnected, value2,
                                                            originalValue);
                }
                while (comparand != originalValue);
            }
            remove
            {
                OnConnectedDelegate originalValue, comparand;
                do
                {
                    originalValue = FOnConnected;
                    OnConnectedDelegate value2 =
                        (OnConnectedDelegate) Delegate.Remove(originalValue, value);
                    comparand = Interlocked.CompareExchange(ref FOnConnected, value2,
                                                            originalValue);
                }
                while (comparand != originalValue);
            }
        }

        // called after connection lost
        public event OnDisconnectedDelegate OnDisconnected
        {
            // Same compare-and-swap subscription pattern; the event is raised by Disconnect and
            // CallbackOffLine, never by ConnectMT.
            add
            {
                OnDisconnectedDelegate originalValue, comparand;
                do
                {
                    originalValue = FOnDisconnected;
                    OnDisconnectedDelegate value2
                        = (OnDisconnectedDelegate) Delegate.Combine(originalValue, value);
                    comparand = Interlocked.CompareExchange(ref FOnDisconnected, value2
                                                            , originalValue);
                }
                while (comparand != originalValue);
            }
            remove
            {
                OnDisconnectedDelegate originalValue, comparand;
                do
                {
                    originalValue = FOnDisconnected;
                    OnDisconnectedDelegate value2
                        = (OnDisconnectedDelegate) Delegate.Remove(originalValue, value);
                    comparand = Interlocked.CompareExchange(ref FOnDisconnected, value2
                                                            , originalValue);
                }
                while (comparand != originalValue);
            }
        }

        // called if coonnection error
        public event OnErrorConnectingDelegate OnErrorConnecting
        {
            // Same compare-and-swap subscription pattern; handlers receive errCode, which holds
            // the last operRes from GetResultExt.
            add
            {
                OnErrorConnectingDelegate originalValue, comparand;
                do
                {
                    originalValue = FOnErrorConnecting;
                    OnErrorConnectingDelegate value2
                        = (OnErrorConnectingDelegate) Delegate.Combine(originalValue, value);
                    comparand = Interlocked.CompareExchange(ref FOnErrorConnecting, value2
                                                            , originalValue);
                }
                while (comparand != originalValue);
            }
            remove
            {
                OnErrorConnectingDelegate originalValue, comparand;
                do
                {
                    originalValue = FOnErrorConnecting;
                    OnErrorConnectingDelegate value2
                        = (OnErrorConnectingDelegate) Delegate.Remove(originalValue, value);
                    comparand = Interlocked.CompareExchange(ref FOnErrorConnecting, value2
                                                            , originalValue);
                }
                while (comparand != originalValue);
           }
        }

        // synchro
        private Status state
        {
            // AcquireReaderLock throws ApplicationException if the lock is not granted within
            // Accessdelay (500 ms), so a read can fail rather than block forever.
            get
            {
                rwLock.AcquireReaderLock(Accessdelay);
                Status rs = stateInt;
                rwLock.ReleaseReaderLock();
                return rs;
            }
            set
            {
                // The writer lock excludes all readers, so a reader never sees a half-done change
                // of state relative to the other flags.
                rwLock.AcquireWriterLock(Accessdelay);
                stateInt = value;
                rwLock.ReleaseWriterLock();
            }
        }

        // synchro
        private bool abort
        {
            // Set by Disconnect while an attempt is running; ConnectMT reads it once per poll
            // cycle and once per busy answer from ConnectExt.
            get
            {
                rwLock.AcquireReaderLock(Accessdelay);
                bool rs = abortInt;
                rwLock.ReleaseReaderLock();
                return rs;
            }
            set
            {
                rwLock.AcquireWriterLock(Accessdelay);
                abortInt = value;
                rwLock.ReleaseWriterLock();
            }
        }

        // synchro
        public bool retry
        {
            // ConnectMT keeps calling ConnectExt while this is true; Disconnect(true) and an
            // immediate ResError clear it, and each new ConnectMT run sets it again.
            get
            {
                rwLock.AcquireReaderLock(Accessdelay);
                bool rs = retryInt;
                rwLock.ReleaseReaderLock();
                return rs;
            }
            set
            {
                rwLock.AcquireWriterLock(Accessdelay);
                retryInt = value;
                rwLock.ReleaseWriterLock();
            }
        }

        // synchro
        public int errCode
        {
            // -1 means no error recorded; Disconnect and the start of each ConnectMT run reset it,
            // and failures store the operRes from GetResultExt.
            get
            {
                rwLock.AcquireReaderLock(Accessdelay);
                int rs = errCodeInt;
                rwLock.ReleaseReaderLock();
                return rs;
            }
            set
            {
                rwLock.AcquireWriterLock(Accessdelay);
                errCodeInt = value;
                rwLock.ReleaseWriterLock();
            }
        }

        // Connection status
        private Status stateInt;

        // flag to abort connecting
        private bool abortInt;

        // flag to finis connecting attempts
        private bool retryInt = true;

        // last error code
        private int errCodeInt = -1;

        // lock and sync data
        private ReaderWriterLock rwLock = new ReaderWriterLock();
        /// <summary>
        /// Serializes the attempt loop in ConnectMT; the string content plays no part, and building
        /// it from a char array gives each instance its own object instead of a shared interned
        /// literal.
        /// </summary>
        private string lockObj = new string("HAHAHA".ToCharArray());

        // connection namber
        public int ConnectionPLAN = -1;
        public int ConnectionSV = -2; // SV and GMT

        /// <summary>
        /// TypeLocal and COMM_DESK take the value of Commissioning, so comparisons in ConnectMT
        /// cannot tell them apart from it.
        /// </summary>
        public enum ConnectionType
        {
            WinLoad,
            Commissioning,
            SmartKey,
            TypeLocal = Commissioning,
            COMM_DESK = Commissioning
         };

        // delegates and events
        public delegate void SetStatusBarTextDelegate(string text, string section);

        public delegate void SetOnLineDelegate(bool onLine);

        public delegate void SetStatusBarProgressDelegate(int progress);

        public delegate void OnConnectingDelegate();

        public delegate void OnConnectedDelegate();

        public delegate void OnDisconnectedDelegate();

        public delegate void OnErrorConnectingDelegate(int err);

        /// <summary>
        /// Expected to return one of ResOk, ResStarted, ResBusy or ResError; any other value is
        /// logged and treated as a reason to try again.
        /// </summary>
        public delegate int ConnectDelegate();

        /// <summary>
        /// ConnectMT reads the return code and resultCode; it passes a local for perc and never
        /// reads that value back.
        /// </summary>
        public delegate int GetResultDelegate(ref int resultCode, ref int perc);

        public delegate int DisconnectDelegate();

        /// <summary>
        /// Recorded only when an attempt succeeds, and changed afterwards only by the
        /// Commissioning-to-WinLoad case in ConnectMT.
        /// </summary>
        private ConnectionType currentConnectionType;

        // constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public Connection(SetStatusBarTextDelegate setStatusBarText,
                          SetStatusBarProgressDelegate setStatusBarProgress,
                          SetOnLineDelegate setOnLine)
        {
            // Only the status bar and online callbacks are set here; the driver delegates stay
            // unassigned until InitDelegates runs.
            Util.LogIt(Util.LogLevel.MainRoutines, "Connection Created");

            SetStatusBarProgress = setStatusBarProgress;
            SetStatusBarText = setStatusBarText;
            SetOnLine = setOnLine;
            state = Status.Idle;
        }

        // driver wrappers

        /// <summary>
        /// ConnectExt wrapper
        /// called from new thread
        /// </summary>
        /// <param name="data">data</param>
        public void Connect(object data)
        {
            // The signature suits ParameterizedThreadStart; data must be a boxed ConnectionType or
            // the cast throws. The result of ConnectMT is dropped, so callers learn the outcome
            // from the events or IsConnected.
            Util.LogIt(Util.LogLevel.Thread, "Connection.Connect Data:{0}", (ConnectionType)data);
            ConnectMT((ConnectionType)data);
        }

        /// <summary>
        /// DisconnectExt wrapper.
        /// </summary>
        /// <param name="stopRetry">flag. if 'true' automatick connection attempts should be stoped</param>
        /// <returns>true if success) false if error</returns>
        public bool Disconnect(bool stopRetry)
        {
            Util.LogIt(Util.LogLevel.Thread, "Connection.Disconnect");

            // Clears any earlier error so ErrorCode reflects only what happens after this call.
            errCode = -1;
            int res = ResOk;

            switch (state)
            {
                // The state stays Connecting; the abort flag makes the poll loop in ConnectMT call
                // DisconnectExt and reach its while (retry) check. With stopRetry false, retry is
                // true and a new ConnectExt call follows; with stopRetry true the loop ends and
                // ConnectMT sets Idle.
                case Status.Connecting:
                    abort = true;
                    retry = true;

                    if (stopRetry)
                    {
                        retry = false;
                    }

                    if (DisconnectExt != null)
                    {
                        res = DisconnectExt();
                    }

                    break;

                // Idle is set before DisconnectExt and before OnDisconnected, so handlers already
                // see IsConnected return false.
                case Status.Connected:
                    state = Status.Idle;

                    if (stopRetry)
                    {
                        retry = false;
                    }

                    if (DisconnectExt != null)
                    {
                        res = DisconnectExt();
                    }

                    if (FOnDisconnected != null)
                    {
                        FOnDisconnected();
                    }

                    break;

                // DisconnectExt is still called when nothing is active, so the driver is told to
                // drop any link it holds.
                case Status.Idle:
                    if (stopRetry)
                    {
                        retry = false;
                    }

                    if (DisconnectExt != null)
                    {
                        res = DisconnectExt();
                    }

                    break;
            }

            // True when DisconnectExt returned ResOk or was not assigned, since res starts as
            // ResOk.
            return res == ResOk;
        }

        // state check

        /// <summary>
        /// returns connection state
        /// </summary>
        /// <returns>true if connceted</returns>
        public bool IsConnected()
        {
            return (state == Status.Connected);
        }

        /// <summary>
        /// returns connection state
        /// </summary>
        /// <returns>true if connecting</returns>
        public bool IsConnecting()
        {
            return (state == Status.Connecting);
        }

        // main (background) thread for connecting

        /// <summary>
        /// execute connection
        /// background thread body
        /// </summary>
        private bool ConnectMT(ConnectionType connType)
        {
            // Returns true when a connection exists or is made, and false when another attempt is
            // running, retrying ends or the driver reports an immediate error.
            Util.LogIt(Util.LogLevel.Thread, "Connection.ConnectMT ConnType:{0}", connType);

            switch (state)
            {
                // Another thread is already attempting; this call returns at once without raising
                // events.
                case Status.Connecting:
                    return false;

                case Status.Connected:
                    // An existing connection is kept; only a WinLoad request on a Commissioning
                    // link updates the recorded type, and other types keep both the link and the
                    // recorded type.
                    if (currentConnectionType == ConnectionType.Commissioning && connType == ConnectionType.WinLoad)
                    {
                        currentConnectionType = connType;
                        Util.LogIt(Util.LogLevel.Thread, "Connection.ConnectMT already connected for commissiong, want winload, leave connection");
                        return true;
                    }
                    Util.LogIt(Util.LogLevel.Thread, "Connection.ConnectMT already connected, same type of connection, leave connection");
                    return true;

                default:
                    // The state check above runs outside the lock, so a second thread can get here
                    // while another holds it; the Idle re-check below keeps it from starting a
                    // parallel loop, although InitDelegates and OnConnecting still run for it.
                    lock (lockObj)
                    {
                        InitDelegates(connType);

                        if (FOnConnecting != null)
                        {
                            FOnConnecting();
                        }

                        if (state == Status.Idle)
                        {
                            // 1) connecting but connection flag is reset
                            // 2) abort is true - user see "disconnect" instead of "cancel connectiing"
                            abort = false;
                            retry = true;
                            errCode = -1;

                            // Set before the first ConnectExt call so a concurrent Disconnect
                            // takes its Connecting branch and sets abort.
                            state = Status.Connecting;

                            // Each pass makes one ConnectExt call; continue statements inside jump
                            // to the while (retry) check.
                            do
                            {
                                Util.LogIt(Util.LogLevel.Thread, "Connection.ConnectMT New Try ThreadID:" + Thread.CurrentThread.ManagedThreadId);

                                int res = 0;

                                int operRes = 0;

                                // start connection

                                res = ConnectExt();

                                // Started: poll until the driver reports success, a failure or the
                                // abort flag.
                                if (res == ResStarted)
                                {
                                    int cycles = 0;
                                    bool aborted = false;

                                    while (true)
                                    {
                                        // check if started 
                                        res = GetResultExt(ref operRes, ref cycles);
                                        // Polling goes on only while res is ResBusy or res is
                                        // ResOk with success; for example res=ResOk with operRes=1
                                        // leaves as a failure, while res=ResBusy with any operRes
                                        // stays.
                                        if (((res != ResOk) || (operRes != ResultCode_ExecutedSuccessfully)) && (res != ResBusy))
                                        {
                                            break;
                                        }

                                        // Checked after the result test, so a failure reported in
                                        // the same cycle wins over an abort.
                                        if (abort)
                                        {
                                            Util.LogIt(Util.LogLevel.Thread, "Connection.ConnectMT Changes/Disconnect detected! Force abort");

                                            DisconnectExt();

                                            // Cleared so the next pass is not aborted at once.
                                            abort = false;

                                            aborted = true;
                                            break;
                                        }
                                        else
                                        {
                                            if (operRes == ResultCode_ExecutedSuccessfully)
                                            {
                                                // Set before OnConnected runs so handlers see
                                                // IsConnected return true; the lock is held until
                                                // the return.
                                                state = Status.Connected;

                                                if (FOnConnected != null)
                                                {
                                                    FOnConnected();
                                                }

                                                currentConnectionType = connType;

                                                Util.LogIt(Util.LogLevel.Thread, "Connection.ConnectMT Connected!");
                                                return true;
                                            }
                                        }

                                        // 0) busy
                                        // 1) any other value of operRes
                                        Thread.Sleep(100);

                                    }

                                    // After an abort no error is recorded or raised; the while
                                    // (retry) check decides whether to start again.
                                    if (aborted)
                                        continue;

                                    // Keeps the last operRes seen while polling as the error that
                                    // ErrorCode reports.
                                    errCode = operRes;

                                    DisconnectExt();

                                    // event OnErrorConnecting
                                    if (FOnErrorConnecting != null)
                                    {
                                        FOnErrorConnecting(errCode);
                                    }

                                    // With retry still set, a new ConnectExt call follows and the
                                    // state stays Connecting; the retries have no limit until
                                    // Disconnect(true) clears retry.
                                    if (retry)
                                        continue;

                                    Util.LogIt(Util.LogLevel.Thread,
                                               "Connection.ConnectMT User disconnect");

                                    state = Status.Idle;

                                    return false;

                                }
                                else
                                {
                                    // Busy and aborted leaves the loop without an error event, and
                                    // ConnectMT then sets Idle; busy without abort waits 500 ms
                                    // and reaches the while (retry) check.
                                    if (res == ResBusy)
                                    {
                                        if (abort)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            System.Threading.Thread.Sleep(500);
                                        }
                                   }
                                    else
                                    {
                                        if (res == ResError)
                                        {
                                            Util.LogIt(Util.LogLevel.Thread, "Connection.ConnectMT Connection fail immediately");
                                            int tmpPerc = 0;
                                            // One poll fetches the driver's error code for the
                                            // immediate failure.
                                            res = GetResultExt(ref operRes, ref tmpPerc);
                                            errCode = operRes;

                                            // An immediate error ends retrying for this run; a
                                            // later ConnectMT call sets retry again.
                                            retry = false;

                                            // event OnErrorConnecting
                                            if (FOnErrorConnecting != null)
                                            {
                                                // Raised while the state is still Connecting and
                                                // before DisconnectExt runs.
                                                FOnErrorConnecting(errCode);
                                            }
                                            state = Status.Idle;
                                            DisconnectExt();
                                            return false;
                                        }
                                        // An unknown return code waits 500 ms and falls through to
                                        // another try while retry is set.
                                        System.Threading.Thread.Sleep(500);
                                        Util.LogIt(Util.LogLevel.Thread, "Connection.ConnectMT Driver unknown return value");
                                        Util.LogIt(Util.LogLevel.Thread, "Low level Connection function return unexpected result: {0}", res);
                                        // unknown return
                                    }
                                }

                            } while (retry); // do some other tries

                            // Reached when retry is cleared after an abort, or when a busy answer
                            // meets the abort flag.
                            state = Status.Idle;
                        }
                    }
                    break;
            }

        // Reached only through the lock branch: no attempt was made because the state had changed,
        // or the loop ended without connecting.
        return false;

        }

        /// <summary>
        /// Hook called under the lock with the requested type before every attempt; the base
        /// version assigns nothing.
        /// </summary>
        protected virtual void InitDelegates(ConnectionType connType)
        {
        }

        // offline callback
        protected void CallbackOffLine()
        {
            // Acts only on an established connection: it calls DisconnectExt, sets Idle and raises
            // OnDisconnected. While Idle or Connecting it does nothing, so a lost link during an
            // attempt is left to the poll results.
            Util.LogIt(Util.LogLevel.Thread, "Connection.CallbackOffLine");

            if (state == Status.Connected)
            {
                DisconnectExt();
                state = Status.Idle;

                if (FOnDisconnected != null)
                {
                    FOnDisconnected();
                }
            }
        }
        
        //--------------------------------------------------------------------------
        // Methods and properties used by driver interface wrapper
        // used by driver interface wrapper
        public int ErrorCode
        {
            // Read-only view of errCode through the same lock; -1 means no error recorded since
            // the last reset.
            get
            {
                return errCode;
            }
        }
    }
}
