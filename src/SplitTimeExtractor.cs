/*
 * Turns a runner's badge punches into split times. Each correct punch whose control is not in the
 * competition's missing controls becomes a SplitTimeItem, in seconds from the start and from the
 * previous kept punch. For SportIdent badges, a last leg up to the arrival may be appended.
 */
using System;
using System.Collections.Generic;
using OLib.BadgeReaders;
using System.Linq;

namespace OLib
{
    public class SplitTimeExtractor
    {
        public static List<SplitTimeItem> GetSplits (RunnerCourseBadgeData data, CourseDefinition course)
        {
            List<SplitTimeItem> retVal = new List<SplitTimeItem> ();
            BadgeControlData prev = null;

            IEnumerable<BadgeControlData> correctControls = data.Data.Where(ecd => ecd.IsCorrectControl);
            foreach (var r in correctControls) {
                if (!course.Race.Competition.Definition.MissingControls.Contains (r.ControlNumber)) {
                    int time = 0;
                    // The first kept punch is timed from the start, later ones from the previous
                    // kept punch. A leg over a skipped missing control therefore absorbs that
                    // control's time.
                    if (prev == null) {
                        time = data.GetTimeSinceStart (r);
                    } else {
                        time = r.GetTimeSinceControl (prev);
                    }
                    retVal.Add (new SplitTimeItem (r.ControlNumber, TimeSpan.FromSeconds (data.GetTimeSinceStart (r)), TimeSpan.FromSeconds (time)));
                    prev = r;
                }
            }

            // The arrival leg gets control number 0. It is added only when neither the badge nor
            // the race defines a finish control and at least one punch was kept.
            if (Environment.BadgeType == BadgeReaderDefinition.Type.SportIdent &&
                !data.FinishLineControlPosition.HasValue && 
                !course.Race.RaceDefinition.LastControlNumber.HasValue &&
                data.ArrivalTime.HasValue &&
                prev != null) {
                retVal.Add (new SplitTimeItem (0, data.GetRunningTime(), data.ArrivalTime.Value - ((prev as SiBadgeControlData).PunchingTime)));
            }

            return retVal;
        }
    }
}
