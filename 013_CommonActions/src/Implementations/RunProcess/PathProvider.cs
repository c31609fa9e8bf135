/*
 * Supplies a fixed executable path through ToString, wrapped in double quotes.
 */
namespace Common.Actions.Implementations.RunProcess
{
    public class PathProvider : IPathProvider
    {
        private readonly string path;

        public PathProvider(string path)
        {
            this.path = path;
        }

        public override string ToString()
        {
            return string.Format("\"{0}\"", path);
        }
    }
}
