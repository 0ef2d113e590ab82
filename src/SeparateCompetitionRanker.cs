/*
 * Ranks each race of a competition on its own by running time. The constructor builds one
 * TimeRaceRanker per race, all with the grouping that matches the ranker type, and sorts each
 * ranking straight away. PrintToFile then writes one file per race ranking; no ranking combines
 * the races.
 */
using System;
using System.Collections.Generic;

namespace OLib
{
    public class SeparateCompetitionRanker : ICompetitionRanker
    {
        #region ICompetitionRanker implementation

        public OLib.CompetitionRankerType Type { get; private set; }

        Competition Competition { get; set; }

        public string Name
        {
            get
            {
                // Only the three separated types have a label; any other type throws
                // NotImplementedException.
                switch (Type) {
                case CompetitionRankerType.SeparatedRaceTimeByCourse:
                    return "Temps (par parcours)";
                case CompetitionRankerType.SeparatedRaceTimeByCategory:
                    return "Temps (par catégorie)";
                case CompetitionRankerType.SeparatedRaceTimeByReducedCategory:
                    return "Temps (par catégorie réduite)";
                default:
                    throw new NotImplementedException();
                }
            }
        }

        public void PrintToFile(string filename)
        {
            var i = 0;
            foreach (var rr in RaceRankers) {
                var name = filename;
                // The index suffix is added only when there is more than one race. With "out" and
                // two races the files are "out.0" and "out.1"; with one race the name stays "out".
                if (RaceRankers.Count > 1)
                {
                    name += "." + i++;
                }
                rr.Ranking.PrintToFile (name);
            }

        }

        #endregion

        #region member vars

        public List<IRaceRanker> RaceRankers = new List<IRaceRanker>();


        #endregion

        #region initialize

        // rankerType est de type Separated

        public SeparateCompetitionRanker (CompetitionRankerType rankerType, Competition competition) // on mesure le temps de chaque courses de la compétitions
        {
            Type = rankerType;
            Competition = competition;
            // Any type outside the three separated ones throws here. Each TimeRaceRanker also
            // throws for a race whose definition can't be ranked by time.
            switch (Type) {
            case CompetitionRankerType.SeparatedRaceTimeByReducedCategory:
                Competition.Races.ForEach (r => {
                    RaceRankers.Add (new TimeRaceRanker (r, RaceRankerGrouping.RaceReducedCategory));
                });
                break;
            case CompetitionRankerType.SeparatedRaceTimeByCategory:
                Competition.Races.ForEach (r => {
                    RaceRankers.Add (new TimeRaceRanker (r, RaceRankerGrouping.RaceCategory));
                });
                break;
            case CompetitionRankerType.SeparatedRaceTimeByCourse:
                Competition.Races.ForEach (r => {
                    RaceRankers.Add (new TimeRaceRanker (r, RaceRankerGrouping.Course));
                });
                break;
            default:
                throw new NotImplementedException();
            }
            // TimeRaceRanker only fills its ranking, so the sort is done here and PrintToFile
            // receives ordered rankings.
            RaceRankers.ForEach (r => {
                r.Ranking.Sort ();
            });
        }

        #endregion
        #region ICompetitionRanker implementation
        /// <summary>
        /// Accepts any list of races, even an empty one.
        /// </summary>
        public bool CanHandleRaces (List<RaceDefinitionBase> races)
        {
            return true;
        }
        #endregion

    }
}
