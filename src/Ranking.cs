/*
 * Stores ranking items by group name, each group a list, plus the comparison used to order them.
 * Add creates a group on first use. Sort orders each group with that comparison and then numbers
 * Position from 1 within each group. Static properties give the full list of categories and the
 * list of reduced category labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace OLib
{
	public class Ranking
	{
		public Dictionary<string, List<IRankingItem>> AllResults;
		
		public IEnumerable<string> Groups
		{
			// Keys come back in the dictionary's own order, not sorted.
			get {return AllResults.Select(r => r.Key); }
		}
		
		public IRankingItem GetResultForRunner(Runner runner)
		{
			// Matches by Runner.Equals, which compares first name, last name and badge number.
			// Returns the first match in group and list order, or null if none.
			var res = from r in AllResults.Values from ri in r where ri.Runner.Equals(runner) select ri;
			if (res.Count() >= 1)
				return res.First();
			else
				return null;
		}
		
		protected Comparison<IRankingItem> Sorter {get; set;}
		
		public Ranking(Comparison<IRankingItem> sorter)
		{
			AllResults = new Dictionary<string, List<IRankingItem>>();
			Sorter = sorter;
		}

		public void Add(string groupName, IRankingItem rankingItem)
		{
			if (!AllResults.ContainsKey(groupName))
				AllResults.Add(groupName, new List<IRankingItem>());
			AllResults[groupName].Add(rankingItem);
		}
		
		public void Sort()
		{
			foreach (var l in AllResults.Keys)
			{
				// Sorting all groups first means the numbering pass below sees the final order.
				AllResults[l].Sort(Sorter);
			}
			
			foreach (var l in AllResults.Keys)
			{
				int i = 1;
				foreach(var rankItem in AllResults[l])
				{
					// Positions are consecutive within a group. Items the comparison treats as
					// equal still get different numbers.
					rankItem.Position = i++;
				}
			}
		}
		
		public static List<string> ReducedCategoryRankingList
		{
			get
			{
			 	// A new list is built on each get. Each code is mapped by
			 	// Runner.GetReducedCategory, for example "D-12" becomes "D. Pupilles" and "H45"
			 	// becomes "H. Vétérans A", which gives 16 different labels.
			 	return new List<string>() {
			 		Runner.GetReducedCategory("D-12"), Runner.GetReducedCategory("D-16"), Runner.GetReducedCategory("D-20"), Runner.GetReducedCategory("D21"), Runner.GetReducedCategory("D45"), Runner.GetReducedCategory("D55"), Runner.GetReducedCategory("D65"), Runner.GetReducedCategory("D75"),
			 		Runner.GetReducedCategory("H-12"), Runner.GetReducedCategory("H-16"), Runner.GetReducedCategory("H-20"), Runner.GetReducedCategory("H21"), Runner.GetReducedCategory("H45"), Runner.GetReducedCategory("H55"), Runner.GetReducedCategory("H65"), Runner.GetReducedCategory("H75")
			 	};
			}
		} // end prop
		
		public static List<string> CategoryRankingList
		{
			get
			{
			 	// A new list of 40 codes, 20 for D and 20 for H, is built on each get.
			 	return new List<string>() {"D-10", "D-12", "D-14", "D-16", "D-18", "D-20", "D21", "DE", "D35", "D40", "D45", "D50", "D55", "D60", "D65", "D70", "D75", "D80", "D85", "D90+",
			 								"H-10", "H-12", "H-14", "H-16", "H-18", "H-20", "H21", "HE", "H35", "H40", "H45", "H50", "H55", "H60", "H65", "H70", "H75", "H80", "H85", "H90+"};
			}
		} // end prop
	}
}
