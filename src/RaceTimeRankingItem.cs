/*
 * Wraps one result as an entry of a time ranking; each getter falls back to a neutral value (null,
 * zero, false or "-") when no ResultItem is set.
 */
using System;

namespace OLib
{
    public class RaceTimeRankingItem : IRankingItem
    {
        public ResultItem ResultItem {
            get;
            private set;
        }
        /// <summary>
        /// Stays -1 until a ranking assigns a position.
        /// </summary>
        public int Position { get; set; }
        public Runner Runner
        {
            get
            {
                if (ResultItem != null)
                    return ResultItem.Runner;
                return null;
            }
        }

        // WARNING: ne pas confondre avec Runner.IsClassified
        public virtual bool IsClassified
        {
            get
            {
                if (ResultItem == null)
                    return false;
                return ResultItem.IsClassified;
            }
        }
        public TimeSpan RunningTime
        {
            get
            {
                if (ResultItem != null)
                    return ResultItem.RunningTime;
                return new TimeSpan(0L);
            }
        }
        /// <summary>
        /// Running seconds divided by course length in km give seconds per km, e.g. 2700 s over 6
        /// km is 450 s, i.e. 7:30 per km; unclassified results give zero.
        /// </summary>
        public TimeSpan AverageTimePerKm
        {
            get {
                if (ResultItem == null)
                    return new TimeSpan(0L);
                if (IsClassified == false)
                    return new TimeSpan(0L);
                double avg = ResultItem.RunningTime.TotalSeconds / ResultItem.BadgeData.Course.TotalLengthInKM;
                return new TimeSpan((long)(avg * TimeSpan.TicksPerSecond));
            }
       }
        /// <summary>
        /// Classified results show the running time, others show the ResultItem.Classified text,
        /// and an item without a result shows "-".
        /// </summary>
        public virtual string RankingKeyToString
        {
            get
            {
                if (ResultItem != null)
                {
                    if (ResultItem.IsClassified)
                        return ResultItem.RunningTime.ToString();
                    return ResultItem.Classified;
                }
                return "-";
            }
        }
        public RaceTimeRankingItem(ResultItem resultItem)
        {
            ResultItem = resultItem;
            Position = -1;
        }
    }
}
