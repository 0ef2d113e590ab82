/*
 * Checks the HTML, CSV and splits files that each competition ranker writes for one fixed set of
 * results on one or two races. Races builds those results, and Result turns a finish minute into
 * an SI card with or without the second control. Names and Groups pull last names and group
 * headings out of the HTML so tests can compare the order they appear in. xUnit makes a new
 * instance per test, so each test has its own temporary folder and runners.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using OLib;
using Xunit;

namespace OLib.Tests
{
    public class RankingTests
    {
        readonly string dir = Make.TempDir();
        readonly Runner alpha = Make.Runner(1, "ALPHA", "Marc", 1990, Runner.RunnerSex.M, "ASUB");
        readonly Runner bravo = Make.Runner(2, "BRAVO", "Paul", 1995, Runner.RunnerSex.M, "HOC");
        readonly Runner charlie = Make.Runner(3, "CHARLIE", "Eva", 1980, Runner.RunnerSex.F, "ASUB");
        readonly Runner delta = Make.Runner(4, "DELTA", "Tom", 1996, Runner.RunnerSex.M, "HOC");

        /// <summary>Saturday: BRAVO 18 min, ALPHA 20, CHARLIE 25, DELTA misses a control. Sunday: ALPHA 15, DELTA 16, CHARLIE 22.</summary>
        Competition Races(bool withSunday)
        {
            // Course A is 0.5 km to 31, 0.5 km to 32 and 1.0 km to the finish 100, 2 km in all;
            // Sun's course A uses 41 and 42, so the ids are Sat-A and Sun-A.
            var sat = Make.Race(dir, "Sat", 100, null, "xA;1;;;;0.5;31;0.5;32;1.0;F");
            var competition = withSunday ? Make.Competition(dir, sat, Make.Race(dir, "Sun", 100, null, "xA;1;;;;0.5;41;0.5;42;1.0;F")) : Make.Competition(dir, sat);
            Result(competition, bravo, "Sat-A", 18, true);
            Result(competition, alpha, "Sat-A", 20, true);
            Result(competition, charlie, "Sat-A", 25, true);
            // DELTA's card skips the second control, so that result is not classified.
            Result(competition, delta, "Sat-A", 10, false);
            if (withSunday)
            {
                Result(competition, alpha, "Sun-A", 15, true);
                Result(competition, delta, "Sun-A", 16, true);
                Result(competition, charlie, "Sun-A", 22, true);
            }
            return competition;
        }

        static void Result(Competition competition, Runner runner, string courseId, int minutes, bool allControls)
        {
            var course = competition.GetCourse(courseId);
            // Times are built as "10:" plus the minutes, which reads as a clock time only for
            // two-digit minutes, as all the values here are.
            var punches = allControls
                ? new object[] { course.ListOfControls[0], "10:05:00", course.ListOfControls[1], "10:10:00", 100, "10:" + minutes + ":00" }
                : new object[] { course.ListOfControls[0], "10:05:00", 100, "10:" + minutes + ":00" };
            var card = Make.SiCard(runner.BadgeNumber, "10:00:00", "10:" + minutes + ":00", punches);
            card.Runner = runner;
            card.Course = course;
            competition.AddResult(new ResultItem(runner, card));
        }

        static string Names(string file)
        {
            // Matches cells such as <td>BRAVO Paul</td> and keeps the capitalised last name, in
            // document order.
            return string.Join(" ", Regex.Matches(File.ReadAllText(file), "<td>([A-Z]+) [A-Z][a-z]+</td>").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        static string Groups(string file)
        {
            // Keeps each group heading's text up to the first & or <.
            return string.Join("|", Regex.Matches(File.ReadAllText(file), "<tr class=\"groupName\"><th colspan=\"80%\">([^&<]+)").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        void PrintSeparated(Competition competition, CompetitionRankerType type)
        {
            // Files are written with the prefix Sat in the test folder, giving Sat.results.html,
            // Sat.results.csv, Sat.splits.html and the splits CSV.
            CompetitionRankerFactory.CreateRanker(type, competition).PrintToFile(Path.Combine(dir, "Sat"));
        }

        [Fact]
        public void RaceResultsByCourseListTimesThenNonClassified()
        {
            PrintSeparated(Races(false), CompetitionRankerType.SeparatedRaceTimeByCourse);

            string html = File.ReadAllText(Path.Combine(dir, "Sat.results.html"));
            Assert.Equal("A", Groups(Path.Combine(dir, "Sat.results.html")));
            Assert.Equal("BRAVO ALPHA CHARLIE DELTA", Names(Path.Combine(dir, "Sat.results.html")));
            // The pace is 18 minutes over the 2 km course, 9:00 per km; DELTA appears with no
            // rank, NCl and no pace.
            Assert.Contains("<tr><td>1</td><td>BRAVO Paul</td><td>HOC</td><td>H21</td><td>00:18:00</td><td>9:00 /km</td></tr>", html);
            Assert.Contains("<tr><td></td><td>DELTA Tom</td><td>HOC</td><td>H21</td><td>NCl</td><td>-</td></tr>", html);

            string[] csv = File.ReadAllLines(Path.Combine(dir, "Sat.results.csv"));
            // A header plus four runners; the non-classified runner comes last with rank 0.
            Assert.Equal(5, csv.Length);
            Assert.Equal("Sat-A;1;\"0:18:00\";\"id2\";0;\"BRAVO\";\"Paul\";\"HOC\";\"HOC\";\"H21\";\"H21\";;;2000;0;1;0", csv[1]);
            Assert.StartsWith("Sat-A;0;", csv[4]);
            Assert.Contains(".datagrid", File.ReadAllText(Path.Combine(dir, "style.css")));

            Assert.Contains("Sat.splits.splits-browser-format.csv", File.ReadAllText(Path.Combine(dir, "Sat.splits.html")));
            string[] splits = File.ReadAllLines(Path.Combine(dir, "Sat.splits.splits-browser-format.csv"));
            Assert.Equal("Stno;;;Surname", splits[0]);
            Assert.Equal(5, splits.Length);
            // Each control is followed by its time from the start: 31 at 5 minutes, 32 at 10, the
            // finish at 18.
            Assert.EndsWith(";Sat-A;1000;0;3;;600:00;;31;00:05:00;32;00:10:00;100;00:18:00", splits[1]);
            Assert.StartsWith("1;;;H21 Paul BRAVO;;;;;;00:18:00;;;;HOC;", splits[1]);
        }

        [Fact]
        public void RaceResultsByCategoryAndReducedCategory()
        {
            var competition = Races(false);
            PrintSeparated(competition, CompetitionRankerType.SeparatedRaceTimeByCategory);
            // Groups appear as D45, H21, H35; within H21, BRAVO ranks ahead of the non-classified
            // DELTA.
            Assert.Equal("D45|H21|H35", Groups(Path.Combine(dir, "Sat.results.html")));
            Assert.Equal("CHARLIE BRAVO DELTA ALPHA", Names(Path.Combine(dir, "Sat.results.html")));

            PrintSeparated(competition, CompetitionRankerType.SeparatedRaceTimeByReducedCategory);
            // Reduced categories put the three men in H. Open, ranked BRAVO 18, ALPHA 20, then the
            // non-classified DELTA.
            Assert.Equal("D. Vétérans A|H. Open", Groups(Path.Combine(dir, "Sat.results.html")));
            Assert.Equal("CHARLIE BRAVO ALPHA DELTA", Names(Path.Combine(dir, "Sat.results.html")));
        }

        [Fact]
        public void TimeAdditionByCourseSumsTimesAndRanksMoreRacesFirst()
        {
            var competition = Races(true);
            var ranker = CompetitionRankerFactory.CreateRanker(CompetitionRankerType.TimeAdditionByCourse, competition);
            ranker.PrintToFile(Path.Combine(dir, "total"));

            // Each race also gets numbered files of its own: total.1 is Sat and total.2 is Sun.
            Assert.Equal("BRAVO ALPHA CHARLIE DELTA", Names(Path.Combine(dir, "total.1.results.html")));
            Assert.Equal("ALPHA DELTA CHARLIE", Names(Path.Combine(dir, "total.2.results.html")));
            Assert.True(File.Exists(Path.Combine(dir, "total.2.splits.splits-browser-format.csv")));
            string html = File.ReadAllText(Path.Combine(dir, "total.results.html"));
            Assert.Contains("<a href=\"total.1.results.html\">Sat</a>&nbsp;<a href=\"total.2.results.html\">Sun</a>", html);
            // Runners with both races rank first by summed time: ALPHA 20 + 15 = 35 before CHARLIE
            // 25 + 22 = 47. BRAVO's single 18-minute race and DELTA's non-classified Sat get no
            // rank, so they follow despite BRAVO's lower time. Each race time carries that race's
            // rank in parentheses.
            Assert.Equal("ALPHA CHARLIE BRAVO DELTA", Names(Path.Combine(dir, "total.results.html")));
            Assert.Contains("<tr><td>1</td><td>ALPHA Marc</td><td>ASUB</td><td>H35</td><td>00:35:00</td><td>00:20:00&nbsp;(2)</td><td>00:15:00&nbsp;(1)</td></tr>", html);
            Assert.Contains("<tr><td>2</td><td>CHARLIE Eva</td><td>ASUB</td><td>D45</td><td>00:47:00</td><td>00:25:00&nbsp;(3)</td><td>00:22:00&nbsp;(3)</td></tr>", html);
            Assert.Contains("<tr><td></td><td>BRAVO Paul</td><td>HOC</td><td>H21</td><td>00:18:00</td><td>00:18:00&nbsp;(1)</td><td>-</td></tr>", html);
            Assert.Contains("<tr><td></td><td>DELTA Tom</td><td>HOC</td><td>H21</td><td>N. Cl.</td><td>NCl</td><td>00:16:00&nbsp;(2)</td></tr>", html);
        }

        [Fact]
        public void TimeAdditionByCategoryAndReducedCategory()
        {
            var competition = Races(true);
            CompetitionRankerFactory.CreateRanker(CompetitionRankerType.TimeAdditionByCategory, competition).PrintToFile(Path.Combine(dir, "cat"));
            Assert.Equal("D45|H21|H35", Groups(Path.Combine(dir, "cat.results.html")));
            Assert.Equal("CHARLIE BRAVO DELTA ALPHA", Names(Path.Combine(dir, "cat.results.html")));
            // cat.2 holds Sunday alone, in group order D45, H21, H35.
            Assert.Equal("CHARLIE DELTA ALPHA", Names(Path.Combine(dir, "cat.2.results.html")));

            CompetitionRankerFactory.CreateRanker(CompetitionRankerType.TimeAdditionByReducedCategory, competition).PrintToFile(Path.Combine(dir, "reduced"));
            Assert.Equal("D. Vétérans A|H. Open", Groups(Path.Combine(dir, "reduced.results.html")));
            // In H. Open, ALPHA's two-race 35 minutes ranks ahead of BRAVO's single race, with
            // DELTA last.
            Assert.Equal("CHARLIE ALPHA BRAVO DELTA", Names(Path.Combine(dir, "reduced.results.html")));
            Assert.Contains("<td>ALPHA Marc</td><td>ASUB</td><td>H35</td><td>00:35:00</td>", File.ReadAllText(Path.Combine(dir, "reduced.results.html")));
        }

        [Fact]
        public void SortersTieNonClassifiedResults()
        {
            var competition = Races(true);
            // Disqualifying CHARLIE gives the Sat ranking a second non-classified result next to
            // DELTA.
            competition.AllResults.First(r => r.Runner == charlie).ForceDisqualified = true;
            var ranker = (TimeAdditionCompetitionRanker)CompetitionRankerFactory.CreateRanker(CompetitionRankerType.TimeAdditionByCourse, competition);
            var total = ranker.CompetitionRanking.AllResults["A"].Where(r => !r.IsClassified).ToList();
            var sat = ranker.RaceRankers[0].Ranking.AllResults["A"].Where(r => !r.IsClassified).ToList();
            Assert.Equal(2, total.Count);
            Assert.Equal(2, sat.Count);
            // Each sorter must return 0 for both orders of the two non-classified entries and for
            // an entry against itself, leaving their order a tie.
            foreach (var pair in new[] { new[] { 0, 1 }, new[] { 1, 0 }, new[] { 0, 0 } })
            {
                Assert.Equal(0, TimeAdditionCompetitionRanker.Sorter(total[pair[0]], total[pair[1]]));
                Assert.Equal(0, TimeRaceRanker.Sorter(sat[pair[0]], sat[pair[1]]));
                Assert.Equal(0, ResultItem.Sorter(sat[pair[0]].ResultItem, sat[pair[1]].ResultItem));
            }
        }

        [Fact]
        public void RankersOfferedFollowTheNumberOfRaces()
        {
            var sat = Make.Race(dir, "Sat", 100, null);
            var sun = Make.Race(dir, "Sun", 100, null);
            // One race offers only the per-course time ranking; two races offer three rankers, in
            // this order.
            Assert.Equal(new[] { "Temps (par parcours)" }, CompetitionRankerFactory.GetValidRankersFor(new[] { sat }.ToList()).Select(r => r.Name));
            var two = CompetitionRankerFactory.GetValidRankersFor(new[] { sat, sun }.ToList());
            Assert.Equal(new[] { "TimeAdditionByCourse", "TimeAdditionByReducedCategory", "SeparatedRaceTimeByCourse" }, two.Select(r => r.Type.ToString()));
            Assert.Equal(new[] { "Addition des temps (par parcours)", "Addition des temps (par catégorie réduite)", "Temps (par parcours)" }, two.Select(r => r.Name));
            // CreateRanker still builds a type that is not offered, even for a competition with no
            // races.
            Assert.Equal("Addition des temps (par catégorie)", CompetitionRankerFactory.CreateRanker(CompetitionRankerType.TimeAdditionByCategory, new Competition(new CompetitionDefinition())).Name);
        }
    }
}
