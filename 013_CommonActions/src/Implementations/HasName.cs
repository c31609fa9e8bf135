using Common.Actions.Interfaces;

namespace Common.Actions.Implementations
{
    public abstract class HasName : IHasName
    {
        private readonly string _name;

        protected HasName(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
