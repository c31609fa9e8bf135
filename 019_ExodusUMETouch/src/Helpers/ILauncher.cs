/*
 * Opens extraction dumps in an analysis tool (see BaseLauncher): whether the tool is installed,
 * whether a folder holds a new dump, and starting the tool on it.
 */
namespace Exodus.UMETouch.Helpers
{
    public interface ILauncher
    {
        bool IsInstalled { get; }

        bool GotNewUfdFile(string ufdDir);

        bool Launch();
    }
}
