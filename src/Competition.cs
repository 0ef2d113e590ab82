/*
 * Holds one competition's races, built from its definition, and a single list of finish results
 * shared across them. Results are read from and written to a text file beside the definition file,
 * and AddResult raises ResultAdded for each one; while LoadFinishRecords runs, a flag makes
 * SaveFinishRecords return without writing. Registrations from IOF XML or semicolon text files
 * update the global runner database in Environment. HandleEmitData matches a badge readout against
 * the courses of every race, since course detection is always on and never restricted to the
 * current race, and returns the candidate records.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using OLib.IOF;


namespace OLib
{
	public class Competition
	{
		/// <summary>
		/// One race per entry of Definition.RacesDefinition, created in the constructor in the same
		/// order.
		/// </summary>
		public List<IRace> Races { get; private set; }
		public CompetitionDefinition Definition { get; set; }
		/// <summary>
		/// The restriction property always returns false, so this flattens the courses of every
		/// race in race order; the explicit cast to Race throws if an IRace is some other
		/// implementation.
		/// </summary>
		public IEnumerable<CourseDefinition> AllCourses
		{
			get
			{
				return RestrictCourseDetectionToCurrentRace ?
				(CurrentRace as Race).Courses :
				(from r in Races from c in ((Race)r).Courses select c);
			}
		}

		public delegate void ResultAddedEventHandler(ResultItem result);
		public delegate void ResultChangedEventHandler(ResultItem result, CourseDefinition oldCourse);

		private IRace currentRace;
		/// <summary>
		/// Stays null until set; the setter rejects any race that is not in Races.
		/// </summary>
		public IRace CurrentRace
		{
			get
			{
				return currentRace;
			}
			set
			{
				if (!Races.Contains(value))
				{
					throw new Exception("this race does not belong to this competition");
				}
				currentRace = value;
			}
		}

		/// <summary>
		/// Each race is built by RaceFactory with a reference back to this competition.
		/// </summary>
		public Competition(CompetitionDefinition def)
		{
			Definition = def;
			Races = new List<IRace>();
			Definition.RacesDefinition.ForEach(r => Races.Add(RaceFactory.CreateRace(r, this)));
		}

		/// <summary>
		/// Not serialized with the XML; results are persisted one per line by SaveFinishRecords
		/// instead.
		/// </summary>
		[XmlIgnore]
		public List<ResultItem> AllResults = new List<ResultItem>();

		#region pfrom Ranging
		/// <summary>
		/// The three log names come from replacing ".geco" in the definition file name, e.g.
		/// "cup.geco" gives "cup.emit.txt", "cup.emit.numbers.txt" and "cup.finish.txt".
		/// </summary>
		public string EmitLogFileName
		{
			get
			{
				return Definition.FileName.Replace(".geco", ".emit.txt");
			}
		}
		public string EmitNumberLogFileName
		{
			get
			{
				return Definition.FileName.Replace(".geco", ".emit.numbers.txt");
			}
		}
		public string FinishRecordsFileName
		{
			get
			{
				return Definition.FileName.Replace(".geco", ".finish.txt");
			}
		}

		/// <summary>
		/// Each file is backed up as name + "_old" before being deleted. The old backup is removed
		/// first because File.Copy without an overwrite flag throws when the target exists;
		/// File.Delete does nothing for a missing file.
		/// </summary>
		public void Reset()
		{
			File.Delete(EmitLogFileName + "_old");
			File.Delete(EmitNumberLogFileName + "_old");
			File.Delete(FinishRecordsFileName + "_old");
			if (File.Exists(EmitLogFileName))
			{
				File.Copy(EmitLogFileName, EmitLogFileName + "_old");
			}
			if (File.Exists(EmitNumberLogFileName))
			{
				File.Copy(EmitNumberLogFileName, EmitNumberLogFileName + "_old");
			}
			if (File.Exists(FinishRecordsFileName))
			{
				File.Copy(FinishRecordsFileName, FinishRecordsFileName + "_old");
			}
			File.Delete(EmitLogFileName);
			File.Delete(EmitNumberLogFileName);
			File.Delete(FinishRecordsFileName);

			Clear();
		}

		/// <summary>
		/// Empties the in-memory results and each race's data but leaves the files on disk.
		/// </summary>
		public void Clear()
		{
			AllResults.Clear();
			Races.ForEach(r => r.Clear());
		}

		/// <summary>
		/// Only entries with at least one control card are used, and the badge is the first card's
		/// value. Int32.Parse throws on a non-numeric value, which the catch below reports, and
		/// that stops the import of all remaining entries.
		/// </summary>
		public void ImportXmlRegistrations(string path)
		{
			if (!File.Exists(path)) return;

			try
			{
				var serializer = new XmlSerializer(typeof(IOF.EntryList));
				IOF.EntryList ret;
				using (var stream = new FileStream(path, FileMode.Open))
				{
					ret = serializer.Deserialize(stream) as IOF.EntryList;
				}

				if (ret == null || ret.PersonEntry.Count() == 0)
				{
					Console.WriteLine("Aucune entrée trouvée dans le fichier xml: " + path);
					return;
				}

				foreach (var pe in ret.PersonEntry)
				{
					int badgeNumber = 0;
					if (pe.ControlCard != null && pe.ControlCard.Count() >= 1)
					{
						badgeNumber = Int32.Parse(pe.ControlCard[0].Value);
						// With an ABSO id that matches a loaded runner holding another badge, the
						// badge is moved to that runner and taken from every other holder; an ABSO
						// id with no matching runner changes nothing.
						if (pe.Person.Id != null && pe.Person.Id.Any(id=>id.type=="ABSO"))
						{
							string absoId = pe.Person.Id.First(id=>id.type=="ABSO").Value;
							var loadedRunner = Environment.RunnersDb.FirstOrDefault(r=>r.IdString == absoId);
							if (loadedRunner != null && loadedRunner.BadgeNumber != badgeNumber)
							{
								foreach (var r in Environment.RunnersDb.Where(r => r.BadgeNumber == badgeNumber && r != loadedRunner))
								{
									r.BadgeNumber = 0;
								}
								loadedRunner.BadgeNumber = badgeNumber;
							}
						}
						else
						{
							// Entries without an ABSO id are always added as new runners, after
							// any runner already holding the same badge has been set to badge 0.
							Runner newEntry = new Runner();
							newEntry.BadgeNumber = badgeNumber;
							newEntry.FirstName = pe.Person.Name.Given;
							newEntry.LastName = pe.Person.Name.Family;
							newEntry.BirthYear = pe.Person.BirthDate.Year;
							if (pe.Person.sexSpecified)
							{
								newEntry.Sex = pe.Person.sex==PersonSex.M ? Runner.RunnerSex.M:Runner.RunnerSex.F;
							}
							if (pe.Organisation != null)
							{
								newEntry.Club = pe.Organisation.Name;
							}
							foreach(var r in Environment.RunnersDb.Where(r=>r.BadgeNumber == badgeNumber))
							{
								r.BadgeNumber = 0;
							}
							Environment.RunnersDb.Add(newEntry);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Problème lors de l'import du fichier xml: " + path);
				Console.WriteLine(ex.Message);
			}
		}
		/// <summary>
		/// Reads "inscriptions.txt" then "db-vendredi.txt" from the definition's folder, skipping a
		/// missing one. A registration whose badge matches exactly one database runner is copied
		/// into it, one matching none is added, and one matching two or more is ignored; badge 0
		/// entries are always added.
		/// </summary>
		public void UppdateRunnersDbFromRegistration()
		{
			try
			{
				List<string> allInputFilenames = new List<string>();
				allInputFilenames.Add("inscriptions.txt");
				allInputFilenames.Add("db-vendredi.txt");
				foreach (var filename in allInputFilenames)
				{
					string registrationFilePath = Path.Combine(Definition.FilePath, filename);
					if (File.Exists(registrationFilePath))
					{
						List<Runner> loadedRegistrations = new List<Runner>();
						using (StreamReader sr = new StreamReader(registrationFilePath, Encoding.UTF8))
						{
							string line;
							while ((line = sr.ReadLine()) != null)
							{
								Runner newEntry = new Runner();
								newEntry.FromString(line.Split(";".ToCharArray()), Environment.BadgeType);
								loadedRegistrations.Add(newEntry);
							}
						}

						foreach (var registeredRunner in loadedRegistrations)
						{
							if (registeredRunner.BadgeNumber!=0)
							{
								var sameBadgeRunner = Environment.RunnersDb.Where(r => r.BadgeNumber == registeredRunner.BadgeNumber);
								if (sameBadgeRunner.Count() == 1)
								{
									sameBadgeRunner.First().CopyFrom(registeredRunner);
								}
								else if (sameBadgeRunner.Count()==0)
								{
									Environment.AddRunner(registeredRunner);
								}
							}
							else
							{
								Environment.AddRunner(registeredRunner);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Problème lors de la lecture des inscriptions:");
				Console.WriteLine(ex.Message);
			}
		}

		public event ResultAddedEventHandler ResultAdded;
		public event ResultChangedEventHandler ResultChanged;

		/// <summary>
		/// Appends and notifies but does not write the finish file; SaveFinishRecords does that.
		/// </summary>
		public void AddResult(ResultItem result)
		{
			AllResults.Add(result);
			if (ResultAdded!=null)
				ResultAdded(result);
		}

		/// <summary>
		/// Only raises ResultChanged; the caller has already changed the result and passes the
		/// course it had before.
		/// </summary>
		public void ChangeResult(ResultItem result, CourseDefinition oldCourse)
		{
			if (ResultChanged!=null)
			{
				ResultChanged(result, oldCourse);
			}
		}

		public void LoadCourseDefinitions()
		{
			Races.ForEach(r => r.LoadCourseDefinitions());
		}

		/// <summary>
		/// Returns the first course with this id, or null. Ids are "race name-course name", so
		/// equal course names in different races do not collide.
		/// </summary>
		public CourseDefinition GetCourse(String courseId)
		{
			IEnumerable<CourseDefinition> courses =
			RestrictCourseDetectionToCurrentRace ?
			(CurrentRace as Race).Courses.Where(c => c.CourseId == courseId) :
			(from r in Races from c in ((Race)r).Courses select new { r, c })
			.Where(a => a.c.CourseId == courseId).Select(a => a.c);

			if (courses.Count() == 0) return null;
			return courses.First();
		}

		/// <summary>
		/// The lock makes any SaveFinishRecords call during loading, for instance from a
		/// ResultAdded handler, return instead of rewriting the file being read. Results are
		/// appended without clearing AllResults first. errorLine counts lines read, so the message
		/// gives the 1-based line that failed; results added before the failure stay.
		/// </summary>
		public void LoadFinishRecords()
		{
			int errorLine = 0;
			lockFinishRecordsFile = true;
			if (File.Exists(FinishRecordsFileName))
			{
				try
				{
					using (StreamReader sr = new StreamReader(FinishRecordsFileName, Encoding.UTF8))
					{
						string line;
						while ((line = sr.ReadLine()) != null)
						{
							errorLine++;
							ResultItem result = new ResultItem(line);
							AddResult(result);
						}
					}
				}
				catch (Exception ex)
				{
					Console.WriteLine("Le fichier arrivée n'a pu être ouvert (erreur à la ligne " + errorLine + ") :");
					Console.WriteLine(ex.Message);
				}
			}
			lockFinishRecordsFile = false;
		}

		/// <summary>
		/// Rewrites the whole file from AllResults, one ResultItem.ToString() per line, the text
		/// LoadFinishRecords hands back to the ResultItem(string) constructor.
		/// </summary>
		public void SaveFinishRecords()
		{
			if (lockFinishRecordsFile) return;
			try
			{
				using (StreamWriter sw = new StreamWriter(FinishRecordsFileName, false, Encoding.UTF8))
				{
					foreach (var r in AllResults)
					{
						sw.WriteLine(r.ToString());
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Problème lors de l'écriture du fichier arrivée:");
				Console.WriteLine(e.Message);
			}
		}

		private bool lockFinishRecordsFile;

		public bool AutoDetectCourseAtFinish
		{
			get
			{
				return true;
			}
		}

		public bool RestrictCourseDetectionToCurrentRace
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The first record returned is always emitData itself. emitIfNotStart is cloned after
		/// Course is cleared, so every extra record starts from the same readout with no course.
		/// </summary>
		public List<RunnerCourseBadgeData> HandleEmitData(RunnerCourseBadgeData emitData, Runner runner, out string message)
		{
			List<RunnerCourseBadgeData> alternativeEmitData = new List<RunnerCourseBadgeData>();
			emitData.Course = null;
			RunnerCourseBadgeData emitIfNotStart = emitData.Clone();
			alternativeEmitData.Add(emitData);

			// With the two constant properties above, this branch is not taken.
			if (RestrictCourseDetectionToCurrentRace || !AutoDetectCourseAtFinish)
			{
				List<CourseDefinition> validCourse = CurrentRace.GetValidCoursesList(emitData, runner, AutoDetectCourseAtFinish, out message);
				if (validCourse.Count > 0)
				{
					emitData.Course = validCourse[0];
				}
				else
				{
					emitData.Course = null;
				}
			}
			else
			{
				//this happens when the runner passes the finish and parses all controls of the next race.
				//  If several courses match and a race has a start punch, take the first match and add a record for each other match.
				string messageIsIgnored = null;
				List<CourseDefinition> validCourses = new List<CourseDefinition>();
				// Every race contributes its valid courses; the message kept is the one from the
				// last race asked.
				Races.ForEach(r => validCourses.AddRange(r.GetValidCoursesList(emitData, runner, AutoDetectCourseAtFinish, out messageIsIgnored)));

				bool raceHasStart = Races.Any(r => r.RaceDefinition.StartControlNumber != null);
				// Several matches: when any race has a start control the first match goes to
				// emitData and each other match gets its own clone; otherwise the ambiguity leaves
				// the readout without a course.
				if (validCourses.Count > 1)
				{
					if (raceHasStart)
					{
						emitData.Course = validCourses[0];
						for (int courseIndex = 1; courseIndex < validCourses.Count; courseIndex++)
						{
							RunnerCourseBadgeData ed = emitIfNotStart.Clone();
							ed.Course = validCourses[courseIndex];
							alternativeEmitData.Add(ed);
						}
					}
					else
					{
						emitData.Course = null;
					}
				}
				else if (validCourses.Count() == 1)
				{
					emitData.Course = validCourses.First();
					if (raceHasStart)
					{
						// min is the shortest course's control count minus two, e.g. 8 gives 6. If
						// the readout has at least that many punches beyond the matched course's
						// controls, an extra record with no course is added for the surplus, which
						// can belong to the next race.
						int min = AllCourses.Select(course => course.ListOfControls.Count()).Min() - 2;
						// We check that other controls are not in this record - to avoid mixing course 
						// that is use for start detection; and course of the next race (sometimes the first control is common).
						if (emitData.Data.Count - validCourses[0].ListOfControls.Count >= min)
						{
							emitData.Course = validCourses[0];
							var ed = emitIfNotStart.Clone();
							ed.Course = null;
							alternativeEmitData.Add(ed);
						}
					}
				}
				else
				{
					emitData.Course = null;
				}
				message = messageIsIgnored;
			}

			// The race count is read from Environment.Competition, not from this instance. Records
			// without a course are all kept, and for each race only the record with the most
			// punches survives, the earlier one winning ties.
			if (Environment.Competition.Races.Count > 1)
			{
				var finalContent = new List<RunnerCourseBadgeData>();
				var selectedEmitForRace = new Dictionary<IRace, RunnerCourseBadgeData>();
				foreach (var ed in alternativeEmitData)
				{
					if (ed.Course == null)
					{
						finalContent.Add(ed);
					}
					else if (!selectedEmitForRace.ContainsKey(ed.Course.Race))
					{
						selectedEmitForRace[ed.Course.Race] = ed;
					}
					else if (ed.Data.Count > selectedEmitForRace[ed.Course.Race].Data.Count)
					{
						selectedEmitForRace[ed.Course.Race] = ed;
					}
				}
				foreach(var race in selectedEmitForRace.Keys)
				{
					finalContent.Add(selectedEmitForRace[race]);
				}
				return finalContent;
			}
			else
			{
				// With a single race the records are returned as built, duplicates included.
				return alternativeEmitData;
			}
		}
		#endregion pfrom Ranging
	}
}
