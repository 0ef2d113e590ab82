/*
 * Lists the serial ports that Windows has registered, as the reader selector and AutoDetect need
 * them: under HKLM\SYSTEM\CurrentControlSet\Enum\<bus>\<device>\<instance>, an instance whose
 * "Device Parameters" subkey has a PortName starting with "COM" is a port, and its FriendlyName
 * (e.g. "USB Serial Port (COM3)") describes it. The list can start with a "Not connected" entry.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace OLib.BadgeReaders
{
    public class Win32Device
    {
        public class DeviceInfo
        {
            public string name { get; private set; }
            public string description { get; private set; }
            public string fullName { get { return description == "" ? name : name + " - " + description; } }

            public DeviceInfo(string name, string description)
            {
                this.name = name;
                this.description = description;
            }
        }

        public static List<DeviceInfo> GetAllCOMPorts(bool withNotConnected)
        {
            List<DeviceInfo> result = new List<DeviceInfo>();
            if (withNotConnected)
                result.Add(new DeviceInfo("Not connected", ""));
            using (RegistryKey enumKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum"))
            {
                if (enumKey == null)
                    return result;
                foreach (string bus in enumKey.GetSubKeyNames())
                    using (RegistryKey busKey = enumKey.OpenSubKey(bus))
                        foreach (string device in busKey.GetSubKeyNames())
                            using (RegistryKey deviceKey = busKey.OpenSubKey(device))
                                foreach (string instance in deviceKey.GetSubKeyNames())
                                    using (RegistryKey instanceKey = deviceKey.OpenSubKey(instance))
                                    using (RegistryKey parameters = instanceKey.OpenSubKey("Device Parameters"))
                                    {
                                        string portName = parameters == null ? null : parameters.GetValue("PortName") as string;
                                        if (portName != null && portName.StartsWith("COM"))
                                            result.Add(new DeviceInfo(portName, (instanceKey.GetValue("FriendlyName") as string) ?? ""));
                                    }
            }
            return result;
        }
    }
}
