/*
 * The two faces a badge reader shows its caller: IOlcBadgeReader raises the badge number as soon
 * as it is read, IFullBadgeReader raises the whole card (punches and times) once read out. Both
 * are started and stopped by the caller and may log what they read to a file.
 */
using System;

namespace OLib.BadgeReaders
{
    public delegate void BadgeNumberReadHandler(int badgeNumber, DateTime readingTime);
    public delegate void RawBadgeDataHandler(RunnerCourseBadgeData badgeData);

    public interface IFullBadgeReader
    {
        event RawBadgeDataHandler FullDataReadEvent;
        void Start();
        void Stop();
        string LogFile { get; set; }
        BadgeReaderDefinition.Type BadgeType { get; }
        string ShortTypeString { get; }
    }

    public interface IOlcBadgeReader
    {
        event BadgeNumberReadHandler BadgeNumberReadEvent;
        void Start();
        void Stop();
        string LogFile { get; set; }
        BadgeReaderDefinition.Type BadgeType { get; }
        string ShortTypeString { get; }
    }
}
