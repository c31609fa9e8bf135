/*
 * Registers the screens for the backup and transfer workflow. Each state type is mapped once, but
 * pages are shared. Backup, restore, copy, phone-to-phone, content install, wipe, maintenance and
 * diagnostics runs all use one transfer page. The recently used and custom-list model selections
 * reuse the model selection page. Mapping a state that is already listed throws at construction.
 */
using Exodus.Core.States;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Diagnostics;
using Exodus.Core.States.InitializationStates;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume.SelectDevice;
using Exodus.UMETouch.Pages;
using Exodus.UMETouch.Pages.Connection;
using Exodus.UMETouch.Pages.Diagnostics;
using Exodus.UMETouch.Pages.InitializationStates;
using Exodus.UMETouch.Pages.States.Operations;
using Exodus.UMETouch.Pages.UserManagement;
using Setup = Exodus.UMETouch.Pages.Setup;

namespace Exodus.UMETouch
{
    public class UmeState2PageMapping: State2PageMapping
    {
        public UmeState2PageMapping()
        {
            // page mapping
            MapStateToPage(typeof (StateHubDisconnectedOnApplicationStartup), typeof (PageReconnectHub));
            MapStateToPage(typeof (StateRestartTheApplication), typeof (PageRestartTheApplication));
            MapStateToPage(typeof (StateUserNotAuthenticated), typeof (PageLogin));
            MapStateToPage(typeof (StateInitSwUpdateModules), typeof (PageInitSwUpdateModules));
            MapStateToPage(typeof (StateInitCoreModules), typeof (PageInitCoreModules));
            MapStateToPage(typeof (StateInitOptionalModules), typeof (PageInitOptionalModules));
            // The Setup alias picks the transfer type page from the setup pages namespace.
            MapStateToPage(typeof (StateSelectTransferType), typeof (Setup.PageSelectTransferType));
            MapStateToPage(typeof (StateSelectOperator), typeof (PageSelectOperator));
            MapStateToPage(typeof(StateSelectFamily), typeof(PageSelectFamily));
            MapStateToPage(typeof(StateSelectModel), typeof(PageSelectModel));
            MapStateToPage(typeof(StateSelectSubModel), typeof(PageSelectSubModel));
            MapStateToPage(typeof(StateSelectRecentlyUsedModel), typeof(PageSelectModel));
            MapStateToPage(typeof(StateSelectCustomListModel), typeof(PageSelectModel));
            MapStateToPage(typeof (StateSelectLink), typeof (PageSelectLink));
            MapStateToPage(typeof (StateSelectContentTypes), typeof (PageSelectContentType));
            MapStateToPage(typeof (StateAutodetectModel), typeof (PageAutodetect));
            MapStateToPage(typeof (StateSelectContentPacks), typeof (Setup.PageSelectContentPacks));
            MapStateToPage(typeof (StateSelectPhoneDataLocation), typeof (PageSelectPhoneDataLocation));
            MapStateToPage(typeof (StateConnect), typeof (PageConnection));
            MapStateToPage(typeof (StateConnectTargetOnly), typeof (PageTargetOnlyConnection));
            MapStateToPage(typeof (StateConnectBlueToothOnly), typeof (PageBlueToothOnlyConnection));
            MapStateToPage(typeof (StateConnectAllButBluetooth), typeof (PageAllButBluetoothConnection));
            // Unlike the Type overload, the generic overload checks at compile time that the state
            // derives from StateWithUi and the page from UIPageBase.
            MapStateToPage<StateEvaluateLinkType, PageEvaluateLinkType>();
            MapStateToPage(typeof (StateContinueAfterBackupFailed), typeof (PageContinueAfterBackupFailed));
            // StateDoBackup, StateDoRestore and StateDoCopy exist in both the Operations and
            // Diagnostics namespaces. The full names keep them as separate keys that both lead to
            // the transfer page.
            MapStateToPage(typeof (Exodus.Core.States.Operations.StateDoBackup), typeof (PageTransfer));
            MapStateToPage(typeof (Exodus.Core.States.Diagnostics.StateDoBackup), typeof (PageTransfer));
            MapStateToPage(typeof (StateProvideImei), typeof (PageProvideImei));
            MapStateToPage(typeof (Exodus.Core.States.Operations.StateDoRestore), typeof (PageTransfer));
            MapStateToPage(typeof (Exodus.Core.States.Diagnostics.StateDoRestore), typeof (PageTransfer));
            MapStateToPage(typeof (StateDoPhoneToPhone), typeof (PageTransfer));
            MapStateToPage(typeof (StateDoInstallContent), typeof (PageTransfer));
            // Flashing has its own page. A failed device modification reuses the flash failure
            // page.
            MapStateToPage(typeof (StateDoFlash), typeof (PageFlash));
            MapStateToPage(typeof (Exodus.Core.States.Operations.StateDoCopy), typeof (PageTransfer));
            MapStateToPage(typeof (Exodus.Core.States.Diagnostics.StateDoCopy), typeof (PageTransfer));
            MapStateToPage(typeof (StateContinueAfterModifyDeviceFailed), typeof (PageContinueAfterFlashFailed));
            MapStateToPage(typeof (StateFinished), typeof (PageFinished));
            MapStateToPage(typeof (StateVerifyContentAvailability), typeof (Setup.PageVerifyContentAvailability));
            MapStateToPage(typeof (StateSMSInstallation), typeof (PageSMSInstallation));
            MapStateToPage(typeof (StateSelectPrefix), typeof (PageSelectPrefix));
            MapStateToPage(typeof (StateSelectMaintenanceType), typeof (PageSelectMaintenanceType));
            MapStateToPage(typeof (StateDoPhoneMaintenance), typeof (PageTransfer));
            MapStateToPage(typeof (StateDoPhoneWipe), typeof (PageTransfer));
            MapStateToPage(typeof (StateSelectMemory), typeof (PageSelectMemory));
            MapStateToPage(typeof (StateDiagnosticsGetRequest2), typeof (PageDiagnosticsGetRequest));
            MapStateToPage(typeof (StateDiagnosticsUserInteraction), typeof (PageDiagnosticsUserInteraction));
            // Automatic diagnostic actions and diagnostic cleanup also show their progress on the
            // transfer page.
            MapStateToPage(typeof (StateRunAutomaticActions2), typeof (PageTransfer));
            MapStateToPage(typeof (StateCleanDiagnostics), typeof (PageTransfer));
            MapStateToPage(typeof (StateCheckIfPackageUpdated), typeof (PageCheckIfPackageUpdated));
            MapStateToPage(typeof (StateContinueAfterRestoreToPhoneFailed), typeof (PageContinueAfterRestoreToPhoneFailed));
            MapStateToPage(typeof (StateDoBuyback), typeof (PageDoBuyback));

            // Stand-alone link selection, wipe decisions and timed content types get their own
            // pages. Direct flashing goes to the transfer page, not the flash page.
            MapStateToPage(typeof(StateSelectLinkStandAlone), typeof(PageSelectLinkStandAlone));
            MapStateToPage(typeof(StateWipeDecisions), typeof(Setup.PageWipeDecisions));
            MapStateToPage(typeof (StateSelectTimedContentTypes), typeof (PageSelectTimedContentType));
            MapStateToPage(typeof(StateDirectFlash), typeof(PageTransfer));

        }
    }
}
