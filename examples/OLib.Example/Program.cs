/*
 * Runs one timing session from the command line, in a fixed order. The competition is published in
 * Environment before courses load, because course checks read the competition through it. A
 * simulator then replays the readings file, and each card is matched to a runner, checked, printed
 * as a split ticket and stored as a result. Once the replay ends, finish records are saved and a
 * results file is written for each ranker that suits the races.
 */
using System;
using System.IO;
using System.Linq;
using OLib.BadgeReaders;
using Environment = OLib.Environment;

namespace OLib.Example
{
    /// <summary>
    /// Times a competition as a timing program does: loads the competition, its courses and
    /// registrations, reads the cards from a simulator file, detects each card's course, prints the
    /// split tickets, then saves the finish records and writes the results files beside the .geco.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Exactly two arguments are needed; any other count prints the usage line and exits
            // with code 1.
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: OLib.Example.exe <competition.geco> <readings file>");
                return 1;
            }
            string definitionPath = Path.GetFullPath(args[0]);

            // The badge type is set before anything loads, and the runner lookup below receives
            // it.
            Environment.BadgeType = BadgeReaderDefinition.Type.SportIdent;
            var competition = new Competition(CompetitionDefinition.Load(definitionPath));
            // This must come before LoadCourseDefinitions and any card handling, since the course
            // check reads Environment.Competition.Definition for replaced and missing controls.
            Environment.Competition = competition;
            competition.LoadCourseDefinitions();
            competition.UppdateRunnersDbFromRegistration();

            // The cast is needed because DoNext, used to step the replay, is not part of
            // IFullBadgeReader.
            var reader = (BadgeReaderSimulator)BadgeReaderFactory.CreateFullBadgeReader(new BadgeReaderDefinition(args[1]));
            reader.FullDataReadEvent += badgeData =>
            {
                badgeData.Runner = Environment.GetRunnerFromBadgeNumber(badgeData.BadgeNumber, Environment.BadgeType);
                string message;
                foreach (var record in competition.HandleEmitData(badgeData, badgeData.Runner, out message))
                {
                    // A record with no course gets only its message printed and adds no result.
                    if (record.Course == null)
                    {
                        Console.WriteLine("Badge " + record.BadgeNumber + " : " + record.Message);
                        continue;
                    }
                    competition.AddResult(new ResultItem(badgeData.Runner, record));
                    Console.WriteLine(record.PrintSplitToString());
                }
            };
            reader.Start();
            // The readings file is read once to count its lines, and the simulator is stepped that
            // many times.
            for (int line = File.ReadLines(args[1]).Count(); line > 0; line--)
                reader.DoNext();
            reader.Stop();

            competition.SaveFinishRecords();
            foreach (var ranker in CompetitionRankerFactory.GetValidRankersFor(competition.Definition.RacesDefinition))
            {
                Console.WriteLine(ranker.Name);
                // Each file is named after the ranker type, e.g. "TimeAdditionByCourse", and is
                // combined with Definition.FilePath.
                CompetitionRankerFactory.CreateRanker(ranker.Type, competition).PrintToFile(Path.Combine(competition.Definition.FilePath, ranker.Type.ToString()));
            }
            return 0;
        }
    }
}
