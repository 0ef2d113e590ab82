/*
 * Checks how badge read-outs are parsed, written back, moved past midnight, checked against a
 * course and printed as split tickets, for both SportIdent card lines and Emit lines. Each test
 * builds a competition in its own temporary directory through Make, then sets Course on a card.
 * Setting Course runs the check, as the asserts on CourseIsValid, Message and per-control data
 * right after it show, while IsCourseValid alone leaves Course null. Dates come out on 1 May 2026,
 * matching the lines the tests build.
 */
using System;
using System.Linq;
using OLib;
using Xunit;
using Environment = OLib.Environment;

namespace OLib.Tests
{
    public class BadgeDataTests
    {
        /// <summary>
        /// The controls are 31, 32, 100 and 250, with times since init 300, 700, 1000 and 1100, and
        /// a computer time of 10:30:00. The zero pairs at the end must survive the round trip
        /// unchanged.
        /// </summary>
        internal const string EmitLine = "\"X\",\"0\",\"0\",\"12345\",\"01/05/2026 10:30:00.000\",\"01/05/2026 10:30:00.000\",12345,0000,0000,000,00000,031,00300,032,00700,100,01000,250,01100,000,00000,000,00000";

        /// <summary>
        /// The later asserts read course Sat-A as legs of 500 m to 31, 700 m to 32 and 300 m to the
        /// finish, 1500 m in all. The tests treat control 100 as the finish punch. A non-null
        /// startControl makes a start punch required.
        /// </summary>
        static Competition Saturday(string dir, int? startControl = null)
        {
            return Make.Competition(dir, Make.Race(dir, "Sat", 100, startControl, "xA;7;;;;0.5;31;0.7;32;0.3;F"));
        }

        [Fact]
        public void BadgeLinesParseAndRoundTrip()
        {
            var si = new RunnerCourseSiBadgeData("2001,2,01/05/2026 10:00:00,01/05/2026 10:20:00,31,01/05/2026 10:05:00,32,01/05/2026 10:12:00");
            Assert.Equal(2001, si.BadgeNumber);
            Assert.Equal(new DateTime(2026, 5, 1, 10, 0, 0), si.StartTime);
            Assert.Equal(new DateTime(2026, 5, 1, 10, 20, 0), si.ArrivalTime);
            Assert.Equal(new[] { 31, 32 }, si.Data.Select(d => d.ControlNumber));
            Assert.Equal(new DateTime(2026, 5, 1, 10, 12, 0), ((SiBadgeControlData)si.Data[1]).PunchingTime);
            // The line parses back to a card equal to the first one, so ToLineOfFile keeps every
            // field that equality compares.
            Assert.Equal(si, new RunnerCourseSiBadgeData(si.ToLineOfFile()));
            // A card built without an arrival writes a line that parses back with a null
            // ArrivalTime.
            Assert.Null(new RunnerCourseSiBadgeData(Make.SiCard(1, "10:00:00", null).ToLineOfFile()).ArrivalTime);

            var emit = new RunnerCourseEmitBadgeData(EmitLine);
            Assert.Equal(12345, emit.BadgeNumber);
            Assert.Equal(new DateTime(2026, 5, 1, 10, 30, 0), emit.ComputerTime);
            Assert.Equal(new[] { 31, 32, 100, 250 }, emit.Data.Select(d => d.ControlNumber));
            Assert.Equal(new[] { 300, 700, 1000, 1100 }, emit.Data.Select(d => ((EmitBadgeControlData)d).TimeSinceInit));
            // Each leg is the difference of successive times since init: 300, 700−300=400,
            // 1000−700=300 and 1100−1000=100.
            Assert.Equal(new[] { 300, 400, 300, 100 }, emit.Data.Select(d => d.TimeFromPreviousControl));
            // Start is the computer time minus the last time since init: 10:30:00 − 1100 s =
            // 10:11:40.
            Assert.Equal(new DateTime(2026, 5, 1, 10, 11, 40), emit.StartTime);
            Assert.Equal(EmitLine, emit.ToLineOfFile());
        }

