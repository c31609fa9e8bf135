/*
 * Two kinds of memory content: phone data and multimedia, with Phone as zero.
 */
namespace Exodus.Types
{
    public enum MemoryContentType
    {
        Phone,
        Multimedia
    }
}
