/*
 * Holds the path of a deactivation file, given at construction, and a confirmation file path that
 * is filled in later.
 */
using System;

namespace Exodus.Core
{
    public class LicenseDeactivationData
    {
        public LicenseDeactivationData(String deactivationFilePath)
        {
            DeactivationFilePath = deactivationFilePath;
        }

        public string DeactivationFilePath { get; set; }
        public string DeactivationConfirmationFilePath { get; set; }

    }
}
