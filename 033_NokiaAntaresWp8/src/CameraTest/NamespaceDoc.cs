namespace Nokia.Antares.Wp8.CameraTest
{
    /// <summary>
    /// Nokia.Antares.Wp8.CameraTest sub package contains all wp8 camera test blocks.
    /// </summary>    
    internal class NamespaceDoc
    {
    }
}
