namespace Nokia.Antares.Wp8.TouchTest
{
    /// <summary>
    /// Actions that are implemented for the Wp8 product family.
    /// </summary>
    class NamespaceDoc
    {
    }
}
