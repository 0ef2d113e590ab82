/*
 * Replays badge readings from a text file, one line per call to DoNext, instead of reading
 * hardware. Each line raises the badge-number event with the current time and, when a log file is
 * set, appends a generated result line. The same line is then raised as full data, parsed as
 * SportIdent badge data. Start and Stop do nothing, so the caller sets the pace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace OLib.BadgeReaders
{
    public class BadgeReaderSimulator : IFullBadgeReader, IOlcBadgeReader
    {
        public delegate void RawEmitDataHandler(string rawEmitData);

        public event BadgeNumberReadHandler BadgeNumberReadEvent;
        public event RawBadgeDataHandler FullDataReadEvent;

        public string LogFile { get; set; }

        public string ShortTypeString { get { return "sim"; } }

        List<string> badgeDataList = new List<string>();

        public BadgeReaderSimulator(string filePath)
        {
            badgeDataList = File.ReadAllLines(filePath).ToList();
        }

        int index;
        public BadgeReaderDefinition.Type BadgeType
        {
            get { return BadgeReaderDefinition.Type.Simulator; }
        }
        /// <summary>
        /// Once every line has been consumed, further calls do nothing.
        /// </summary>
        public void DoNext()
        {
            if (index < badgeDataList.Count)
            {
                string line = badgeDataList[index++];

                if (BadgeNumberReadEvent != null)
                {
                    string[] splittedLine = line.Split(",".ToCharArray());
                    int badgeNumber = 0;
                    // A bare number is the badge itself. Otherwise the fourth field is used with
                    // quotes removed, e.g. "X","0","0","12345",... gives 12345.
                    if (splittedLine.Count() == 1)
                        badgeNumber = int.Parse(splittedLine[0]);
                    else
                        badgeNumber = int.Parse(splittedLine[3].Replace("\"", ""));
                    BadgeNumberReadEvent(badgeNumber, DateTime.Now);
                    StringBuilder resultLine = SerialPortEmitReader.BuildResult(badgeNumber, DateTime.Now);
                    
                    // The log is written only when the badge-number event has a subscriber.
                    if( LogFile != null )
                        File.AppendAllText(LogFile, resultLine.ToString() + System.Environment.NewLine);

                }
                if (FullDataReadEvent != null)
                {
                    FullDataReadEvent(new RunnerCourseSiBadgeData(line));
                }
            }
        }
        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
