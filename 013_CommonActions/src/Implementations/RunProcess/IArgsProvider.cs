namespace Common.Actions.Implementations.RunProcess
{
    public interface IArgsProvider
    {
        string ToString();
    }
}
