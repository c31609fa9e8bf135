/*
 * Keeps an MD5 checksum of a file in a text file beside it, named with a .checksum suffix, and
 * checks files against an expected checksum string. CompareFileWithChecksum works out both paths,
 * creates the checksum file from the original when it is missing, and then compares the stored
 * text with the expected value. File errors are logged and come back as null, empty or false
 * results rather than exceptions.
 */
using log4net;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Exodus.MCDClient
{
    public static class ChecksumHelper
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ChecksumHelper));

        public const string ChecksumSuffix = ".checksum";

        public static string FormatChecksumFilename(string file)
        {
            return file + ChecksumSuffix;
        }

        /// <summary>
        /// Example: "pack.apk.checksum" gives "pack.apk"; a name without the suffix is returned
        /// unchanged.
        /// </summary>
        public static string UnformatChecksumFilename(string checksumFile)
        {
            var checksumSuffixLength = ChecksumSuffix.Length;
            return checksumFile.EndsWith(ChecksumSuffix) ? checksumFile.Remove(checksumFile.Length - checksumSuffixLength) : checksumFile;
        }

        /// <summary>
        /// Returns the checksum file's path when a hash was computed, and null when hashing failed,
        /// in which case nothing is written.
        /// </summary>
        public static string CreateChecksumFile(string file)
        {
            var checksum = CalcChecksum(file);
            if (!String.IsNullOrEmpty(checksum))
            {
                var checksumFile = FormatChecksumFilename(file);
                try
                {
                    File.WriteAllText(checksumFile, checksum);
                }
                catch (Exception ex)
                {
                    _log.ErrorFormat("Error creating checksum file '{0}'.\nException:\n{1}", checksumFile, ex);
                }

                return checksumFile;
            }

            return null;
        }

        public static bool CompareFileWithChecksum(string file, string expectedChecksum, bool alreadyChecksumFile, bool verifyOriginalFileExists)
        {
            // When alreadyChecksumFile is true, this existence check applies to the path as
            // passed, which is the .checksum file, not the original.
            if (verifyOriginalFileExists && !File.Exists(file))
            { return false; }

            var checksumFile = file;

            if (!alreadyChecksumFile)
            {
                checksumFile = FormatChecksumFilename(file);
            }
            else
            {
                file = UnformatChecksumFilename(checksumFile);
            }

            // Example: for a.bin with no a.bin.checksum, the checksum file is created from a.bin
            // now. If hashing fails the path becomes null, File.Exists returns false, and the
            // method returns false.
            if (File.Exists(file) && !File.Exists(checksumFile))
            { checksumFile = CreateChecksumFile(file); }

            // compare if both exists (after converting addon)
            // if only the original file exists, then it will return false as there is no way to compare.
            if (File.Exists(checksumFile))
            {
                var fileChecksum = ReadChecksumFile(checksumFile);
                // Ordinal, case-sensitive comparison of the whole file text, so the expected value
                // must use the same uppercase hex form and the stored text must have no extra
                // whitespace.
                return String.Equals(expectedChecksum, fileChecksum);
            }

            return false;
        }

        // returns null if could not read checksum, or string.Empty if file is empty
        public static string ReadChecksumFile(string checksumFilePath)
        {
            try
            { return File.ReadAllText(checksumFilePath); }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error reading checksum from file '{0}'.\nException: {1}", checksumFilePath, ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the digest as uppercase hex built byte by byte with format "X", or an empty
        /// string if the file cannot be opened or read.
        /// </summary>
        private static string CalcChecksum(string file)
        {
            try
            {
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var md5 = MD5.Create();
                    var md5Result = md5.ComputeHash(stream);
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in md5Result) { sb.Append(b.ToString("X")); }
                    return sb.ToString();
                }
            }
            catch (Exception ex)
            { _log.ErrorFormat("Error calculating checksum for file '{0}'.\nException:\n{1}", file, ex); }

            return string.Empty;
        }
    }
}
