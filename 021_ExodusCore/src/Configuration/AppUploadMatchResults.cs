using System.Collections.Generic;

namespace Exodus.Core.Configuration
{
    /// <summary>
    /// Result of matching an application for upload
    /// </summary>
    public struct AppUploadMatchResults
    {
        public string price;
        public IDictionary<string, string> filesByRole;
    }
}
