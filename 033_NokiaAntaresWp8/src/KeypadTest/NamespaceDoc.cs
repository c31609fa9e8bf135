namespace Nokia.Antares.Wp8.KeypadTest
{
    /// <summary>
    /// Keypad test.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
