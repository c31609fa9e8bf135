namespace Common.Actions.Implementations
{
    public abstract partial class BuildAction
    {
        public bool Run()
        {
            _log.InfoFormat("{0} started", Name);
            var result = RunImplementation();
            _log.InfoFormat("{0} {1}", Name, result ? "succeeded" : "failed");
            return result;
        }
    }
}
