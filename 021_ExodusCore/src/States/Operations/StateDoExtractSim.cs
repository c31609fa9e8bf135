/*
 * Extracts the SIM by reusing the backup state whole, including its writer transfer and Mrv
 * finalization. The transfer runs only when the ExtractSIM license feature is available. The state
 * sets RestartAutodetect, reports ExtractSimCompleted and does not record the phone in the
 * recently used list.
 */
using Exodus.Connector;
using Exodus.Types;
using UsbUserMode;

namespace Exodus.Core.States.Operations
{
    public class StateDoExtractSim : StateDoBackup
    {
        #region ExtractSimCompleted trigger /////////////////////////////
        public static readonly Trigger ExtractSimCompleted =
            new Trigger("StateDoExtractSim.ExtractSimCompleted");
        #endregion

        public StateDoExtractSim(StateConstructionData stateConstructionData, bool showTarget)
            : base(stateConstructionData, showTarget)
        {
            RestartAutodetect = true;
        }

        #region State methods //////////////////////////////////////////////
        protected override bool DoTransfer()
        {      
	        // Without the license feature the writer is never called and false is returned, so
	        // nothing is transferred.
	        if ( LicenseHandler.Instance.IsFeatureAvailable( Feature.Feature_ExtractSIM ) )
	            return base.DoTransfer();

	        return false;
        }

        protected override Trigger GetExitTrigger()
        {
            return ExtractSimCompleted;
        }
        #endregion

        /// <summary>
        /// This empty override suppresses the recently-used entry.
        /// </summary>
        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
        }
    }
}
