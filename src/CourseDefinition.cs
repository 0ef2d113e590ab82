/*
 * A course parsed from one line of a course file: name, bib, control numbers and cumulative leg
 * lengths. CourseId joins the owning race's name and the course name, which keeps ids apart across
 * races.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OLib
{
	public class CourseDefinition
	{
		public IRace Race;
		public string CourseName;
		public string CourseId
		{
			get
			{
				return Race.RaceDefinition.Name+"-"+CourseName;
			}
		}
		public string BibNumber;
		public List<int> ListOfControls = new List<int>();
		public List<int> ListOfCumulativeLengthInMeters = new List<int>();
		public float TotalLengthInKM;

		public CourseDefinition(string lineFromCourseFile, IRace race)
		{
			this.Race = race;
			bool hasFinish = false;
			// The first character is dropped; after splitting on ';', items 0 and 1 are name and
			// bib, 2 to 4 are skipped, and from 5 on come pairs of length in km then control. E.g.
			// "0.35;31;0.4;F" gives 350 and 750 m with controls 31 and the race's last control.
			lineFromCourseFile = lineFromCourseFile.Remove(0, 1);

			string[] items = lineFromCourseFile.Split(';');
			CourseName = items[0];
			BibNumber = items[1];
			TotalLengthInKM = 0;
			int distance = 0;
			for (int i = 5; i < items.Length; i++)
			{
				// The inner i++ moves to the control item, so each pass consumes one pair. Lengths
				// are cut to whole metres and TotalLengthInKM sums those cut values.
				int length = (int)(float.Parse(items[i++], System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * 1000);
				distance += length; // add up to last distance
				ListOfCumulativeLengthInMeters.Add(distance);
				TotalLengthInKM += length / 1000.0f;
				// An 'F' item adds the race's last control only when one is defined; the leg
				// distance is counted either way.
				if (items[i].Contains('F'))
				{
					if (race.RaceDefinition.LastControlNumber != null)
					{
						ListOfControls.Add(race.RaceDefinition.LastControlNumber.Value);
						hasFinish = true;
					}
				}
				else
				{
					int ctrlNb;
					if (int.TryParse(items[i], out ctrlNb))
						ListOfControls.Add(ctrlNb);
					else
						throw new Exception("Impossible de lire le numéro de poste: " + items[i]);
				}
			}
		}

		/// <summary>
		/// Leaves Race unset, and CourseId reads Race.
		/// </summary>
		public CourseDefinition()
		{
		}
	}
}
