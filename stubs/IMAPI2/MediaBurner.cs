// Stand-in for IMAPI2.MediaBurner, the disc-burning wrapper over Windows' IMAPI2 COM interfaces
// (disc recorder, data format writer, file system image). There is no disc recorder here: no
// recorder drive is found, and detecting, burning or ejecting media fails with EDiscRecorderNotFound.
using System;
using IMAPI2.Interop;

namespace IMAPI2
{
    public delegate void BurnProgressUpdateHandler(BurnData burnData);

    public static class MediaBurner
    {
        public static event BurnProgressUpdateHandler OnBurnProgressUpdate;

        /// <summary>
        /// The drive path of the first disc recorder; null when there is none.
        /// </summary>
        public static string GetRecorderDrivePath()
        {
            return null;
        }

        public static void DetectMedia(bool requireBlankMedia)
        {
            throw NoRecorder();
        }

        public static void Burn(string sourceFolder, string clientName, string volumeName)
        {
            if (string.IsNullOrEmpty(sourceFolder))
            {
                throw new MediaBurnerException(Error.EBurnDirectoryNameIsEmpty);
            }
            if (!System.IO.Directory.Exists(sourceFolder))
            {
                throw new MediaBurnerException(Error.EBurnDirectoryNotExist);
            }
            throw NoRecorder();
        }

        public static void CancelWrite()
        {
        }

        public static void EjectMedia()
        {
            throw NoRecorder();
        }

        private static MediaBurnerException NoRecorder()
        {
            return new MediaBurnerException(Error.EDiscRecorderNotFound);
        }
    }

    public class MediaBurnerException : Exception
    {
        public MediaBurnerException(Error error)
            : base("Disc burning failed: " + error)
        {
            Error = error;
        }

        public Error Error { get; private set; }
    }

    /// <summary>
    /// The wrapper's own errors and the IMAPI2 result codes it passes on.
    /// </summary>
    public enum Error
    {
        ERROR_NONE,
        EGeneralError,
        ECanceledByUser,
        EBurnDirectoryNameIsEmpty,
        EBurnDirectoryNotExist,
        EBurnFileNameIsEmpty,
        EBurnFileNotExist,
        EDiscRecorderNotFound,
        EDiscRecorderInitError,
        EMediumSatusEmpty,
        EMediumSatusBusy,
        EMediumSatusUnsupported,
        EMediumSatusNotEmpty,
        EMediumSatusNoRoom,
        EBurningError,
        ERROR_NO_MEDIA,
        ERROR_MEDIA_UNSUPPORTED,
        ERROR_MEDIA_NOT_BLANK,
        ERROR_INSUFFICIENT_MEDIA_CAPACITY,
        ERROR_WRITE_FAILED
    }
}
