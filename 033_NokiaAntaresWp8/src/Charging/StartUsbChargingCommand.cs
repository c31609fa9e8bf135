namespace Nokia.Antares.Wp8.Charging
{
    using Nokia.Antares.Command;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.Charging;

    /// <summary>
    /// Start USB charging command.
    /// </summary>
    [Wp8Contract]
    public sealed class StartUsbChargingCommand : Command
    {
        /// <summary>
        /// Device test interface.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        private readonly int inputCurrent;
        private readonly int targetVoltage;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartUsbChargingCommand"/> class.
        /// </summary>
        public StartUsbChargingCommand()
            : this(0, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StartUsbChargingCommand"/> class.
        /// </summary>
        /// <param name="targetVoltage">
        /// Target voltage. Used if value is different from 0.
        /// </param>
        /// <param name="inputCurrent">
        /// Input current. Used if value is different from 0.
        /// </param>
        public StartUsbChargingCommand(int targetVoltage, int inputCurrent)
        {
            this.inputCurrent = inputCurrent;
            this.targetVoltage = targetVoltage;
        }

        /// <summary>
        /// Start USB charging.
        /// </summary>
        protected override void ExecuteCore()
        {
            IChiCharging charging = null;
            try
            {
                charging = ChiCharging.CreateInstance(this.ChiTest.GetConnection());
                charging.Initialize();

                if (this.targetVoltage != 0)
                {
                    charging.SetChargingTargetVoltage(this.targetVoltage);
                }

                if (this.inputCurrent != 0)
                {
                    charging.SetChargingInputCurrent(this.inputCurrent);
                }

                if (!charging.UsbChargingControlOn())
                {
                    throw new DeviceTestResponseException("Failed to start USB charging, device returned FALSE.");
                }
            }
            finally
            {
                if (charging != null)
                {
                    charging.Release();
                }
            }
        }
    }
}
