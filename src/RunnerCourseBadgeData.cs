/*
 * Holds one card reading and turns it into a course result. Assigning Course runs the shared
 * course check. That check cuts the punches into segments, validates them against the course with
 * the competition's replaced and missing controls, and stores the processed punches together with
 * the start and finish positions. The subclass then derives start and arrival times from those
 * positions. Emit readings are parsed from a comma line whose punches count seconds from card
 * initialisation, anchored to the reading time through control 250; SI readings hold clock punches
 * that Prepare places on the right dates. PrintSplitToString builds the split ticket, which Print
 * sends to a printer or to a file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace OLib
{
    public abstract class RunnerCourseBadgeData
    {

        /// <summary>
        /// Punches in card order. Setting Course replaces this list with the validator's processed
        /// list.
        /// </summary>
        public List<BadgeControlData> Data = new List<BadgeControlData>();
        protected CourseDefinition course_;
        /// <summary>
        /// Null means no finish is known; GetRunningTime then returns 23:59:59.
        /// </summary>
        public DateTime? ArrivalTime;
        public DateTime StartTime;
        /// <summary>
        /// Refreshed on each GetRunningTime call when an arrival exists.
        /// </summary>
        protected TimeSpan RunningTime;
        public Runner Runner;
        public string Message;
        public int BadgeNumber;
        /// <summary>
        /// Index into Data of the start-line punch, set by the course check; the split ticket
        /// starts at the entry after it.
        /// </summary>
        public int? StartLineControlPosition;
        public int? FinishLineControlPosition;
        public bool CourseIsValid;

        public abstract RunnerCourseBadgeData Clone();

        protected RunnerCourseBadgeData()
        {
        }

        /// <summary>
        /// Each punch is cloned, so changing the copy's punches leaves the original alone. The
        /// course and runner are shared references.
        /// </summary>
        protected RunnerCourseBadgeData(RunnerCourseBadgeData other)
        {
            foreach (var b in other.Data)
                Data.Add(b.Clone());
            this.course_ = other.course_;
            this.ArrivalTime = other.ArrivalTime;
            this.StartTime = other.StartTime;
            this.RunningTime = other.RunningTime;
            this.Runner = other.Runner;
            this.Message = other.Message;
            this.BadgeNumber = other.BadgeNumber;
            this.StartLineControlPosition = other.StartLineControlPosition;
            this.FinishLineControlPosition = other.FinishLineControlPosition;
            this.CourseIsValid = other.CourseIsValid;
        }

        // For Siac results, prepare the data to display the splits
        public virtual List<BadgeControlData> PrepareSplits()
        {
            // The base returns Data itself, so callers that change these entries also change the
            // reading.
            return Data;
        }

        /// <summary>
        /// Example: an arrival of 11:42:10 and a start of 10:30:00 give 01:12:10.
        /// </summary>
        public TimeSpan GetRunningTime()
        {
            if (ArrivalTime == null)
                return new TimeSpan(23, 59, 59);
            RunningTime = ((DateTime)ArrivalTime) - StartTime;
            return RunningTime;
        }

        /// <summary>
        /// Runs the check without touching Data, the positions or the flags, e.g. to test another
        /// course.
        /// </summary>
        public bool IsCourseValid(CourseDefinition courseDefinition, out string message)
        {
            return CheckCourse(courseDefinition, out message, false);
        }

        public CourseDefinition Course
        {
            get { return course_; }
            set
            {
                course_ = value;
                // The Message field is passed as the out argument, so inside CheckCourse the
                // message and Message names refer to the same field.
                CheckCourse(course_, out Message, true);
            }
        }

        // This function will search if the data is compatible with the course definition
        // If yes, it will update the properties of this reader data (ranking information)
        bool CheckCourse(CourseDefinition courseDefinition, out string message, bool updateMemberData)
        {
            // Clearing the out parameter here also clears Message when called from the Course
            // setter.
            message = null;
            bool foundCorrectReading = false;

            // A null course always fails; only the setter marks the reading invalid and stores the
            // user-facing French text.
            if (courseDefinition == null)
            {
                if (updateMemberData)
                {
                    CourseIsValid = false;
                    Message = "Pas de parcours assigné";
                }
                return false;
            }

            message = null;
            List<int> controls = courseDefinition.ListOfControls;
            List<int> controlLengths = courseDefinition.ListOfCumulativeLengthInMeters;
            // Maps old control numbers to new ones; Dictionary.Add throws if the definition lists
            // the same old number twice.
            Dictionary<int, int> replaceControls = new Dictionary<int, int>();
            // Requires Environment.Competition to be set, as Program does before any card is
            // handled.
            foreach (var replacedControl in Environment.Competition.Definition.ReplacedControls)
                replaceControls.Add(replacedControl.OldControlNumber, replacedControl.NewControlNumber);

            CourseValidator courseValidator =
                new CourseValidator(controls, controlLengths,
                courseDefinition.Race.RaceDefinition.StartControlNumber,
                courseDefinition.Race.RaceDefinition.LastControlNumber,
                replaceControls,
                Environment.Competition.Definition.MissingControls);

            // The loop stops at the first segment that validates, so later segments on the same
            // card are not tried.
            foreach (var segment in CourseValidator.Splitter.Split(Data, courseDefinition.Race.RaceDefinition.StartControlNumber, courseDefinition.Race.RaceDefinition.LastControlNumber))
            {
                bool correct = courseValidator.ValidateSegment(this, segment);
                if (correct)
                {
                    foundCorrectReading = true;
                    break;
                }
            }
            // This is the validator's message after the loop ends, i.e. from the matching segment
            // or from the last one tried.
            message = courseValidator.Message;

            // When the validator returns no processed data, Data, the positions and CourseIsValid
            // keep their earlier values even if the course changed.
            if (updateMemberData && courseValidator.ProcessedBadgeData != null)
            {
                this.StartLineControlPosition = courseValidator.StartLineControlPosition;
                this.FinishLineControlPosition = courseValidator.FinishLineControlPosition;
                CourseIsValid = foundCorrectReading;
                Message = courseValidator.Message;
                // Data must be replaced before CustomComputations, which indexes the processed
                // list by the positions stored just above.
                Data = courseValidator.ProcessedBadgeData;
                CustomComputations(courseValidator, courseDefinition);
            }

            return foundCorrectReading;
        }
        abstract internal void CustomComputations(CourseValidator courseValidator, CourseDefinition courseDefinition);

        /// <summary>
        /// When true, Print writes split.txt through PrintPage and does not open a print job.
        /// </summary>
        private static bool PrintToFile = false;
        /// <summary>
        /// Chooses the wide ticket layout with leg lengths and cumulative pace over the short one.
        /// </summary>
        private static bool PrintExtendedSplits = false;

        public void Print()
        {
            if (PrintToFile)
            {
                PrintPage(null, null);
                return;
            }
            // The font is created for each print job and disposed once the job is done, so
            // PrintPage is only valid while Print runs.
            PrintFont = new Font("Courier New", 10, FontStyle.Bold);
            PrintDocument pd = new PrintDocument();
            pd.DefaultPageSettings.PrinterSettings.PrinterName = "Metapace T-25";
            // PrintDocument margins are in hundredths of an inch: 0 left, 0 top, 2 bottom.
            pd.DefaultPageSettings.Margins.Left = 0;
            pd.DefaultPageSettings.Margins.Top = 0;
            pd.DefaultPageSettings.Margins.Bottom = 2;
            pd.PrintPage += new PrintPageEventHandler(this.PrintPage);
            pd.Print();
            pd.Dispose();
            PrintFont.Dispose();
        }

        /// <summary>
        /// Pads on the left with spaces to right-align, e.g. ("7", 3) gives "  7"; longer strings
        /// are returned unchanged.
        /// </summary>
        private string ForceLength(string inputString, int length)
        {
            string str = "";
            for (int i = 0; i < length - inputString.Length; i++)
                str += " ";
            str += inputString;
            return str;
        }

        private Font PrintFont;
        abstract public int GetTimeSinceStart(BadgeControlData badgeData);
        abstract public string ToLineOfFile();

        public string PrintSplitToString()
        {
            // Without a course no ticket is built and null is returned.
            if (Course == null)
                return null;
            List<BadgeControlData> splitData = PrepareSplits();
            StringWriter outputString = new StringWriter();
            outputString.WriteLine(Course.CourseId);
            outputString.WriteLine("");
            if (Runner != null)
            {
                outputString.WriteLine(Runner.BibNumber + " " + Runner.FirstName + " " + Runner.LastName + " - " + Runner.RealCategory);
                // Seconds per km for the whole course, e.g. 3600 s over 8.0 km gives 450 s,
                // printed as "7:30". A negative value is clamped to 0.
                double avg = GetRunningTime().TotalSeconds / Course.TotalLengthInKM;
                if (avg < 0)
                    avg = 0;
                TimeSpan avgSpan = new TimeSpan((long)(avg * TimeSpan.TicksPerSecond));
                // A DateTime is built from the ticks only so that a duration can be formatted with
                // "m:ss".
                DateTime avgDate = new DateTime(avgSpan.Ticks);
                outputString.WriteLine(GetRunningTime() + " - " + Course.TotalLengthInKM * 1000 + " m - " + avgDate.ToString("m:ss") + "/km");
                if (CourseIsValid)
                    outputString.WriteLine("OK");
                else
                    outputString.WriteLine("Non Classé");
            }
            else
            {
                outputString.WriteLine("Badge Inconnu: " + BadgeNumber);
            }
            outputString.WriteLine();
            if (PrintExtendedSplits)
            {
                outputString.WriteLine("     N°   split    split       avg |     cumul    cumul     cumul");
                outputString.WriteLine("     N°    time   length     speed |      time   length avg speed");
                outputString.WriteLine("-----------------------------------|-----------------------------");
            }
            else
            {
                outputString.WriteLine("     N°   split   cumul      avg");
                outputString.WriteLine("     N°    time    time    speed");
                outputString.WriteLine("--------------------------------");
            }
            int cumulLength = 0;
            int nbControls = 0;
            TimeSpan cumulTime = new TimeSpan(0);
            int firstControlIndex = 0;
            // Listing starts after the start-line punch, so that punch itself is not printed as a
            // split.
            if (StartLineControlPosition != null)
                firstControlIndex = ((int)StartLineControlPosition) + 1;
            for (int c = firstControlIndex; c < splitData.Count; ++c)
            {
                // Split seconds are turned into ticks, and their running sum gives the cumulative
                // time.
                long correctedTimeFromPreviousControl = splitData[c].TimeFromPreviousControl * TimeSpan.TicksPerSecond;
                TimeSpan splitTime = new TimeSpan(correctedTimeFromPreviousControl);
                cumulTime += splitTime;
                string cumulTimeString = "       -";
                // A non-positive total shows "-". Totals of an hour or more use h:mm:ss, e.g. 4520
                // s gives "1:15:20"; shorter totals use m:ss, e.g. 1520 s gives "25:20".
                if (cumulTime.Ticks > 0)
                {
                    cumulTimeString = ForceLength(new DateTime(cumulTime.Ticks).ToString("h:mm:ss"), 8);
                    if (cumulTime.TotalHours < 1)
                        cumulTimeString = ForceLength(new DateTime(cumulTime.Ticks).ToString("m:ss"), 8);
                }

                string splitTimeString = "    -";
                // Only a positive split is printed; zero or negative splits show "-".
                if (splitTime.Ticks > 0)
                {
                    splitTimeString = ForceLength(new DateTime(splitTime.Ticks).ToString("m:ss"), 5);
                }
                // Correct controls are numbered 1, 2, … and get a length and a pace; any other
                // punch is listed without a number and with blank columns.
                if (splitData[c].IsCorrectControl)
                {
                    ++nbControls;
                    cumulLength += splitData[c].LengthFromPreviousControlInMeters;
                    // Leg pace in seconds per km, e.g. 180 s over 450 m gives 400 s/km, printed as
                    // "6:40".
                    double avg = splitData[c].TimeFromPreviousCorrectControl / ((double)splitData[c].LengthFromPreviousControlInMeters / 1000);
                    avg = Math.Max(0, avg);
                    TimeSpan avgSpan = new TimeSpan((long)(avg * TimeSpan.TicksPerSecond));
                    DateTime avgDate = new DateTime(avgSpan.Ticks);
                    if (PrintExtendedSplits)
                    {
                        // Cumulative pace is ticks per km: cumulative ticks × 1000 / cumulative
                        // metres. Math.Max(1, …) keeps the divisor above zero before any correct
                        // control has been counted.
                        outputString.WriteLine(string.Format("{0}. {1}   {2}   {3} m  {4}/km |  {5}  {6} m  {7}/km", ForceLength(nbControls.ToString(), 2), ForceLength(splitData[c].ControlNumber.ToString(), 3), splitTimeString, ForceLength(splitData[c].LengthFromPreviousControlInMeters.ToString(), 4), ForceLength(avgDate.ToString("m:ss"), 5), cumulTimeString, ForceLength(cumulLength.ToString(), 5), ForceLength(new DateTime(Math.Max(0, cumulTime.Ticks) * 1000 / Math.Max(1, cumulLength)).ToString("m:ss"), 5)));
                    }
                    else
                    {
                        outputString.WriteLine(string.Format("{0}. {1}  {2}  {3} {4}/km", ForceLength(nbControls.ToString(), 2), ForceLength(splitData[c].ControlNumber.ToString(), 3), splitTimeString, cumulTimeString, ForceLength(avgDate.ToString("m:ss"), 5)));
                    }
                }
                else
                {
                    if (PrintExtendedSplits)
                    {
                        outputString.WriteLine(string.Format("{0}. {1}   {2}   {3}    {4}    |  {5}  {6}    {7}   ", ForceLength("", 2), ForceLength(splitData[c].ControlNumber.ToString(), 3), splitTimeString, ForceLength("", 4), ForceLength("", 5), cumulTimeString, ForceLength("", 5), ForceLength("", 5)));
                    }
                    else
                    {
                        outputString.WriteLine(string.Format("{0}. {1}  {2}  {3} {4}", ForceLength("", 2), ForceLength(splitData[c].ControlNumber.ToString(), 3), splitTimeString, cumulTimeString, ForceLength("", 5)));
                    }
                }
                // The list stops at the race's last control, so punches after it are not printed.
                if (splitData[c].ControlNumber == Course.Race.RaceDefinition.LastControlNumber)
                    break;
            }


            return outputString.ToString();
        }

        /// <summary>
        /// Builds the ticket text, then either writes it to a file or draws each line one font
        /// height lower than the previous, starting at the top margin. Everything goes on a single
        /// page because HasMorePages is never set.
        /// </summary>
        void PrintPage(object sender, PrintPageEventArgs ev)
        {
            float yPos = 0;
            int countPrintedLine = 0;
            string line = null;

            string printData = PrintSplitToString();
            if (PrintToFile)
            {
                // The relative path puts split.txt in the process's current directory.
                File.WriteAllText("split.txt", printData);
            }
            else
            {
                float leftMargin = ev.MarginBounds.Left;
                float topMargin = ev.MarginBounds.Top;
                StringReader reader = new StringReader(printData);
                while ((line = reader.ReadLine()) != null)
                {
                    yPos = topMargin + (countPrintedLine * PrintFont.GetHeight(ev.Graphics));
                    ev.Graphics.DrawString(line, PrintFont, Brushes.Black, leftMargin, yPos, new StringFormat());
                    countPrintedLine++;
                }
            }
        }

        /// <summary>
        /// Readings are equal when they have the same badge number and equal punches in the same
        /// order; the course and runner are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            RunnerCourseBadgeData other = obj as RunnerCourseBadgeData;
            if (other == null || other.BadgeNumber != BadgeNumber)
                return false;
            if (other.Data.Count != Data.Count)
                return false;
            for (int c = 0; c < Data.Count; ++c)
            {
                if (!other.Data[c].Equals(Data[c]))
                    return false;
            }
            return true;
        }
    }
    public class RunnerCourseEmitBadgeData : RunnerCourseBadgeData
    {
        /// <summary>
        /// The time the reading was made, taken from field 5 of the line; it pairs with control
        /// 250's TimeSinceInit.
        /// </summary>
        public DateTime ComputerTime;
        public string OriginalString;
        /// <summary>
        /// The punch whose TimeSinceInit matches ComputerTime. Parsing stops at it, and
        /// CustomComputations measures back from it.
        /// </summary>
        public static int ComputerControlNumber = 250;
        
        public override RunnerCourseBadgeData Clone()
        {
            return new RunnerCourseEmitBadgeData(this);
        }
        protected RunnerCourseEmitBadgeData(RunnerCourseEmitBadgeData other)
            : base(other)
        {
            this.ComputerTime = other.ComputerTime;
            this.OriginalString = other.OriginalString;
        }
        public RunnerCourseEmitBadgeData(string line)
        {
            // An empty or null line leaves every field at its default.
            if (line == null || line.Length < 1) // End of file
                return;
            OriginalString = line;
            // Field 5 holds the quoted fr-FR reading time, field 6 the quoted badge number, and
            // from index 11 come pairs of control number and cumulative seconds.
            string[] splittedString = line.Split(',');            
            string computerTimeString = splittedString[5].Replace("\"", "");
            CultureInfo frFR = new CultureInfo("fr-FR");
            ComputerTime = DateTime.Parse(computerTimeString, frFR);
            BadgeNumber = Int32.Parse(splittedString[6].Replace("\"", ""));
            if (splittedString.Length > 7)
            {
                int controlNumber;
                int splitTime;
                int cumulativeTime = 0;
                int count = 0;
                // Pairs are read until control 250 is reached. A line without it runs past the end
                // of the array, and indexing then throws IndexOutOfRangeException.
                do
                {
                    controlNumber = Int32.Parse(splittedString[11 + count * 2]);
                    splitTime = Int32.Parse(splittedString[12 + count * 2]);
                    // Each split is the cumulative time minus the previous one, e.g. pairs (31,95)
                    // and (32,210) give splits of 95 and 115.
                    Data.Add(new EmitBadgeControlData(controlNumber, splitTime, splitTime - cumulativeTime));
                    cumulativeTime = splitTime;
                    ++count;
                } while (controlNumber != ComputerControlNumber);
                // A provisional start at card initialisation, e.g. 10:45:00 minus 2700 s gives
                // 10:00:00. CustomComputations may replace it.
                StartTime = ComputerTime - TimeSpan.FromSeconds(splitTime);
            }
        }

        public override int GetTimeSinceStart(BadgeControlData badgeData)
        {
            return ((EmitBadgeControlData)badgeData).TimeSinceInit;
        }

        internal override void CustomComputations(CourseValidator courseValidator, CourseDefinition courseDefinition)
        {
            List<BadgeControlData> splits = courseValidator.ProcessedBadgeData;
            // First() throws if the processed punches no longer contain control 250.
            EmitBadgeControlData computerControl = (from d in splits where d.ControlNumber == RunnerCourseEmitBadgeData.ComputerControlNumber select d) .First() as EmitBadgeControlData;
            EmitBadgeControlData finishData = (EmitBadgeControlData)(splits[(int)courseValidator.FinishLineControlPosition]);
            // Example: control 250 at 2700 and the finish at 2640 give 60 s, so a reading at
            // 10:45:00 puts the arrival at 10:44:00.
            int timeSinceFinishLine = computerControl.TimeSinceInit - finishData.TimeSinceInit; // X
            ArrivalTime = ComputerTime.AddSeconds(-timeSinceFinishLine);
            // The start line is used only when the race defines a start control and the validator
            // found it. Otherwise the start is the card's initialisation moment.
            if (courseDefinition.Race.RaceDefinition.StartControlNumber != null && courseValidator.StartLineControlPosition != null)
            {
                EmitBadgeControlData startData = (EmitBadgeControlData)(splits[(int)courseValidator.StartLineControlPosition]);
                int timeSinceStartLine = computerControl.TimeSinceInit - startData.TimeSinceInit; // Y
                this.StartTime = ComputerTime.AddSeconds(-timeSinceStartLine);
            }
            else
            {
                int timeSinceStartLine = computerControl.TimeSinceInit;
                this.StartTime = ComputerTime.AddSeconds(-timeSinceStartLine);
            }
        }

        public override string ToLineOfFile()
        {
            // Returns the raw line unchanged, so parsing it again rebuilds the same reading.
            return OriginalString;
        }
    }
    public class RunnerCourseSiBadgeData : RunnerCourseBadgeData
    {
        internal override void CustomComputations(CourseValidator courseValidator, CourseDefinition courseDefinition)
        {
            List<BadgeControlData> splits = courseValidator.ProcessedBadgeData;
            // A null position leaves the time taken from the parsed line in place.
            if (FinishLineControlPosition != null)
                ArrivalTime = (splits[(int)FinishLineControlPosition] as SiBadgeControlData).PunchingTime;
            if (StartLineControlPosition != null)
                StartTime = (splits[(int)StartLineControlPosition] as SiBadgeControlData).PunchingTime;
        }

        public override int GetTimeSinceStart(BadgeControlData badgeData)
        {
            // Whole seconds since StartTime, e.g. a punch at 10:12:40 after a 10:00:00 start gives
            // 760.
            return (int)((badgeData as SiBadgeControlData).PunchingTime - StartTime).TotalSeconds;
        }

        public override RunnerCourseBadgeData Clone()
        {
            return new RunnerCourseSiBadgeData(this);
        }
        protected RunnerCourseSiBadgeData(RunnerCourseSiBadgeData other)
            : base(other)
        {
        }
        public RunnerCourseSiBadgeData()
        {
        }
        /// <summary>
        /// The line holds the badge number, the punch count, the start, the arrival, then a control
        /// and time pair for each punch, all split on commas.
        /// </summary>
        public RunnerCourseSiBadgeData(string line)
        {
            if (line == null || line.Length < 1) // End of file
                return;
            int i = 0;
            string[] splittedString = line.Split(',');
            CultureInfo frFR = new CultureInfo("fr-FR");
            BadgeNumber = Int32.Parse(splittedString[i++]);
            int nbControls = Int32.Parse(splittedString[i++]);
            // If the start does not parse, TryParse leaves StartTime at DateTime.MinValue.
            DateTime.TryParse(splittedString[i++], frFR, DateTimeStyles.None, out StartTime);
            DateTime arrivalTime;
            // The "null" written by ToLineOfFile fails to parse, so ArrivalTime stays null when
            // the line is read back.
            if (DateTime.TryParse(splittedString[i++], frFR, DateTimeStyles.None, out arrivalTime))
                ArrivalTime = arrivalTime;
            for (int c = 0; c < nbControls; ++c)
            {
                int controlNumber = Int32.Parse(splittedString[i++]);
                // Unlike the start and arrival, a punch time that does not parse throws.
                DateTime punchingTime = DateTime.Parse(splittedString[i++], frFR);
                SiBadgeControlData data = new SiBadgeControlData(controlNumber, punchingTime);
                Data.Add(data);
            }
        }
        /// <summary>
        /// Rebuilds each punch's date from its neighbour and keeps only hour, minute and second. A
        /// clock wrap is detected when a time of day lands six or more hours on the wrong side, and
        /// punches are then moved by 12 h or by 24 h when the gap goes past 12 h.
        /// </summary>
        public void Prepare()
        {
            if (ArrivalTime != null)
            {
                DateTime lastEventTime = ((DateTime)ArrivalTime);
                // Walks backwards from the arrival; a shift moves all later punches and the
                // arrival.
                for (int i = Data.Count - 1; i >= 0; --i)
                {
                    SiBadgeControlData data = Data[i] as SiBadgeControlData;
                    data.PunchingTime = new DateTime(lastEventTime.Date.Year, lastEventTime.Date.Month, lastEventTime.Date.Day, data.PunchingTime.Hour, data.PunchingTime.Minute, data.PunchingTime.Second);
                    TimeSpan timeToPrevious = lastEventTime.TimeOfDay - data.PunchingTime.TimeOfDay;
                    // Example: an arrival of 01:10 and a punch of 23:50 give −22:40, so 24 h is
                    // added to the later punches and the arrival, putting the arrival on the next
                    // day.
                    if (timeToPrevious.TotalSeconds <= -6 * 3600)
                    {
                        TimeSpan shift = TimeSpan.FromHours(12);
                        // Plus de 24h écoulées en fait...
                        if (timeToPrevious.Hours < -12)
                            shift = TimeSpan.FromHours(24);
                        for (int j = i + 1; j < Data.Count; ++j)
                            (Data[j] as SiBadgeControlData).PunchingTime += shift;
                        ArrivalTime += shift;
                    }
                    lastEventTime = data.PunchingTime;
                }
            }
            else
            {
                DateTime lastEventTime = StartTime;
                // Walks forwards from StartTime; a shift moves this punch and all following ones.
                for (int i = 0; i < Data.Count; ++i)
                {
                    SiBadgeControlData data = Data[i] as SiBadgeControlData;
                    data.PunchingTime = new DateTime(lastEventTime.Date.Year, lastEventTime.Date.Month, lastEventTime.Date.Day, data.PunchingTime.Hour, data.PunchingTime.Minute, data.PunchingTime.Second);
                    TimeSpan timeToPrevious = data.PunchingTime.TimeOfDay - lastEventTime.TimeOfDay;
                    // Example: a start of 23:40 and a punch of 00:15 give −23:25, so that punch
                    // and the ones after it move 24 h onto the next day.
                    if (timeToPrevious.TotalSeconds <= -6 * 3600)
                    {
                        TimeSpan shift = TimeSpan.FromHours(12);
                        // Plus de 24h écoulées en fait...
                        if (timeToPrevious.Hours < -12)
                            shift = TimeSpan.FromHours(24);
                        for (int j = i; j < Data.Count; ++j)
                            (Data[j] as SiBadgeControlData).PunchingTime += shift;
                    }
                    lastEventTime = data.PunchingTime;
                }
            }
        }

        public override List<BadgeControlData> PrepareSplits()
        {
            // Works on clones, so Data keeps its TimeFromPreviousControl values.
            List<BadgeControlData> splits = new List<BadgeControlData>();
            if (Data.Count >= 0)
            {
                DateTime previousControlTime = StartTime;
                for (int c = 0; c < Data.Count; ++c)
                {
                    SiBadgeControlData d = (Data[c].Clone()) as SiBadgeControlData;
                    DateTime currentControlTime = d.PunchingTime;
                    // The first split counts from StartTime, e.g. start 10:00:00, then punches at
                    // 10:03:20 and 10:07:05, give 200 and 225.
                    d.TimeFromPreviousControl = (int)(currentControlTime - previousControlTime).TotalSeconds;
                    previousControlTime = currentControlTime;
                    splits.Add(d);
                }
                if (ArrivalTime != null) // Valid time
                {
                    // Final split
                    SiBadgeControlData lastSplit = new SiBadgeControlData(0, (DateTime)ArrivalTime);
                    lastSplit.IsCorrectControl = true;
                    lastSplit.TimeFromPreviousControl = (int)(lastSplit.PunchingTime - previousControlTime).TotalSeconds;
                    splits.Add(lastSplit);
                }
            }
            return splits;
        }

        public override string ToLineOfFile()
        {
            // Writes the same layout the string constructor reads. The fr-FR general date form
            // contains no comma, so splitting on commas still works.
            List<string> strings = new List<string>();
            CultureInfo frFR = new CultureInfo("fr-FR");
            strings.Add(BadgeNumber.ToString());
            strings.Add(Data.Count.ToString());
            strings.Add(StartTime.ToString(frFR));
            if (ArrivalTime != null)
                strings.Add(((DateTime)ArrivalTime).ToString(frFR));
            else
                strings.Add("null");
            foreach (SiBadgeControlData data in Data)
            {
                strings.Add(data.ControlNumber.ToString());
                strings.Add(data.PunchingTime.ToString(frFR));
            }
            return String.Join(",", strings.ToArray());
        }
    }
}
