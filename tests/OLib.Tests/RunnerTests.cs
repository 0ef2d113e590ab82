/*
 * Checks the semicolon form of a Runner and a RegistrationItem, badge lookup, and the age
 * categories computed from birth year and sex against the competition's year.
 */
using System;
using System.Linq;
using OLib;
using OLib.BadgeReaders;
using Xunit;
using Environment = OLib.Environment;

namespace OLib.Tests
{
    public class RunnerTests
    {
        [Fact]
        public void RunnerLineRoundTripsAndFindsRunnerByBadge()
        {
            Make.Competition(Make.TempDir());
            var runner = Make.Runner(4321, "DUPONT", "Anne", 1990, Runner.RunnerSex.F, "ASUB");
            runner.RaceCategory = "DE";
            Environment.AddRunner(runner);

            string line = runner.ToString(BadgeReaderDefinition.Type.SportIdent);
            // The nine fields are badge, id, last name, first name, birth year, sex, nationality,
            // club and race category.
            Assert.Equal("4321;id4321;DUPONT;Anne;1990;F;BEL;ASUB;DE", line);
            var copy = new Runner();
            // FromString returns the number of fields it used, 9, and leaves the trailing "next"
            // unread.
            Assert.Equal(9, copy.FromString((line + ";next").Split(';'), BadgeReaderDefinition.Type.SportIdent));
            Assert.Equal(line, copy.ToString(BadgeReaderDefinition.Type.SportIdent));
            Assert.Equal(runner, copy);

            var other = new Runner();
            other.CopyFrom(runner);
            // CopyFrom carries every field that the line writes.
            Assert.Equal(line, other.ToString(Environment.BadgeType));

            Assert.Same(runner, Environment.GetRunnerFromBadgeNumber(4321, Environment.BadgeType));
            // An unknown badge gives null, not an exception.
            Assert.Null(Environment.GetRunnerFromBadgeNumber(1, Environment.BadgeType));

            var item = new RegistrationItem { Runner = runner };
            item.CourseIds.Add("Sat-A");
            item.CourseIds.Add("Sun-B");
            var read = new RegistrationItem();
            // The two-course item reads back as 11 fields.
            Assert.Equal(11, read.FromString(item.ToString().Split(';')));
            Assert.Equal(new[] { "Sat-A", "Sun-B" }, read.CourseIds);
            // Courses joins the ids with ", ", and Name puts the first name before the last name.
            Assert.Equal("Sat-A, Sun-B", read.Courses);
            Assert.Equal("Anne DUPONT", read.Name);
            Assert.Equal(4321, read.BadgeNumber);
        }

        /// <summary>
        /// Each pair of adjacent years crosses a boundary: 2006/2005 goes from H-20 to H21,
        /// 1992/1991 from H21 to H35, and 1937/1936 from H85 to H90+.
        /// </summary>
        [Theory]
        [InlineData(2017, "H-10")]
        [InlineData(2016, "H-10")]
        [InlineData(2015, "H-12")]
        [InlineData(2006, "H-20")]
        [InlineData(2005, "H21")]
        [InlineData(1992, "H21")]
        [InlineData(1991, "H35")]
        [InlineData(1937, "H85")]
        [InlineData(1936, "H90+")]
        public void CategoryFollowsAgeInTheCompetitionYear(int birthYear, string category)
        {
            // Categories depend on the competition year, so a competition with a race is set up
            // first.
            Make.Competition(Make.TempDir(), Make.Race(Make.TempDir(), "Sat", null, null));
            Assert.Equal(category, Runner.GetCategory(birthYear, Runner.RunnerSex.M));
            // Women get the same category with D in place of H.
            Assert.Equal("D" + category.Substring(1), Runner.GetCategory(birthYear, Runner.RunnerSex.F));
        }

        [Theory]
        [InlineData("D-10", "D. Pupilles")]
        [InlineData("H-14", "H. Espoirs")]
        [InlineData("H-18", "H. Juniors")]
        [InlineData("H21", "H. Open")]
        [InlineData("D40", "D. Vétérans A")]
        [InlineData("H55", "H. Vétérans B")]
        [InlineData("H65", "H. Vétérans C")]
        [InlineData("D70", "D. Vétérans D")]
        [InlineData("H90+", "H90+")]
        public void ReducedCategoryGroupsAges(string category, string reduced)
        {
            // Age bands merge into named groups, such as D40 into Vétérans A and H55 into Vétérans
            // B. H90+ is returned unchanged.
            Assert.Equal(reduced, new Runner { RaceCategory = category }.RaceReducedCategory);
        }

        [Fact]
        public void RealCategoryIsKeptOnceComputedAndRaceCategoryFallsBackToIt()
        {
            Make.Competition(Make.TempDir(), Make.Race(Make.TempDir(), "Sat", null, null));
            var runner = Make.Runner(1, "A", "B", 1980, Runner.RunnerSex.F, "C");
            Assert.Equal("D45", runner.RealCategory);
            Assert.Equal("D45", runner.RaceCategory);
            // RealCategory is computed once, so changing the birth year afterwards leaves D45.
            runner.BirthYear = 2000;
            Assert.Equal("D45", runner.RealCategory);
            // Once set, RaceCategory no longer falls back to RealCategory.
            runner.RaceCategory = "DE";
            Assert.Equal("DE", runner.RaceCategory);
        }
    }
}
