/*
 * Wraps the Windows profile API so that one INI file, whose path is kept in Path, can be read and
 * written key by key within sections.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DemofyExodus
{
    public class IniFile
    {
        #region P/Invoke

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        #endregion P/Invoke

        #region Public Members

        public string Path { get; set; }

        public IniFile(string INIPath)
        {
            Path = INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            long writeIniRes = WritePrivateProfileString(Section, Key, Value, Path);
            // A zero result means the write failed; only the low 32 bits of the returned value are
            // tested.
            if ((writeIniRes & 0xFFFFFFFF) == 0)
            {
                throw new Exception("Failed to write INI file");
            }
        }

        public string IniReadValue(string Section, string Key)
        {
            int size = 1024;
            StringBuilder result = new StringBuilder(size);
            // A missing key gives the empty default, and values longer than 1023 characters are
            // cut to fit the 1024-character buffer.
            GetPrivateProfileString(Section, Key, "", result, size, Path);
            return result.ToString();
        }

        #endregion Public Members
    }
}
