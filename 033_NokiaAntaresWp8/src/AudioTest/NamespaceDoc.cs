namespace Nokia.Antares.Wp8.AudioTest
{
    /// <summary>
    /// Documentation-only class for namespace documentation purposes.
    /// </summary>
    /// <remarks>This class doesn't have to resemble / contain any existing class, enum or such.</remarks>
    class NamespaceDoc
    {
    }
}
