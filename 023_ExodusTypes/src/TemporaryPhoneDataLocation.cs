/*
 * A flushing location under a temporary root, either the system temp folder or an SD card drive,
 * with one GUID-named subfolder per instance. The Instance singleton creates its subfolder on
 * first access and publishes the full path in the EXODUS_TEMP environment variable. Clearing
 * empties the whole shared root, not only the instance folder.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using log4net;

namespace Exodus.Types
{
    public class TemporaryPhoneDataLocation : FlushingPhoneDataLocation
    {
        public static String SDCardDriveLetter { get; set; }

        /// <summary>
        /// Recomputed on every read and created if missing, so a change to SDCardDriveLetter moves
        /// the root; for example "E:\" gives "E:\UME_Touch_Backups".
        /// </summary>
        public override String RootPath
        {
            get
            {
                String tempFolderName = "UME_Touch_Backups";

                String rootPath = null;
                if (String.IsNullOrEmpty(TemporaryPhoneDataLocation.SDCardDriveLetter))
                {
                    rootPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), tempFolderName);
                }
                else
                {
                    // Case Sd card is specified, set RootPath to the root of SD card drive.
                    rootPath = System.IO.Path.Combine(TemporaryPhoneDataLocation.SDCardDriveLetter, tempFolderName);
                }

                Directory.CreateDirectory(rootPath);
                
                return rootPath;
            }
        }

        private static TemporaryPhoneDataLocation _singleTone;
        public static TemporaryPhoneDataLocation Instance
        {
            get
            {
                if (_singleTone == null)
                {
                    _singleTone = new TemporaryPhoneDataLocation();
                    _singleTone.CreateTempFolderUniqueForTransaction();
                }

                return _singleTone;
            }
        }

        /// <summary>
        /// The name must be set before Path is read, since Path joins it onto RootPath. Each call
        /// switches this instance to a new, empty folder.
        /// </summary>
        public void CreateTempFolderUniqueForTransaction()
        {
            InstanceFolderName = Guid.NewGuid().ToString("N");
            if (!Directory.Exists(Path))
            {
                Directory.CreateDirectory(Path);
            }
            // Set Environment variable with the temp path so that the users can use it inside their scripts (with envvar syntax) while not referring to it but "just" using it
            Environment.SetEnvironmentVariable("EXODUS_TEMP", Path);
        }

        protected TemporaryPhoneDataLocation()
            : base(InstanceNamingType.GuidFolderName)
        {

        }

        public override int GetIntID()
        {
            return (int)PhoneDataLocationType.Temporary;
        }

        /// <summary>
        /// Overwrites files with ones only when the root is not on the SD card.
        /// </summary>
        public override void ClearDataLocation()
        {
            ClearDataLocation(RootPath, true, !OnSdCard());
        }

        /// <summary>
        /// True when a drive letter is set and appears in RootPath. Because RootPath is built from
        /// that letter whenever one is set, this holds whenever the letter is set.
        /// </summary>
        private bool OnSdCard()
        {
            if(!string.IsNullOrEmpty(TemporaryPhoneDataLocation.SDCardDriveLetter) &&
               RootPath.Contains(TemporaryPhoneDataLocation.SDCardDriveLetter))
            {
                return(true);
            }

            return(false);
        }
    }
}
