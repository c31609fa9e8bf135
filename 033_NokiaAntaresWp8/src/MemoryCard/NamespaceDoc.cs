/*
 * Empty internal class with no members, declared in the MemoryCard namespace.
 */
namespace Nokia.Antares.Wp8.MemoryCard
{
    internal class NamespaceDoc
    {
    }
}
