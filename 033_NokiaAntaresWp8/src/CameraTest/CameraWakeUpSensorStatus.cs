/*
 * Two-valued state for the camera wake-up sensor.
 */
namespace Nokia.Antares.Wp8.CameraTest
{
    public enum CameraWakeUpSensorStatus
    {
        Closed,
        Open
    }
}
