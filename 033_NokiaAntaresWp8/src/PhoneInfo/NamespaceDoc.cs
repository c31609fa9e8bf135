/*
 * Empty internal class with no members, declared in the PhoneInfo namespace.
 */
namespace Nokia.Antares.Wp8.PhoneInfo
{
    internal class NamespaceDoc
    {
    }
}
