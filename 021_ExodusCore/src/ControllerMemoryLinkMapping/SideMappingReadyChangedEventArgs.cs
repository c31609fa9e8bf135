using Exodus.Types;
using System;

namespace Exodus.Core.ControllerMemoryLinkMapping
{
    /// <summary>
    /// Holds the sideready event status
    /// </summary>
    public class SideMappingReadyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor for the mapping ready changed event arg's class
        /// </summary>
        /// <param name="mappingSide"></param>
        /// <param name="readyChanged"></param>
        public SideMappingReadyChangedEventArgs(Side mappingSide, bool readyChanged)
        {
            MappingSide = mappingSide;
            ReadyChanged = readyChanged;
        }

        /// <summary>
        /// Gets the side the event is refering to
        /// </summary>
        /// <value>The mapping side.</value>
        public Side MappingSide
        {
            get; private set;
        }

        /// <summary>
        /// Gets a value indicating whether [ready changed] for destination.
        /// </summary>
        /// <value><c>true</c> if [ready changed]; otherwise, <c>false</c>.</value>
        public bool ReadyChanged
        {
            get; private set;
        }
    }
}
