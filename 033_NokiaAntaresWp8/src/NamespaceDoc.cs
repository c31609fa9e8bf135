namespace Nokia.Antares.Wp8
{
    /// <summary>
    /// Device tests for the phone platform.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
