/*
 * Ranks runners over several races by adding their times. The constructor builds and sorts one
 * TimeRaceRanker per race. Then, for each distinct runner, it picks one group, collects that
 * runner's item from every race ranking under that group, and adds a TimeAdditionRankingItem to
 * CompetitionRanking. Sorter orders these combined items, and PrintToFile writes each race ranking
 * and then the combined ranking with links to the race files.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace OLib
{
    public class TimeAdditionCompetitionRanker : ICompetitionRanker
    {
        #region ICompetitionRanker implementation

        // est une enum
        public CompetitionRankerType Type { get; private set; }

        Competition Competition { get; set; }

        public string Name
        {
            get
            {
                // Only the three time-addition types have a label; any other type throws
                // NotImplementedException.
                switch (Type) {
                case CompetitionRankerType.TimeAdditionByCourse:
                    return "Addition des temps (par parcours)";
                case CompetitionRankerType.TimeAdditionByCategory:
                    return "Addition des temps (par catégorie)";
                case CompetitionRankerType.TimeAdditionByReducedCategory:
                    return "Addition des temps (par catégorie réduite)";
                default:
                    throw new NotImplementedException();
                }
            }
        }

        // les fichiers HTML
        public void PrintToFile (string filename)
        {
            var content = "<p>"; // start

            var i = 1;
            foreach (var rr in RaceRankers) { // pour chaque ranking
                
                // Race files are numbered from 1 and always get a suffix. With "out" and two races
                // they are "out.1" and "out.2", and each link points at that name plus
                // ".results.html".
                var name = filename + "." + i++;
                rr.Ranking.PrintToFile (name); // on remplit chaque HTML-ranking
                // on ajoute des liens entre les rankings
                content = content + "<a href=\"" + Path.GetFileName (name + ".results.html") + "\">" + rr.Ranking.Race.RaceDefinition.Name + "</a>&nbsp;";
            }
            content += "</p>"; // end
            // The constructor fills the combined ranking unsorted, so it must be sorted before it
            // is printed.
            CompetitionRanking.Sort();
            CompetitionRanking.PrintToFile (filename, content); // on remplit le rankingFinal
        }

        #endregion

        public CompetitionRanking CompetitionRanking { get; private set; }

        // renvoi la catégorie relative à la course
        // utilisé uniquement dans le constructeur
        public string GetRunnerRaceCategory (Runner runner)
        {
            switch (Type) {
            case CompetitionRankerType.TimeAdditionByReducedCategory:
                return runner.RaceReducedCategory;
            case CompetitionRankerType.TimeAdditionByCategory:
                return runner.RaceCategory;
            case CompetitionRankerType.TimeAdditionByCourse:
                // By course, the group is the course name the runner appears with most often
                // across all results: with courses A, B, A it is A. On a tie, the course seen
                // first wins, because grouping keeps first-seen order and the descending sort is
                // stable.
                return (from r in (from r in Environment.Competition.AllResults where r.Runner == runner select r.CourseName) group r by r into grp orderby grp.Count () descending select grp.Key).First ();
            default:
                throw new NotImplementedException();
            }
        }

        #region member vars

        public List<IRaceRanker> RaceRankers = new List<IRaceRanker>(); //instancié dans constructeur

        #endregion
        #region initialize

        public TimeAdditionCompetitionRanker (CompetitionRankerType rankerType, Competition competition) // on mesure le temps de chaque courses de la compétitions
        {
            Type = rankerType;
            Competition = competition;
            switch (Type) {
            case CompetitionRankerType.TimeAdditionByReducedCategory:
                Competition.Races.ForEach (r => {
                    RaceRankers.Add (new TimeRaceRanker (r, RaceRankerGrouping.RaceReducedCategory));
                });
                break;
            case CompetitionRankerType.TimeAdditionByCategory:
                Competition.Races.ForEach (r => {
                    RaceRankers.Add (new TimeRaceRanker (r, RaceRankerGrouping.RaceCategory));
                });     
                break;
            case CompetitionRankerType.TimeAdditionByCourse:
                Competition.Races.ForEach (r => {
                    RaceRankers.Add (new TimeRaceRanker (r, RaceRankerGrouping.Course));
                });     
                break;
            default:
                throw new NotImplementedException();
            }   
            RaceRankers.ForEach (r => { 
                r.Ranking.Sort (); 
            });

            CompetitionRanking = new CompetitionRanking (Sorter, Competition, RaceRankers.Select (rr => rr.Ranking));

            foreach (var runner in Competition.AllResults.Select (r => r.Runner).Distinct()) {
                var group = GetRunnerRaceCategory (runner);
                List<RaceTimeRankingItem> results = new List<RaceTimeRankingItem>();
                foreach (var ranker in RaceRankers) {
					// There is one slot per race, in race order, so RaceRankingItems lines up with
					// RaceRankers. A race where the runner is missing from this group, or has no
					// result item, gets null.
					if (ranker.Ranking.AllResults.ContainsKey(group)) {
						var ritems = from r in ranker.Ranking.AllResults [@group] where r.Runner.Equals (runner) && r.ResultItem != null select r as RaceTimeRankingItem;
						if (ritems.Count () >= 1) {
							results.Add (ritems.First ());
						} else {
							results.Add (null);
						}
					} else {
						results.Add (null);
					}
				}
                    
				// Runners with no item in any race are skipped. Every added item therefore holds
				// at least one non-null entry, which TimeAdditionRankingItem needs in order to
				// take its Runner.
				if (results.Exists (r => r != null)) {

                    CompetitionRanking.Add (group, new TimeAdditionRankingItem (results)); // each IrankingItem in race is created here
                }
            }
        }

        #endregion
        #region ICompetitionRanker implementation
        public bool CanHandleRaces (List<RaceDefinitionBase> races)
        {
            // A single race or none is refused. Otherwise every race must be rankable by time,
            // since each one gets a TimeRaceRanker.
            if (races.Count () <= 1) {
                return false;
            }
            return races.All (r => r.CanBeRankedAs (RaceRankerType.Time)); // return true si les races sont de type Time
        }
        #endregion

        public static int Sorter (IRankingItem x, IRankingItem y)
        {
            var xt = x as TimeAdditionRankingItem;
            var yt = y as TimeAdditionRankingItem;
            // Classified items come first. Among them, more classified races rank higher, then a
            // lower total time. A missed race is a null entry and still counts as classified. So x
            // with 3 classified races beats y with 2: nby.CompareTo(nbx) is 2.CompareTo(3), which
            // is negative.
            if (xt.IsClassified && yt.IsClassified) {
                var nbx = xt.RaceRankingItems.Count (r => r != null && r.IsClassified); // nb courses classées
                var nby = yt.RaceRankingItems.Count (r => r != null && r.IsClassified);
                if (nbx != nby) {
                    return nby.CompareTo (nbx); // compare le nb items
                }
                // si nbx == nby
                return xt.RunningTime.CompareTo (yt.RunningTime); // sinon compare les temps
            } else if (xt.IsClassified) {
                return -1;
            } else {
                // Two unclassified items compare equal.
                return yt.IsClassified ? 1 : 0;
            }
        }
    }
}
