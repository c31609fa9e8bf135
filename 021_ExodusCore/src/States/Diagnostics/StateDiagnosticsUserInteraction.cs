/*
 * State that shows a diagnostics interaction to the user and waits for the UI to report its
 * outcome. The interaction, the result sink, the skip check and the status sink are supplied as
 * delegates by whoever builds the state. On entry it either fires Done at once or blocks leaving.
 * Leaving stays blocked until the UI calls OnDone, OnFailed, OnAbort or OnTimeout, each of which
 * re-enables leaving and fires a trigger.
 */
using System;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;

namespace Exodus.Core.States.Diagnostics
{
    public class StateDiagnosticsUserInteraction : StateWithUi
    {
        private readonly Func<InteractionBase> _getInteraction;
        private readonly Action<InteractionResultBase> _setResult;
        private readonly Func<bool> _skipInteraction;
        private readonly Action<BPNodeResultStatusEnum> _setBpNodeResultStatus;

        public static readonly Trigger Done = new Trigger("StateDiagnosticsUserInteraction.Done");
        public static readonly Trigger Failed = new Trigger("StateDiagnosticsUserInteraction.Failed");
        public static readonly Trigger Abort = new Trigger("StateDiagnosticsUserInteraction.Abort");

        public StateDiagnosticsUserInteraction(StateConstructionData stateConstructionData,
            Func<InteractionBase> getInteraction,
            Action<InteractionResultBase> setResult,
            Func<bool> skipInteraction,
            Action<BPNodeResultStatusEnum> setBpNodeResultStatus)
            : base(stateConstructionData)
        {
            this._getInteraction = getInteraction;
            this._setResult = setResult;
            this._skipInteraction = skipInteraction;
            this._setBpNodeResultStatus = setBpNodeResultStatus;
        }
        
        public override void OnStateEntry()
        {
            base.OnStateEntry();

            // Both delegates are evaluated on every entry, and on this early path no result status
            // is recorded.
            if (this._getInteraction() == null || this._skipInteraction())
            {
                SetNotRequiresUiAndFire(Done);
                return;
            }

            CanLeave = false;
        }

        /// <summary>
        /// Calls the delegate on each read, so it can return a different object from the one
        /// checked at entry.
        /// </summary>
        public InteractionBase Interaction
        {
            get
            {
                return this._getInteraction();
            }
        }

        public TransferType TransferType
        {
            get
            {
                return Context.TransferSetup.TransferType;
            }
        }

        public void SetResult(InteractionResultBase result)
        {
            this._setResult(result);
        }

        private void CleanStateAndFire(Trigger trigger)
        {
            CanLeave = true;
            Fire(trigger);
        }

        public void OnDone()
        {
            this._setBpNodeResultStatus(BPNodeResultStatusEnum.Done);
            CleanStateAndFire(Done);
        }

        public void OnFailed()
        {
            CleanStateAndFire(Failed);
        }

        public void OnAbort()
        {
            CleanStateAndFire(Abort);
        }

        /// <summary>
        /// Records the Timeout status and then reuses the Failed path, so the Failed trigger fires.
        /// OnFailed and OnAbort called on their own record no status.
        /// </summary>
        public void OnTimeout()
        {
            this._setBpNodeResultStatus(BPNodeResultStatusEnum.Timeout);
            OnFailed();
        }
    }
}
