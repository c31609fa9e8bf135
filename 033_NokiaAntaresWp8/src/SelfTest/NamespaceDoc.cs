/*
 * Empty internal class in the SelfTest namespace; it contains no code.
 */
using System.Runtime.CompilerServices;

namespace Nokia.Antares.Wp8.SelfTest
{
    internal class NamespaceDoc
    {
    }
}
