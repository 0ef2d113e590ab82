/*
 * Reads SportIdent cards through an ActiveX communication control. The constructor sets up the
 * control on the numbered port at 38400 baud in direct mode, and Start hooks its events and opens
 * the port. Completion commands collect the card number, start, finish and punches into a badge
 * data object. Each accepted read restarts a ten-second timer, and the last read is logged,
 * prepared and raised as full data only when the timer expires. Repeated reads of one card within
 * that window therefore collapse into one event.
 */
using System;
using AxSI_Comm;
using SI_Comm;
using System.Timers;
using System.Globalization;
using System.IO;

namespace OLib.BadgeReaders
{
    public class SerialPortOcxSiReader : IFullBadgeReader, IOlcBadgeReader
    {
        private string _portName;
        private AxSiComm _axSiComm;
        private RunnerCourseSiBadgeData _lastBadgeDataRead;
        private RunnerCourseSiBadgeData _lastBadgeSignaled;
        private Timer _bufferingTimer;
        public string LogFile { get; set; }

        public string ShortTypeString { get { return "si"; } }

        public event BadgeNumberReadHandler BadgeNumberReadEvent;
        public event RawBadgeDataHandler FullDataReadEvent;


        public BadgeReaderDefinition.Type BadgeType
        {
            get { return BadgeReaderDefinition.Type.SportIdent; }
        }
        public SerialPortOcxSiReader(AxSiComm axSiComm, string portName)
        {
            _axSiComm = axSiComm;
            // The port name must be "COM" followed by a number, e.g. "COM3" gives 3. Anything else
            // makes int.Parse throw.
            object comOpenPara = int.Parse(portName.Replace("COM", ""));
            object comBaudPara = 38400;
            _axSiComm.Initialize(ref comOpenPara, ref comBaudPara, ms_Type.Preset_38400, "");


            object setModeToDirect = 1;
            _axSiComm.SetModeDirect();
            _axSiComm.BeepIfStationReady(ref setModeToDirect);
        }

        public void Start()
        {
            _axSiComm.ReceiveComplete += new __SiComm_ReceiveCompleteEventHandler(_axSiComm_ReceiveComplete);
            _axSiComm.Error += new __SiComm_ErrorEventHandler(_axSiComm_Error);
            _axSiComm.PortOpen = true;
        }

        void _axSiComm_Error(object sender, __SiComm_ErrorEvent e)
        {
        }

