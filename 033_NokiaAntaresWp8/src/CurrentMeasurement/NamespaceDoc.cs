namespace Nokia.Antares.Wp8.CurrentMeasurement
{
    /// <summary>
    /// Current measurement test.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
