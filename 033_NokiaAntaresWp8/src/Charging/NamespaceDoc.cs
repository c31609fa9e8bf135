namespace Nokia.Antares.Wp8.Charging
{
    /// <summary>
    /// Nokia.Antares.Wp8.Charging sub package contains all wp8 charging test blocks.
    /// </summary>    
    internal class NamespaceDoc
    {
    }
}
