/*
 * Writes a race's results to files. PrintToFile copies an embedded stylesheet next to the target
 * path, then writes a semicolon-separated results CSV and an HTML page with one table per group,
 * using the Race set at construction and the groups and comparison held by the Ranking base. For
 * Classic and TeamClassic races it also calls PrintSplits, which writes an HTML applet page and
 * the splits CSV that page names, with one line per result grouped by course. Errors raised while
 * the result files are written are caught and printed to the console. The stylesheet copy runs
 * before that try block, so its errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace OLib
{
	public class RaceRanking : Ranking
	{
		public IRace Race { get; set; }
		
		public RaceRanking(Comparison<IRankingItem> sorter, IRace race)
			: base(sorter)
		{
			Race = race;
		}
		
		/// <summary>
		/// Formats a duration as two-digit hours, minutes and seconds. Only the Hours component is
		/// used, so whole days are dropped: 1 day 01:10:05 gives "01:10:05".
		/// </summary>
		private string ToHMS(TimeSpan duration)
		{
			// Ex: 01:23:40
			return duration.Hours.ToString("00") + ":" + duration.Minutes.ToString("00") + ":" + duration.Seconds.ToString("00");
		}

		/// <summary>
		/// Only the time of day counts and the date is ignored: 02:10:40 gives 130 minutes and 40
		/// seconds, "130:40". Minutes are padded to at least three digits.
		/// </summary>
		private string ToMMS(DateTime time)
		{
			// Ex: 130:40
			return (time.Hour * 60 + time.Minute).ToString("000") + ":" + time.Second.ToString("00");
		}

        /// <summary>
        /// When true, splits are written one semicolon line per runner under a header. When false,
        /// each course gets a comma header line with control count and length in metres, followed
        /// by a blank line.
        /// </summary>
        static bool PrintNewCsvFormat = true;

        public void PrintSplits(string filename)
        {
            var htmlFile = filename + ".splits.html";            
			// The applet page names this file by its part after the last backslash, so both files
			// must stay in the same directory. With no backslash, LastIndexOf gives -1 and the
			// whole name is used.
			var csvFile = filename + ".splits.splits-browser-format.csv";				
            // Line number for each runner in the splits CSV. It starts at 1 and keeps counting
            // across all courses instead of restarting per course.
            int N = 1;
            int groups = 0;
			try
			{
				// HTML file with the splits
				using (StreamWriter sw = new StreamWriter(htmlFile, false, Encoding.UTF8))
				{
					sw.WriteLine(
						  "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">"							
						+ "<HTML><HEAD>"
						+ "<TITLE>" + Race.RaceDefinition.Name + "</TITLE>"
						+ "<META http-equiv=Content-Type content=\"text/html; charset=iso-8859-1\">"
						+ "<BODY leftMargin=0 topMargin=0 scroll=no marginheight=\"0\" marginwidth=\"0\">"
						+ "<APPLET name=splitsbrowser code=Splitsbrowser.class align=center width=100% height=100% ARCHIVE=splitsbrowser2.jar>"
						+ "<PARAM NAME=\"src\" VALUE=\"" + csvFile.Substring(csvFile.LastIndexOf('\\') + 1) + "\">"
						+ " <PARAM NAME=\"zipped\" VALUE=\"1\">"
						+ " <PARAM NAME=\"dataformat\"  VALUE=SBCSV>"
						+ " <PARAM NAME=\"bycourse\" VALUE=\"0\">"
						+ " <PARAM NAME=\"color1\" VALUE=\"CBF5FF\">"
						+ " <PARAM NAME=\"color2\" VALUE=\"D8DCFF\">"
						+ " <PARAM NAME=\"graphbackground\" VALUE=\"99CCFF\">"
						+ " <PARAM NAME=\"backgroundcolor\" VALUE=\"99CCFF\">"
						+ "    A Java enabled browser is required to view this page"
						+ "<br><a href=\"http://java.sun.com/getjava/installer.html\">Get Java here</a>"
						+ "</APPLET></SCRIPT></BODY></HTML>");
				}

				// Csv splits.browser file with all data
				using (StreamWriter csv = new StreamWriter(csvFile, false, Encoding.GetEncoding("iso-8859-1")))
				{
					if (AllResults != null)
					{
						// Flattens every group into one sequence of items. Because the query is
						// deferred, it is walked again for each course.
						var groupOfRunners = AllResults.SelectMany(lri => lri.Value);

						if (PrintNewCsvFormat)
						{
							csv.WriteLine("Stno;;;Surname");                        
						}

						// Only courses whose race definition has the same name as this race are
						// written.
						foreach (var course in from c in Race.Competition.AllCourses where c.Race.RaceDefinition.Name == Race.RaceDefinition.Name select c)
						{
							// Deferred query. Count() and the foreach below each run it again over
							// all results.
							var resultsForTheCourse = from a in groupOfRunners where a.ResultItem.CourseId == course.CourseId select a.ResultItem;

							if (resultsForTheCourse.Count() > 0)
							{
								groups++;
								
								if (!PrintNewCsvFormat)
									csv.WriteLine(course.CourseId + "," + (course.ListOfControls.Count - 1) + "," + (course.TotalLengthInKM * 1000));
								
								foreach(var ri in resultsForTheCourse)
								{
									// Overwrites the course on the shared badge data of each
									// result, so the change is also seen outside this method.
									ri.BadgeData.Course = course;

									if (PrintNewCsvFormat)
									{
										var line = new List<string>();

										// Field positions: 0 line number, 3 category and name, 9
										// running time, 13 club, 16 course id, then 20 empty
										// fields, course id again at 37, fixed values at 38 and
										// 39, correct-control count at 40, start time at 42, and
										// control/time pairs from 44 on.
										line.Add((N++).ToString());
										line.Add(null);
										line.Add(null);
										line.Add(ri.Runner.RealCategory + " " + ri.Runner.FirstName + " " + ri.Runner.LastName);
										line.Add(null);
										line.Add(null);
										line.Add(null);
										line.Add(null);
										line.Add(null);
										line.Add(ToHMS(ri.RunningTime));
										line.Add(null);
										line.Add(null);
										line.Add(null);
										line.Add(ri.Runner.Club);
										line.Add(null);
										line.Add(null);

										line.Add(ri.CourseId);

										// Padding to 20 entries
										for (int i = 0; i < 20; i++)
											line.Add(null);

										line.Add(ri.CourseId);

										line.Add("1000");
										line.Add("0");
										// Counts only the punches flagged as correct controls.
										line.Add(ri.BadgeData.Data.Count(ecd => ecd.IsCorrectControl).ToString());
										line.Add(null);
										line.Add(ToMMS(ri.BadgeData.StartTime));	
										line.Add(null);

										// Each split adds two fields: the control number, then the
										// time since the start line as H:M:S.
										foreach (var splits in SplitTimeExtractor.GetSplits(ri.BadgeData, course))
										{
											line.Add(splits.controlNumber.ToString());
											line.Add(ToHMS(splits.timeSpanSinceStartLine));
										}
										// string.Join writes null entries as empty text, so they
										// show up as consecutive semicolons.
										csv.WriteLine(string.Join(";", line.ToArray()));
									}
								}

								if (!PrintNewCsvFormat)
									csv.WriteLine();
							}
						}
					}
				}
				
			}
			catch (Exception e)
			{
				Console.WriteLine("Problème lors de l'écriture du fichier résultats:");
				Console.WriteLine(e.Message);
			}


        }

		/// <summary>
		/// The stylesheet is written into the same directory as the output files, where the HTML
		/// link expects to find it.
		/// </summary>
		public void PrintToFile(string filename)
		{
            // extract the resources to the directory
            using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("OLib.resources.style.css"))
            using (var sr = new StreamReader(stream))
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(filename), "style.css"), sr.ReadToEnd());

			var htmlFile = filename + ".results.html";
			var csvFile = filename + ".results.csv";
						
			try
			{
				// Csv file
				using (StreamWriter csv = new StreamWriter(csvFile, false, Encoding.UTF8))
				{
					// 17 quoted column names. Each data line below adds exactly 17 fields in the
					// same order.
					csv.WriteLine("\"Course_Number\";\"Status\";\"CourseTime\";\"ABSO\";\"StartNumber\";\"Name\";\"Firstname\";\"ClubName\";\"Short_Name\";\"Category\";\"Std_Category\";\"SpecialClassName\";\"SpecialClass_Short\";\"Length\";\"Climbing\";\"ClassifyYN\";\"VVO_Number\"");
					// Zero-based counter that runs across all groups. The first line gets 0. This
					// differs from grouprank, which restarts in each table.
					int rank = 0;
					
					// HTML file
					using (StreamWriter html = new StreamWriter(htmlFile, false, Encoding.UTF8))
					{
						html.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\"><html>"
										+ "<link href=\"style.css\" rel=\"stylesheet\" type=\"text/css\">"
										+ "<head>"
										+ "<title>" + Race.RaceDefinition.Name + "</title>"
										+ "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\">"
										+ "<link href=\"style.css\" rel=\"stylesheet\" type=\"text/css\">"
										+ "</head>"
										+ "<body>");
						// Runs while the HTML writer is open. PrintSplits writes to files with
						// different suffixes, so there is no clash.
						if(Race.RaceDefinition.Type == RaceType.Classic || Race.RaceDefinition.Type == RaceType.TeamClassic)
							PrintSplits(filename);
						html.WriteLine("<p><h1>" + Race.RaceDefinition.Name + "</h1></p>");
						html.WriteLine("<div class=\"datagrid\">");
						// Write the html & csv results
						if (AllResults != null)
						{
							// Groups are written in ascending string order of their names.
							foreach (var group in AllResults.Keys.OrderBy(k => k))
							{
								if (AllResults.ContainsKey(group))
								{
									// New table
									html.WriteLine("<table width=\"100%\">");
									// Sorts the group's list in place with the inherited
									// comparison. Unlike Ranking.Sort, this does not set Position.
									AllResults[group].Sort(Sorter);
									int grouprank = 1;
									
									html.WriteLine("<thead>");
									// The length is truncated to whole hundreds of metres: 4.37 km
									// gives 43 after truncation, then 4300 m. First() needs the
									// group to be non-empty. Ranking.Add always puts in one item
									// when it creates a group.
									html.WriteLine("<tr class=\"groupName\"><th colspan=\"80%\">" + group + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + ((int)(AllResults[group].First().ResultItem.BadgeData.Course.TotalLengthInKM * 10) * 100) + " m</th></tr>");
									html.WriteLine("</thead>");

									// Every item in the group must be a RaceTimeRankingItem, or
									// the cast throws.
									foreach (RaceTimeRankingItem row in AllResults[group])
									{
										html.Write("<tr><td>");
										// Rank
										if (row.IsClassified)
										{
											// Only classified rows get a number and advance it, so
											// unclassified rows leave the rank cell empty. Three
											// rows of which the second is unclassified are shown
											// as 1, blank, 2.
											html.Write(grouprank++);
										}
										
										// Text line
										html.Write("</td><td>" + row.Runner.LastName + " " + row.Runner.FirstName + "</td><td>" + row.Runner.Club + "</td><td>" + row.Runner.RealCategory + "</td><td>" + row.RankingKeyToString + "</td><td>" + (row.AverageTimePerKm.Ticks <= 0 ? "-" : new DateTime(row.AverageTimePerKm.Ticks).ToString("m:ss") + " /km") + "</td></tr>");
										
										// Csv line
										var line = new List<string>();
										
										line.Add(row.ResultItem.CourseId);
										line.Add(row.IsClassified ? "1" : "0");
										// Hours are not padded and minutes and seconds are: 1 h 5
										// min 9 s gives "1:05:09".
										line.Add("\"" + string.Format("{0:D}:{1:D2}:{2:D2}", row.ResultItem.BadgeData.GetRunningTime().Hours, row.ResultItem.BadgeData.GetRunningTime().Minutes, row.ResultItem.BadgeData.GetRunningTime().Seconds) + "\"");
										line.Add("\"" + row.Runner.IdString + "\"");
										line.Add(string.Format("{0:D}", rank++));
										line.Add("\"" + row.Runner.LastName + "\"");
										line.Add("\"" + row.Runner.FirstName + "\"");
										line.Add("\"" + row.Runner.Club + "\"");			
										// Club is written twice to fill both the club-name and
										// short-name columns. Category is repeated the same way
										// below.
										line.Add("\"" + row.Runner.Club + "\"");
										line.Add("\"" + row.Runner.RealCategory + "\"");
										line.Add("\"" + row.Runner.RealCategory + "\"");
										line.Add(null);
										line.Add(null);
										// Course length in metres, truncated: 4.375 km gives 4375.
										line.Add(string.Format("{0:D}", (int)(row.ResultItem.BadgeData.Course.TotalLengthInKM * 1000)));
										line.Add("0");
										line.Add(row.IsClassified ? "1" : "0");
										line.Add("0");
										
										csv.WriteLine(string.Join(";", line.ToArray()));
									}
									html.WriteLine("</table>");
								}
							}
						}
						
						html.WriteLine("</div>");
						html.WriteLine("</body></html>");						
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Problème lors de l'écriture du fichier résultats:");
				Console.WriteLine(e.Message);
			}
		}
	}
}
