using System;
using System.Linq;
using System.Collections.Generic;

namespace OLib
{
    [System.Diagnostics.DebuggerDisplay("{Position} {RunningTime} {Runner.LastName} {Runner.FirstName}")]
    public class TimeAdditionRankingItem : IRankingItem
    {
        #region IRankingItem implementation

        public ResultItem ResultItem
        {
            get { return null; }
        }

        #endregion

        #region TimeAdditionRankingItem methods

        public List<RaceTimeRankingItem> RaceRankingItems; // une RA par course. Toutes courses confondues

        public int Position { get; set; }

        public TimeSpan RunningTime; // est la somme des temps de toutes les courses

        public bool IsClassified
        {
            get { return RaceRankingItems.All (r => null == r || r.IsClassified); } // renvoi true si toutes courses sont classifiées
        }

        public Runner Runner { get; private set; } // initialisé en constructeur

        public TimeAdditionRankingItem (IEnumerable<RaceTimeRankingItem> results) // les RA
        {
            RaceRankingItems = new List<RaceTimeRankingItem> (results);
            RunningTime = new TimeSpan (0); // val par défaut

            Runner = results.First (r => null != r).Runner;
            Position = -1; // val par défaut
            if (IsClassified) { // si toutes les courses sont classifiées
                RunningTime = results.Where (r => r != null).Select (r => r.RunningTime).Aggregate (new TimeSpan (0), (sum, rt) => sum + rt); // calcul la somme des temps de chaque courses
            }
        }
			
        public override string ToString ()
        {
            return String.Format ("{0} - {1} - {2}", Position, RunningTime, Runner);
        }

        #endregion

        #region IRankingItem implementation

        public string RankingKeyToString
        {
            get
            {
                if (IsClassified) {
                    return RunningTime.ToString ();
                } else {
                    return "N. Cl.";
                }
            }
        }


        #endregion
    }
}