        [Fact]
        public void PreparePutsPunchesAfterMidnightOnTheNextDay()
        {
            // A punch earlier in the day than the one before it moves to the next day. Here 00:10
            // follows 23:50, so it lands on 2 May, and the arrival at 00:20 moves with it.
            var withArrival = Make.SiCard(1, "23:40:00", "00:20:00", 31, "23:50:00", 32, "00:10:00");
            withArrival.Prepare();
            Assert.Equal(new[] { new DateTime(2026, 5, 1, 23, 50, 0), new DateTime(2026, 5, 2, 0, 10, 0) }, withArrival.Data.Select(d => ((SiBadgeControlData)d).PunchingTime));
            Assert.Equal(new DateTime(2026, 5, 2, 0, 20, 0), withArrival.ArrivalTime);

            var noArrival = Make.SiCard(1, "23:40:00", null, 31, "23:50:00", 32, "00:10:00");
            noArrival.Prepare();
            Assert.Equal(new[] { new DateTime(2026, 5, 1, 23, 50, 0), new DateTime(2026, 5, 2, 0, 10, 0) }, noArrival.Data.Select(d => ((SiBadgeControlData)d).PunchingTime));

            // Without a midnight crossing, Prepare leaves every date as it was.
            var sameDay = Make.SiCard(1, "10:00:00", "10:20:00", 31, "10:05:00", 32, "10:12:00");
            sameDay.Prepare();
            Assert.Equal(new DateTime(2026, 5, 1, 10, 12, 0), ((SiBadgeControlData)sameDay.Data[1]).PunchingTime);
        }

        [Fact]
        public void ValidRunGetsTimesAndLengths()
        {
            var competition = Saturday(Make.TempDir());
            var card = Make.SiCard(1, "10:00:00", "10:20:30", 31, "10:05:00", 45, "10:08:00", 32, "10:12:00", 100, "10:20:00");
            // IsCourseValid only reports the result; Course stays null until it is set.
            Assert.True(card.IsCourseValid(competition.GetCourse("Sat-A"), out string message));
            Assert.Null(card.Course);

            card.Course = competition.GetCourse("Sat-A");
            Assert.True(card.CourseIsValid);
            Assert.Null(card.Message);
            // Control 45 is not on the course, so it counts as a wrong control, with no length and
            // no time. 31 is timed from the start at 10:00, 32 from 31 (10:05→10:12 = 420 s), and
            // 100 from 32 (480 s).
            Assert.Equal(new[] { true, false, true, true }, card.Data.Select(d => d.IsCorrectControl));
            Assert.Equal(new[] { 500, 0, 700, 300 }, card.Data.Select(d => d.LengthFromPreviousControlInMeters));
            Assert.Equal(new[] { 300, 0, 420, 480 }, card.Data.Select(d => d.TimeFromPreviousCorrectControl));
            // The finish punch 100 sits at index 3. Its time, 10:20:00, replaces the card's own
            // arrival of 10:20:30, so the run lasts 20 minutes.
            Assert.Equal(3, card.FinishLineControlPosition);
            Assert.Equal(new DateTime(2026, 5, 1, 10, 20, 0), card.ArrivalTime);
            Assert.Equal(TimeSpan.FromMinutes(20), card.GetRunningTime());

            var emit = new RunnerCourseEmitBadgeData(EmitLine);
            emit.Course = competition.GetCourse("Sat-A");
            Assert.True(emit.CourseIsValid);
            // The Emit finish is start plus the time since init at control 100: 10:11:40 + 1000 s
            // = 10:28:20.
            Assert.Equal(new DateTime(2026, 5, 1, 10, 28, 20), emit.ArrivalTime);
            Assert.Equal(TimeSpan.FromSeconds(1000), emit.GetRunningTime());
        }

        [Fact]
        public void WrongOrderMissingReplacedAndAllowedMissingControls()
        {
            var competition = Saturday(Make.TempDir());
            var course = competition.GetCourse("Sat-A");
            string message;

            Assert.False(Make.SiCard(1, "10:00:00", "10:20:00", 32, "10:05:00", 31, "10:12:00", 100, "10:20:00").IsCourseValid(course, out message));
            // With 32 punched before 31, or with 32 left out, the message names 32 in both cases.
            Assert.Equal("Le contrôle 32 manque ou l'ordre des postes n'a pas été respecté", message);
            Assert.False(Make.SiCard(1, "10:00:00", "10:20:00", 31, "10:05:00", 100, "10:20:00").IsCourseValid(course, out message));
            Assert.Equal("Le contrôle 32 manque ou l'ordre des postes n'a pas été respecté", message);

            var replaced = Make.SiCard(1, "10:00:00", "10:20:00", 31, "10:05:00", 132, "10:12:00", 100, "10:20:00");
            Assert.False(replaced.IsCourseValid(course, out message));
            // Replacements are read from the competition definition at check time, so the same
            // card turns valid once 132 is allowed to stand for 32.
            competition.Definition.ReplacedControls.Add(new CompetitionDefinition.ReplacedControl(32, 132));
            Assert.True(replaced.IsCourseValid(course, out message));

            var missing = Make.SiCard(1, "10:00:00", "10:20:00", 31, "10:05:00", 100, "10:20:00");
            competition.Definition.MissingControls.Add(32);
            missing.Course = course;
            Assert.True(missing.CourseIsValid);
            // Once 32 is declared missing, its two legs merge: 700 + 300 = 1000 m from 31 to the
            // finish.
            Assert.Equal(new[] { 500, 1000 }, missing.Data.Select(d => d.LengthFromPreviousControlInMeters));
        }

