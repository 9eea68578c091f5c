using System;
using System.IO;
using System.Threading;
using File2CFHelper.HighLevel;

namespace Tests.Devices
{
    /// <summary>
    /// One family's Driver, a scratch folder and the link-state callback turned into two events.
    /// </summary>
    public abstract class DeviceTestBase : IDisposable
    {
        protected readonly IDriver.IDriver driver;
        protected readonly string temp = Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N"));
        protected readonly ManualResetEventSlim online = new ManualResetEventSlim();
        protected readonly ManualResetEventSlim offline = new ManualResetEventSlim();
        private readonly IDriver.param_delegateMethod callback;

        protected DeviceTestBase(Func<IDriver.IDriver> create)
        {
            NativeStandIns.Load();
            driver = create();
            Directory.CreateDirectory(temp);
            callback = code => (code != 0 ? online : offline).Set();
            driver.Msg_Callback(callback);
        }

        public void Dispose()
        {
            driver.Disconnect_Device(1, false);
            driver.Msg_Callback(null);
            Directory.Delete(temp, true);
        }

        /// <summary>The plug-in's folder beside the program, where its 2CF and TXT files ship.</summary>
        internal static string PluginFolder(string plugin)
        {
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(File2CF).Assembly.CodeBase).LocalPath), plugin);
        }
    }
}
