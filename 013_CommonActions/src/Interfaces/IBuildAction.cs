/*
 * Contract for a named step whose Run reports success as a bool.
 */
namespace Common.Actions.Interfaces
{
    public interface IBuildAction : IHasName
    {
        bool Run();
    }
}
