// Stand-in for GenesisAlteraLib.GenesisAltera, the vendor library of the unit's FPGA ("Altera")
// board. There is no board here: this is not Touch hardware, and the board's memory for the
// machine's MAC address is a local file, named by the GENESIS_ALTERA_EEPROM environment variable
// (default: GenesisAltera.eeprom in the common application data folder). With nothing stored
// the board answers an all-zero address, as an unprogrammed board does.
using System;
using System.IO;
using System.Net.NetworkInformation;

namespace GenesisAlteraLib
{
    public static class GenesisAltera
    {
        private static string EepromFile
        {
            get
            {
                return Environment.GetEnvironmentVariable("GENESIS_ALTERA_EEPROM")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GenesisAltera.eeprom");
            }
        }

        public static bool IsTouchUnit()
        {
            return false;
        }

        /// <summary>True: no real board answers, the unit runs without one.</summary>
        public static bool IsFake()
        {
            return true;
        }

        public static bool IsPcBox()
        {
            return false;
        }

        /// <summary>Not the vendor's own hardware: a plain PC.</summary>
        public static bool IsZalvetorHardware()
        {
            return false;
        }

        public static bool IsUfed()
        {
            return false;
        }

        /// <summary>0: no board, no hardware revision.</summary>
        public static int GetRevision()
        {
            return 0;
        }

        /// <summary>0: no board, no serial number.</summary>
        public static uint GetSerialNumber()
        {
            return 0;
        }

        /// <summary>False: no board, no Bluetooth on it.</summary>
        public static bool GetBluetoothEnabled()
        {
            return false;
        }

        /// <summary>No board, no Bluetooth to switch: GetBluetoothEnabled stays false.</summary>
        public static void SetBluetoothEnabled(bool enabled)
        {
        }

        /// <summary>The licence kept on the board: none here (null).</summary>
        public static byte[] ReadLicenseFromEeprom()
        {
            return null;
        }

        /// <summary>Refuses: there is no board to keep a licence on.</summary>
        public static bool WriteLicenseToEeprom(byte[] licenseData)
        {
            return false;
        }

        public static PhysicalAddress GetMACAddress()
        {
            return File.Exists(EepromFile)
                ? PhysicalAddress.Parse(File.ReadAllText(EepromFile).Trim())
                : new PhysicalAddress(new byte[6]);
        }

        public static void SetMACAddress(PhysicalAddress address)
        {
            File.WriteAllText(EepromFile, address.ToString());
        }
    }
}
