/*
 * Builds the time ranking of one race. The competition's results whose course belongs to this race
 * are wrapped in RaceTimeRankingItem and added to a RaceRanking under a key chosen by the
 * grouping. The ranking is only filled here; the competition rankers sort it afterwards with
 * Sorter.
 */
using System;
using System.Linq;

namespace OLib
{
    public class TimeRaceRanker : IRaceRanker
    {
        #region RaceRankerType

        public RaceRankerType Type
        {
            get { return RaceRankerType.Time; }
        }

        #endregion

        #region IRaceRanker implementation

        public OLib.RaceRankerGrouping Grouping { get; private set; } // "Course" || "RaceCategory" || "RaceReducedCategory"

        public OLib.IRace Race { get; private set; }

        public RaceRanking Ranking { get; private set; }

        #endregion

        #region TimeRaceRanker methods

        public TimeRaceRanker (OLib.IRace race, RaceRankerGrouping grouping) 
        {
            Race = race;
            Grouping = grouping;

            // A race that can't be ranked by time, or an unknown grouping, throws
            // NotImplementedException, so no ranker exists without a Ranking.
            if (Race.RaceDefinition.CanBeRankedAs(RaceRankerType.Time)) {
                switch (Grouping) {
                case RaceRankerGrouping.Course:
                    Ranking = new RaceRanking (Sorter, Race); // tri en fcts temps coureurs
                    // Here each result is keyed by its course name. The two cases below key by the
                    // runner's race category or reduced category instead, so one runner can fall
                    // into a different group in each mode.
                    Race.Competition.AllResults.Where (r => r.BadgeData.Course.Race == Race).ToList ().ForEach (r => {
                        Ranking.Add (r.BadgeData.Course.CourseName, new RaceTimeRankingItem (r));
                    });
                    break;
                case RaceRankerGrouping.RaceCategory:
                    Ranking = new RaceRanking (Sorter, Race);
                    Race.Competition.AllResults.Where (r => r.BadgeData.Course.Race == Race).ToList ().ForEach (r => {
                        Ranking.Add (r.Runner.RaceCategory, new RaceTimeRankingItem (r));
                    });
                    break;
                case RaceRankerGrouping.RaceReducedCategory:
                    Ranking = new RaceRanking (Sorter, Race);
                    Race.Competition.AllResults.Where (r => r.BadgeData.Course.Race == Race).ToList ().ForEach (r => {
                        Ranking.Add (r.Runner.RaceReducedCategory, new RaceTimeRankingItem (r));
                    });
                    break;
                default:
                    throw new NotImplementedException();
                }
            } else {
                throw new NotImplementedException();
            }
        }

        #endregion

        public static int Sorter (IRankingItem a, IRankingItem b)
        {
            // Classified items come first, in ascending running time. Unclassified items follow
            // and compare equal among themselves.
            if (a.IsClassified && b.IsClassified) {
                return (a as RaceTimeRankingItem).RunningTime.CompareTo ((b as RaceTimeRankingItem).RunningTime);
            } else if (a.IsClassified) {
                return -1;
            } else {
                return b.IsClassified ? 1 : 0;
            }
        }
    }
}
