/*
 * Input masks of the engine's text prompts, as bits of the user-text character set mask.
 */
using Exodus.Types;

namespace Exodus.Connector
{
    public enum InputMask
    {
        Password = (int)EGetUserTextCharSetMask.UTCSM_Password
    }
}
