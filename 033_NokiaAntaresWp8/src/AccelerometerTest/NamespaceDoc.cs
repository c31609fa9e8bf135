namespace Nokia.Antares.Wp8.AccelerometerTest
{
    /// <summary>
    /// Documentation-only class for namespace documentation purposes.
    /// </summary>
    /// <remarks>This class doesn't have to resemble / contain any existing class, enum or such.</remarks>
    class NamespaceDoc
    {
    }
}
