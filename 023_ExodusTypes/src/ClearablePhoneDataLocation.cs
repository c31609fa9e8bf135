/*
 * Empties a data location's directory tree, optionally keeping the top folder and optionally
 * overwriting every file with 0xFF bytes before removing it. ClearDataLocation first skips a
 * missing path or a drive root. TryDeleteDirectoryContent then removes the files, recurses into
 * subdirectories and confirms the folder is empty before deleting it. Each file is removed through
 * the static SafeDeleteFunc delegate, which must be assigned before any clearing runs. Failures
 * are logged and reported as false rather than thrown, apart from the Trace.Assert on an empty
 * path.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;

namespace Exodus.Types
{
    public abstract class ClearablePhoneDataLocation : PhoneDataLocation
    {
        /// <summary>
        /// Shared by all instances. If it is null when a file is reached, the call throws inside
        /// TryDeleteFiles, is caught there, and the whole clear reports failure.
        /// </summary>
        public static Action<string> SafeDeleteFunc;

        public ClearablePhoneDataLocation(InstanceNamingType namingType)
            : base(namingType)
        {

        }

        protected void ClearDataLocation(String path, Boolean keepRootFolder)
        {
            ClearDataLocation(path, keepRootFolder, false);
        }

        /// <summary>
        /// Does not throw when deletion fails. It logs the outcome and, if the folder still exists,
        /// logs how many files remain anywhere below it.
        /// </summary>
        protected void ClearDataLocation(String path, Boolean keepRootFolder, Boolean overwriteWithOnesBeforeDelete)
        {
            Trace.Assert(String.IsNullOrEmpty(path) == false, "Path is  null or empty");

            if (!Directory.Exists(path))
            {
                PhoneDataLocation._log.InfoFormat("path {0} doesn't exist. Nothing to delete", path);
                return;
            }

            // Refuses a drive root: for "C:\" GetPathRoot returns "C:\" itself, so the two match
            // and nothing is touched.
            if (path == System.IO.Path.GetPathRoot(path))
            {
                PhoneDataLocation._log.InfoFormat("ClearDataLocation was cancelled since attempt was made to delete a drive root ( {0} )", path);
                return;
            }

            PhoneDataLocation._log.InfoFormat("{0} is trying to clear data at: {1}", this.GetType().Name, path);
            PhoneDataLocation._log.InfoFormat("root folder will {0} be kept", keepRootFolder ? "" : "not");
            if (TryDeleteDirectoryContent(new DirectoryInfo(path), keepRootFolder, overwriteWithOnesBeforeDelete))
            {
                PhoneDataLocation._log.Info("Data location deleted successfully");
            }
            else
            {
                PhoneDataLocation._log.Error("ClearDataLocation failed to delete " + path);
				if (Directory.Exists(path)) {
					try {
						PhoneDataLocation._log.InfoFormat("Number of undeleted files in all sub directories: {0}", Directory.GetFiles(path, "*.*", SearchOption.AllDirectories).Length);
					} catch (Exception ex) {
						PhoneDataLocation._log.Error(ex);
					}
				}
            }
        }

        /// <summary>
        /// Clears Path, which is RootPath joined with the instance folder, keeping that folder and
        /// overwriting file contents first.
        /// </summary>
        public override void ClearDataLocation()
        {
            ClearDataLocation(base.Path, true, true);
        }

        private bool TryDeleteDirectoryContent(DirectoryInfo dir, Boolean keepRootDirectory)
        {
            return TryDeleteDirectoryContent(dir, keepRootDirectory, false);
        }

        /// <summary>
        /// Files go first, then each subdirectory is cleared and removed recursively, and only then
        /// is this folder checked and possibly deleted.
        /// </summary>
        private bool TryDeleteDirectoryContent(DirectoryInfo dir, Boolean keepRootDirectory, Boolean overwriteWithOnesBeforeDelete)
        {
            if (!dir.Exists)
            {
                PhoneDataLocation._log.InfoFormat("Directory {0} doen't exist", dir.FullName);
                return false;
            }

            // delete files and sub directories
            if (!TryDeleteFiles(dir, overwriteWithOnesBeforeDelete))
            {
                return false;
            }
            if (!TryDeleteSubDirectories(dir, overwriteWithOnesBeforeDelete))
            {
                return false;
            }

            // after deleting sub dirs and files we must verify
            // all has been deleted, otherwise it will fail
            Boolean empty = (dir.GetFiles().Length + dir.GetDirectories().Length) == 0;

            if (empty == false)
            {
                PhoneDataLocation._log.ErrorFormat("Can't delete folder {0} because it's not empty.", dir.FullName);
                return false;
            }

            // delete root
            if (keepRootDirectory == false)
            {
                try
                {
                    dir.Delete();
                    return(true);
                }
                catch (Exception ex)
                {
                    PhoneDataLocation._log.Error(String.Format("Failed to delete root directory {0}.", dir.FullName), ex);
                    return(false);
                }
            }
            return(true);
        }

        private bool TryDeleteSubDirectories(DirectoryInfo dir)
        {
            return TryDeleteSubDirectories(dir, false);
        }

        private bool TryDeleteSubDirectories(DirectoryInfo dir, Boolean overwriteWithOnesBeforeDelete)
        {
            try
            {
                DirectoryInfo[] dirs = dir.GetDirectories();
                if (dirs.Length > 0)
                {
                    foreach (DirectoryInfo subdir in dirs)
                    {
                        // The child's result is not examined here. Anything a child leaves behind
                        // keeps dir non-empty, and the emptiness check in
                        // TryDeleteDirectoryContent turns that into false.
                        this.TryDeleteDirectoryContent(subdir, false, overwriteWithOnesBeforeDelete);
                    }
                }

                return(true);
            }
            catch (Exception ex)
            {
                PhoneDataLocation._log.Error("Failed to delete sub directories of " + dir.FullName, ex);
                return(false);
            }
        }

        private bool TryDeleteFiles(DirectoryInfo dir)
        {
            return TryDeleteFiles(dir, false);
        }

        /// <summary>
        /// Stops at the first file that throws and leaves the remaining files in place; the caller
        /// then sees false.
        /// </summary>
        private bool TryDeleteFiles(DirectoryInfo dir, Boolean overwriteWithOnesBeforeDelete)
        {
            try
            {
                FileInfo[] files = dir.GetFiles();
                foreach (var file in files)
                {
                    if (overwriteWithOnesBeforeDelete)
                    {
                        OverwriteWithOnes(file);
                        PhoneDataLocation._log.DebugFormat("Overwritten the \"{0}\" file with {1} 1's.", file.FullName, file.Length);
                    }
                    ClearablePhoneDataLocation.SafeDeleteFunc(file.FullName);
                }

                return(true);
            }
            catch (Exception ex)
            {
                PhoneDataLocation._log.Error("Failed to delete files from " + dir.Name, ex);
                return(false);
            }
        }

        /// <summary>
        /// Writes 0xFF over the whole file in chunks of at most 1 MiB, flushing to disk after each
        /// chunk. For a 2,621,440-byte file it writes 1,048,576, then 1,048,576, then the remaining
        /// 524,288. The next pass finds 0 left, sets the chunk to 0, and the loop ends. A
        /// zero-length file exits on the first pass without writing.
        /// </summary>
        private static void OverwriteWithOnes(FileInfo file)
        {
            long fileLength = file.Length;
            long bytesWritten = 0;
            long bytesLeftToWrite = fileLength;
            const int MEGABYTE_IN_BYTES = 1 << 20;

            PhoneDataLocation._log.InfoFormat("OverwriteWithOnes() - file.Length: {0}", file.Length);
            int maxBytesPerWrite = MEGABYTE_IN_BYTES;
            byte[] all_ones = GetTheOnes(maxBytesPerWrite);
            PhoneDataLocation._log.InfoFormat("OverwriteWithOnes() - maxBytesPerWrite: {0}", MEGABYTE_IN_BYTES);

            // OpenWrite does not truncate, so the file keeps its length and only its existing
            // bytes are replaced.
            using (FileStream fs = file.OpenWrite())
            {
                fs.Seek(0, SeekOrigin.Begin);
                do
                {
                    bytesLeftToWrite = (fileLength - bytesWritten);
                    if (bytesLeftToWrite < MEGABYTE_IN_BYTES)
                    {
                        maxBytesPerWrite = (int)bytesLeftToWrite;
                        PhoneDataLocation._log.InfoFormat("OverwriteWithOnes() - bytesLeftToWrite: {0}", bytesLeftToWrite);
                    }

                    if (maxBytesPerWrite > 0)
                    {
                        fs.Write(all_ones, 0, maxBytesPerWrite);
                        // Flush(true) also asks the OS to write its buffers to the device, so each
                        // chunk reaches storage rather than staying cached.
                        fs.Flush(true);
                    }

                    bytesWritten += maxBytesPerWrite;
                } while (maxBytesPerWrite > 0); // until we'll write all the file
                PhoneDataLocation._log.InfoFormat("OverwriteWithOnes() - Done writing file: {0}", file.Name);
            }    
        }

        /// <summary>
        /// Builds the 1 MiB buffer once per file; every write takes a prefix of it.
        /// </summary>
        private static byte[] GetTheOnes(long length)
        {
            byte[] all_ones = new byte[length];
            for (int i = 0; i < length; i++)
            {
                all_ones[i] = 0xFF; // 255
            }

            return all_ones;
        }
    }
}
