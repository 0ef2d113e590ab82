/*
 * Holds one punch read from a card, in two concrete forms. Emit punches store seconds counted
 * since the card was initialised, while SI punches store a clock punching time. The shared fields
 * for length, split times and the correct or start flags stay at Int32.MinValue or false until
 * later processing fills them. Clone gives an independent copy, used when whole readings are
 * copied. GetTimeSinceControl subtracts two punches, and the other punch is assumed to be the same
 * concrete type.
 */
using System;

namespace OLib
{

	/// <summary>
	/// Base abstract class for handling a control received from a badge reader
	/// </summary>
	public abstract class BadgeControlData
	{
        #region Members

        /// <summary>
        /// The control number
        /// </summary>
        public int ControlNumber;

        /// <summary>
        /// Optional
        /// </summary>
        public int LengthFromPreviousControlInMeters = Int32.MinValue;

        /// <summary>
        /// Seconds since the previous punch. Int32.MinValue means not yet computed; the Emit
        /// constructor sets it, and SI punches get it in PrepareSplits.
        /// </summary>
        public int TimeFromPreviousControl = Int32.MinValue;

        /// <summary>
        /// PrintSplitToString divides these seconds by the leg length to get the pace of a correct
        /// control.
        /// </summary>
        public int TimeFromPreviousCorrectControl = Int32.MinValue;

        /// <summary>
        /// PrintSplitToString numbers only punches with this flag and gives length and pace only
        /// for them.
        /// </summary>
        public bool IsCorrectControl;

        public bool IsStartControl;

#endregion

		public abstract int GetTimeSinceControl(BadgeControlData other);

		public abstract BadgeControlData Clone();

        public override string ToString()
        {
            return ControlNumber.ToString();
        }

#region Constructor

        protected BadgeControlData()
        {
        }

        /// <summary>
        /// Copies every shared field; each subclass constructor then copies its own time field.
        /// </summary>
        protected BadgeControlData(BadgeControlData other)
        {
            ControlNumber = other.ControlNumber;
            LengthFromPreviousControlInMeters = other.LengthFromPreviousControlInMeters;
            TimeFromPreviousControl = other.TimeFromPreviousControl;
            TimeFromPreviousCorrectControl = other.TimeFromPreviousCorrectControl;
            IsCorrectControl = other.IsCorrectControl;
            IsStartControl = other.IsStartControl;
        }

#endregion

        /// <summary>
        /// The base compares control numbers only; each subclass also compares its own time before
        /// calling this.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (((BadgeControlData)obj).ControlNumber != ControlNumber)
                return false;

            return true;
        }
	}

	public class EmitBadgeControlData : BadgeControlData
	{
		/// <summary>
		/// Seconds since card initialisation, because RunnerCourseEmitBadgeData adds differences of
		/// these to ComputerTime as seconds.
		/// </summary>
		public int TimeSinceInit;

		/// <summary>
		/// Constructor
		/// </summary>
		public EmitBadgeControlData(int controlNumber, int timeSinceInit, int timeFromPreviousControl)
		{
			ControlNumber = controlNumber;
			TimeSinceInit = timeSinceInit;
			TimeFromPreviousControl = timeFromPreviousControl;
		}

        /// <summary>
        /// The base copy already takes the shared fields, so TimeSinceInit is the only new value
        /// here.
        /// </summary>
        public EmitBadgeControlData(EmitBadgeControlData other) :
            base(other)
        {
            ControlNumber = other.ControlNumber;
            TimeSinceInit = other.TimeSinceInit;
            TimeFromPreviousControl = other.TimeFromPreviousControl;
        }

        public override BadgeControlData Clone()
        {
            return new EmitBadgeControlData(this);
        }

        /// <summary>
		/// Compare this object with another, and return the time difference
		/// </summary>
		public override int GetTimeSinceControl(BadgeControlData other)
		{
			// With no reference punch the result is 0 rather than an exception.
			if (other == null)
				return 0;

			// Example: a punch at 754 against one at 312 gives 442 seconds.
			return TimeSinceInit - (other as EmitBadgeControlData).TimeSinceInit;
		}

        public override string ToString()
        {
            return ControlNumber.ToString() + " - " + TimeSinceInit.ToString();
        }

        /// <summary>
        /// Two Emit punches are equal only when their TimeSinceInit values and their control
        /// numbers both match.
        /// </summary>
        public override bool Equals(Object obj)
        {
            EmitBadgeControlData dat = (EmitBadgeControlData)obj;

            if (dat.TimeSinceInit != TimeSinceInit)
                return false;

            return base.Equals(dat);
        }
	}

    public class SiBadgeControlData : BadgeControlData
    {
        /// <summary>
        /// A full date and time; RunnerCourseSiBadgeData.Prepare may move it onto a later date.
        /// </summary>
        public DateTime PunchingTime;

        /// <summary>
        /// Constructor
        /// </summary>
        public SiBadgeControlData(int controlNumber, DateTime punchingTime)
        {
            ControlNumber = controlNumber;
            PunchingTime = punchingTime;
        }

        public SiBadgeControlData(SiBadgeControlData other) :
            base(other)
        {
            ControlNumber = other.ControlNumber;
            PunchingTime = other.PunchingTime;
            TimeFromPreviousControl = other.TimeFromPreviousControl;
        }

        public override BadgeControlData Clone()
        {
            return new SiBadgeControlData(this);
        }

        /// <summary>
        /// Compare this object with another, and return the time difference
        /// </summary>
        public override int GetTimeSinceControl(BadgeControlData other)
        {
            // The difference is cut to whole seconds, e.g. 10:02:30.8 minus 10:00:00 gives 150.
            return (int)(PunchingTime - (other as SiBadgeControlData).PunchingTime).TotalSeconds;
        }

        public override string ToString()
        {
            // Only the time of day is shown, not the date.
            return ControlNumber.ToString() + " - " + PunchingTime.TimeOfDay.ToString();
        }

        public override bool Equals(Object obj)
        {
            SiBadgeControlData dat = (SiBadgeControlData)obj;

            if (dat.PunchingTime != PunchingTime)
                return false;

            return base.Equals(dat);
        }
    }
}
