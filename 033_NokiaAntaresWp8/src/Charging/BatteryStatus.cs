namespace Nokia.Antares.Wp8.Charging
{
    /// <summary>
    /// Battery status structure.
    /// </summary>   
    public struct BatteryStatus
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BatteryStatus"/> struct.
        /// </summary>
        /// <param name="capacityLevel">
        /// Battery capacity level
        /// </param>
        /// <param name="voltage">
        /// Battery voltage
        /// </param>
        internal BatteryStatus(float capacityLevel, int voltage)
            : this()
        {
            this.CapacityLevel = capacityLevel;
            this.Voltage = voltage;
        }

        /// <summary>
        /// Gets battery capacity level.
        /// </summary>
        public float CapacityLevel { get; internal set; }

        /// <summary>
        /// Gets battery voltage.
        /// </summary>
        public int Voltage { get; internal set; }
    }
}
