/*
 * Refurbishes a device by checking that it is ready in UEFI and then flashing the binary images
 * listed in a VPL file. Each image name is resolved against the folder that holds the VPL file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nokia.Antares.Activity;
using Nokia.Antares.Command;
using Nokia.Antares.Query;
using Nokia.Antares.Wp8.Adaptation;

namespace Nokia.Antares.Wp8.SwUpdate
{
    using Nokia.Antares.Contract;
    
    [Wp8Contract]
    public sealed class RefurbishActivity : Activity.Activity
    {
        [Dependency]
        internal IActionContext ActionContext = null;
        
        private readonly string vplPath;

        public RefurbishActivity(string vplPath)
        {
            this.vplPath = vplPath;
        }

        protected override void ExecuteCore()
        {
            this.ActionContext.Execute(new VerifyUefiReadyCommand(), CancellationToken);
            // The image list is read only after the readiness check, because this argument is
            // evaluated when this line starts.
            this.ActionContext.Execute(new FlashDeviceCommand(this.GetImageFilePaths()), CancellationToken);
        }

        private IEnumerable<string> GetImageFilePaths()
        {
            GetImageFilesFromVplFileQuery query = new GetImageFilesFromVplFileQuery(this.vplPath);
            this.ActionContext.Execute(query, CancellationToken);

            string directoryName = Directory.GetParent(this.vplPath).FullName;

            // The mapping is lazy and runs as the flash command enumerates: "C:\pkg\a.vpl" with
            // "x.bin" yields "C:\pkg\x.bin".
            return query.Result.Select(fileName => Path.Combine(directoryName, fileName));
        }
    }
}
