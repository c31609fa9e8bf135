namespace Nokia.Antares.Wp8.Connectivity
{
    /// <summary>
    /// Nokia.Antares.Wp8.Connectivity sub package contains all wp8 connectivity block wrappers.
    /// </summary>    
    internal class NamespaceDoc
    {
    }
}
