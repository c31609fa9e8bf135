using System;
using System.Collections.Generic;

namespace Exodus.Core
{
    /// <summary>
    /// No licence file was found where the licence is fetched from.
    /// </summary>
    [Serializable]
    public class LicenseMissingException : Exception
    {
        public LicenseMissingException() : base("No license file was found.")
        { }
    }

    /// <summary>
    /// The fetched licence is not valid for this device.
    /// </summary>
    [Serializable]
    public class LicenseInvalidException : Exception
    {
        public LicenseInvalidException() : base("The license is invalid.")
        { }
    }

    /// <summary>
    /// More than one licence file was found; FilePaths lists them.
    /// </summary>
    [Serializable]
    public class TooManyLicenseFilesException : Exception
    {
        public TooManyLicenseFilesException(IEnumerable<string> filePaths) : base("More than one license file was found.")
        {
            FilePaths = new List<string>(filePaths);
        }

        public IList<string> FilePaths { get; private set; }
    }
}
