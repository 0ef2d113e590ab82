/*
 * Holds a competitor's identity, club and category data. ToString writes nine fields separated by
 * semicolons and FromString reads them back in the same order, and CopyFrom copies one runner to
 * another through that pair. RealCategory is worked out from birth year and sex against the
 * competition year and then cached. RaceCategory overrides it when set, and the reduced category
 * maps a code to a broad label. Equality and hashing use first name, last name and badge number.
 */
using System;
using OLib.BadgeReaders;

namespace OLib
{
	public class Runner : IEquatable<Runner>
	{
		public string IdString;
		public string LastName;
		public string FirstName;
		public string Club;
		public string Team;
		public string Nationality;
        public int BirthYear;
        public RunnerSex Sex;
		public string BibNumber = "";

        public int BadgeNumber;

        public string ToString(BadgeReaderDefinition.Type type)
        {
            var result = new string[9];
            
            int i = 0;

            result[i++] = BadgeNumber.ToString();
            // A null id is written as "-". FromString reads it back as "-", not as null.
            result[i++] = IdString != null ? IdString : "-";
            result[i++] = LastName;
            result[i++] = FirstName;
            result[i++] = BirthYear.ToString();
            result[i++] = Sex.ToString();
			result[i++] = Nationality;
			result[i++] = Club;
	        result[i++] = RaceCategory;

            return string.Join(";", result);
        }

        /// <summary>
        /// Returns the "next parameter"
        /// </summary>
        public int FromString(string[] s, BadgeReaderDefinition.Type type)
        {
            int i = 0;
            int badgeNumber;

			// An unreadable badge number becomes 0. A bad birth year or sex makes the parse
			// methods below throw.
			int.TryParse(s[i++], out badgeNumber);
            BadgeNumber = badgeNumber;

            IdString = s[i++];
            LastName = s[i++];
            FirstName = s[i++];
            BirthYear = int.Parse(s[i++]);
            Sex = (RunnerSex)Enum.Parse(typeof(RunnerSex), s[i++]);
			Nationality = s[i++];
			Club = s[i++];
	        RaceCategory = s[i++];

            return i;
        }

        public void CopyFrom(Runner other)
        {
            // Copies only the nine text fields. Team, BibNumber and Creation are not copied, and
            // RaceCategory comes back set explicitly.
            FromString(other.ToString(Environment.BadgeType).Split(";".ToCharArray()), Environment.BadgeType);
        }

		private string realCategory_ = null;


        public enum CreationSource { Database, Course, Unknown }

        public CreationSource Creation = CreationSource.Unknown;

		public string RealCategory
		{
			get
			{
				if (realCategory_ != null)
					return realCategory_;
				
				// Cached on first read, so later changes to BirthYear or Sex do not change it
				// unless it is set again.
				realCategory_ = GetCategory(BirthYear, Sex);
				return realCategory_;
            }
			set
			{
				realCategory_ = value;
			}
		}
		
		public static string GetCategory(int birthYear, RunnerSex sex)
		{
			int year = DateTime.Now.Year;
			if (Environment.Competition != null && Environment.Competition.Definition != null)
				year = Environment.Competition.Definition.Date.Year;
			
			string result = (sex == RunnerSex.M ? "H" : "D");
			int age = year - birthYear;

			// Ages under 10 give -10. Ages 10 to 20 give the next even band down as a negative
			// number: 13 gives ((-12)/2)*2-2 = -14, and 12 gives -12. Ages 35 and over are cut to
			// a multiple of 5, so 47 gives 45. Ages 21 to 34 give 21.
			if (age < 10)       // E-10
				age = -10;
			else if (age <= 20) // -12, -14, -16, -18, -20
				age = ((-age + 1) / 2) * 2 - 2;
			else if (age >= 35) //  35-39, 40-44, 45-49, 50-54, 55-59, 60-64, 65-69, 70-74, 75-79, 80-84, 85-89 or 90+
                age = (age / 5) * 5;
			else      
				age = 21;
			
			// Any band of 90 or more is written as "90+", so a runner aged 93 gets "H90+".
			if (age >= 90)
				result += "90+";
			else
				result += age.ToString();
			
			return result;
		}
		
		private string raceCategory_ = null;
		public string RaceCategory
		{
			get
			{
				if (raceCategory_ == null)
					return RealCategory;
				return raceCategory_;
			}
			set
			{
				raceCategory_ = value;
			}
		}

        public string RaceReducedCategory
        {
            // Codes whose part after the first letter is not a number, such as "DE" or "H90+",
            // have no reduced form, so the category itself is returned.
            get { if (GetReducedCategory(RaceCategory) == null) return RaceCategory; else return GetReducedCategory(RaceCategory); }
        }

        public static string GetReducedCategory(string category)
        {
            // The first character is kept as the sex prefix. An empty category would throw here.
            var sex = category[0];
            int age;
            if(!int.TryParse(category.Substring(1), out age))
                return null;
            
            string categoryType = "";
            // Negative codes are youth bands: "H-16" is at most -14, giving "H. Espoirs". Positive
            // codes from 40 up are veteran bands, and anything else is "Open".
            if (age <= -18)
                categoryType = "Juniors";
            else if (age <= -14)
                categoryType = "Espoirs";
            else if (age <= -10)
                categoryType = "Pupilles";
            else if (age >= 70)
                categoryType = "Vétérans D";
            else if (age >= 60)
                categoryType = "Vétérans C";
            else if (age >= 50)
                categoryType = "Vétérans B";
			else if (age >= 40)
				categoryType = "Vétérans A";
			else
				categoryType = "Open";

            return sex.ToString() + ". " + categoryType;
        }

		#region IEquatable implementation
		public bool Equals(Runner other)
		{
			return other != null && string.Equals(FirstName, other.FirstName) && string.Equals(LastName, other.LastName) && BadgeNumber == other.BadgeNumber;
		}

		#endregion

		#region Equals and GetHashCode implementation
		public override int GetHashCode()
		{
			int hashFirstName = FirstName == null ? 0 : FirstName.GetHashCode();
			int hashLastName = LastName == null ? 0 : LastName.GetHashCode();
			int hashBadgeId = BadgeNumber.GetHashCode();
			
			// Uses the same three fields as Equals, so runners that are equal get the same hash.
			return hashFirstName ^ hashLastName & hashBadgeId;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Runner);
		}
		#endregion

        public enum RunnerSex { M, F }
	}
}
