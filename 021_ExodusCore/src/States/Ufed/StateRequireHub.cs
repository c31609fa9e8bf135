namespace Exodus.Core.States.Ufed
{
    /// <summary>
    /// Waits until the device adapter (the unit's hub hardware) is connected; with the adapter in place it moves on
    /// at once.
    /// </summary>
    public class StateRequireHub : StateWithUi
    {
        public static readonly Trigger HubConnected = new Trigger("StateRequireHub.HubConnected");

        public StateRequireHub(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        /// <summary>
        /// Whether the transfer of the context has to wait for the adapter: true while it is not connected.
        /// </summary>
        public static bool IsWaitForZalvetorHwConnect(IContext context)
        {
            return context.TransferSetup != null && !HardwareDescriptor.IsZalvetorHardwareConnected;
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            if (!IsWaitForZalvetorHwConnect(Context))
            {
                SetNotRequiresUiAndFire(HubConnected);
                return;
            }

            HardwareDescriptor.HardwareTypeChangedEvent += OnHardwareTypeChanged;
        }

        public override void OnStateExit()
        {
            HardwareDescriptor.HardwareTypeChangedEvent -= OnHardwareTypeChanged;
            base.OnStateExit();
        }

        private void OnHardwareTypeChanged()
        {
            if (StateEntered && !IsWaitForZalvetorHwConnect(Context))
            {
                Fire(HubConnected);
            }
        }
    }
}
