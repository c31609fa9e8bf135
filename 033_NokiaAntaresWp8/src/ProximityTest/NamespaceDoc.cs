/*
 * Empty internal class in the ProximityTest namespace; it contains no code.
 */
using System.Runtime.CompilerServices;

namespace Nokia.Antares.Wp8.ProximityTest
{
    internal class NamespaceDoc
    {
    }
}
