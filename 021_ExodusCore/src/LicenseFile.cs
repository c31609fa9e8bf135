using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Exodus.Connector;
using Exodus.Core.Helpers.PcIdUtils;
using Exodus.Core.Properties;
using Exodus.Types;
using Exodus.Types.License;
using log4net;
using static Exodus.Core.Configuration.SharedAppData;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Core
{
    /// <summary>
    /// provides interface to the license file
    /// </summary>
    internal class LicenseFile : LicenseBase
    {
        private const string LicenseFileFormat = "license{0}.dat";

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public LicenseFile()
        {
            LogDebug("LicenseFile() created");
        }

        protected override byte[] GetLicenseData()
        {
            LogDebug("LicenseFile.GetLicenseData() - enter");
            byte[] licenseBytesFileData = LoadLicense();
            return licenseBytesFileData;
        }

        private byte[] LoadLicense()
        {
            string filePath = LicenseFile.GetLicenseFilePath(DeviceIdProvider.Instance);
            LogDebug("look for file in path:" + filePath);
            byte[] file = null;
            if (File.Exists(filePath))
            {
                LogDebug("File found");
                file = File.ReadAllBytes(filePath);
                if (file.Length == 0)
                {
                    // log empty file
                    LogError("No data on file " + filePath);
                }
            }
            else
            {
                // log not found file
                LogError("Can't find license file at " + filePath);
            }
            return file;
        }

        private bool Exists()
        {
            return File.Exists(LicenseFile.GetLicenseFilePath());
        }

        public override Exodus.Types.LicenseStatusInfo GetLicenseStatusInfo()
        {
            if (!Exists() && !ShouldIgnoreLicenseCheck)
            {
                return new Exodus.Types.LicenseStatusInfo(LicenseStatus.DeviceIsNotLicensed, null, false);
            }

            return base.GetLicenseStatusInfo();
        }

        static internal string GetLicenseFilename()
        {
            return GetLicenseFilename(DeviceIdProvider.Instance);
        }

        static internal string GetLicenseFilename(IDeviceIdProvider deviceIDProvider)
        {
            string deviceIDAsString = deviceIDProvider.AsString;
            string licenseFilename = String.Format(LicenseFileFormat, deviceIDAsString);
            LicenseBase.LogDebug("license filename=" + licenseFilename);
            return licenseFilename;
        }

        static internal string GetLicenseFilePath()
        {
            return GetLicenseFilePath(DeviceIdProvider.Instance);
        }



        static internal string GetLicenseFilePath(IDeviceIdProvider deviceIDProvider)
        {
            string licenseFileName = LicenseFile.GetLicenseFilename(deviceIDProvider);
            return Path.Combine(LicenseDirectory.ToString(), licenseFileName);
        }



        static private string GetSerialFragment(string licenseFilePath)
        {
            string licenseFile = Path.GetFileNameWithoutExtension(licenseFilePath);
            licenseFile = licenseFile.Remove(0, "license".Length);
            return licenseFile;
        }

        public override string[] GetListOfValidSerials()
        {
            List<string> validSerials = new List<string>();
            if (LicenseDirectory.Exists)
            {
                FileInfo[] licenseFiles = LicenseDirectory.GetFiles("license*.dat", System.IO.SearchOption.TopDirectoryOnly);
                foreach (FileInfo licenseFile in licenseFiles)
                {
                    string serialFragment = LicenseFile.GetSerialFragment(licenseFile.FullName);
                    try
                    {
                        byte[] deviceIDData = DeviceIdProvider.IntStringToBytes(serialFragment);
                        deviceIDData = DeviceIdProvider.PadBytesLeft(deviceIDData, 4);
                        byte[] licencebytes;
                        try
                        {
                            licencebytes = File.ReadAllBytes(licenseFile.FullName);
                        }
                        catch (Exception)
                        {
                            // if this license file can't be read , move forward for the next license file
                            continue;
                        }


                        bool isValid = IsValidForSerial(licencebytes, deviceIDData, DeviceIDSourceEnum.PCStored);
                        if (isValid)
                        {
                            validSerials.Add(serialFragment);
                        }
                    }
                    catch (System.Exception)
                    {
                        // ignore any file with bad format
                    }
                }
            }

            return validSerials.ToArray();
        }

        protected override byte[] InnerDeactivate(LicenseDeactivationData deactivationData, IDeviceIdProvider deviceIdProvider)
        {
            if (!LicenseServiceHelper.VerifyFileLength(deactivationData.DeactivationFilePath, LicenseWrapper.LicenseLengthV5 * 2))
            {
                LicenseBase.LogError("Deactivation: Invalid file length.");
                throw new LicenseFileFormatException();
            }

            byte[] un_permuted = LicenseServiceHelper.ReadFile(deactivationData.DeactivationFilePath);
            // The deactivation data is permuted from the byte-level perspective, 
            // so this data, inacted inside the deactivation file itself needs to be un-permuted before
            // any checking is possible.
            var permuted = V4Licensing.PermuteBackDeactivationBytes(un_permuted);

            byte[] newLicenseBytes = new byte[LicenseWrapper.LicenseLengthV5];
            Array.Copy(permuted, 0, newLicenseBytes, 0, LicenseWrapper.LicenseLengthV5);
            byte[] oldLicenseSHA = new byte[LicenseWrapper.LicenseLengthV5];
            Array.Copy(permuted, LicenseWrapper.LicenseLengthV5, oldLicenseSHA, 0, LicenseWrapper.LicenseLengthV5);

            if (!LicenseServiceHelper.VerifyValidSHA512Ending(oldLicenseSHA))
            {
                LicenseBase.LogError("Deactivation: old computerID isn't properly signed.");
                throw new LicenseFileFormatException();
            }

            byte[] oldFullComputerID = new byte[13];
            Array.Copy(oldLicenseSHA, 0, oldFullComputerID, 0, 13);

            if (!V4Licensing.VerifyLicenseVersion(newLicenseBytes))
            {
                LicenseBase.LogError("Deactivation: license version isn't supported.");
                throw new LicenseFileFormatException();
            }


            if (!V4Licensing.VerifySignature(newLicenseBytes))
            {
                LicenseBase.LogError("Deactivation: new license isn't properly signed.");
                throw new LicenseFileFormatException();
            }

            // The full old computer ID is now un-permuted , so we can compare it against the current computer ID.
            // IMPORTANT - un permuting of the contained data CANNOT happen before checking the signatures !! , otherwise they will always fail.
            oldFullComputerID = LicenseRegistryUtilities.PermuteBackComputerID(oldFullComputerID);

            // Compare full computer ID
            byte[] fullComputerID = deviceIdProvider.AsBytes;
            if (!fullComputerID.SequenceEqual(oldFullComputerID))
            {
                LicenseBase.LogError("Deactivation: deactivation is not for this computer.");
                throw new LicenseDeviceIDMismatchException();
            }

            PersistentRandom persistentRandom = PersistentRandom.Load();
            var generatedPersistentRandom = persistentRandom.PersistentBytes;
            byte[] persistentRandomOldLicense = LicenseRegistryUtilities.GetHardwareIDFromLicense(newLicenseBytes);

            byte[] currentLicenseData = GetLicenseData();
            byte[] persistentRandomCurrentLicense = LicenseRegistryUtilities.GetHardwareIDFromLicense(currentLicenseData);
            if (!persistentRandomOldLicense.SequenceEqual(persistentRandomCurrentLicense))
            {
                LicenseBase.LogError("Deactivation: deactivation license isn't intended for current computer");
                throw new LicenseDeviceIDMismatchException();
            }

            // Now that we have passed all the checks. 

            // Create a new license manager buffer which contains the existing license , and the deactivation license.
            // Embed this license manager buffer into a new license buffer.
            byte[] licenseManagerBuffer = new byte[LicenseWrapper.LicenseLengthV5 * 2];
            Array.Copy(currentLicenseData, 0, licenseManagerBuffer, 0, LicenseWrapper.LicenseLengthV5);
            Array.Copy(newLicenseBytes, 0, licenseManagerBuffer, LicenseWrapper.LicenseLengthV5, LicenseWrapper.LicenseLengthV5);
            licenseManagerBuffer = V4Licensing.PermuteDeactivationBytes(licenseManagerBuffer);

            // Load the persistent random from the new license because that one should be indentical to the one in the current license.
            PersistentRandom.SaveToRegistry(LicenseRegistryUtilities.GetPersistentRandomFromLicense(newLicenseBytes));
            // And the device is loaded by this point. 
            // We need to refresh the cached device Id because the device ID has just changed
            DeviceIdProvider.ResetInstance();
            //Register the license in the new license buffer ... to the persistent folder. 
            LicenseFile.Write(newLicenseBytes, DeviceIdProvider.Instance);
            LicenseBase.LogDebug("Deactivation: finished");
            return licenseManagerBuffer;
        }

        public override void Dispose()
        {
            // Nothing to do here ...
        }

        public static bool Write(byte[] licenseData, IDeviceIdProvider deviceIdProvider)
        {
            string path = LicenseFile.GetLicenseFilePath(deviceIdProvider);

            try
            {
                File.WriteAllBytes(path, licenseData);
            }
            catch (System.Exception ex)
            {
                LicenseBase._logger.LogError("Error on writing license bytes to file. " + ex);
                return false;
            }

            try
            {
                // Give all users write access to the license file.
                SecurityUtilities.AddAccessWriteToAllUsersToFile(path);
            }
            catch (System.Exception ex)
            {
                LicenseBase._logger.LogError("Error on set license file security. " + ex);
                return false;
            }

            return true;
        }

        static private readonly DirectoryInfo LicenseDirectory = new DirectoryInfo(ProgramPaths.PathCommonPersistentFolder);
    }
}
