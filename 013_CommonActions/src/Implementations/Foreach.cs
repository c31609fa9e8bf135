using System;
using System.Collections;
using System.Collections.Generic;

namespace Common.Actions.Implementations
{
    public class Foreach<Tin, Tout> : IEnumerable<Tout>, IEnumerator<Tout>
    {
        private readonly IEnumerable<Tin> inputs;
        private IEnumerator<Tin> enumerator;
        private readonly Func<Tin, Tout> converter;

        public Foreach(IEnumerable<Tin> inputs, Func<Tin, Tout> converter)
        {
            this.inputs = inputs;
            this.converter = converter;
        }

        #region Implementation of IEnumerable

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public IEnumerator<Tout> GetEnumerator()
        {
            enumerator = inputs.GetEnumerator();
            return this;
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Implementation of IEnumerator

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        /// <returns>
        /// The current element in the collection.
        /// </returns>
        public Tout Current
        {
            get { return converter(enumerator.Current); }
        }

        public void Dispose()
        {
            if (enumerator == null)
            {
                return;
            }

            enumerator.Dispose();
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
           return enumerator.MoveNext();
        }

        public void Reset()
        {
            enumerator.Reset();
        }
        #endregion
    }
}
