/*
 * UFED variant of the optional-module step that checks forensic.ini for custom report fields. It
 * then ends initialization without the store association check, because its callback override
 * fires OptionalModulesInitialized directly.
 */
using Exodus.Core.Configuration;
using Exodus.Core.States.InitializationStates;
using System;

namespace Exodus.Core.States.Ufed
{
    
    public class StateInitOptionalModules : InitializationStates.StateInitOptionalModules
    {
       public StateInitOptionalModules(StateConstructionData stateConstructionData) : base(stateConstructionData) { }
       
       protected override void ValidateReportCustomFieldsResources()
       {
           var settings = Context.Settings;

            // Validate that forensic.ini is ok, and inform user if it was recovered
            if (!settings.AllowFeature_CustomReportFields || ReportCustomFields.ValidateForensicIni(Exodus.Core.Configuration.SharedAppData.ProgramPaths.ExodusAppDataPath))
            {
                ReportCustomFieldsRecovery_Callback();
                return;
            }

            // forensic.ini is FUBAR.
            bool wasRecovered;
            wasRecovered = ReportCustomFields.TryRecoverForensicIni(Exodus.Core.Configuration.SharedAppData.ProgramPaths.ExodusAppDataPath);

            // Status is Recovered only when recovery reports success and a second validation
            // passes. Either way the user is notified with the callback, and the trigger fires
            // only if a handler calls it.
            var status = RecoveryStatus.RecoveryFailed;

            if (wasRecovered && ReportCustomFields.ValidateForensicIni(Exodus.Core.Configuration.SharedAppData.ProgramPaths.ExodusAppDataPath))
            {
                status = RecoveryStatus.Recovered;
            }

            OnReportCustomFieldsUserNotification(status, new Action(ReportCustomFieldsRecovery_Callback));
       }

        protected override void ReportCustomFieldsRecovery_Callback()
        {
            Fire(OptionalModulesInitialized);
        }
    }
}
