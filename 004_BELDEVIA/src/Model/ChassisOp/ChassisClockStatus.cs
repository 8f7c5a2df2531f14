/*
 * Holds three clock-selection flags and a lock flag for a chassis, and turns them into display
 * strings for the clock source and the synchronization state.
 */
namespace BELDEVIA.Model.ChassisOp
{
    internal class ChassisClockStatus
    {
        public bool OscillatorSelected { get; set; }
        public bool ExternalClockSelected { get; set; }
        public bool InternalClockSelected { get; set; }
        public string ClockSource
        {
            get
            {
                // The flags are checked in priority order, so when several are true the oscillator
                // wins, then external, then internal; with none set the source still reads On
                // Board.
                if(OscillatorSelected)
                {
                    return "On Board";
                }
                else if(ExternalClockSelected)
                {
                    return "External";
                }
                else if(InternalClockSelected)
                {
                    return "Internal";
                }
                return "On Board";
            }
        }
        public string LockStatus
        {
            get
            {
                if (!OscillatorSelected)
                {
                    // Example: external selected and IsLocked false gives Unsynchronized; no flag
                    // set and IsLocked false gives N/A; IsLocked true gives Synchronized even with
                    // no flag set.
                    return IsLocked ? "Synchronized" : ((ExternalClockSelected || InternalClockSelected) ? "Unsynchronized" : "N/A");
                }
                else
                {
                    return "N/A";
                }
            }
        }
        public bool IsLocked { get; set; }
    }
}
