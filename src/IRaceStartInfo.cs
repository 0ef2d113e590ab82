/*
 * Gives each runner's start type, free or fixed, and the runner's start time.
 */
using System;

namespace OLib
{
    public enum StartType { Free, Fixed }

    public interface IRaceStartInfo
    {
        StartType GetStartType(Runner runner);
        DateTime GetStartTime(Runner runner);
    }
}
