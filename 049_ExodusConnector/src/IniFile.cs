/*
 * An INI file held in memory: Load reads it, the Get/Set/Delete calls work on the loaded copy, and
 * Save writes it back. Section and key names are matched without regard to case, as Windows does;
 * comments and the order of sections and keys are kept. DWORD values are stored as decimal text and
 * read as decimal or 0x-prefixed hex. (041's and 015's IniFile read single values through the Win32
 * profile calls and have no DWORD, key list, delete or save, so they cannot serve here.)
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using log4net;

namespace Exodus.Connector
{
    public class IniFile
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(IniFile));

        private class Section
        {
            public string Name;
            // Key/value pairs; a null key keeps a comment or blank line as it was.
            public readonly List<KeyValuePair<string, string>> Lines = new List<KeyValuePair<string, string>>();
        }

        private readonly object _sync = new object();
        private readonly List<Section> _sections = new List<Section>();

        /// <summary>The file named fileName in folderPath; a null folder means the folder of genesis.ini.</summary>
        public IniFile(string fileName, string folderPath)
        {
            FilePath = Path.Combine(folderPath ?? DataSource.IniFolder, fileName);
        }

        public string FilePath { get; private set; }

        /// <summary>Reads the file; a file that does not exist yet loads as empty.</summary>
        public bool Load()
        {
            lock (_sync)
            {
                _sections.Clear();
                _sections.Add(new Section { Name = string.Empty });
                try
                {
                    if (!File.Exists(FilePath))
                        return true;
                    foreach (string rawLine in File.ReadAllLines(FilePath))
                    {
                        string line = rawLine.Trim();
                        if (line.StartsWith("[") && line.EndsWith("]"))
                        {
                            _sections.Add(new Section { Name = line.Substring(1, line.Length - 2).Trim() });
                            continue;
                        }
                        int eq = line.IndexOf('=');
                        Section current = _sections[_sections.Count - 1];
                        if (eq > 0 && !line.StartsWith(";"))
                            current.Lines.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
                        else
                            current.Lines.Add(new KeyValuePair<string, string>(null, rawLine));
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    _log.Error("Failed to load " + FilePath, ex);
                    return false;
                }
            }
        }

        public bool Save()
        {
            lock (_sync)
            {
                try
                {
                    var lines = new List<string>();
                    foreach (Section section in _sections)
                    {
                        if (section.Name.Length > 0)
                            lines.Add("[" + section.Name + "]");
                        lines.AddRange(section.Lines.Select(l => l.Key == null ? l.Value : l.Key + "=" + l.Value));
                    }
                    string dir = Path.GetDirectoryName(FilePath);
                    if (!string.IsNullOrEmpty(dir))
                        Directory.CreateDirectory(dir);
                    File.WriteAllLines(FilePath, lines);
                    return true;
                }
                catch (Exception ex)
                {
                    _log.Error("Failed to save " + FilePath, ex);
                    return false;
                }
            }
        }

        public string GetString(string section, string key)
        {
            return GetString(section, key, string.Empty);
        }

        public string GetString(string section, string key, string defaultValue)
        {
            lock (_sync)
            {
                Section s = Find(section);
                if (s != null)
                    foreach (KeyValuePair<string, string> line in s.Lines)
                        if (line.Key != null && string.Equals(line.Key, key, StringComparison.OrdinalIgnoreCase))
                            return line.Value;
                return defaultValue;
            }
        }

        public bool SetString(string section, string key, string value)
        {
            lock (_sync)
            {
                Section s = Find(section);
                if (s == null)
                {
                    s = new Section { Name = section };
                    _sections.Add(s);
                }
                int index = s.Lines.FindIndex(l => l.Key != null && string.Equals(l.Key, key, StringComparison.OrdinalIgnoreCase));
                var entry = new KeyValuePair<string, string>(key, value ?? string.Empty);
                if (index < 0)
                    s.Lines.Add(entry);
                else
                    s.Lines[index] = entry;
                return true;
            }
        }

        public uint GetDWORD(string section, string key)
        {
            return GetDWORD(section, key, 0);
        }

        public uint GetDWORD(string section, string key, uint defaultValue)
        {
            string text = GetString(section, key, null);
            if (string.IsNullOrEmpty(text))
                return defaultValue;
            uint value;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return uint.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
            return uint.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public bool SetDWORD(string section, string key, uint value)
        {
            return SetString(section, key, value.ToString(CultureInfo.InvariantCulture));
        }

        public string[] GetAllKeys(string section)
        {
            lock (_sync)
            {
                Section s = Find(section);
                return s == null ? new string[0] : s.Lines.Where(l => l.Key != null).Select(l => l.Key).ToArray();
            }
        }

        internal string[] GetAllSections()
        {
            lock (_sync)
            {
                return _sections.Where(s => s.Name.Length > 0).Select(s => s.Name).ToArray();
            }
        }

        /// <summary>Removes the key; with removeEmptySection, a section left without keys goes too.</summary>
        public bool Delete(string section, string key, bool removeEmptySection)
        {
            lock (_sync)
            {
                Section s = Find(section);
                if (s == null)
                    return false;
                bool removed = s.Lines.RemoveAll(l => l.Key != null && string.Equals(l.Key, key, StringComparison.OrdinalIgnoreCase)) > 0;
                if (removeEmptySection && s.Name.Length > 0 && s.Lines.All(l => l.Key == null))
                    _sections.Remove(s);
                return removed;
            }
        }

        private Section Find(string section)
        {
            if (_sections.Count == 0)
                Load();
            return _sections.FirstOrDefault(s => string.Equals(s.Name, section, StringComparison.OrdinalIgnoreCase));
        }
    }
}
