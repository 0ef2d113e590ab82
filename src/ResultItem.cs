/*
 * Pairs a runner with the badge readout for one course, and gives result lists its time, name and
 * classification. ToString writes one semicolon line: device tag, runner fields, course id, the
 * two force flags, then the badge data. The string constructor parses that same layout back.
 * Changing the course or either force flag saves finish records through Environment.Competition. A
 * forced disqualification wins over a forced classification, which wins over the course check.
 */
using System;

namespace OLib
{
	public class ResultItem
	{		
		public string CourseId 
		{
			get { return BadgeData.Course.CourseId; }
			// Keeps the previous course so ChangeResult can be told where the result came from.
			// Then it saves.
			set { var course = BadgeData.Course; BadgeData.Course = Environment.Competition.GetCourse(value); Environment.Competition.ChangeResult(this, course); Environment.Competition.SaveFinishRecords(); }
		} // end prop
        
		public string CourseName
		{
			get { return BadgeData.Course.CourseName; }
        }
		
		public string Name
		{
			get { return Runner.FirstName + " " + Runner.LastName; }
			set
			{
				if (value != null)
				{
					// The first word becomes the first name and everything after the first space
					// the last name: "Jean Paul Martin" gives "Jean" and "Paul Martin". A single
					// word becomes the last name and clears the first name.
					var names = value.Split(' ');
					if (names.Length > 1)
					{
						Runner.FirstName = names[0];
						Runner.LastName = value.Substring(value.IndexOf(' ') + 1);
					}
					else if (names.Length == 1)
					{
						Runner.LastName = value;
						Runner.FirstName = "";
					}
				}
			}
        } // end prop
		
		public Runner Runner;
		public RunnerCourseBadgeData BadgeData;
		
		public TimeSpan RunningTime
		{
			get { return BadgeData.GetRunningTime();}
		}
		
		public int BadgeNumber
		{
			get { return Runner.BadgeNumber; }
		} // end prop
		
		public string Classified
		{
            get { if (IsClassified)return "OK"; else return "NCl"; }
		}

        private bool forceClassified_ = false;
		public bool ForceClassified
		{
            get { return forceClassified_; }
            set { forceClassified_ = value; Environment.Competition.SaveFinishRecords(); }
        }

        private bool forceDisqualified_ = false;
        public bool ForceDisqualified
        {
            get { return forceDisqualified_; }
            set { forceDisqualified_ = value; Environment.Competition.SaveFinishRecords();}
        }

        public string ForceCourse;

        public string Message
        {
            get { if (BadgeData != null) return BadgeData.Message; else return null; }
        }
		
		public ResultItem(Runner runner, RunnerCourseBadgeData emitData)
		{
            Runner = runner;
            BadgeData = emitData;
		}
		
		public ResultItem()
		{
		}

        public ResultItem(string lineOfFile)
        {
            var split = lineOfFile.Split(";".ToCharArray());

            bool isEmitCard = true;

            // The device tag at the start is optional. Without it, the whole line is parsed as
            // runner fields and Emit data is assumed.
            if (split[0] == "SI")
            {
                isEmitCard = false;
                split = lineOfFile.Substring(lineOfFile.IndexOf(";") + 1).Split(";".ToCharArray());
            }
            else if (split[0] == "Emit")
            {
                isEmitCard = true;
                split = lineOfFile.Substring(lineOfFile.IndexOf(";") + 1).Split(";".ToCharArray());
            }
            
            Runner = new Runner();
            // Returns the index just after the runner's fields, so the course id, flags and badge
            // data are read from there on.
            int nxt = Runner.FromString(split, Environment.BadgeType);

            if (Environment.GetRunnerFromBadgeNumber(Runner.BadgeNumber, Environment.BadgeType) == null)
                Environment.AddRunner(Runner);

            ForceCourse = split[nxt++];

            // These go through the property setters, so each one also saves finish records while
            // the line is being parsed.
            ForceClassified = bool.Parse(split[nxt++]);
            ForceDisqualified = bool.Parse(split[nxt++]);

            if (isEmitCard)
                BadgeData = new RunnerCourseEmitBadgeData(split[nxt++]);
            else
                BadgeData = new RunnerCourseSiBadgeData(split[nxt++]);
            BadgeData.Runner = Runner;

            // Looks up the course by the stored id. An unknown id is reported on the console and
            // then an exception is thrown.
            BadgeData.Course = Environment.Competition.GetCourse(ForceCourse);

            BadgeData.BadgeNumber = Runner.BadgeNumber;

            if (BadgeData.Course == null)
            {
                Console.WriteLine("Erreur lors de la lecture des données relative à " + Runner.FirstName + " " + Runner.LastName + ": parcours introuvable :" + ForceCourse);
                throw new Exception();
            }
        }

        public override string ToString()
        {
            var deviceType = "Emit";
            if (BadgeData is RunnerCourseSiBadgeData)
                deviceType = "SI";

            // The field order matches what the string constructor reads.
            return deviceType + ";" + Runner.ToString(Environment.BadgeType) + ";" + BadgeData.Course.CourseId + ";" + ForceClassified + ";" + ForceDisqualified + ";" + BadgeData.ToLineOfFile(); 
        }

		public bool IsClassified
		{
            get { return (ForceDisqualified ? false : (ForceClassified ? true : BadgeData.CourseIsValid)); }
		}
        
        /// <summary>
        /// Classified results come first, ordered by running time. Two unclassified results compare
        /// as equal.
        /// </summary>
        public static int Sorter(ResultItem a, ResultItem b)
        {
			if (a.IsClassified && b.IsClassified)
			{
	            var aRunningTime = a.BadgeData.GetRunningTime();
	            var bRunningTime = b.BadgeData.GetRunningTime();
	            return aRunningTime.CompareTo(bRunningTime);
			}
			else if (a.IsClassified)
			{
				return -1;
			}
			else
			{
				return b.IsClassified ? 1 : 0;
			}
        }
	}
}
