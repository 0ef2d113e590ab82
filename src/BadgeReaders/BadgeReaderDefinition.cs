/*
 * Describes which reader to open: its make plus a serial port name, or a recorded data file for
 * the simulator. A definition round-trips through a text form of type and value joined by a comma,
 * so it can be stored and read back. AutoDetect builds definitions from the serial ports the
 * system reports by matching their descriptions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace OLib.BadgeReaders
{
    public class BadgeReaderDefinition
    {
        public enum Type
        {
            Emit, SportIdent, Simulator, Unknown
        }
        public Type ReaderType { get; set; }
        public string ComPort { get; set; }
        public string SimulatorDataPath { get; set; }

        public BadgeReaderDefinition(Type type, string comPort)
        {
            ReaderType = type;
            ComPort = comPort;
            SimulatorDataPath = null;
        }

        public BadgeReaderDefinition(string simulatorDataPath)
        {
            ReaderType = Type.Simulator;
            ComPort = null;
            SimulatorDataPath = simulatorDataPath;
        }

        public override string ToString()
        {
            if( ReaderType == BadgeReaderDefinition.Type.Simulator )
                return ReaderType.ToString() + "," + SimulatorDataPath;
            return ReaderType.ToString() + "," + ComPort;
        }
        /// <summary>
        /// Parses the ToString form, e.g. "Emit,COM3" gives an Emit reader on COM3. Input with
        /// other than exactly one comma, an unknown type name or null yields null, so a simulator
        /// path that itself contains a comma cannot be read back.
        /// </summary>
        public static BadgeReaderDefinition FromString(string s)
        {
            try 
            {
                string[] split = s.Split(",".ToCharArray());
                if( split.Count() != 2 )
                    return null;
                Type type = (BadgeReaderDefinition.Type)
                    Enum.Parse(typeof(BadgeReaderDefinition.Type), split[0]);
                if (type == BadgeReaderDefinition.Type.Simulator)
                    return new BadgeReaderDefinition(split[1]);
                else
                    return new BadgeReaderDefinition(type, split[1]);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static List<BadgeReaderDefinition> AutoDetect()
        {
            List<BadgeReaderDefinition> result = new List<BadgeReaderDefinition>();
            foreach (Win32Device.DeviceInfo portInfo in Win32Device.GetAllCOMPorts(false))
            {
                // The USB text is tested first, so a port whose description holds both texts
                // counts as Emit.
                if (portInfo.description.Contains("USB Serial Port"))
                    result.Add(new BadgeReaderDefinition(BadgeReaderDefinition.Type.Emit, portInfo.name));
                else if (portInfo.description.Contains("SPORTident"))
                    result.Add(new BadgeReaderDefinition(BadgeReaderDefinition.Type.SportIdent, portInfo.name));
            }
            return result;
        }
    }
}
