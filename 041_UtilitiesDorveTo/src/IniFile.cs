/*
 * Reads string values from a Windows INI file through the Win32 GetPrivateProfileString call. The
 * constructor stores the path once, and each GetValue call reads the file by that path again,
 * since the class keeps nothing but the path.
 */
using System.Runtime.InteropServices;

namespace Utilities.DorveTo
{
    /// <summary>
    /// this class is for reading ini files
    /// </summary>
    public class IniFile
    {
        private readonly string _filePath;
        
        //Private ini reader of values
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        //Private ini writer of values
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);
        /// <summary>
        /// Constuctor of inifile
        /// </summary>
        /// <param name="filePath"></param>
        public IniFile(string filePath)
        {
            // If filePath holds no folder, Windows looks for the file in the Windows directory, so
            // pass a full path.
            _filePath = filePath;
        }

        /// <summary>
        /// a method for reading values from ini file.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string GetValue(string category, string key, string defaultValue)
        {
            // The native call writes the value and a terminating null into this 1024-character
            // buffer; longer values come back cut short, and a missing section or key yields
            // defaultValue.
            var sb = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, sb, 1024, _filePath);
            // Keeping the text before the first null drops the terminator and the leftover spaces,
            // so "abc\0" followed by spaces gives "abc".
            return sb.Split('\0')[0];
        }
    }
}
