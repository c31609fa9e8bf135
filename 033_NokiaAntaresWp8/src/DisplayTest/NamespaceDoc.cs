namespace Nokia.Antares.Wp8.DisplayTest
{
    /// <summary>
    /// Display pattern test.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
