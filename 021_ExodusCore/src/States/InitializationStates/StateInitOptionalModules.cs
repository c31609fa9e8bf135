/*
 * Runs the last step of start-up once the UI is connected: it may ask the user to accept an iOS
 * licence agreement, then runs a chain of checks that ends by firing OptionalModulesInitialized.
 * The chain goes ValidateReportCustomFieldsResources, ReportCustomFieldsRecovery_Callback,
 * ValidateStoreAssociation, UnitToStoreAssociation_Callback, and subclasses override the first two
 * links to add or cut steps. The UI takes part through the four events, each backed by a private
 * delegate that this class invokes.
 */
using Zalvetor.Exodus.Utilities;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Core.Properties;
using System;

namespace Exodus.Core.States.InitializationStates
{
    public class StateInitOptionalModules : StateWithUi
    {
        public static readonly Trigger OptionalModulesInitialized = new Trigger("StateInitOptionalModules.OptionalModulesInitialized");

        private Action<Action> m_UnitToStoreAssociationNotSet;
        private Action<RecoveryStatus, Action> m_ReportCustomFieldsUserNotification;
        private Func<bool> m_UserApprovedEULA;
        private Func<bool> m_UserConfirmedDecline;

        public event Action<Action> UnitToStoreAssociationNotSet { add { m_UnitToStoreAssociationNotSet += value; } remove { m_UnitToStoreAssociationNotSet -= value; } }
        public event Action<RecoveryStatus, Action> ReportCustomFieldsUserNotification { add { m_ReportCustomFieldsUserNotification += value; } remove { m_ReportCustomFieldsUserNotification -= value; } }
        public event Func<bool> UserApprovedEULA { add { m_UserApprovedEULA += value; } remove { m_UserApprovedEULA -= value; } }
        public event Func<bool> UserConfirmedDecline { add { m_UserConfirmedDecline += value; } remove { m_UserConfirmedDecline -= value; } }

        public StateInitOptionalModules(StateConstructionData stateConstructionData) : base(stateConstructionData) { }

        public override void AfterUIConnected()
        {
            base.AfterUIConnected();

            // The prompt loop finishes before the chain starts.
            DisplayiTunesEULAIfNeeded();
            ValidateReportCustomFieldsResources();
        }

        private void ValidateStoreAssociation()
        {
            // Any of these three conditions skips the prompt and continues at once; otherwise the
            // handler gets the callback, and initialization finishes only when the handler calls
            // it.
            if (UnitToShopMatchingHelper.ShopAlreadyAssigned || UnitToShopMatchingHelper.DontBugMeOptionSet || !UnitToShopMatchingHelper.Enabled)
            {
                // No registration required or don't bug me option turned on (Or matching helper settings)
                UnitToStoreAssociation_Callback();
                return;
            }
            m_UnitToStoreAssociationNotSet(UnitToStoreAssociation_Callback);
        }

        private void UnitToStoreAssociation_Callback()
        {
            Fire(OptionalModulesInitialized);
        }

        protected virtual void ValidateReportCustomFieldsResources()
        {
            ReportCustomFieldsRecovery_Callback();
        }

        protected virtual void ReportCustomFieldsRecovery_Callback()
        {
            ValidateStoreAssociation();
        }

        public void OnReportCustomFieldsUserNotification(RecoveryStatus status, Action Callback)
        {
            // With no subscriber nothing happens, so the callback is never called.
            if (m_ReportCustomFieldsUserNotification != null)
            {
                m_ReportCustomFieldsUserNotification(status, Callback);
            }
        }

        private void DisplayiTunesEULAIfNeeded()
        {
            bool iOSFeatureAvailable = (LicenseHandler.Instance != null && LicenseHandler.Instance.Valid()) && (Settings.Features.AppUpload.IsEnabled() || Settings.Features.Buyback.IsEnabled() || Settings.Features.Diagnostics.IsEnabled());
            bool showEULA = iOSFeatureAvailable && RegistrySettings.iOSEULAState == RegistrySettings.iOSEULAStateVal.NotDisplayed;

            // Repeats until the user accepts, or declines and confirms the decline; a decline that
            // is not confirmed shows the agreement again. Both delegates are called without a null
            // check, so handlers must be attached whenever a licensed feature makes this loop run.
            // A decline keeps the stored state at NotDisplayed, so the question returns the next
            // time this check runs.
            while (showEULA)
            {
                if (m_UserApprovedEULA())
                {
                    RegistrySettings.iOSEULAState = RegistrySettings.iOSEULAStateVal.Accepted;
                    PhoneFamilyHelper.CleanCache();                    
                    break;
                }
                showEULA = !m_UserConfirmedDecline();
            }
        }

        public enum RecoveryStatus
        {
            RecoveryFailed = 0,
            Recovered = 1
        }
    }
}
