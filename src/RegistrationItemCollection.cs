/*
 * Holds registrations, each tying one runner to the course ids they are entered for, and converts
 * a registration to and from semicolon-separated fields: the runner's fields first, in a layout
 * chosen by Environment.BadgeType, then one field per course id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OLib
{
    public class RegistrationItemCollection
    {
        public List<RegistrationItem> list = new List<RegistrationItem>();
    }
    public class RegistrationItem
    {
        public Runner Runner;
        public List<string> CourseIds = new List<string>();

        public string Courses
        {
            get { return String.Join(", ", CourseIds.ToArray()); }
        }

        public string Name
        {
            get { return this.Runner.FirstName + " " + this.Runner.LastName; }
        }

        public int BadgeNumber
        {
            get { return this.Runner.BadgeNumber; }
        }

        public override string ToString()
        {
            return this.Runner.ToString(Environment.BadgeType) + ";" + string.Join(";",CourseIds.ToArray());
        }

        /// <summary>
        /// Runner.FromString returns the index of the first field after the runner; every later
        /// field is appended to CourseIds, and the loop index, s.Length in the usual case, is
        /// returned.
        /// </summary>
        public int FromString(string[] s)
        {
            this.Runner = new Runner();
            
            int iStart = this.Runner.FromString(s,Environment.BadgeType);
            int i;
            for (i = iStart; i< s.Length; i++)
            {
                this.CourseIds.Add(s[i]);
            }
            return i;
        }

    }

}
