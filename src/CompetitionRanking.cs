/*
 * Competition-wide ranking that writes its grouped results as an HTML page. Each group in the
 * inherited AllResults is sorted with Sorter and printed as a table with a row per runner, giving
 * total and per-race results. Any write error is caught and printed to the console, which can
 * leave a partial file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace OLib
{
	public class CompetitionRanking : Ranking
	{
		private Competition Competition { get; set; }
		private List<RaceRanking> RaceRankings { get; set; }

		public CompetitionRanking(Comparison<IRankingItem> sorter, Competition competition, IEnumerable<RaceRanking> raceRankings) : base(sorter)
		{
			this.Competition = competition;
			this.RaceRankings = new List<RaceRanking>(raceRankings);
		}

		public void PrintToFile(String filename, String competitionHeader)
		{
			// Output name is the given name plus ".results.html", e.g. "cup" gives
			// "cup.results.html".
			String outputFilename = filename + ".results.html";
			try
			{
				using (StreamWriter sw = new StreamWriter(outputFilename, false, Encoding.UTF8))
				{
					sw.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\"><html><link href=\"style.css\" rel=\"stylesheet\" type=\"text/css\"><head><title>" + Competition.Definition.Name + "</title><meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\"><link href=\"style.css\" rel=\"stylesheet\" type=\"text/css\"></head><body>");
					sw.WriteLine(competitionHeader);
					sw.WriteLine("<p><h1>" + Competition.Definition.Name + "</h1></p>");

					sw.WriteLine("<div class=\"datagrid\">");
					if (AllResults != null)
					{
						// Groups appear in alphabetical order of their key.
						foreach (string key in AllResults.Keys.OrderBy(k => k))
						{
							if (AllResults.ContainsKey(key))
							{
								// bestInClassCount is the most races done by anyone seen so far in
								// sorted order, and only classified runners who match it get a
								// rank. E.g. done counts 3, 3, 2 give ranks 1, 2 and a blank; the
								// counter advances only when a rank is printed.
								int bestInClassCount = 0;
								AllResults[key].Sort(Sorter);
								int rank = 1;

								sw.WriteLine("<table width=\"100%\">");
								sw.WriteLine("<thead>");
								sw.WriteLine("<tr class=\"groupName\"><th colspan=\"80%\">" + key + "</th></tr>");
								sw.WriteLine("</thead>");
								foreach (IRankingItem item in AllResults[key])
								{
									// Items are expected to be TimeAdditionRankingItem; its
									// RaceRankingItems supply the races-done count and the
									// per-race columns.
									TimeAdditionRankingItem additionItem = item as TimeAdditionRankingItem;
									sw.Write("<tr><td>");

									int nbRaceDone = additionItem.RaceRankingItems.Count(rr => rr != null);
									bestInClassCount = Math.Max(nbRaceDone, bestInClassCount);
									if (additionItem.IsClassified && nbRaceDone == bestInClassCount)
									{
										sw.Write(rank++);
									}

									sw.Write("</td><td>" + item.Runner.LastName + " " + item.Runner.FirstName + "</td><td>" + item.Runner.Club + "</td><td>" + item.Runner.RealCategory + "</td><td>");

									sw.Write(item.RankingKeyToString);
									sw.Write("</td>");

									// One column per race: "-" when the race was not run,
									// otherwise its result, followed by the race position in
									// parentheses when classified.
									foreach (RaceTimeRankingItem subItem in additionItem.RaceRankingItems)
									{
										if (subItem != null)
										{
											sw.Write("<td>" + subItem.RankingKeyToString);
											if (subItem.IsClassified)
											{
												sw.Write("&nbsp;(" + subItem.Position + ")");
											}
											sw.Write("</td>");
										}
										else
										{
											sw.Write("<td>-</td>");
										}
									}
									sw.WriteLine("</tr>");
								}
								sw.WriteLine("</table>");
							}
						}
					}
					sw.WriteLine("</div>");
					sw.WriteLine("</body></html>");
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Problème lors de l'écriture du fichier résultats:");
				Console.WriteLine(ex.Message);
			}
		}
	}
}
