/*
 * Defines the race contract and a shared base for race types. Race keeps course definitions parsed
 * line by line from RaceDefinition.ControlDefinitionFile, and once LoadCourseDefinitions has run,
 * GetValidCoursesList matches a runner's badge data against them. RaceDefinitionBase carries the
 * race settings, can be copied with Clone, and CanBeRankedAs tells which ranking kinds suit each
 * race type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using Siac = AxSI_Comm;

namespace OLib
{
    public interface IRace
    {
        RaceDefinitionBase RaceDefinition { get; }
        Competition Competition { get; }
        void Clear();
        void LoadCourseDefinitions();
        List<CourseDefinition> GetValidCoursesList(RunnerCourseBadgeData emitData, Runner runner, bool autoDetectCourseAtFinish, out string message);
    }

    public enum RaceType { Classic, Relay, TeamClassic, Score }

    public enum RaceRankerType { ClassicSequence, Points, Time }

    public enum RaceRankerGrouping { Course, RaceCategory, RaceReducedCategory }

    public abstract class Race : IRace
    {
        /// <summary>
        /// Set to FreeStartInfo by the constructor until a caller assigns another start scheme.
        /// </summary>
        public IRaceStartInfo StartInfo { get; set; }
        public RaceDefinitionBase RaceDefinition { get; private set; }
        public Competition Competition { get; private set; }
        [XmlIgnore]
        public List<CourseDefinition> Courses = new List<CourseDefinition>();

        public Race(RaceDefinitionBase raceDefinition, Competition competition)
        {
            RaceDefinition = raceDefinition;
            this.Competition = competition;
            this.StartInfo = new FreeStartInfo();
        }
        /// <summary>
        /// With auto-detection off, returns an empty list and a null message; otherwise each course
        /// is checked with emitData.IsCourseValid and every passing one is kept, while message is
        /// overwritten on each check and so holds the text from the last course tested.
        /// </summary>
        public List<CourseDefinition> GetValidCoursesList(RunnerCourseBadgeData emitData, Runner runner, bool autoDetectCourseAtFinish, out string message)
        {
            List<CourseDefinition> validCoursesList = new List<CourseDefinition>();
            message = null;
            if (autoDetectCourseAtFinish)
            {
                foreach (var courseDefinition in Courses)
                {
                    bool courseIsCorrect = emitData.IsCourseValid(courseDefinition, out message);
                    if (courseIsCorrect)
                    {
                        validCoursesList.Add(courseDefinition);
                        continue;
                    }
                }
            }
            return validCoursesList;
        }

        public void Clear()
        {

        }
        public void LoadCourseDefinitions()
        {
            int nb = 0; // Pour afficher en cas d'erreur le rangée problématique
            try
            {
                // The list is replaced before reading, so after an error it holds only the courses
                // parsed before the failing line.
                Courses = new List<CourseDefinition>();
                using (StreamReader sr = new StreamReader(RaceDefinition.ControlDefinitionFile, Encoding.UTF8))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // nb is incremented before parsing, so the error message gives the
                        // one-based number of the failing line, or 0 if the file couldn't be
                        // opened.
                        ++nb;
                        // Each line describes one course; the race passes itself so the course can
                        // refer back to it.
                        CourseDefinition course = new CourseDefinition(line, this);
                        Courses.Add(course);
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Le fichier de définition des séquences de postes n'a pu être ouvert (" + RaceDefinition.ControlDefinitionFile + ": erreur à la ligne " + nb + ") :");
                System.Console.WriteLine(e.Message);
            }
        }
    }

    public class RaceDefinitionBase : ICloneable
    {
        public RaceType Type;
        public string ControlDefinitionFile;
        public string FileName;
        public string Name;
        public int? LastControlNumber;
        public int? StartControlNumber;
        public DateTime Date;

        public RaceDefinitionBase()
        {
            Name = "Epreuve non définie";
        }

        /// <summary>
        /// Builds a new RaceDefinitionBase copying all seven fields one by one.
        /// </summary>
        public object Clone()
        {
            return new RaceDefinitionBase()
            {
                Type = this.Type,
                ControlDefinitionFile = this.ControlDefinitionFile,
                FileName = this.FileName,
                Name = this.Name,
                LastControlNumber = this.LastControlNumber,
                StartControlNumber = this.StartControlNumber,
                Date = this.Date
            };
        }

        /// <summary>
        /// True only for these pairs: ClassicSequence with Classic, Relay or TeamClassic; Points
        /// with Classic, Score or TeamClassic; Time with Classic alone, so a Score race asked about
        /// Time gives false.
        /// </summary>
        public bool CanBeRankedAs(RaceRankerType rankingType)
        {
            if ((rankingType == RaceRankerType.ClassicSequence && Type == RaceType.Classic) ||
                (rankingType == RaceRankerType.ClassicSequence && Type == RaceType.Relay) ||
                (rankingType == RaceRankerType.ClassicSequence && Type == RaceType.TeamClassic) ||
                (rankingType == RaceRankerType.Points && Type == RaceType.Classic) ||
                (rankingType == RaceRankerType.Points && Type == RaceType.Score) ||
                (rankingType == RaceRankerType.Points && Type == RaceType.TeamClassic) ||
                (rankingType == RaceRankerType.Time && Type == RaceType.Classic))
            {
                return true;
            }
            return false;
        }
    }
}
