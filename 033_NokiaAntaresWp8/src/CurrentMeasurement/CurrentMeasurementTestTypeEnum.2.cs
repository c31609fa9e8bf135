/*
 * Current measurement test types, each with a low and a high variant.
 */
namespace Nokia.Antares.Wp8.CurrentMeasurement
{
    public enum CurrentMeasurementTestTypeEnum
    {
        DisplayLo,
        DisplayHi,
        LightLo,
        LightHi,
        VibraLo,
        VibraHi,
    }
}
