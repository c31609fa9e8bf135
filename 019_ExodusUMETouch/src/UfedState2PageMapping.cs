/*
 * Registers the screens for the extraction workflow. The aliases at the top make
 * StateSelectFamily, StateInitOptionalModules and StateSelectContentTypes resolve to the
 * extraction-specific state types. Dump, SIM extraction, SIM cloning, backup and tool runs all
 * share the transfer page.
 */
using Exodus.Core.States;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Diagnostics;
using Exodus.Core.States.InitializationStates;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ufed;
using Exodus.UMETouch.Pages;
using Exodus.UMETouch.Pages.Connection;
using Exodus.UMETouch.Pages.Diagnostics;
using Exodus.UMETouch.Pages.InitializationStates;
using Exodus.UMETouch.Pages.States.Operations;
using Exodus.UMETouch.Pages.UserManagement;
using Exodus.UMETouch.Pages.UFED;
using Setup = Exodus.UMETouch.Pages.Setup;

using StateSelectFamily = Exodus.Core.States.Ufed.SelectDevice.StateSelectFamily;
using StateInitOptionalModules = Exodus.Core.States.Ufed.StateInitOptionalModules;
using StateSelectContentTypes = Exodus.Core.States.Ufed.StateSelectContentTypes;

namespace Exodus.UMETouch
{
    public class UfedState2PageMapping: State2PageMapping
    {
        public UfedState2PageMapping()
        {
            // page mapping
            MapStateToPage(typeof (StateHubDisconnectedOnApplicationStartup), typeof (PageReconnectHub));
            MapStateToPage(typeof (StateRestartTheApplication), typeof (PageRestartTheApplication));
            MapStateToPage(typeof (StateInitSwUpdateModules), typeof (PageInitSwUpdateModules));
            MapStateToPage(typeof (StateInitCoreModules), typeof (PageInitCoreModules));
            MapStateToPage(typeof(StateInitOptionalModules), typeof(PageInitOptionalModules));
            // Here the transfer type state opens the extraction type page, not the transfer type
            // page used by the backup workflow.
            MapStateToPage(typeof (StateSelectTransferType), typeof (Setup.PageSelectExtractionType));
            MapStateToPage(typeof (StateSelectOperator), typeof (PageSelectOperator));
            MapStateToPage(typeof(StateSelectFamily), typeof(PageSelectFamily));
            MapStateToPage(typeof(StateSelectModel), typeof(PageSelectModel));
            MapStateToPage(typeof(StateSelectSubModel), typeof(PageSelectSubModel));
            MapStateToPage(typeof(StateSelectRecentlyUsedModel), typeof(PageSelectModel));
            MapStateToPage(typeof(StateSelectCustomListModel), typeof(PageSelectModel));
            // The fully qualified name picks the extraction link state; StateSelectMemory below is
            // qualified the same way.
            MapStateToPage(typeof (Exodus.Core.States.Ufed.StateSelectLink), typeof (PageSelectLink));
            MapStateToPage(typeof (StateSelectImplementator), typeof (PageSelectImplementator));
            MapStateToPage(typeof (StateSelectContentTypes), typeof (PageSelectContentType));
            MapStateToPage(typeof (StateAutodetectModel), typeof (PageAutodetect));
            MapStateToPage(typeof (StateSelectPhoneDataLocation), typeof (PageSelectPhoneDataLocation));
            MapStateToPage(typeof (StateConnect), typeof (PageConnection));
            MapStateToPage(typeof (StateDoDump), typeof (PageTransfer));
            MapStateToPage(typeof (StateDoExtractSim), typeof (PageTransfer));
            MapStateToPage(typeof (StateDoSimCloning), typeof (PageTransfer));
            MapStateToPage(typeof (Exodus.Core.States.Operations.StateDoBackup), typeof (PageTransfer));
            MapStateToPage(typeof (StateProvideImei), typeof (PageProvideImei));
            MapStateToPage(typeof (StateFinished), typeof (PageFinished));
            MapStateToPage(typeof (StateUserNotAuthenticated), typeof (PageLogin));

            // External extraction support, tool selection and running a tool. Only the tool run
            // uses the transfer page.
            MapStateToPage(typeof (StateExtractSupportedExternal), typeof (PageExtractSupportedExternal));
            MapStateToPage(typeof (StateSelectTool), typeof (PageSelectTool));
            MapStateToPage(typeof (StateDoTool), typeof (PageTransfer));

            MapStateToPage(typeof (Exodus.Core.States.Ufed.StateSelectMemory), typeof (PageSelectMemory));

            MapStateToPage(typeof (StateRequireHub), typeof (PageRequireHub));

            MapStateToPage(typeof(StateSelectTargetPath), typeof(PageSelectTargetPath));
        }
    }
}
