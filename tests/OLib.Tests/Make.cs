/*
 * Test helpers that set up what the timing program sets up: temporary folders with course files,
 * race and competition definitions, SI card lines, runners, captured console output and fake
 * serial ports in the registry. Competition replaces the shared static Environment state and the
 * helpers redirect the console and touch one registry key. For that reason the assembly attribute
 * makes the tests run one at a time.
 */
using System;
using System.IO;
using Microsoft.Win32;
using OLib;
using OLib.BadgeReaders;
using Xunit;
using Environment = OLib.Environment;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OLib.Tests
{
    /// <summary>Builds what a timing program builds: a competition from a definition whose course files lie in a temporary folder.</summary>
    static class Make
    {
        public static string TempDir()
        {
            // A new Guid in N format keeps each call's folder distinct, so tests never share
            // course or result files.
            string dir = Path.Combine(Path.GetTempPath(), "olib-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A classic race on 2026-05-01 whose course file holds the given lines.</summary>
        public static RaceDefinitionBase Race(string dir, string name, int? lastControl, int? startControl, params string[] courseLines)
        {
            // The file is named after the race, so two races with the same name in one folder
            // would overwrite each other's course file.
            string file = Path.Combine(dir, name + ".courses.txt");
            File.WriteAllLines(file, courseLines);
            return new RaceDefinitionBase { Type = RaceType.Classic, Name = name, ControlDefinitionFile = file, LastControlNumber = lastControl, StartControlNumber = startControl, Date = new DateTime(2026, 5, 1) };
        }

        public static Competition Competition(string dir, params RaceDefinitionBase[] races)
        {
            var definition = new CompetitionDefinition { Name = "Test", FileName = Path.Combine(dir, "test.geco") };
            definition.RacesDefinition.AddRange(races);
            var competition = new Competition(definition);
            // The new competition, a cleared runner database and the SportIdent badge type become
            // the Environment state the code under test reads; courses exist only once
            // LoadCourseDefinitions has run.
            Environment.Competition = competition;
            Environment.RunnersDb.Clear();
            Environment.BadgeType = BadgeReaderDefinition.Type.SportIdent;
            competition.LoadCourseDefinitions();
            return competition;
        }

        /// <summary>An SI card line: start and arrival on 2026-05-01, then the punches as control and "HH:mm:ss" pairs.</summary>
        public static RunnerCourseSiBadgeData SiCard(int badge, string start, string arrival, params object[] punches)
        {
            // Example: SiCard(1, "10:00:00", "10:20:00", 41, "10:05:00") gives 1,1,01/05/2026
            // 10:00:00,01/05/2026 10:20:00,41,01/05/2026 10:05:00. The count is half the punch
            // arguments, and a null arrival is written as null.
            string line = badge + "," + punches.Length / 2 + ",01/05/2026 " + start + "," + (arrival == null ? "null" : "01/05/2026 " + arrival);
            for (int i = 0; i < punches.Length; i += 2)
                line += "," + punches[i] + ",01/05/2026 " + punches[i + 1];
            return new RunnerCourseSiBadgeData(line);
        }

        /// <summary>What the action writes on the console.</summary>
        public static string Output(Action action)
        {
            var output = new StringWriter();
            var previous = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally so a throwing action still gives the console back.
                Console.SetOut(previous);
            }
            return output.ToString();
        }

        const string TestBus = @"SYSTEM\CurrentControlSet\Enum\OLIBTEST";

        /// <summary>Registers serial ports the way Windows does, each given as port name and friendly name.</summary>
        public static void RegisterPorts(params string[] nameAndDescription)
        {
            for (int i = 0; i < nameAndDescription.Length; i += 2)
                using (var instance = Registry.LocalMachine.CreateSubKey(TestBus + @"\DEV_" + nameAndDescription[i] + @"\1"))
                {
                    instance.SetValue("FriendlyName", nameAndDescription[i + 1]);
                    using (var parameters = instance.CreateSubKey("Device Parameters"))
                        parameters.SetValue("PortName", nameAndDescription[i]);
                }
        }

        public static void UnregisterPorts()
        {
            // False means no error when the key was never created.
            Registry.LocalMachine.DeleteSubKeyTree(TestBus, false);
        }

        public static Runner Runner(int badge, string lastName, string firstName, int birthYear, Runner.RunnerSex sex, string club)
        {
            // The id is "id" plus the badge number, which saved-line checks such as id2001 rely
            // on.
            return new Runner { BadgeNumber = badge, IdString = "id" + badge, LastName = lastName, FirstName = firstName, BirthYear = birthYear, Sex = sex, Club = club, Nationality = "BEL" };
        }
    }
}
