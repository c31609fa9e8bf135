namespace Nokia.Antares.Wp8.VibraTest
{
    /// <summary>
    /// Actions that are implemented for the Wp8 product family.
    /// </summary>
    class NamespaceDoc
    {
    }
}
