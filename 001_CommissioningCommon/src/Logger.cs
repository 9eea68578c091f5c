using System;
using System.IO;

namespace CommissioningCommon
{
    public enum LoggerStatus
    {
        /// <summary>No log file could be set.</summary>
        CANNOT_LOG = 0,
        DoNotExist = CANNOT_LOG,
        LOGGER_READY = 1,
        Stopped = LOGGER_READY,
        LOGGING = 2,
        Running = LOGGING,
    }

    /// <summary>
    /// Appends the sampled values of the logged variables to a text file while watching, one line a
    /// value: time, name and shown value, separated by ';'.
    /// </summary>
    public class Logger
    {
        private readonly string filename;
        private StreamWriter writer;

        public Logger(string filename)
        {
            this.filename = filename;
        }

        public void Start()
        {
            if (writer == null)
            {
                writer = new StreamWriter(filename, true);
            }
        }

        public void Stop()
        {
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }
        }

        public bool IsRunning()
        {
            return writer != null;
        }

        public void Push(string varName, string value, string timestamp)
        {
            if (writer != null)
            {
                writer.WriteLine(timestamp + ";" + varName + ";" + value);
                writer.Flush();
            }
        }
    }
}
