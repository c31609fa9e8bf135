/*
 * Empty internal class in the SimCard namespace; it contains no code.
 */
using System.Runtime.CompilerServices;

namespace Nokia.Antares.Wp8.SimCard
{
    internal class NamespaceDoc
    {
    }
}
