using System;

namespace CommissioningCommon
{
    /// <summary>
    /// The time a long job still needs: from its start (the construction) and the steps done so
    /// far out of total, as "hh:mm:ss".
    /// </summary>
    public class TimeLeft
    {
        private readonly int total;
        private DateTime start;

        public TimeLeft(int total)
        {
            this.total = total;
            start = DateTime.UtcNow;
        }

        /// <summary>The rest of the job at the pace so far; "" while no step is done.</summary>
        public string GetFormattedTimeLeft(int done)
        {
            if (done <= 0)
            {
                return "";
            }
            TimeSpan left = TimeSpan.FromTicks((DateTime.UtcNow - start).Ticks / done * (total - done));
            return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }
    }
}
