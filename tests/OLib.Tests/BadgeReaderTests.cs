/*
 * Exercises the badge readers: definitions in text form and found among registered ports, the
 * factory, the file-driven simulator, Emit decoding from a pushed byte stream, and SportIdent
 * read-out through the AxSiComm station, whose InsertCard raises the events the reader reacts to.
 * Readers report through BadgeNumberReadEvent and FullDataReadEvent and write what they read to
 * LogFile. BadgeReaderFactory.ShowSimulatorOptions is static, so its value outlives the test that
 * sets it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AxSI_Comm;
using OLib;
using OLib.BadgeReaders;
using Xunit;

namespace OLib.Tests
{
    public class BadgeReaderTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own directory.
        /// </summary>
        readonly string dir = Make.TempDir();

        [Fact]
        public void DefinitionsRoundTripThroughText()
        {
            // Emit, SportIdent and simulator definitions each come back from their text form with
            // the same type, port and data path.
            foreach (var definition in new[] { new BadgeReaderDefinition(BadgeReaderDefinition.Type.Emit, "COM3"), new BadgeReaderDefinition(BadgeReaderDefinition.Type.SportIdent, "COM4"), new BadgeReaderDefinition("/data/readings.txt") })
            {
                var read = BadgeReaderDefinition.FromString(definition.ToString());
                Assert.Equal(new object[] { definition.ReaderType, definition.ComPort, definition.SimulatorDataPath }, new object[] { read.ReaderType, read.ComPort, read.SimulatorDataPath });
            }
            Assert.Equal("Simulator,/data/readings.txt", new BadgeReaderDefinition("/data/readings.txt").ToString());
            // FromString gives null for a single field, for three fields, for an unknown type name
            // and for null.
            Assert.Null(BadgeReaderDefinition.FromString("Emit"));
            Assert.Null(BadgeReaderDefinition.FromString("Emit,COM3,x"));
            Assert.Null(BadgeReaderDefinition.FromString("Foo,COM3"));
            Assert.Null(BadgeReaderDefinition.FromString(null));
        }

        [Fact]
        public void AutoDetectFindsReadersAmongRegisteredPorts()
        {
            // The finally block removes the registered ports even when an assert fails, so later
            // tests do not see them.
            try
            {
                // The arguments are pairs of port name and description.
                Make.RegisterPorts("COM7", "USB Serial Port (COM7)", "COM8", "SPORTident USB to UART Bridge Controller (COM8)", "LPT1", "Printer Port (LPT1)");

                var found = BadgeReaderDefinition.AutoDetect();
                Assert.Contains(found, d => d.ReaderType == BadgeReaderDefinition.Type.Emit && d.ComPort == "COM7");
                Assert.Contains(found, d => d.ReaderType == BadgeReaderDefinition.Type.SportIdent && d.ComPort == "COM8");
                // The list starts with a "Not connected" entry, keeps each description, and leaves
                // out the printer port.
                var ports = Win32Device.GetAllCOMPorts(true);
                Assert.Equal("Not connected", ports[0].name);
                Assert.Contains(ports, p => p.name == "COM8" && p.description == "SPORTident USB to UART Bridge Controller (COM8)");
                Assert.DoesNotContain(ports, p => p.name == "LPT1");
            }
            finally
            {
                Make.UnregisterPorts();
            }
        }

        [Fact]
        public void FactoryOffersTypesAndCreatesTheirReaders()
        {
            string file = Path.Combine(dir, "readings.txt");
            File.WriteAllText(file, "");
            // The simulator is offered only while ShowSimulatorOptions is set. Descriptions
            // ("Sport Ident") differ from type names ("SportIdent").
            BadgeReaderFactory.ShowSimulatorOptions = false;
            Assert.Equal(new[] { "Emit", "Sport Ident" }, BadgeReaderFactory.GetAllTypes().Select(t => t.Description));
            BadgeReaderFactory.ShowSimulatorOptions = true;
            Assert.Equal(new[] { "Emit", "SportIdent", "Simulator" }, BadgeReaderFactory.GetAllTypes().Select(t => t.Type.ToString()));

            Assert.IsType<SerialPortEmitReader>(BadgeReaderFactory.CreateFullBadgeReader(new BadgeReaderDefinition(BadgeReaderDefinition.Type.Emit, "COM3")));
            Assert.IsType<BadgeReaderSimulator>(BadgeReaderFactory.CreateFullBadgeReader(new BadgeReaderDefinition(file)));
            // SportIdent has no full reader but does have an OLC reader. An Unknown type gets
            // neither.
            Assert.Null(BadgeReaderFactory.CreateFullBadgeReader(new BadgeReaderDefinition(BadgeReaderDefinition.Type.SportIdent, "COM3")));
            Assert.Equal("emit", BadgeReaderFactory.CreateOlcBadgeReader(new BadgeReaderDefinition(BadgeReaderDefinition.Type.Emit, "COM3")).ShortTypeString);
            Assert.IsType<SerialPortOcxSiReader>(BadgeReaderFactory.CreateOlcBadgeReader(new BadgeReaderDefinition(BadgeReaderDefinition.Type.SportIdent, "COM3")));
            Assert.IsType<BadgeReaderSimulator>(BadgeReaderFactory.CreateOlcBadgeReader(new BadgeReaderDefinition(file)));
            Assert.Null(BadgeReaderFactory.CreateOlcBadgeReader(new BadgeReaderDefinition(BadgeReaderDefinition.Type.Unknown, "COM3")));
        }

        [Fact]
        public void SimulatorRaisesOneLinePerStep()
        {
            string numbers = Path.Combine(dir, "numbers.txt");
            File.WriteAllLines(numbers, new[] { "12345", "\"X\",\"0\",\"0\",\"678\",\"01/05/2026 10:30:00.000\"" });
            var reader = new BadgeReaderSimulator(numbers) { LogFile = Path.Combine(dir, "log.txt") };
            var read = new List<int>();
            reader.BadgeNumberReadEvent += (badge, time) => read.Add(badge);
            reader.Start();
            // Two lines give two events; the third DoNext raises nothing.
            reader.DoNext();
            reader.DoNext();
            reader.DoNext();
            Assert.Equal(new[] { 12345, 678 }, read);
            var log = File.ReadAllLines(reader.LogFile);
            Assert.Equal(2, log.Length);
            // The logged line carries the date of reading, not the date written in the file, and
            // ends with the badge number.
            Assert.StartsWith("\"X\",\"0\",\"0\",\"678\",\"" + DateTime.Now.ToString("dd/MM/yyyy"), log[1]);
            Assert.EndsWith(".000\",678", log[1]);

            string cards = Path.Combine(dir, "cards.txt");
            File.WriteAllLines(cards, new[] { Make.SiCard(2001, "10:00:00", "10:20:00", 31, "10:05:00").ToLineOfFile() });
            var simulator = new BadgeReaderSimulator(cards);
            var full = new List<RunnerCourseBadgeData>();
            simulator.FullDataReadEvent += data => full.Add(data);
            // The single card line raises FullDataReadEvent once; the second DoNext adds nothing.
            simulator.DoNext();
            simulator.DoNext();
            Assert.Equal(2001, full.Single().BadgeNumber);
            Assert.Equal(31, full.Single().Data.Single().ControlNumber);
        }

        /// <summary>
        /// Feeds bytes in directly and runs the reading loop on the calling thread, so no serial
        /// port is needed.
        /// </summary>
        class PushedEmitReader : SerialPortEmitReader
        {
            public PushedEmitReader() : base("COM9") { }

            /// <summary>Sends the values as the reader's byte transform expects them on the wire.</summary>
            public void Send(params int[] values)
            {
                foreach (int value in values)
                    PushChar(value ^ 0xDF);
            }

            /// <summary>Runs the reading loop on this thread, as Start's reading thread does.</summary>
            public void Read()
            {
                _readingThreadIsAlive = true;
                // ReadingThreadProc is non-public on SerialPortBadgeReader, so it is reached by
                // reflection; null is its one argument.
                typeof(SerialPortBadgeReader).GetMethod("ReadingThreadProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, new object[] { null });
            }

            public void EndReading()
            {
                // Lowers the flag that Read raised, so a loop running on another thread can end.
                _readingThreadIsAlive = false;
            }
        }

        [Fact]
        public void EmitStreamGivesBadgeNumberThenFullData()
        {
            var reader = new PushedEmitReader { LogFile = Path.Combine(dir, "emit.txt") };
            var numbers = new List<int>();
            var full = new List<RunnerCourseBadgeData>();
            reader.BadgeNumberReadEvent += (badge, time) => numbers.Add(badge);
            reader.FullDataReadEvent += badgeData => full.Add(badgeData);
            // Badge 12345, two date fields, an unknown byte, then control and time pairs ending with two zero controls.
            int[] message = { 0x39, 0x30, 0, 0, 12, 0x10, 0x07, 0, 0, 0, 0, 31, 0x2C, 0x01, 32, 0xBC, 0x02, 100, 0xE8, 0x03, 250, 0x4C, 0x04, 0, 0, 0, 0, 0 };
            // The header and message go out twice. Both events are still expected once, with the
            // badge number event first.
            for (int time = 0; time < 2; time++)
            {
                reader.Send(0xFF, 0xFF, 0xFF);
                reader.Send(message);
            }

            Assert.Equal(new[] { 12345 }, numbers);
            var data = Assert.IsType<RunnerCourseEmitBadgeData>(full.Single());
            Assert.Equal(12345, data.BadgeNumber);
            Assert.Equal(new[] { 31, 32, 100, 250 }, data.Data.Select(d => d.ControlNumber));
            Assert.Equal(new[] { 300, 700, 1000, 1100 }, data.Data.Select(d => ((EmitBadgeControlData)d).TimeSinceInit));
            // Start is the read time minus the last time since init, 1100 s.
            Assert.Equal(data.ComputerTime.AddSeconds(-1100), data.StartTime);
            Assert.InRange(data.ComputerTime, DateTime.Now.AddMinutes(-1), DateTime.Now);
            var log = File.ReadAllLines(reader.LogFile);
            Assert.Equal(2, log.Length);
            Assert.EndsWith(",12345", log[0]);
            // The log holds one line for the number and one for the full data, written as
            // ToLineOfFile gives it.
            Assert.Equal(data.ToLineOfFile(), log[1]);
            Assert.EndsWith(",12345,1808,0012,000,00000,031,00300,032,00700,100,01000,250,01100,000,00000,000", log[1]);
        }

        [Fact]
        public void EmitReadingEndsWithAReportWhenThePortFails()
        {
            // The port is not open, so every read fails at once, as it does once a reader is unplugged.
            var reader = new PushedEmitReader();
            // The loop runs on its own thread so that a hang shows up as a failed Join rather than
            // a stuck test.
            var reading = new Thread(reader.Read);
            string output;
            try
            {
                // The captured output must be one non-empty line: one report, not one per failed
                // read.
                output = Make.Output(() => { reading.Start(); Assert.True(reading.Join(TimeSpan.FromSeconds(5))); });
            }
            finally
            {
                // Lowering the flag in finally lets the loop end even when Join timed out.
                reader.EndReading();
            }
            Assert.Single(output.Split(new[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void SportIdentCardIsSignalledOnceAfterTenQuietSeconds()
        {
            var station = new AxSiComm();
            var reader = new SerialPortOcxSiReader(station, "COM5") { LogFile = Path.Combine(dir, "si.txt") };
            var full = new List<RunnerCourseBadgeData>();
            var signalled = new ManualResetEventSlim();
            reader.FullDataReadEvent += data => { full.Add(data); signalled.Set(); };
            reader.Start();
            // Start opens the station's port; InsertCard does nothing while the port is closed.
            Assert.True(station.PortOpen);

            DateTime inserted = DateTime.Now;
            // The same card goes in twice, first as "E6" and then as "E8", yet only one read-out
            // is expected.
            station.InsertCard("E6", 2001, "10:00:00", "10:20:00", new[] { 31, 32 }, new[] { "10:05:00", "10:12:00" });
            station.InsertCard("E8", 2001, "10:00:00", "10:20:00", new[] { 31, 32 }, new[] { "10:05:00", "10:12:00" });
            Assert.True(signalled.Wait(TimeSpan.FromSeconds(20)));
            // The signal only comes once about ten seconds have passed since the insertion.
            Assert.True(DateTime.Now - inserted >= TimeSpan.FromSeconds(9.9));
            // The pause leaves time for a second, unwanted signal to arrive before Single is
            // checked.
            Thread.Sleep(200);

            var card = Assert.IsType<RunnerCourseSiBadgeData>(full.Single());
            Assert.Equal(2001, card.BadgeNumber);
            // Card times "HH:mm:ss" are put on today: 620 minutes is 10:20, and 605 and 612 are
            // 10:05 and 10:12.
            Assert.Equal(DateTime.Today.AddHours(10), card.StartTime);
            Assert.Equal(DateTime.Today.AddMinutes(620), card.ArrivalTime);
            Assert.Equal(new[] { 31, 32 }, card.Data.Select(d => d.ControlNumber));
            Assert.Equal(new[] { DateTime.Today.AddMinutes(605), DateTime.Today.AddMinutes(612) }, card.Data.Select(d => ((SiBadgeControlData)d).PunchingTime));
            Assert.Equal(new[] { card.ToLineOfFile() }, File.ReadAllLines(reader.LogFile));

            // A punch slot without a time loses that punch only; a card without punches after another card is signalled too.
            foreach (var times in new[] { new[] { "10:31:00", "", "10:40:00" }, new string[0] })
            {
                signalled.Reset();
                // The badge is 2002 plus the number of times. Three times give 2005 with codes 31,
                // 33 and 32, and none gives 2002 with no punches.
                station.InsertCard("E5", 2002 + times.Length, "10:30:00", "10:50:00", new[] { 31, 33, 32 }.Take(times.Length).ToArray(), times);
                Assert.True(signalled.Wait(TimeSpan.FromSeconds(20)));
            }
            // Card 2005 keeps 31 and 32 only; the punch at 33, which has an empty time, is
            // dropped.
            Assert.Equal(new[] { 2001, 2005, 2002 }, full.Select(d => d.BadgeNumber));
            Assert.Equal(new[] { 31, 32 }, full[1].Data.Select(d => d.ControlNumber));

            // Stop closes the station's port again.
            reader.Stop();
            Assert.False(station.PortOpen);
        }
    }
}
