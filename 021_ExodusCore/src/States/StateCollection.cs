using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Exodus.Core.States
{
    /// <summary>
    /// Base of the state sets of the (super) state machines: enumerates the states held in the public fields
    /// of the derived class.
    /// </summary>
    public abstract class StateCollection : IEnumerable<IState>
    {
        public IEnumerator<IState> GetEnumerator()
        {
            return GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => typeof(IState).IsAssignableFrom(f.FieldType))
                .Select(f => (IState)f.GetValue(this))
                .Distinct()
                .GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
