using System;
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
                Assert.Equal(new DateTime(2026, 5, 1), d.Date);
                Assert.Equal(new[] { 33 }, d.MissingControls);
                Assert.Equal("34->134", d.ReplacedControls.Single().ToString());
            }
            Assert.NotSame(loaded.RacesDefinition[0], clone.RacesDefinition[0]);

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
            Assert.Throws<NotSupportedException>(() => new Competition(definition));
        }

        [Fact]
        public void CourseFileGivesControlsLengthsAndFinish()
        {
            string dir = Make.TempDir();
            var competition = Make.Competition(dir,
                Make.Race(dir, "Sat", 100, null, "xA;12;;;;0.5;31;0.7;32;0.3;F", "xB;13;;;;1.2;41;0.3;F"),
                Make.Race(dir, "Sun", null, null, "xC;14;;;;2;51;1;F"));

            Assert.Equal(new[] { "Sat-A", "Sat-B", "Sun-C" }, competition.AllCourses.Select(c => c.CourseId));
            var a = competition.GetCourse("Sat-A");
            Assert.Equal("A", a.CourseName);
            Assert.Equal("12", a.BibNumber);
            Assert.Equal(new[] { 31, 32, 100 }, a.ListOfControls);
            Assert.Equal(new[] { 500, 1200, 1500 }, a.ListOfCumulativeLengthInMeters);
            Assert.Equal(1.5f, a.TotalLengthInKM, 3);
            Assert.Same(competition.Races[0], a.Race);
            // Without a last control number the finish adds its length but no control.
            var sunC = competition.GetCourse("Sun-C");
            Assert.Equal(new[] { 51 }, sunC.ListOfControls);
            Assert.Equal(3f, sunC.TotalLengthInKM, 3);
            Assert.Null(competition.GetCourse("Sun-A"));
        }

        [Fact]
        public void BadControlNumberIsReportedAndStopsLoading()
        {
            string dir = Make.TempDir();
            var output = new StringWriter();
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
    }
}
