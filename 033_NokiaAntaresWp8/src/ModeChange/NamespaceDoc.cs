/*
 * Empty internal class with no members, declared in the ModeChange namespace.
 */
namespace Nokia.Antares.Wp8.ModeChange
{
    internal class NamespaceDoc
    {
    }
}
