namespace Nokia.Antares.Wp8.LightTest
{
    /// <summary>
    /// Light test.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
