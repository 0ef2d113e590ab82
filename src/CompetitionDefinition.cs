/*
 * Serializable description of a competition: its race definitions, ranker type and control
 * substitution lists, stored as XML at FileName. FileName itself is not serialized, so Load sets
 * it after reading. Clone copies all of it, cloning each race definition.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace OLib
{
	public class CompetitionDefinition : ICloneable
	{
		public List<RaceDefinitionBase> RacesDefinition;

		[XmlIgnore]
		public string FileName;
		public string Name;

		public DateTime Date
		{
			get
			{
				// The earliest race date, or DateTime.Now when there are no races, so the value
				// changes between calls in that case.
				return RacesDefinition.Count() > 0 ? RacesDefinition.OrderBy(r => r.Date).Select(r => r.Date).First() : DateTime.Now;
			}
		}
		public string FilePath
		{
			get
			{
				// Competition looks for its registration text files in this folder.
				return Path.GetDirectoryName(FileName);
			}
		}

		public CompetitionRankerType RankerType;

		#region Support for more exotic missions
		public List<int> MissingControls = new List<int>();

		public struct ReplacedControl
		{
			public int OldControlNumber;
			public int NewControlNumber;
			public ReplacedControl(int oldControlNumber, int newControlNumber)
			{
				OldControlNumber = oldControlNumber;
				NewControlNumber = newControlNumber;
			}
			/// <summary>
			/// Prints as "old-&gt;new", e.g. 31-&gt;45.
			/// </summary>
			public override string ToString()
			{
				return OldControlNumber + "->" + NewControlNumber;
			}
		}
		public List<ReplacedControl> ReplacedControls = new List<ReplacedControl>();
		#endregion Support for more exotic missions

		public CompetitionDefinition()
		{
			RacesDefinition = new List<RaceDefinitionBase>();
			FileName = null;
			Name = null;
			RankerType = CompetitionRankerType.SeparatedRaceTimeByCourse;
		}

		/// <summary>
		/// Serializes this object into FileName in UTF-8, replacing any existing file.
		/// </summary>
		public void Save()
		{
			System.Xml.XmlTextWriter w = new XmlTextWriter(FileName, Encoding.UTF8);
			XmlSerializer s = new XmlSerializer(typeof(CompetitionDefinition));
			s.Serialize(w, this);
			w.Close();
		}

		/// <summary>
		/// FileName is assigned after deserializing because it is XmlIgnore and would otherwise
		/// stay null.
		/// </summary>
		public static CompetitionDefinition Load(string filename)
		{
			var reader = new StreamReader(filename, Encoding.UTF8);
			XmlSerializer s = new XmlSerializer(typeof(CompetitionDefinition));
			CompetitionDefinition comp;
			using (reader)
				comp = (CompetitionDefinition)(s.Deserialize(reader));
			comp.FileName = filename;
			return comp;
		}

		public object Clone()
		{
			CompetitionDefinition clone = new CompetitionDefinition();
			clone.FileName = FileName;
			clone.Name = Name;
			clone.RacesDefinition.Clear();
			clone.RankerType = RankerType;
			// Race definitions are cloned one by one, so changing the clone's races leaves these
			// untouched.
			RacesDefinition.ForEach(r => clone.RacesDefinition.Add((RaceDefinitionBase)(r.Clone())));
			MissingControls.ForEach(m => clone.MissingControls.Add(m));
			ReplacedControls.ForEach(rc => clone.ReplacedControls.Add(new ReplacedControl(rc.OldControlNumber, rc.NewControlNumber)));
			return clone;
		}
	}
}
