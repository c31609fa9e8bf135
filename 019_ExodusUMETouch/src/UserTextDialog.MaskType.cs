/*
 * Named character-set masks for UserTextDialog.Mask, made of EGetUserTextCharSetMask bits.
 */
using Exodus.Types;

namespace Exodus.UMETouch
{
    public partial class UserTextDialog
    {
        public enum MaskType
        {
            /// <summary>Digits and punctuation, as a numeric password is typed.</summary>
            NumAndPunct = EGetUserTextCharSetMask.Digits | EGetUserTextCharSetMask.Symbols
        }
    }
}
