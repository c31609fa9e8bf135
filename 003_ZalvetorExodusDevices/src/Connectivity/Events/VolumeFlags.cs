/*
 * Names two volume kinds, with Local and Remote as aliases.
 */
namespace Zalvetor.Exodus.Devices.Connectivity.Events
{
    public enum VolumeFlags
    {
        Media,
        Net,
        /// <summary>
        /// Aliases share values, so a switch cannot hold separate cases for Media and Local.
        /// </summary>
        Local = Media,
        Remote = Net
    }
}