        [Fact]
        public void StartControlIsRequiredAndGivesTheStartTime()
        {
            var competition = Saturday(Make.TempDir(), 99);
            var course = competition.GetCourse("Sat-A");

            var noStart = Make.SiCard(1, "10:00:00", "10:20:00", 31, "10:05:00", 32, "10:12:00", 100, "10:20:00");
            noStart.Course = course;
            Assert.False(noStart.CourseIsValid);
            // With start control 99 required, a card without that punch fails, whatever start time
            // the card holds.
            Assert.Equal("Le départ (99) n'a pas été poinçonné", noStart.Message);

            var started = Make.SiCard(1, "09:00:00", "10:20:00", 99, "10:01:00", 31, "10:05:00", 32, "10:12:00", 100, "10:20:00");
            started.Course = course;
            Assert.True(started.CourseIsValid);
            Assert.Equal(0, started.StartLineControlPosition);
            // The punch at 99 overrides the card start of 09:00, so the run is 10:20 − 10:01 = 19
            // minutes.
            Assert.Equal(new DateTime(2026, 5, 1, 10, 1, 0), started.StartTime);
            Assert.Equal(TimeSpan.FromMinutes(19), started.GetRunningTime());
        }

        [Fact]
        public void FinishNotPunched()
        {
            string dir = Make.TempDir();
            // The null finish control leaves the card's own arrival time as the finish.
            var competition = Make.Competition(dir, Make.Race(dir, "Sat", null, null, "xA;7;;;;0.5;31;0.7;32;0.3;F"));
            var card = Make.SiCard(1, "10:00:00", null, 31, "10:05:00", 32, "10:12:00");
            card.Course = competition.GetCourse("Sat-A");
            Assert.False(card.CourseIsValid);
            Assert.Equal("L'arrivée n'a pas été poinçonné", card.Message);
            // With no arrival, the running time comes out as 23:59:59.
            Assert.Equal(new TimeSpan(23, 59, 59), card.GetRunningTime());

            var finished = Make.SiCard(1, "10:00:00", "10:15:00", 31, "10:05:00", 32, "10:12:00");
            finished.Course = competition.GetCourse("Sat-A");
            Assert.True(finished.CourseIsValid);
        }

        [Fact]
        public void SplitTicketListsSplitsCumulativeTimesAndSpeeds()
        {
            var competition = Saturday(Make.TempDir());
            var card = Make.SiCard(2001, "10:00:00", "10:20:00", 31, "10:05:00", 45, "10:08:00", 32, "10:12:00", 100, "10:20:00");
            card.Runner = Make.Runner(2001, "DUPONT", "Jean", 1995, Runner.RunnerSex.M, "ASUB");
            card.Runner.BibNumber = "17";
            card.Course = competition.GetCourse("Sat-A");

            // Carriage returns are stripped so the comparison holds with either line ending.
            string[] lines = card.PrintSplitToString().Replace("\r", "").Split('\n');
            // The total is 1200 s over 1.5 km, which is 13:20/km. The speed for 32 uses the 420 s
            // since 31 over 700 m, giving 10:00/km, rather than the 4:00 split from 45. For 100 it
            // is 480 s over 300 m, giving 26:40/km. The wrong control 45 gets a dot for its number
            // and no speed.
            Assert.Equal(new[] {
                "Sat-A",
                "",
                "17 Jean DUPONT - H21",
                "00:20:00 - 1500 m - 13:20/km",
                "OK",
                "",
                "     N°   split   cumul      avg",
                "     N°    time    time    speed",
                "--------------------------------",
                " 1.  31   5:00      5:00 10:00/km",
                "  .  45   3:00      8:00      ",
                " 2.  32   4:00     12:00 10:00/km",
                " 3. 100   8:00     20:00 26:40/km",
                "" }, lines);

            // Without a runner, the ticket names the badge number instead. Without a course,
            // nothing is printed.
            card.Runner = null;
            card.BadgeNumber = 2001;
            Assert.Contains("Badge Inconnu: 2001", card.PrintSplitToString());
            card.Course = null;
            Assert.Null(card.PrintSplitToString());
        }
    }
}
