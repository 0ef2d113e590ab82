/*
 * Start info for free-start races: every runner gets StartType.Free and DateTime.MinValue as start
 * time.
 */
using System;

namespace OLib
{
    public class FreeStartInfo : IRaceStartInfo
    {
        public StartType GetStartType(Runner runner)
        {
            return StartType.Free;
        }
        public DateTime GetStartTime(Runner runner)
        {
            return DateTime.MinValue;
        }
    }
}
