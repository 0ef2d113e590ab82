/*
 * Maps a reader definition to a concrete reader object and lists the reader types offered for
 * selection. The two creators return different interfaces. Both build the Emit and simulator
 * readers, but only the OLC creator handles SportIdent. The static ShowSimulatorOptions flag
 * decides whether the simulator appears in the type list.
 */
using System;
using System.Collections.Generic;

namespace OLib.BadgeReaders
{
    public class BadgeReaderFactory
    {
        public class BadgeReaderType
        {
            public BadgeReaderDefinition.Type Type { get; private set; }
            public string Description { get; private set; }

            internal BadgeReaderType(BadgeReaderDefinition.Type type, string description)
            {
                Type = type;
                Description = description;
            }
        }

        /// <summary>
        /// Read each time GetAllTypes runs, so it must be set before a selector control is built to
        /// affect that control's list.
        /// </summary>
        public static bool ShowSimulatorOptions { get; set; }

        public static IEnumerable<BadgeReaderType> GetAllTypes()
        {
            List<BadgeReaderType> result = new List<BadgeReaderType>();
            result.Add(new BadgeReaderType(BadgeReaderDefinition.Type.Emit, "Emit"));
            result.Add(new BadgeReaderType(BadgeReaderDefinition.Type.SportIdent, "Sport Ident"));
            if (ShowSimulatorOptions)
                result.Add(new BadgeReaderType(BadgeReaderDefinition.Type.Simulator, "Simulator"));
            return result;
        }

        /// <summary>
        /// Returns null for SportIdent and Unknown, since only Emit and simulator readers are
        /// created here.
        /// </summary>
        public static IFullBadgeReader CreateFullBadgeReader(BadgeReaderDefinition readerDefinition)
        {
            switch (readerDefinition.ReaderType)
            {
                case BadgeReaderDefinition.Type.Emit:
                    return new SerialPortEmitReader(readerDefinition.ComPort);
                case BadgeReaderDefinition.Type.Simulator:
                    return new BadgeReaderSimulator(readerDefinition.SimulatorDataPath);
            }
            return null;
        }
        public static IOlcBadgeReader CreateOlcBadgeReader(BadgeReaderDefinition readerDefinition)
        {
            switch (readerDefinition.ReaderType)
            {
                case BadgeReaderDefinition.Type.Emit:
                    return new SerialPortEmitReader(readerDefinition.ComPort);
                case BadgeReaderDefinition.Type.SportIdent:
                    return new SerialPortOcxSiReader(new AxSI_Comm.AxSiComm(), readerDefinition.ComPort);
                case BadgeReaderDefinition.Type.Simulator:
                    return new BadgeReaderSimulator(readerDefinition.SimulatorDataPath);
            }
            // Reached only for Unknown.
            return null;
        }
    }
}
