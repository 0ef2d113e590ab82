/*
 * Checks that runners reach Environment.RunnersDb from three sources: SQLite files standing in for
 * Access runner tables, semicolon registration files beside the competition, and IOF XML 3.0 entry
 * lists. Each test sets up a competition in its own directory, seeds runners, writes the source
 * file, runs the import with its output captured, then checks the runner list, fields and badge
 * numbers. The expected messages show that a missing file or a bad entry is reported while the
 * other entries still load.
 */
using System;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using OLib;
using OLib.BadgeReaders;
using Xunit;
using Environment = OLib.Environment;

namespace OLib.Tests
{
    public class RegistrationTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own directory.
        /// </summary>
        readonly string dir = Make.TempDir();

        /// <summary>An Access runner table as an SQLite file; birthType is how Access hands Naissance over.</summary>
        void Database(string name, string birthType, params string[] rows)
        {
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(dir, name + ".mdb")))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // The table is named after the file. Each row is a raw VALUES list, so strings
                // carry their own quotes and NULL is written as text.
                command.CommandText = "CREATE TABLE " + name + " (Matricule TEXT, Nom TEXT, Firstname TEXT, Club TEXT, Naissance " + birthType + ", Sexe TEXT, Numemit INT, Nat TEXT, SICard DOUBLE);"
                    + string.Concat(rows.Select(r => "INSERT INTO " + name + " VALUES (" + r + ");"));
                // One command runs the CREATE and every INSERT together.
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void RunnerDatabasesAreReadWithTheBadgeColumnOfTheBadgeType()
        {
            Make.Competition(dir);
            var registered = Make.Runner(9, "ZULU", "Kim", 2000, Runner.RunnerSex.F, "HOC");
            Environment.AddRunner(registered);
            Database("updateVVO", "SMALLINT", "'V1', 'DUPONT', 'Anne', 'ASUB', 1990, 'D', 501, 'BEL', 2001.0", "'V2', 'MARTIN', 'Luc', NULL, NULL, 'H', NULL, NULL, NULL");
            // updateFRSO is only written later, so this first load names it as missing and still
            // reads updateVVO.
            Assert.Contains("updateFRSO (le fichier n'existe pas)", Make.Output(() => Environment.LoadRunnerDatabases(dir)));
            var anne = Environment.RunnersDb.Single(r => r.IdString == "V1");
            // Here the badge number comes from SICard (2001.0 becomes 2001), not Numemit (501),
            // and Sexe 'D' reads as female.
            Assert.Equal(new object[] { "DUPONT", "Anne", "ASUB", 1990, Runner.RunnerSex.F, "BEL", 2001, Runner.CreationSource.Database },
                new object[] { anne.LastName, anne.FirstName, anne.Club, anne.BirthYear, anne.Sex, anne.Nationality, anne.BadgeNumber, anne.Creation });
            var luc = Environment.RunnersDb.Single(r => r.IdString == "V2");
            // Sexe 'H' reads as male. A NULL club stays null and a NULL SICard gives badge 0.
            Assert.Equal(Runner.RunnerSex.M, luc.Sex);
            Assert.Null(luc.Club);
            Assert.Equal(0, luc.BadgeNumber);

            // Naissance is DOUBLE here, so the birth year arrives as 1975.0.
            Database("updateFRSO", "DOUBLE", "'F1', 'LEROY', 'Paul', 'NOR', 1975.0, 'H', 777, 'FRA', NULL");
            // With Emit selected, Numemit becomes the badge column on the next load.
            Environment.BadgeType = BadgeReaderDefinition.Type.Emit;
            Environment.LoadRunnerDatabases(dir);
            // Reloading updateVVO does not duplicate DUPONT or MARTIN. The runners added first
            // keep their place ahead of the database runners.
            Assert.Equal(new[] { "ZULU", "DUPONT", "MARTIN", "LEROY" }, Environment.RunnersDb.Select(r => r.LastName));
            // DUPONT now carries Numemit 501 instead of SICard 2001.
            Assert.Equal(501, Environment.RunnersDb[1].BadgeNumber);
            Assert.Equal(1975, Environment.RunnersDb[3].BirthYear);
            Assert.Equal(777, Environment.RunnersDb[3].BadgeNumber);
            Assert.Same(registered, Environment.RunnersDb[0]);
        }

        [Fact]
        public void RegistrationsBesideTheCompetitionUpdateOrAddRunners()
        {
            Make.Competition(dir);
            // Badge 501 matches the first registration line, so that line updates this runner.
            var known = Make.Runner(501, "DUPONT", "Anne", 1990, Runner.RunnerSex.F, "ASUB");
            Environment.AddRunner(known);
            // Fields are badge;id;last name;first name;birth year;sex;nationality;club;category,
            // the same layout Runner.ToString writes.
            File.WriteAllLines(Path.Combine(dir, "inscriptions.txt"), new[] {
                "501;V1;DUPONT;Anne-Marie;1990;F;BEL;HOC;D35",
                "602;-;NOUVEAU;Jean;2010;M;BEL;ASUB;H-16",
                "0;-;SANSPUCE;Eve;1980;F;BEL;ASUB;D45" });
            // A second file with an unreadable birth year (19x0) is also read, and it only
            // triggers the message.
            File.WriteAllLines(Path.Combine(dir, "db-vendredi.txt"), new[] { "603;-;ERREUR;Jean;19x0;M;BEL;ASUB;H21" });

            Assert.Contains("Problème lors de la lecture des inscriptions", Make.Output(() => Environment.Competition.UppdateRunnersDbFromRegistration()));

            // DUPONT is updated in place, not duplicated. Badge 0 still adds SANSPUCE, and ERREUR
            // is left out.
            Assert.Equal(new[] { "DUPONT", "NOUVEAU", "SANSPUCE" }, Environment.RunnersDb.Select(r => r.LastName));
            Assert.Equal("Anne-Marie", known.FirstName);
            Assert.Equal("HOC", known.Club);
            Assert.Equal("V1", known.IdString);
            // The category from the file is kept as the race category.
            Assert.Equal("H-16", Environment.GetRunnerFromBadgeNumber(602, Environment.BadgeType).RaceCategory);
        }

        [Fact]
        public void XmlEntriesAddPeopleAndMoveBadges()
        {
            Make.Competition(dir);
            var formerHolder = Make.Runner(555, "ANCIEN", "Max", 1970, Runner.RunnerSex.M, "HOC");
            var known = Make.Runner(100, "KNOWN", "Bob", 1980, Runner.RunnerSex.M, "HOC");
            known.IdString = "A77";
            var holderOf777 = Make.Runner(777, "AUTRE", "Zoe", 1985, Runner.RunnerSex.F, "HOC");
            Environment.RunnersDb.AddRange(new[] { formerHolder, known, holderOf777 });
            string path = Path.Combine(dir, "entries.xml");
            // Lea takes card 555 from formerHolder. Bob is matched by his ABSO Id and takes 777
            // from holderOf777. Card A12 is not a number.
            File.WriteAllText(path, @"<?xml version=""1.0"" encoding=""UTF-8""?>
<EntryList xmlns=""http://www.orienteering.org/datastandard/3.0"" iofVersion=""3.0"">
  <PersonEntry>
    <Person sex=""F""><Name><Family>NOUVELLE</Family><Given>Lea</Given></Name><BirthDate>2001-04-02</BirthDate></Person>
    <Organisation><Name>ASUB</Name></Organisation>
    <ControlCard punchingSystem=""SI"">555</ControlCard>
  </PersonEntry>
  <PersonEntry>
    <Person><Id type=""ABSO"">A77</Id><Name><Family>KNOWN</Family><Given>Bob</Given></Name></Person>
    <ControlCard>777</ControlCard>
  </PersonEntry>
  <PersonEntry>
    <Person><Name><Family>ERREUR</Family><Given>Jean</Given></Name></Person>
    <ControlCard>A12</ControlCard>
  </PersonEntry>
</EntryList>");

            // The message names the file path.
            Assert.Contains("Problème lors de l'import du fichier xml: " + path, Make.Output(() => Environment.Competition.ImportXmlRegistrations(path)));

            var lea = Environment.RunnersDb.Last();
            // The birth year comes from the BirthDate 2001-04-02.
            Assert.Equal(new object[] { "NOUVELLE", "Lea", 2001, Runner.RunnerSex.F, "ASUB", 555 },
                new object[] { lea.LastName, lea.FirstName, lea.BirthYear, lea.Sex, lea.Club, lea.BadgeNumber });
            // Three seeded runners plus Lea. Bob was matched rather than added, and ERREUR was
            // rejected.
            Assert.Equal(4, Environment.RunnersDb.Count);
            // A badge given to another person is cleared from its former holder.
            Assert.Equal(0, formerHolder.BadgeNumber);
            Assert.Equal(777, known.BadgeNumber);
            Assert.Equal(0, holderOf777.BadgeNumber);
        }
    }
}
