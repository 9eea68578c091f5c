using System.Collections.Generic;
using System.Text;

using ObjectStore.stdout;

namespace BusinessEngine
{
    /// <summary>
    /// How many objects of each kind an engine holds at one moment. The executor takes one before
    /// and one after a transaction (when the environment key EnableSnapshotManagement is true) and
    /// PrintReport compares them: kinds that changed by NOTIFY_MIN_LIMIT or more are reported, and
    /// a kind that grew by more than NOTIFY_MAX_LIMIT is put in NotifyMessage, which the executor
    /// raises as NOTIFY_SNAPSHOT_REPORT. The limits come from Snapshot_Min_Limit and
    /// Snapshot_Max_Limit.
    /// </summary>
    public class CountSnapshot
    {
        public static int NOTIFY_MAX_LIMIT = 1000;
        public static int NOTIFY_MIN_LIMIT = 1;
        public static string NotifyMessage = string.Empty;

        private Dictionary<string, int> counts = new Dictionary<string, int>();

        /// <summary>
        /// Sets the count of a kind of object; the engine fills the snapshot with these.
        /// </summary>
        public void Add(string sKind, int iCount)
        {
            this.counts[sKind] = iCount;
        }

        public static void PrintReport(CountSnapshot before, CountSnapshot after, bool toStdOutput)
        {
            NotifyMessage = string.Empty;
            if (before == null || after == null)
                return;

            StringBuilder report = new StringBuilder();
            StringBuilder notify = new StringBuilder();
            List<string> kinds = new List<string>(after.counts.Keys);
            foreach (string kind in before.counts.Keys)
                if (!after.counts.ContainsKey(kind))
                    kinds.Add(kind);

            foreach (string kind in kinds)
            {
                int iBefore, iAfter;
                before.counts.TryGetValue(kind, out iBefore);
                after.counts.TryGetValue(kind, out iAfter);
                int delta = iAfter - iBefore;
                if (delta >= NOTIFY_MIN_LIMIT || -delta >= NOTIFY_MIN_LIMIT)
                    report.AppendFormat("\n{0}: {1} -> {2}", kind, iBefore, iAfter);
                if (delta > NOTIFY_MAX_LIMIT)
                    notify.AppendFormat("{0}: +{1}\n", kind, delta);
            }

            NotifyMessage = notify.ToString();
            if (toStdOutput && report.Length > 0)
                OtStdOutput.WriteAsync(report.ToString());
        }
    }
}
