/*
 * Raw-pointer construction and teardown for a 28-byte native struct; both methods leave the target
 * reset, with 7 at offset 20, 0 at offset 16 and 0 in the first short.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace App.Interop;

[NativeCppClass]
[DebugInfoInPDB]
[UnsafeValueType]
[MiscellaneousBits(64)]
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct NativeLayoutStruct
{
    [SpecialName]
    public unsafe static void MoveConstruct(NativeLayoutStruct* target, NativeLayoutStruct* source)
    {
        *(int*)((byte*)target + 20) = 7;
        *(int*)((byte*)target + 16) = 0;
        *(short*)target = 0;
        NativeModule.AssignString(target, source, 0u, uint.MaxValue);
    }

    [SpecialName]
    public unsafe static void Destroy(NativeLayoutStruct* target)
    {
        // Offset 0 is passed to NativeModule.delete only when the value at offset 20 is 8 or more;
        // at 7 it is left untouched.
        if (8u <= (uint)*(int*)((byte*)target + 20))
        {
            NativeModule.delete(*(int*)target);
        }
        *(int*)((byte*)target + 20) = 7;
        *(int*)((byte*)target + 16) = 0;
        *(short*)target = 0;
    }
}
