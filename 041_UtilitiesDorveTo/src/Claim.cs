/*
 * Assertion class whose failures are reported with ClaimException.
 */
using System.Runtime.CompilerServices;

namespace Utilities.DorveTo
{
    public class Claim : AssertBase<ClaimException>
    {
    }
}
