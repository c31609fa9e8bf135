using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nokia.Antares.Activity;
using Nokia.Antares.Command;
using Nokia.Antares.Query;
using Nokia.Antares.Untestable;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.SwUpdate
{
    /// <summary>
    /// This activity provides functionality for flashing device when nothing was possible.
    /// Presumption is that UEFI is running, because this action can run from Software Update
    /// or Flash App. Otherwise flash won't be possible. If MCP is running we must reboot
    /// to Flash App first.
    /// </summary>
    [Wp8Contract]
    public sealed class RecoveryActivity : Activity.Activity
    {
	    [Dependency]
        internal IActionContext ActionContext;
        
		private readonly string vplPath;

		public RecoveryActivity(string vplPath)
	    {
		    this.vplPath = vplPath;
	    }

		protected override void ExecuteCore()
        {
            ActionContext.Execute(new DisableUefiTimeoutsCommand(), CancellationToken);
            ActionContext.Execute(new UefiRebootToFlashAppCommand(), CancellationToken);
            ActionContext.Execute(new SleepCommand(10000), CancellationToken);
            ActionContext.Execute(new FlashDeviceCommand(GetImageFilePaths()), CancellationToken);
        }

        private IEnumerable<string> GetImageFilePaths()
        {
	        var getImageFilesFromVplFileQuery = new GetImageFilesFromVplFileQuery(vplPath);

            ActionContext.Execute(getImageFilesFromVplFileQuery, CancellationToken);

            var directoryName = Directory.GetParent(vplPath).FullName;

			return from fileName in getImageFilesFromVplFileQuery.Result 
					select Path.Combine(directoryName, fileName);
        }
	}
}
