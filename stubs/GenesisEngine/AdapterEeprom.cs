// Stand-in for the adapter board's EEPROM (counters and last reports-upload times): the cells are
// kept as name=value lines in a local file, named by the GENESIS_EEPROM environment variable
// (default: GenesisEngine.eeprom in the common application data folder).
using System;
using System.Collections.Generic;
using System.IO;

namespace GenesisEngine
{
    public static class AdapterEeprom
    {
        private static readonly object Sync = new object();

        private static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("GENESIS_EEPROM")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GenesisEngine.eeprom");
            }
        }

        public static string Read(string cell)
        {
            lock (Sync)
            {
                string value;
                return Load().TryGetValue(cell, out value) ? value : null;
            }
        }

        /// <summary>Stores the value of a cell; null erases it.</summary>
        public static void Write(string cell, string value)
        {
            lock (Sync)
            {
                Dictionary<string, string> cells = Load();
                if (value == null)
                    cells.Remove(cell);
                else
                    cells[cell] = value;

                var lines = new List<string>();
                foreach (KeyValuePair<string, string> pair in cells)
                    lines.Add(pair.Key + "=" + pair.Value);
                string dir = Path.GetDirectoryName(FilePath);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                File.WriteAllLines(FilePath, lines);
            }
        }

        private static Dictionary<string, string> Load()
        {
            var cells = new Dictionary<string, string>();
            if (!File.Exists(FilePath))
                return cells;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    cells[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
            return cells;
        }
    }
}
