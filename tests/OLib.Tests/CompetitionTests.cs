/*
 * Exercises Competition and CompetitionDefinition end to end. A definition round-trips through
 * Save, Load and Clone, and course files are read into courses. SI cards are matched to courses,
 * and results are stored, written to the finish-records file, read back and reset. Each test
 * builds its competition through Make, which writes course files into a fresh temporary folder and
 * installs the competition in the static Environment, where later checks read it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OLib;
using Xunit;
using Environment = OLib.Environment;

namespace OLib.Tests
{
    public class CompetitionTests
    {
        [Fact]
        public void DefinitionSavedLoadedAndClonedKeepsItsRacesAndRules()
        {
            string dir = Make.TempDir();
            var definition = new CompetitionDefinition { Name = "Week-end", FileName = Path.Combine(dir, "we.geco"), RankerType = CompetitionRankerType.TimeAdditionByReducedCategory };
            // Sat has no start control and Sun has 99, so the round trip must keep a null
            // StartControlNumber as null rather than turning it into a number.
            definition.RacesDefinition.Add(Make.Race(dir, "Sat", 100, null, "xA;1;;;;1.0;31;0.5;F"));
            definition.RacesDefinition.Add(Make.Race(dir, "Sun", 100, 99, "xB;2;;;;1.0;41;0.5;F"));
            definition.MissingControls.Add(33);
            definition.ReplacedControls.Add(new CompetitionDefinition.ReplacedControl(34, 134));
            definition.Save();

            var loaded = CompetitionDefinition.Load(definition.FileName);
            var clone = (CompetitionDefinition)loaded.Clone();

            foreach (var d in new[] { loaded, clone })
            {
                Assert.Equal("Week-end", d.Name);
                Assert.Equal(definition.FileName, d.FileName);
                Assert.Equal(CompetitionRankerType.TimeAdditionByReducedCategory, d.RankerType);
                Assert.Equal(new[] { "Sat", "Sun" }, d.RacesDefinition.Select(r => r.Name));
                Assert.Equal(new int?[] { null, 99 }, d.RacesDefinition.Select(r => r.StartControlNumber));
                Assert.Equal(100, d.RacesDefinition[1].LastControlNumber);
                Assert.Equal(definition.RacesDefinition[1].ControlDefinitionFile, d.RacesDefinition[1].ControlDefinitionFile);
                // No date is set on the definition itself; the test expects it to equal the date
                // Make.Race gives every race, 2026-05-01.
                Assert.Equal(new DateTime(2026, 5, 1), d.Date);
                Assert.Equal(new[] { 33 }, d.MissingControls);
                // The replacement added as (34, 134) is expected to print as 34->134.
                Assert.Equal("34->134", d.ReplacedControls.Single().ToString());
            }
            // The clone must hold its own race definition objects, not share the loaded ones.
            Assert.NotSame(loaded.RacesDefinition[0], clone.RacesDefinition[0]);

            // Building a Competition turns each race definition into a race object; here both are
            // classic, and each race keeps the same definition instance and a reference back to
            // its competition.
            var competition = new Competition(loaded);
            Assert.All(competition.Races, r => Assert.IsType<ClassicRace>(r));
            Assert.Same(competition, competition.Races[1].Competition);
            Assert.Same(loaded.RacesDefinition[1], competition.Races[1].RaceDefinition);
        }

        [Fact]
        public void UnsupportedRaceTypeIsRefused()
        {
            var definition = new CompetitionDefinition();
            definition.RacesDefinition.Add(new RaceDefinitionBase { Type = RaceType.Relay });
            // A relay race definition makes the Competition constructor throw.
            Assert.Throws<NotSupportedException>(() => new Competition(definition));
        }

        [Fact]
        public void CourseFileGivesControlsLengthsAndFinish()
        {
            string dir = Make.TempDir();
            // Each course line gives the course name, the bib number, then leg lengths in
            // kilometres, each followed by its control number, ending with F for the finish;
            // course ids join race and course name, as Sat-A.
            var competition = Make.Competition(dir,
                Make.Race(dir, "Sat", 100, null, "xA;12;;;;0.5;31;0.7;32;0.3;F", "xB;13;;;;1.2;41;0.3;F"),
                Make.Race(dir, "Sun", null, null, "xC;14;;;;2;51;1;F"));

            Assert.Equal(new[] { "Sat-A", "Sat-B", "Sun-C" }, competition.AllCourses.Select(c => c.CourseId));
            var a = competition.GetCourse("Sat-A");
            Assert.Equal("A", a.CourseName);
            Assert.Equal("12", a.BibNumber);
            Assert.Equal(new[] { 31, 32, 100 }, a.ListOfControls);
            // Cumulative metres: 0.5 km to control 31 gives 500, plus 0.7 km to 32 gives 1200,
            // plus 0.3 km to the finish control 100 gives 1500, which is also the 1.5 km total.
            Assert.Equal(new[] { 500, 1200, 1500 }, a.ListOfCumulativeLengthInMeters);
            Assert.Equal(1.5f, a.TotalLengthInKM, 3);
            Assert.Same(competition.Races[0], a.Race);
            // Without a last control number the finish adds its length but no control.
            var sunC = competition.GetCourse("Sun-C");
            // 2 km to control 51 plus 1 km for the finish leg gives the 3 km total.
            Assert.Equal(new[] { 51 }, sunC.ListOfControls);
            Assert.Equal(3f, sunC.TotalLengthInKM, 3);
            // Course A exists only on Sat, so the id Sun-A finds nothing and GetCourse returns
            // null.
            Assert.Null(competition.GetCourse("Sun-A"));
        }

        [Fact]
        public void BadControlNumberIsReportedAndStopsLoading()
        {
            string dir = Make.TempDir();
            var output = new StringWriter();
            // The previous writer is restored in finally, so a throw cannot leave the console
            // redirected for later tests.
            var previous = Console.Out;
            Console.SetOut(output);
            try
            {
                Make.Competition(dir, Make.Race(dir, "Sat", 100, null, "xA;1;;;;0.5;31;0.5;F", "xB;2;;;;0.5;3x;0.5;F", "xC;3;;;;0.5;33;0.5;F"));
            }
            finally
            {
                Console.SetOut(previous);
            }
            Assert.Equal(new[] { "Sat-A" }, Environment.Competition.AllCourses.Select(c => c.CourseId));
            Assert.Contains("erreur à la ligne 2", output.ToString());
            Assert.Contains("Impossible de lire le numéro de poste: 3x", output.ToString());
        }

        [Fact]
        public void CourseIsDetectedAtTheFinish()
        {
            string dir = Make.TempDir();
            var competition = Make.Competition(dir, Make.Race(dir, "Sat", 100, null, "xA;1;;;;0.5;31;0.5;32;0.5;F", "xB;2;;;;0.5;41;0.5;42;0.5;F"));
            string message;

            // The card punches 41, 42 and the finish 100 in that order, which fits Sat-B and not
            // Sat-A, so the course is chosen from the punches alone.
            var one = competition.HandleEmitData(Make.SiCard(1, "10:00:00", "10:20:00", 41, "10:05:00", 42, "10:10:00", 100, "10:20:00"), null, out message);
            Assert.Equal("Sat-B", one.Single().Course.CourseId);
            Assert.True(one.Single().CourseIsValid);

            // 31 then 42 fits neither course, since Sat-A needs 32 after 31 and Sat-B needs 41
            // before 42. A record still comes back, with no course, and the out message names
            // control 41.
            var none = competition.HandleEmitData(Make.SiCard(1, "10:00:00", "10:20:00", 31, "10:05:00", 42, "10:10:00", 100, "10:20:00"), null, out message);
            Assert.Null(none.Single().Course);
            Assert.Equal("Pas de parcours assigné", none.Single().Message);
            Assert.Equal("Le contrôle 41 manque ou l'ordre des postes n'a pas été respecté", message);
        }

        [Fact]
        public void CardOverTwoRacesWithStartControlsGivesOneRecordPerRace()
        {
            string dir = Make.TempDir();
            var competition = Make.Competition(dir,
                Make.Race(dir, "Sat", 100, 99, "xA;1;;;;0.5;31;0.5;32;0.5;F"),
                Make.Race(dir, "Sun", 100, 99, "xB;2;;;;0.5;41;0.5;42;0.5;F"));
            // The card starts at 09:00, but each race is timed from its start control 99. Sat runs
            // from 10:00 to the finish at 10:20, giving 20 minutes, and Sun from 10:30 to 11:00,
            // giving 30. Timing from the card start would give Sat 80 minutes.
            var card = Make.SiCard(1, "09:00:00", "11:00:00", 99, "10:00:00", 31, "10:05:00", 32, "10:10:00", 100, "10:20:00",
                99, "10:30:00", 41, "10:40:00", 42, "10:50:00", 100, "11:00:00");
            string message;

            var records = competition.HandleEmitData(card, null, out message);

            Assert.Equal(new[] { "Sat-A", "Sun-B" }, records.Select(r => r.Course.CourseId).OrderBy(id => id));
            Assert.All(records, r => Assert.True(r.CourseIsValid));
            Assert.Equal(TimeSpan.FromMinutes(20), records.Single(r => r.Course.CourseId == "Sat-A").GetRunningTime());
            Assert.Equal(TimeSpan.FromMinutes(30), records.Single(r => r.Course.CourseId == "Sun-B").GetRunningTime());
        }

        [Fact]
        public void ResultsAreStoredSavedLoadedAndReset()
        {
            string dir = Make.TempDir();
            var competition = Make.Competition(dir, Make.Race(dir, "Sat", 100, null, "xA;1;;;;0.5;31;0.5;32;0.5;F", "xB;2;;;;0.5;41;0.5;F"));
            var added = new List<ResultItem>();
            var changed = new List<string>();
            competition.ResultAdded += r => added.Add(r);
            // ResultChanged passes the item and its old value; the handler records them as old>new
            // course id.
            competition.ResultChanged += (r, old) => changed.Add(old.CourseId + ">" + r.CourseId);

            var runner = Make.Runner(2001, "DUPONT", "Jean", 1995, Runner.RunnerSex.M, "ASUB");
            var si = Make.SiCard(2001, "10:00:00", "10:20:00", 31, "10:05:00", 32, "10:12:00", 100, "10:20:00");
            si.Runner = runner;
            si.Course = competition.GetCourse("Sat-A");
            var siResult = new ResultItem(runner, si);
            competition.AddResult(siResult);
            var emitRunner = Make.Runner(12345, "MARTIN", "Luc", 1970, Runner.RunnerSex.M, "HOC");
            var emit = new RunnerCourseEmitBadgeData(BadgeDataTests.EmitLine) { Runner = emitRunner };
            emit.Course = competition.GetCourse("Sat-A");
            var emitResult = new ResultItem(emitRunner, emit);
            competition.AddResult(emitResult);
            Assert.Equal(new[] { siResult, emitResult }, added);

            // Moving the SI result to Sat-B leaves it not classified, because its punches 31 and
            // 32 do not fit Sat-B's control 41. ForceClassified overrides that, and
            // ForceDisqualified overrides a valid course the other way.
            siResult.CourseId = "Sat-B";
            Assert.Equal(new[] { "Sat-A>Sat-B" }, changed);
            Assert.False(siResult.IsClassified);
            siResult.ForceClassified = true;
            Assert.True(siResult.IsClassified);
            emitResult.ForceDisqualified = true;
            Assert.False(emitResult.IsClassified);
            // No save is called, yet the file already holds the course change and both forced
            // flags. Each line gives type, badge, id, names, birth year, sex, nationality, club,
            // category, course id, ForceClassified, ForceDisqualified, then the badge line.
            string saved = File.ReadAllText(competition.FinishRecordsFileName);
            Assert.StartsWith("SI;2001;id2001;DUPONT;Jean;1995;M;BEL;ASUB;H21;Sat-B;True;False;2001,3,", saved);
            Assert.Contains("Emit;12345;id12345;MARTIN;Luc;1970;M;BEL;HOC;H55;Sat-A;False;True;" + BadgeDataTests.EmitLine, saved);

            competition.Clear();
            Assert.Empty(competition.AllResults);
            // The runner database is emptied so the check below shows that loading the records
            // adds their runners back, in file order.
            Environment.RunnersDb.Clear();
            competition.LoadFinishRecords();
            Assert.Equal(2, competition.AllResults.Count);
            var loadedSi = competition.AllResults[0];
            Assert.IsType<RunnerCourseSiBadgeData>(loadedSi.BadgeData);
            Assert.Equal("Sat-B", loadedSi.CourseId);
            Assert.True(loadedSi.ForceClassified);
            Assert.Equal(si.ToLineOfFile(), loadedSi.BadgeData.ToLineOfFile());
            var loadedEmit = competition.AllResults[1];
            Assert.IsType<RunnerCourseEmitBadgeData>(loadedEmit.BadgeData);
            Assert.True(loadedEmit.ForceDisqualified);
            Assert.True(loadedEmit.BadgeData.CourseIsValid);
            Assert.Equal(TimeSpan.FromSeconds(1000), loadedEmit.RunningTime);
            Assert.Equal(new[] { 2001, 12345 }, Environment.RunnersDb.Select(r => r.BadgeNumber));
            // Loading leaves the records file text unchanged.
            Assert.Equal(saved, File.ReadAllText(competition.FinishRecordsFileName));

            // An emit log is written first so Reset can be seen to move it too.
            File.WriteAllText(competition.EmitLogFileName, "emit log");
            // Reset empties the results and renames the records file and the emit log with an _old
            // suffix rather than deleting their contents.
            competition.Reset();
            Assert.Empty(competition.AllResults);
            Assert.False(File.Exists(competition.FinishRecordsFileName));
            Assert.False(File.Exists(competition.EmitLogFileName));
            Assert.Equal(saved, File.ReadAllText(competition.FinishRecordsFileName + "_old"));
            Assert.Equal("emit log", File.ReadAllText(competition.EmitLogFileName + "_old"));
        }
    }
}
