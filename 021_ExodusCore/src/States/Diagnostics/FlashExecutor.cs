/*
 * Content executor for firmware files. It clears the shared phone-connection flag before the base
 * flow runs, and it passes the phone a folder rather than a single file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Exodus.Core.Helpers;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;

namespace Exodus.Core.States.Diagnostics
{
    public class FlashExecutor : ExecutorWithContent<ContentPackFirmwareFile>
    {
        private readonly IDiagnosticsPhoneManager _diagnosticsPhoneManager;
        public FlashExecutor(IDiagnosticsPhoneManager diagnosticsPhoneManager, long opCode, int contentParamKey):base(diagnosticsPhoneManager, opCode, contentParamKey)
        {
           _diagnosticsPhoneManager = diagnosticsPhoneManager;
        }

        public override BPNodeResultStatusEnum Execute(IList<Tuple<AtomicAction, AtomicActionResult>> actions)
        {
            // Same reset as in ExtendedCommonExecutor: finalization is skipped unless the flash
            // run marks the connection ready again.
            _diagnosticsPhoneManager.PhoneConnectionSucceeded = false;
            return base.Execute(actions);
        }

        protected override string GetContentFilePath(ContentPackFirmwareFile contentFile)
        {
            // Takes the firmware file's directory, passes it to GetFirstSubdir, and appends a
            // backslash so the phone receives a folder path.
            return ContentPackHelper.GetFirstSubdir(Path.GetDirectoryName(contentFile.FullPath)) + "\\";
        }

        protected override Dictionary<string, ContentPackFirmwareFile> GetStorage()
        {
            return ContentPackHelper.Firmwares;
        }
    }
}
