/*
 * Base for readers that pull bytes one at a time from a serial port on a background thread. Start
 * opens the port and launches the thread, which hands every byte to the subclass's PushChar. The
 * subclass decodes into the shared protected fields and calls SignalBadgeNumberReadEvent once a
 * badge number is known. Stop must follow Start, since it closes and disposes the port.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.IO;

namespace OLib.BadgeReaders
{
    public abstract class SerialPortBadgeReader
    {
        public event BadgeNumberReadHandler BadgeNumberReadEvent;

        public string LogFile { get; set; }

        public string ComPort { get { return _port.PortName; } }

        protected SerialPort _port;

        protected Thread _readingThread;
        protected bool _readingThreadIsAlive;

        protected List<int> _rawStream = new List<int>();
        protected int _currentBadgeNumber = -1;
        protected List<int> _currentChunk;
        protected StringBuilder _resultBuilder;
        protected int _sizeOfCurrentDataChunk;
        protected DateTime _currentBadgeReadingTime;

        /// <summary>
        /// Remembers the last badge reported, so the same badge read twice in a row raises the
        /// event only once.
        /// </summary>
        protected int _previousBadgeNumberForBadgeNumberReadEvent = -1;

        protected abstract void PushChar(int c);

        protected SerialPortBadgeReader()
        {
        }

        public void Start()
        {
            _port.Open();
            _readingThread = new Thread(ReadingThreadProc);
            _readingThreadIsAlive = true;
            _readingThread.Start();
        }

        public void Stop()
        {
            // The pending ReadByte throws when the port closes or its read timeout ends. The loop
            // sees the cleared flag and exits, letting Join return.
            _readingThreadIsAlive = false;
            _port.Close();
            if (_readingThread != null)
                _readingThread.Join();
            _port.Dispose();
        }

        private void ReadingThreadProc(object notUsed)
        {
            while (_readingThreadIsAlive)
            {
                bool byteRead = false;
                try
                {
                    int c = _port.ReadByte();
                    byteRead = true;
                    PushChar(c);
                }
                catch (TimeoutException)
                {
                }
                catch (Exception e)
                {
                    // A port that fails would fail again at once, so its failure ends the reading;
                    // a failure after the byte was read (decoding, handler, log) does not.
                    if (_readingThreadIsAlive)
                        Console.WriteLine(e.Message);
                    if (!byteRead)
                        _readingThreadIsAlive = false;
                }
            }
        }

        protected void SignalBadgeNumberReadEvent()
        {
            // Signal the reading!
            if (_previousBadgeNumberForBadgeNumberReadEvent != _currentBadgeNumber)
            {
                string rawData = _resultBuilder.ToString().TrimEnd(",".ToCharArray());
                if (BadgeNumberReadEvent != null)
                {
                    // The log line is written only when the event has a subscriber.
                    if (LogFile != null)
                        File.AppendAllText(LogFile, rawData + System.Environment.NewLine);
                    BadgeNumberReadEvent(_currentBadgeNumber, _currentBadgeReadingTime);
                }
                _previousBadgeNumberForBadgeNumberReadEvent = _currentBadgeNumber;
            }
        }
    }
}
