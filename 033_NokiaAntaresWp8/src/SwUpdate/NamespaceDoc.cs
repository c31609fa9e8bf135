/*
 * Empty internal class in the SwUpdate namespace; it contains no code.
 */
namespace Nokia.Antares.Wp8.SwUpdate
{
    internal class NamespaceDoc
    {
    }
}
