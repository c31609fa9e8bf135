namespace Common.Actions.Implementations.RunProcess
{
    public interface IPathProvider
    {
        string ToString();
    }
}