        void _axSiComm_ReceiveComplete(object sender, __SiComm_ReceiveCompleteEvent e)
        {
            // The E5, E6 and E8 commands only issue a read for the matching card family. Punches
            // are collected only for the four commands below.
            if (e.command == "E5")
                _axSiComm.Read_SiC_5();
            else if (e.command == "E6")
                _axSiComm.Read_SiC_6(Card6Read_Type.SiCard6Read_Chk_0_to_5);
            else if (e.command == "E8")
                _axSiComm.Read_SiC_CardX(CardXCardRead_Type.SiCardXCardRead_Chk_0_to_7);
            else if (e.command == "B1" ||  // Start of control mode
                e.command == "E1" || // running control mode
                e.command == "EF" || // automatic read out of Si5  / Start Pro (Si9)
                e.command == "D3") // automatic read-out of Si8
            {
                // Now we have all data!
                RunnerCourseSiBadgeData data = new RunnerCourseSiBadgeData();
                data.BadgeNumber = int.Parse(_axSiComm.SiC_No);
                DateTime parsedTime;
                DateTime.TryParseExact(_axSiComm.SiC_FinishTime,
                                       "HH:mm:ss",
                                       CultureInfo.InvariantCulture,
                                       DateTimeStyles.None,
                                       out parsedTime);
                // A failed parse leaves DateTime.MinValue, which maps to no arrival time.
                if (parsedTime == DateTime.MinValue)
                    data.ArrivalTime = null;
                else
                    data.ArrivalTime = parsedTime;

                DateTime.TryParseExact(
                    _axSiComm.SiC_StartTime,
                    "HH:mm:ss",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out parsedTime);
                // A missing or unparsable start time falls back to midnight today.
                if (parsedTime == DateTime.MinValue)
                    parsedTime = DateTime.Today;
                data.StartTime = parsedTime;

                DateTime beforeOrigin = data.StartTime;

                // Punches are fetched by 1-based index up to the card's punch counter.
                for (short i = 1; i <= short.Parse(_axSiComm.SiC_PunchingCounter); i++)
                {
                    string timeString = _axSiComm.get_SiC_PunchingTimes(i);
                    if (timeString == null || timeString.Length == 0)
                        continue;
                    MicroSeconds.DateTimeWithMicroseconds dateWithMicroseconds 
                        = new MicroSeconds.DateTimeWithMicroseconds(timeString, 0);

                    MicroSeconds.DateTimeWithMicroseconds t 
                        = new MicroSeconds.DateTimeWithMicroseconds(data.StartTime);

                    // A punch earlier than the start is taken to fall after midnight and moves to
                    // the next day, e.g. start 23:50 and punch 00:10.
                    if (t > dateWithMicroseconds)
                        dateWithMicroseconds += TimeSpan.FromDays(1);

                    int controlNumber = int.Parse(_axSiComm.get_SiC_PunchingCodeNumbers(i));

                    data.Data.Add(new SiBadgeControlData(controlNumber, dateWithMicroseconds));
                }

                _axSiComm.BeepIfCardReady();

                // To avoid spending our time detecting changes on holes,
                // we wait until no more badges are read for 10 seconds to validate it.

                if (_lastBadgeSignaled == null || AreDifferentEnough(_lastBadgeSignaled, data))
                {
                    // Each accepted read replaces the pending data and restarts the wait, so only
                    // the last read before ten quiet seconds is signalled.
                    _lastBadgeDataRead = data.Clone() as RunnerCourseSiBadgeData;

                    if (_bufferingTimer != null)
                        _bufferingTimer.Stop();

                    // 10 seconds for download!
                    _bufferingTimer = new Timer(10000);
                    _bufferingTimer.Elapsed += new ElapsedEventHandler(_bufferingTimer_Elapsed);
                    _bufferingTimer.Start();
                }
            }

        }

        /// <summary>
        /// True when the badge numbers or the punch counts differ, or some punch at the same
        /// position has a different time of day.
        /// </summary>
        private bool AreDifferentEnough(RunnerCourseSiBadgeData a, RunnerCourseSiBadgeData b)
        {
            if (a.BadgeNumber == b.BadgeNumber && a.Data.Count == b.Data.Count)
            {
                for (int i = 0; i < a.Data.Count; i++)
                {
                    if ((a.Data[i] as SiBadgeControlData).PunchingTime.TimeOfDay 
                        != (b.Data[i] as SiBadgeControlData).PunchingTime.TimeOfDay)
                        return true;
                }
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Runs on a timer thread rather than the UI thread, so handlers must marshal themselves,
        /// e.g. with InvokeIfRequired. The signalled card is kept for comparing later reads.
        /// </summary>
        void _bufferingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_bufferingTimer != null)
            {
                _bufferingTimer.Stop();
                _bufferingTimer = null;
            }
            if (FullDataReadEvent != null)
            {
                if (LogFile != null)
                    File.AppendAllText(LogFile, _lastBadgeDataRead.ToLineOfFile() + System.Environment.NewLine);
                _lastBadgeDataRead.Prepare();
                _lastBadgeSignaled = _lastBadgeDataRead.Clone() as RunnerCourseSiBadgeData;
                FullDataReadEvent(_lastBadgeDataRead);
            }
        }
        
        public void Stop()
        {
            _axSiComm.PortOpen = false;
            _axSiComm.ReceiveComplete -= _axSiComm_ReceiveComplete;
        }

    }
}
