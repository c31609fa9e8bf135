/*
 * Exposes a name, used by actions in log messages.
 */
namespace Common.Actions.Interfaces
{
    public interface IHasName
    {
        string Name { get; }
    }
}
