/*
 * Reads the local phone data settings and validates a folder before it is stored as the local
 * backup path. Setting LocalPath calls CheckFolder first, so the settings are changed and saved
 * only when the folder passes every check. When a check fails, the exception reaches the caller
 * and the stored path stays as it was. CheckFolder signals failures with ApplicationException,
 * ArgumentNullException, or LocalPathException carrying an Error code.
 */
namespace Exodus.Core
{
    using System;
    using System.IO;

    public static class PhoneDataLocationConfiguration
    {
        private static Exodus.Core.Properties.Settings Settings
        {
            get
            {
                return Exodus.Core.Properties.Settings.Default;
            }
        }

        public static bool LocalAllowed
        {
            get
            {
                return Exodus.Core.Properties.Settings.Default.EnableLocalPhoneData;
            }
        }

        public static string LocalPath
        {
            get
            {
                return Exodus.Core.Properties.Settings.Default.LocalBackupPath;
            }
            set
            {
                // CheckFolder throws on any rejected folder, so the assignment and Save below run
                // only for accepted paths.
                CheckFolder(value);
                Exodus.Core.Properties.Settings.Default.LocalBackupPath = value;
                Exodus.Core.Properties.Settings.Default.Save();
            }
        }

        public class LocalPathException : Exception
        {
            /// <summary>
            /// Tells callers which check rejected the path; the message holds only the path itself.
            /// </summary>
            public Error Error { get; private set; }

            public LocalPathException(string path, Error error)
                : base(string.Format("Path = '{0}'", path))
            {
                this.Error = error;
            }
        }

        public enum Error
        {
            NotFixedAndNotNetwork,
            NotReady,
            NotWritable,
            DoesNotExist,
            InvalidPath,
            None
        }

        /// <summary>
        /// Returns true when the drive type is rejected, which makes CheckFolder throw
        /// NotFixedAndNotNetwork. Fixed, network and removable drives all return false and pass.
        /// </summary>
        private static bool CheckDriveType(DriveType driveType)
        {
            return driveType != DriveType.Fixed && driveType != DriveType.Network && driveType != DriveType.Removable;
        }

        public static void CheckFolder(string folderName)
        {
            // Throws the given exception when the condition is true. Every exception object below
            // is constructed before its condition is tested.
            Action<bool, Exception> action = (condition, exception) =>
            {
                if (condition) throw exception;
            };

            // The checks run in this order and the first failure wins; for example, with local
            // data disabled, even an empty path gives ApplicationException.
            action(!LocalAllowed, new ApplicationException("Local phone data is not allowed."));
            action(string.IsNullOrEmpty(folderName), new ArgumentNullException("LocalPath"));
            action(!Directory.Exists(folderName), new LocalPathException(folderName, Error.DoesNotExist));

            Uri uri;
            // An absolute UNC path such as \\server\share returns here, once it exists, and skips
            // the drive type, readiness and read-only checks.
            if (Uri.TryCreate(folderName, UriKind.Absolute, out uri) && uri.IsUnc) return;

            DriveInfo info = null;
            try
            {
                info = new DriveInfo(folderName);
            }
            catch (ArgumentException)
            {
                throw new LocalPathException(folderName, Error.InvalidPath);
            }

            action(CheckDriveType(info.DriveType), new LocalPathException(folderName, Error.NotFixedAndNotNetwork));
            action(!info.IsReady, new LocalPathException(folderName, Error.NotReady));
            // Checks the volume through info.Name, the drive root, rather than the folder itself.
            action(Zalvetor.Interop.NativeHelpers.IsVolumeReadOnly(info.Name), new LocalPathException(folderName, Error.NotWritable));
        }

    }
}
