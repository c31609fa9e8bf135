/*
 * A fieldless native struct whose pointer-based Assign has an empty body and changes nothing.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace App.Interop;

[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
internal struct NativeMarkerStruct
{
    [SpecialName]
    public unsafe static void Assign(NativeMarkerStruct* target, NativeMarkerStruct* source)
    {
    }
}
