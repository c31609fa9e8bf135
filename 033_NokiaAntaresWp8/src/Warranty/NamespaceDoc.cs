namespace Nokia.Antares.Wp8.Warranty
{
    /// <summary>
    /// Actions that are implemented for the Wp8 product family.
    /// </summary>
    class NamespaceDoc
    {
    }
}
