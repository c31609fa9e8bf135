/*
 * One content type the engine found on the phone, offered to the user for selection: its type
 * code, its size in bytes and whether it is selected.
 */
namespace Exodus.Connector
{
    public class ContentTypeInfo
    {
        public uint type;
        public ulong size;
        public bool selected;
    }
}
