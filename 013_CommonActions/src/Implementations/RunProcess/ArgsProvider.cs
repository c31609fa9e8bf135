/*
 * Supplies a fixed argument string, unchanged, through ToString.
 */
namespace Common.Actions.Implementations.RunProcess
{
    public class ArgsProvider : IArgsProvider
    {
        private readonly string args;

        public ArgsProvider(string args)
        {
            this.args = args;
        }

        public override string ToString()
        {
            return args;
        }
    }
}
