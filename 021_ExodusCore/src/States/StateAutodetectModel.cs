namespace Exodus.Core.States
{
    using System.Collections.Generic;
    using Zalvetor.Exodus.Devices;
    using Exodus.Types;

    /// <summary>
    /// Sub-state of device selection that waits for the connected phone to be detected and offers the models
    /// that fit it.
    /// </summary>
    public class StateAutodetectModel : SelectDeviceSubstateBase
    {
        /// <summary>
        /// Progress of the detection.
        /// </summary>
        public enum State
        {
            Idle,
            Detecting,
            DetectedFinished
        }

        public StateAutodetectModel(SelectDeviceSubstateBaseCreationData creationData)
            : base(creationData)
        {
        }

        public State AutodetectState { get; private set; }

        /// <summary>
        /// The models containers the detection found.
        /// </summary>
        public IList<IPhoneModelsContainer> DetectedModelsContainers
        {
            get { return AutoDetect.GetResults(Context.TransferSetup, Side); }
        }

        public bool PortsSwapped
        {
            get { return PnpManager.Instance.IsPortsAreSwapped; }
        }

        public void ChooseModelsContainer(IPhoneModelsContainer modelsContainer)
        {
            AutodetectPhone(modelsContainer);
        }

        protected override void OnSubstateEntry()
        {
            base.OnSubstateEntry();

            AutodetectState = DetectedModelsContainers != null ? State.DetectedFinished
                : AutoDetect.IsBusy(Side) ? State.Detecting
                : State.Idle;

            AutodetectProcessSubscriber.DetectingConnectedDevice += OnDetecting;
            AutodetectProcessSubscriber.SingleAutodetectFit += OnSingleDetected;
            AutodetectProcessSubscriber.SingleAutodetectUnfit += OnSingleUnfit;
            AutodetectProcessSubscriber.MultipleAutodetectFit += OnDetected;
            AutodetectProcessSubscriber.MultipleAutodetectUnfit += OnMultipleUnfit;
            AutodetectProcessSubscriber.AutodetectDeviceDisconnected += OnDisconnected;
        }

        protected override void OnSubstateExit()
        {
            AutodetectProcessSubscriber.DetectingConnectedDevice -= OnDetecting;
            AutodetectProcessSubscriber.SingleAutodetectFit -= OnSingleDetected;
            AutodetectProcessSubscriber.SingleAutodetectUnfit -= OnSingleUnfit;
            AutodetectProcessSubscriber.MultipleAutodetectFit -= OnDetected;
            AutodetectProcessSubscriber.MultipleAutodetectUnfit -= OnMultipleUnfit;
            AutodetectProcessSubscriber.AutodetectDeviceDisconnected -= OnDisconnected;
            base.OnSubstateExit();
        }

        private void OnDetecting()
        {
            AutodetectState = State.Detecting;
        }

        private void OnSingleDetected(IPhoneModelsContainer modelsContainer)
        {
            AutodetectState = State.DetectedFinished;
        }

        private void OnDetected(IList<IPhoneModelsContainer> modelsContainers)
        {
            AutodetectState = State.DetectedFinished;
        }

        private void OnSingleUnfit(UnfitReason reason, IPhoneModelsContainer modelsContainer)
        {
            AutodetectState = State.DetectedFinished;
        }

        private void OnMultipleUnfit(UnfitReason reason, IList<IPhoneModelsContainer> modelsContainers)
        {
            AutodetectState = State.DetectedFinished;
        }

        private void OnDisconnected()
        {
            AutodetectState = State.Idle;
        }
    }
}
