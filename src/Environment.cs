/*
 * Holds process-wide static state: the in-memory runner list, the active competition and the badge
 * system in use. LoadRunnerDatabases fills RunnersDb from two Access files, picking each runner's
 * badge number column from BadgeType, and GetRunnerFromBadgeNumber then searches that same list.
 * The log file properties take their paths from Competition when one is set, else from the working
 * directory. Because everything is static, every caller shares one list, and BadgeType must be set
 * before loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OLib.BadgeReaders;

namespace OLib
{
    public class Environment
    {
        /// <summary>
        /// Runners loaded from the databases are tagged CreationSource.Database, so a reload can
        /// replace them without dropping runners added through AddRunner with another source.
        /// </summary>
        public static List<Runner> RunnersDb = new List<Runner>();
        public static bool PrintSplitTimes = true;
        public static Competition Competition { get; set; } 
        public static BadgeReaderDefinition.Type BadgeType { get; set; }

        /// <summary>
        /// With no competition loaded this is EmitLog.txt in the current working directory;
        /// otherwise the competition's own EmitLogFileName.
        /// </summary>
        public static string CurrentEmitLogFile
        {
            get 
            {
                if (Competition == null)
                    return Path.Combine(System.IO.Directory.GetCurrentDirectory(), "EmitLog.txt");
                else
                return Competition.EmitLogFileName; 
            }
        }
        /// <summary>
        /// Same fallback rule as CurrentEmitLogFile, using EmitNumberLog.txt.
        /// </summary>
        public static string CurrentEmitNumberLogFile
        {
            get
            {
                if (Competition == null)
                    return Path.Combine(System.IO.Directory.GetCurrentDirectory(), "EmitNumberLog.txt");
                else
                    return Competition.EmitNumberLogFileName;
            }
        }

        /// <summary>
        /// Returns the first runner in list order with this badge number, or null when none
        /// matches; if several runners share a number, the later ones are never returned.
        /// </summary>
        public static Runner GetRunnerFromBadgeNumber(int badgeNumber, BadgeReaderDefinition.Type badgeType)
        {
            if (RunnersDb.Any(r => r.BadgeNumber == badgeNumber))
                return RunnersDb.First(r => r.BadgeNumber == badgeNumber);
            return null;
        }

        public static void AddRunner(Runner runner)
        {
            RunnersDb.Add(runner);
        }

        /// <summary>
        /// Tables updateVVO then updateFRSO are each read from a file of that name plus ".mdb" in
        /// dbDirectory; a missing file is reported and skipped, but any other exception ends the
        /// whole load, leaving the runners read so far in the list.
        /// </summary>
        public static void LoadRunnerDatabases(string dbDirectory)
        {
            // Names the step in the error message if a failure happens before any file has been
            // chosen.
            string filename = "Initialisation";
            int rd = 0;
            System.Data.OleDb.OleDbConnection conn = null;
            try
            {
                if (RunnersDb.Count > 0)
                {
                    // Only database-sourced runners are removed, so a reload doesn't duplicate
                    // them and keeps all others.
                    RunnersDb.RemoveAll(delegate(Runner runner) { return runner.Creation == Runner.CreationSource.Database; });
                }
                List<string> dbTablenames = new List<string>();
                dbTablenames.Add("updateVVO");
                dbTablenames.Add("updateFRSO");

                foreach (string dbTablename in dbTablenames)
                {
                    filename = Path.Combine(dbDirectory, dbTablename);
                    if (!System.IO.File.Exists(filename + ".mdb"))
                    {
                        System.Console.WriteLine("Erreur lors de l'ouverture de la Base de données des coureurs: " + filename + " (le fichier n'existe pas)");
                        continue;
                    }
                    // conn keeps the last opened connection so the finally block can still close
                    // it after an error.
                    conn = new System.Data.OleDb.OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filename + ".mdb");
                    conn.Open();
                    System.Data.OleDb.OleDbCommand command = conn.CreateCommand();

                    command.CommandText =
                        "SELECT Matricule, Nom, Firstname, Club, Naissance, Sexe, Numemit, Nat, SICard FROM " + dbTablename;
                    System.Data.OleDb.OleDbDataReader reader = command.ExecuteReader();
                    // rd counts rows already added from the current table, so in the error message
                    // it equals the zero-based index of the failing row.
                    rd = 0; // Pour afficher en cas d'erreur le rangée problématique
                    while (reader.Read())
                    {
                        Runner runner = new Runner();
                        if (!(reader["Matricule"] is DBNull))
                            runner.IdString = (string)(reader["Matricule"]);
                        if (!(reader["Nom"] is DBNull))
                            runner.LastName = (string)(reader["Nom"]);
                        if (!(reader["FirstName"] is DBNull))
                            runner.FirstName = (string)(reader["FirstName"]);
                        if (!(reader["Naissance"] is DBNull))
                        {
                            // The column may come back as a double or as an integer type depending
                            // on the file, so the value is unboxed by its actual type; a double is
                            // truncated, e.g. 1987.0 becomes 1987.
                            if (reader["Naissance"].GetType().FullName == "System.Double")
                                runner.BirthYear = (short)((double)reader["Naissance"]);
                            else
                                runner.BirthYear = (short)reader["Naissance"];
                        }
                        if (!(reader["Sexe"] is DBNull))
                            runner.Sex = (string)(reader["Sexe"]) == "H" ? Runner.RunnerSex.M : Runner.RunnerSex.F;
                        if (!(reader["Nat"] is DBNull))
                            runner.Nationality = (string)(reader["Nat"]);
                        // Emit reads the badge number from Numemit and any other badge type from
                        // SICard; since this is decided while loading, a later change of BadgeType
                        // needs a reload.
                        if (BadgeType == BadgeReaderDefinition.Type.Emit)
                        {
                            if (!(reader["Numemit"] is DBNull))
                            {
                                if (reader["Numemit"].GetType().FullName == "System.Double")
                                    runner.BadgeNumber = (int)((double)reader["Numemit"]);
                                else
                                    runner.BadgeNumber = (int)reader["Numemit"];
                            }
                        }
                        else
                        {
                            if (!(reader["SICard"] is DBNull))
                            {
                                if (reader["SICard"].GetType().FullName == "System.Double")
                                    runner.BadgeNumber = (int)((double)reader["SICard"]);
                                else
                                    runner.BadgeNumber = (int)reader["SICard"];
                            }
                        }
                        if (!(reader["Club"] is DBNull))
                            runner.Club = (string)(reader["Club"]);
                        runner.Creation = Runner.CreationSource.Database;
                        AddRunner(runner);
                        ++rd;
                    }
                    reader.Close();
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                // The error is only printed, not rethrown, so callers can't tell a failed load
                // from an empty one.
                System.Console.WriteLine("Erreur lors de l'ouverture de la Base de données des coureurs: " + filename + " (erreur à la ligne " + rd + ") :" + e.Message);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
        }
    }
}
