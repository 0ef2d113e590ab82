/*
 * Decodes the byte stream of an Emit reader into a badge number and a list of control punches.
 * Each byte is remapped nibble by nibble, then gathered into fixed-size chunks whose meaning
 * depends on the state. The chunks are a 4-byte badge number, two date fields, one skipped byte,
 * then alternating 1-byte control numbers and 2-byte times. Decoded fields are appended to a
 * comma-separated result line. That line is sent with the badge-number event early on and as full
 * data once the punch list ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.IO;

namespace OLib.BadgeReaders
{
    public class SerialPortEmitReader : SerialPortBadgeReader, IFullBadgeReader, IOlcBadgeReader
    {
        public string ShortTypeString { get { return "emit"; } }

        public event RawBadgeDataHandler FullDataReadEvent;
        
        int _nbControlsRead = 0;
        int _buildingDate1;
        int _buildingDate2;

        int _previousControlNumber = -1;
        /// <summary>
        /// Last badge number sent as full data, so repeated reads of the same badge raise that
        /// event only once.
        /// </summary>
        int _previousBadgeNumberFullReadEvent = -1;

        public override string ToString()
        {
            return "Emit: " + _port.PortName;
        }
        
        public BadgeReaderDefinition.Type BadgeType
        {
            get { return BadgeReaderDefinition.Type.Emit; }
        }
        public SerialPortEmitReader(string portName)
        {
            _port = new SerialPort(portName, 9600, Parity.None, 8, StopBits.Two);
            // ReadByte gives up after half a second, so the reading thread sees Stop even where
            // closing the port does not wake a blocked read (Mono).
            _port.ReadTimeout = 500;
            _port.DtrEnable = true;
            _port.RtsEnable = false;
            _port.Handshake = Handshake.None;
        }

        protected void Reset()
        {
            _resultBuilder = new StringBuilder();
            _rawStream.Clear();
            _sizeOfCurrentDataChunk = 0;
            _nbControlsRead = 0;
            _previousControlNumber = -1;
            _buildingDate1 = -1;
            _buildingDate2 = -1;
        }

        private State _currentState;

        protected override void PushChar(int c)
        {
            // A byte other than 0x20 right after two 0x20 bytes marks a new message. That byte is
            // also the first byte of the badge number.
            _rawStream.Add(c);
            // Detect end of message
            if (c != 0x20 && _rawStream.Count >= 3 && 
                _rawStream[_rawStream.Count - 3] == 0x20 && _rawStream[_rawStream.Count - 2] == 0x20)
            {
                // Re init
                Reset();
                StartNewDataChunk(State.ReadingEmitNumber, 4, c);
                return;
            }
            // Until the first message start has been seen no chunk exists, so earlier bytes are
            // ignored.
            if (_resultBuilder == null)
                return;

            // A chunk is decoded only when the byte after its last one arrives. That byte then
            // opens the next chunk, so every byte belongs to exactly one field.
            if (_currentChunk.Count < _sizeOfCurrentDataChunk)
            {
                _currentChunk.Add(TransformChar(c));
            }
            else
            {
                switch (_currentState)
                {
                    case State.WaitingBeginningOfMessage:
                        break;
                    case State.ReadingEmitNumber:
                        // Little-endian: transformed bytes 0x39, 0x30, 0, 0 give 12345.
                        _currentBadgeNumber = CurrentChunkToInt();
                        _currentBadgeReadingTime = DateTime.Now;
                        _resultBuilder = BuildResult(_currentBadgeNumber, _currentBadgeReadingTime);
                        _resultBuilder.Append(",");
                        StartNewDataChunk(State.ReadingBuildingDate1, 1, c);
                        SignalBadgeNumberReadEvent();
                        break;
                    case State.ReadingBuildingDate1:
                        _buildingDate1 = CurrentChunkToByte();
                        StartNewDataChunk(State.ReadingBuildingDate2, 2, c);
                        break;
                    case State.ReadingBuildingDate2:
                        _buildingDate2 = CurrentChunkToShort();
                        _resultBuilder.Append(_buildingDate2.ToString("0000") + ",");
                        _resultBuilder.Append(_buildingDate1.ToString("0000") + ",");
                        StartNewDataChunk(State.ReadingUnknownField1, 1, c);
                        break;
                    case State.ReadingUnknownField1:
                        CurrentChunkToByte();
                        _previousControlNumber = -1;
                        StartNewDataChunk(State.ReadingControlNumber, 1, c);
                        break;
                    case State.ReadingControlNumber:
                        int controlNumber = CurrentChunkToByte();
                        _resultBuilder.Append(controlNumber.ToString("000") + ",");
                        // End of report
                        if (_previousControlNumber == 0 && controlNumber == 0)
                        {
                            // Two zero control numbers in a row end the report. A time chunk is
                            // still started and later bytes keep appending, but the full-data
                            // event for this badge will not fire again.
                            SignalFullReadEvent();
                        }
                        StartNewDataChunk(State.ReadingControlTime, 2, c);
                        _previousControlNumber = controlNumber;
                        break;
                    case State.ReadingControlTime:
                        int controlTime = CurrentChunkToShort();
                        _resultBuilder.Append(controlTime.ToString("00000") + ",");
                        _nbControlsRead++;
                        // At most 50 punches are read. The fiftieth time ends the report even
                        // without the zero markers.
                        if (_nbControlsRead < 50)
                            StartNewDataChunk(State.ReadingControlNumber, 1, c);
                        else
                            SignalFullReadEvent();
                        break;
                }
            }
        }


        private void SignalFullReadEvent()
        {
            // Fires only for a badge different from the last one sent, and logs only when a
            // handler is attached.
            if (_previousBadgeNumberFullReadEvent != _currentBadgeNumber)
            {
                string rawData = _resultBuilder.ToString().TrimEnd(",".ToCharArray());
                if (FullDataReadEvent != null)
                {
                    if (LogFile != null)
                        File.AppendAllText(LogFile, rawData + System.Environment.NewLine);
                    FullDataReadEvent(new RunnerCourseEmitBadgeData(rawData));
                }
                _previousBadgeNumberFullReadEvent = _currentBadgeNumber;
            }
        }


        /// <summary>
        /// Maps the high and low nibbles of a raw byte through separate 16-entry lookup tables and
        /// recombines them into the value used by the field decoders.
        /// </summary>
        private int TransformChar(int c)
        {
            // Poor man switch!
            int[] firstTable = new int[] { 13, 12, 15, 14, 9, 8, 11, 10, 5, 4, 7, 6, 1, 0, 3, 2 };
            int[] secondTable = new int[] { 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0 };

            return (firstTable[(c & 0xF0) >> 4] << 4) | secondTable[c & 0xF];
        }
        /// <summary>
        /// Switches to the given field and starts its chunk with the byte that completed the
        /// previous one, transformed like every other byte.
        /// </summary>
        private void StartNewDataChunk(State newState, int sizeOfDataChunk, int rawChar)
        {
            _currentState = newState;
            _sizeOfCurrentDataChunk = sizeOfDataChunk;
            _currentChunk = new List<int>();
            _currentChunk.Add(TransformChar(rawChar));
        }

        private int CurrentChunkToInt()
        {
            return _currentChunk[3] << 24 | _currentChunk[2] << 16 | _currentChunk[1] << 8 | _currentChunk[0];
        }

        private int CurrentChunkToByte()
        {
            return _currentChunk[0];
        }

        private int CurrentChunkToShort()
        {
            return _currentChunk[1] << 8 | _currentChunk[0];
        }

        /// <summary>
        /// Builds the leading part of a result line: a fixed prefix, the badge number in quotes,
        /// the read time twice as day/month/year with zero milliseconds, then the bare badge
        /// number. The simulator relies on the badge number being the fourth field.
        /// </summary>
        public static StringBuilder BuildResult(int badgeNumber, DateTime time)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string timeFormatted = time.ToString("dd/MM/yyyy HH:mm:ss") + ".000";
            stringBuilder.Append("\"X\",\"0\",\"0\",\"");
            stringBuilder.Append(badgeNumber);
            stringBuilder.Append("\",\"");
            stringBuilder.Append(timeFormatted);
            stringBuilder.Append("\",\"");
            stringBuilder.Append(timeFormatted);
            stringBuilder.Append("\",");
            stringBuilder.Append(badgeNumber);
            return stringBuilder;
        }


        enum State
        {
            WaitingBeginningOfMessage,
            ReadingEmitNumber,
            ReadingBuildingDate1,
            ReadingBuildingDate2,
            ReadingUnknownField1,
            ReadingControlTime,
            ReadingControlNumber,
        }
    }
}
