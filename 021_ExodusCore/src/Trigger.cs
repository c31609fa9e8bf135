namespace Exodus.Core
{
    /// <summary>
    /// A named trigger of the state machines. Each trigger is one static instance, compared by reference.
    /// </summary>
    public class Trigger
    {
        private readonly string _name;

        public Trigger(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
