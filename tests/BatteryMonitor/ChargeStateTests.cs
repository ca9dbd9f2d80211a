/*
 * Checks that ChargeState turns a space-separated six-field reply into a valid state whose
 * ToString gives comma-separated columns, and that a reply with too few fields throws instead of
 * building a partial state.
 */
using System;
using BatteryMonitor;
using Xunit;

namespace Tests.BatteryMonitor
{
    public class ChargeStateTests
    {
        [Fact]
        public void ParsesReplyAndStripsPoorContactFlag()
        {
            var state = new ChargeState("500 1000 400 500 77 131");
            Assert.True(state.IsValid());
            string[] csv = state.ToString().Split(',');
            Assert.Equal(26.9, double.Parse(csv[1]), 1);
            Assert.Equal(2.2, double.Parse(csv[2]), 3);
            // The sixth reply field is 131, yet column 6 is expected as 3, with True in column 7.
            Assert.Equal("3", csv[6]);
            Assert.Equal("True", csv[7]);
        }

        [Fact]
        public void ShortReplyThrows()
        {
            Assert.Throws<IndexOutOfRangeException>(() => new ChargeState("500 1000 400"));
        }
    }
}
