/*
 * Measures user idle time by asking user32's GetLastInputInfo for the tick count of the last input
 * and subtracting it from the current tick count.
 */
using System;
using System.Runtime.InteropServices;

namespace Launcher.Core.Helpers
{
    public static class IdleTimeDetector
    {
        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LastInputInfo lastInputInfo);

        public static IdleTimeInfo GetIdleTimeInfo()
        {
            var lastInputInfo = new LastInputInfo { Size = (uint)Marshal.SizeOf(typeof(LastInputInfo)) };
            GetLastInputInfo(ref lastInputInfo);
            // Both counts are unsigned, so the subtraction wraps and still gives the right gap
            // after the 32-bit tick counter rolls over.
            return new IdleTimeInfo { IdleTime = TimeSpan.FromMilliseconds((uint)Environment.TickCount - lastInputInfo.Time) };
        }

        private struct LastInputInfo
        {
            public uint Size;
            public uint Time;
        }
    }

    public class IdleTimeInfo
    {
        public TimeSpan IdleTime { get; set; }
    }
}
