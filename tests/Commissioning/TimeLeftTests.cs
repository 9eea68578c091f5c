/*
 * Checks TimeLeft's estimate by moving its private start time 100 s into the past through
 * reflection, so the pace so far is known without waiting.
 */
using System;
using System.Globalization;
using System.Reflection;
using CommissioningCommon;
using Xunit;

namespace Tests.Commissioning
{
    public class TimeLeftTests
    {
        [Fact]
        public void TheTimeLeftCountsDownAtThePaceSoFar()
        {
            TimeLeft left = new TimeLeft(100);
            Assert.Equal("", left.GetFormattedTimeLeft(0));
            // The job started 100 s ago (set, not waited for): one step a second so far.
            typeof(TimeLeft).GetField("start", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(left, DateTime.UtcNow.AddSeconds(-100));
            TimeSpan half = TimeSpan.ParseExact(left.GetFormattedTimeLeft(50), @"hh\:mm\:ss", CultureInfo.InvariantCulture);
            TimeSpan most = TimeSpan.ParseExact(left.GetFormattedTimeLeft(80), @"hh\:mm\:ss", CultureInfo.InvariantCulture);
            // The lower bounds are the steady-pace figures: 50 steps left at 2 s each is 100 s,
            // and 20 steps left at 1.25 s each is 25 s. The upper bounds allow for the time the
            // test itself takes.
            Assert.InRange(half.TotalSeconds, 100, 160);
            Assert.InRange(most.TotalSeconds, 25, 40);
            Assert.Equal("00:00:00", left.GetFormattedTimeLeft(100));
        }
    }
}
