namespace Common.Actions.Implementations.RunProcess
{
    public interface IWorkDirProvider
    {
        string ToString();
    }
}
