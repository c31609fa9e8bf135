/*
 * What FileConnection.OpenEntry hands back: a file, a directory or a link on the device.
 */
namespace MobileDevice.Connections.File
{
    public enum EntryType
    {
        File,
        Directory,
        Link,
    }

    public interface IFileConnectionEntry
    {
        EntryType Type { get; }

        string Path { get; }
    }

    public class DeviceInfo
    {
        public string Model { get; internal set; }
        public long TotalBytes { get; internal set; }
        public long FreeBytes { get; internal set; }
        public int BlockSize { get; internal set; }
    }

    public class Link : IFileConnectionEntry
    {
        private readonly EntryInfo info;

        internal Link(EntryInfo info)
        {
            this.info = info;
        }

        public EntryType Type
        {
            get { return EntryType.Link; }
        }

        public string Path
        {
            get { return info.Path; }
        }
    }
}
