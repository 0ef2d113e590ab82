/*
 * Holds one split: the control number, the time since start and the leg time. The constructor
 * takes the start time before the leg time.
 */
using System;

namespace OLib
{
    public class SplitTimeItem
    {
        public int controlNumber;
        public TimeSpan timeSpanSinceLastControl;
        public TimeSpan timeSpanSinceStartLine;
        public SplitTimeItem (int controlNumber, TimeSpan timeSpanSinceStartLine, TimeSpan timeSpanSinceLastcontrol)
        {
            this.controlNumber = controlNumber;
            timeSpanSinceLastControl = timeSpanSinceLastcontrol;
            this.timeSpanSinceStartLine = timeSpanSinceStartLine;
        }
    }
}
