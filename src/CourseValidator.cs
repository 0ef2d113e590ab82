/*
 * Checks one runner's badge punches against an expected control sequence, honouring substitute
 * control numbers and controls allowed to be absent. Splitter first cuts the punch list into
 * start-to-finish segments by punch index. ValidateSegment then walks one segment's punches in
 * order against the expected list, annotating cloned punches with correctness, leg length and leg
 * time. Results are left in public fields (CourseIsValid, Message, ProcessedBadgeData, start and
 * finish positions) that callers read after each call, and FinishLineControlPosition also feeds
 * back into the scan's end bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OLib
{
    /// <summary>
    /// Handles individual course validation with punch replacements, missing policies,
    /// and required control enforcement.
    /// </summary>
    internal class CourseValidator
    {
        /// <summary>
        /// Control numbers in the order they must be punched; index i lines up with
        /// _cumulativeLengthList[i].
        /// </summary>
        private List<int> _expectedControlList;
        /// <summary>
        /// Distance in meters from the start to each expected control, used to derive each leg
        /// length by subtraction.
        /// </summary>
        private List<int> _cumulativeLengthList;
        private int? _startControlNumber;
        private int? _lastControlNumber;

        /// <summary>
        /// Maps an expected control number to an alternative number that also counts as punching
        /// it.
        /// </summary>
        private Dictionary<int, int> _replacedControls = new Dictionary<int, int>();
        /// <summary>
        /// Expected controls that may be absent without failing the course.
        /// </summary>
        private List<int> _missingControls = new List<int>();

        public string Message;
        public List<BadgeControlData> ProcessedBadgeData;
        public DateTime ComputerTime;
        public DateTime ArrivalTime;
        public DateTime StartTime;
        protected TimeSpan RunningTime;
        public int? StartLineControlPosition;
        /// <summary>
        /// Index of the punch that bounds the scan; taken from the segment and moved to a matched
        /// last-control punch during validation.
        /// </summary>
        public int? FinishLineControlPosition;
        public bool CourseIsValid;

        public CourseValidator(List<int> expectedControlList,
                               List<int> cumulativeLengthList,
                               int? startControlNumber,
                               int? lastControlNumber,
                               Dictionary<int, int> replacedControls = null,
                               List<int> missingControls = null)
        {
            _expectedControlList = expectedControlList;
            _cumulativeLengthList = cumulativeLengthList;
            _startControlNumber = startControlNumber;
            _lastControlNumber = lastControlNumber;
            Message = null;
            ProcessedBadgeData = null;

            // Null arguments keep the empty defaults, so later lookups never need a null check.
            if (replacedControls != null) _replacedControls = replacedControls;
            if (missingControls != null) _missingControls = missingControls;
        }

        public bool ValidateSegment(RunnerCourseBadgeData badgeData, Splitter.Segment segment)
        {
            // Message and CourseIsValid are reset first so a failed run does not report the result
            // of an earlier call.
            Message = null;
            CourseIsValid = false;

            // An empty punch list fails at once, without touching Message or ProcessedBadgeData.
            if (badgeData.Data.Count == 0)
                return false;

            // Works on clones so the caller's punch list is not annotated; the annotated copies
            // end up in ProcessedBadgeData.
            List<BadgeControlData> workingBadgeData = new List<BadgeControlData>();
            foreach (BadgeControlData punchData in badgeData.Data)
                workingBadgeData.Add(punchData.Clone());

            int currentPunchIndex = 0;
            if (segment.FinishLineControlIndex.HasValue)
                FinishLineControlPosition = segment.FinishLineControlIndex.Value;
            // Scanning begins at the segment's start-control punch, or at the first punch when the
            // segment has no start.
            if (segment.StartLineControlIndex.HasValue)
                currentPunchIndex = segment.StartLineControlIndex.Value;

            int validatedControls = 0;
            int expectedControlIndex = 0;
            BadgeControlData previousCorrectControl = null;
            int previousCorrectControlDistance = 0;
            int? startLinePosition = null;
            bool isValid = true;

            for (int i = 0; i < _expectedControlList.Count; i++)
            {
                int expectedControl = _expectedControlList[i];
                int expectedControlReplacement = expectedControl;
                if (_replacedControls.ContainsKey(expectedControl))
                    expectedControlReplacement = _replacedControls[expectedControl];
                bool missingAllowed = _missingControls.Contains(expectedControl);
                // The scan may reach the last punch, or stops at the finish position when one is
                // known.
                int endIndex = Math.Max(workingBadgeData.Count - 1, 0);
                if (FinishLineControlPosition.HasValue)
                    endIndex = FinishLineControlPosition.Value;

                // All punches up to the bound are used up, so this control can only pass as an
                // allowed absence.
                if (currentPunchIndex > endIndex)
                {
                    if (missingAllowed)
                    {
                        validatedControls++;
                    }
                    else
                    {
                        this.Message = String.Concat("Le contrôle ", expectedControl, " manque ou l'ordre des postes n'a pas été respecté");
                        isValid = false;
                        break;
                    }
                }

                // Scans forward for a punch matching the expected control or its substitute. E.g.
                // expected [31, 32] with punches [31, 45, 32]: 31 matches at index 0, 45 is marked
                // extra, 32 matches at index 2, giving two validated controls.
                while (currentPunchIndex <= endIndex)
                {
                    bool punchedCorrectControl = (
                        workingBadgeData[currentPunchIndex].ControlNumber == expectedControl ||
                        workingBadgeData[currentPunchIndex].ControlNumber == expectedControlReplacement);

                    // At the final scannable punch a mismatch for a required control ends the
                    // search; if every expected control is already counted, the loop just stops
                    // without an error.
                    if ((FinishLineControlPosition.HasValue && currentPunchIndex == FinishLineControlPosition) || (currentPunchIndex == endIndex))
                    {
                        if (!punchedCorrectControl && !missingAllowed)
                        {
                            if (validatedControls == _expectedControlList.Count)
                                break;
                            this.Message = String.Concat("Le contrôle ", expectedControl, " manque ou l'ordre des postes n'a pas été respecté");
                            isValid = false;
                            break;
                        }
                    }

                    // A start-control punch resets the leg origin, so the next matched leg's time
                    // and length are measured from it, with distance 0.
                    if (_startControlNumber.HasValue && workingBadgeData[currentPunchIndex].ControlNumber == _startControlNumber.Value)
                    {
                        startLinePosition = currentPunchIndex;
                        previousCorrectControl = workingBadgeData[currentPunchIndex];
                        previousCorrectControlDistance = 0;
                    }

                    if (punchedCorrectControl)
                    {
                        workingBadgeData[currentPunchIndex].IsCorrectControl = true;
                        // Leg length is this control's cumulative distance minus the last matched
                        // one's, e.g. 950 - 400 = 550 m. After an allowed absence the previous
                        // distance is not advanced, so with cumulative [400, 950, 1300] and the
                        // second control missing, the third leg is 1300 - 400 = 900 m.
                        workingBadgeData[currentPunchIndex].LengthFromPreviousControlInMeters = _cumulativeLengthList[expectedControlIndex] - previousCorrectControlDistance;
                        if (previousCorrectControl == null)
                            workingBadgeData[currentPunchIndex].TimeFromPreviousCorrectControl = badgeData.GetTimeSinceStart(workingBadgeData[currentPunchIndex]);
                        else
                            workingBadgeData[currentPunchIndex].TimeFromPreviousCorrectControl = workingBadgeData[currentPunchIndex].GetTimeSinceControl(previousCorrectControl);
                        previousCorrectControl = workingBadgeData[currentPunchIndex];
                        previousCorrectControlDistance = _cumulativeLengthList[expectedControlIndex];
                        validatedControls++;
                        // Matching the last control narrows the scan bound to this punch for the
                        // remaining expected controls.
                        if (_lastControlNumber.HasValue && workingBadgeData[currentPunchIndex].ControlNumber == _lastControlNumber.Value)
                            this.FinishLineControlPosition = currentPunchIndex;
                        currentPunchIndex++;
                        break;
                    }
                    else
                    {
                        // An allowed absence is counted without consuming the punch, so the same
                        // punch is tried again against the next expected control.
                        if (missingAllowed)
                        {
                            validatedControls++;
                            break;
                        }
                        // Any other punch is an extra one: it is marked incorrect with zero leg
                        // data and skipped.
                        workingBadgeData[currentPunchIndex].IsCorrectControl = false;
                        workingBadgeData[currentPunchIndex].TimeFromPreviousCorrectControl = 0;
                        workingBadgeData[currentPunchIndex].LengthFromPreviousControlInMeters = 0;
                        currentPunchIndex++;
                    }
                }

                if (!isValid)
                    break;
                expectedControlIndex++;
            }

            // Passing also needs a finish (a known finish position, or an arrival time on the
            // badge) and, when a start control is configured, a start punch seen during the scan.
            if (validatedControls == _expectedControlList.Count)
            {
                if ((!FinishLineControlPosition.HasValue && badgeData.ArrivalTime.HasValue) || FinishLineControlPosition.HasValue)
                {
                    if ((_startControlNumber.HasValue && startLinePosition.HasValue) || (!_startControlNumber.HasValue))
                        CourseIsValid = true;
                    else
                        this.Message = String.Concat("Le départ (", _startControlNumber.Value, ") n'a pas été poinçonné");
                }
                else
                {
                    if (_lastControlNumber.HasValue)
                        this.Message = String.Concat("L'arrivée (", _lastControlNumber.Value, ") n'a pas été poinçonné");
                    else
                        this.Message = "L'arrivée n'a pas été poinçonné";
                }
            }

            // Outputs are stored even on failure, so callers can still show the annotated punches.
            this.StartLineControlPosition = startLinePosition;
            this.ProcessedBadgeData = workingBadgeData;

            return CourseIsValid;
        }

        public static bool IsCourseValid(List<BadgeControlData> badgeData, CourseDefinition courseDefinition, out string message, out List<BadgeControlData> processedBadgeData)
        {
            message = null;
            processedBadgeData = null;
            return false;
        }

        internal class Splitter
        {
            /// <summary>
            /// Each last-control punch closes the current segment with its finish index, and a
            /// start-control punch sets the start index of the segment being built. Because the
            /// finish check runs first, one punch that is both start and last control ends one
            /// segment and opens the next.
            /// </summary>
            internal static List<Segment> Split(List<BadgeControlData> badgeData, int? startControlNumber, int? lastControlNumber)
            {
                List<Splitter.Segment> split = new List<Splitter.Segment>();
                Segment currentSegment = new Segment();

                for (int iPunch = 0; iPunch < badgeData.Count; iPunch++)
                {
                    if (lastControlNumber.HasValue && badgeData[iPunch].ControlNumber == lastControlNumber.Value)
                    {
                        currentSegment.FinishLineControlIndex = iPunch;
                        if (currentSegment.StartLineControlIndex != currentSegment.FinishLineControlIndex)
                            split.Add(currentSegment);
                        currentSegment = new Segment();
                    }
                    if (startControlNumber.HasValue && badgeData[iPunch].ControlNumber == startControlNumber.Value)
                    {
                        currentSegment.StartLineControlIndex = iPunch;
                    }
                }

                // If no segment was closed, the open one is returned alone, so the result always
                // holds at least one segment.
                if (split.Count == 0)
                {
                    // Without any finish punch, Emit badge data with a last control configured
                    // treats its final punch as the finish.
                    if (lastControlNumber.HasValue && badgeData.Count > 0 && badgeData[0] is EmitBadgeControlData)
                        currentSegment.FinishLineControlIndex = badgeData.Count - 1;
                    split.Add(currentSegment);
                }
                return split;
            }

            public class Segment
            {
                public int? StartLineControlIndex;
                public int? FinishLineControlIndex;
                public Segment() { }
                internal Segment(int? startLineControlIndex, int? finishLineControlIndex)
                {
                    this.StartLineControlIndex = startLineControlIndex;
                    this.FinishLineControlIndex = finishLineControlIndex;
                }
                /// <summary>
                /// Formats as start-&gt;finish, e.g. "3-&gt;7"; a null index prints as empty, as in
                /// "-&gt;7".
                /// </summary>
                public override string ToString()
                {
                    return String.Format("{0}->{1}", this.StartLineControlIndex, this.FinishLineControlIndex);
                }
            }
        }
    }
}
