namespace Nokia.Antares.Wp8.CameraTest
{
    /// <summary>
    /// Camera tests that the device runs; the value is passed to the camera library as the test type.
    /// </summary>
    public enum AntaresTestType
    {
        Brightness,
        Blemish,
        DefectivePixel,
        Couplet,
        AfBrightness
    }
}
