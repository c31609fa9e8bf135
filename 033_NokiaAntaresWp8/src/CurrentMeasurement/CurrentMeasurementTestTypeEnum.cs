namespace Nokia.Antares.Wp8.CurrentMeasurement
{
    /// <summary>
    /// Type of the current measurement step.
    /// </summary>
    public enum CurrentMeasurementTestTypeEnum
    {
        DisplayLo,

        DisplayHi,

        LightLo,

        LightHi,

        VibraLo,

        VibraHi
    }
}
