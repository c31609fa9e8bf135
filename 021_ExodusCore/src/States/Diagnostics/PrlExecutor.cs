using System.Collections.Generic;
using Exodus.Core.Helpers;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;

namespace Exodus.Core.States.Diagnostics
{
    /// <summary>
    /// Content executor for the SetPrl operation. It reads the file id parameter and passes the PRL
    /// file's full path unchanged.
    /// </summary>
    public class PrlExecutor : ExecutorWithContent<ContentPackPRLFile>
    {
        public PrlExecutor(IDiagnosticsPhoneManager diagnosticsPhoneManager) : base(diagnosticsPhoneManager, DiagnosticsContract.SetPrl.Id, DiagnosticsContract.SetPrl.In.FileId)
        {
        }

        protected override string GetContentFilePath(ContentPackPRLFile contentFile)
        {
            return contentFile.FullPath;
        }

        protected override Dictionary<string, ContentPackPRLFile> GetStorage()
        {
            return ContentPackHelper.PRLFiles;
        }
    }
}
