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
