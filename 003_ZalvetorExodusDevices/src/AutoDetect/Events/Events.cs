/*
 * Defines the argument classes and the three event types for auto-detection, where the started and
 * error events carry only a side and the completed event also carries the detection results.
 */
using System;
using Zalvetor.Exodus.Infrastructure.Events;
using Exodus.Types;

namespace Zalvetor.Exodus.Devices.AutoDetect.Events
{
    public class AutoDetectionArgs : EventArgs
    {
        public AutoDetectionArgs(Side side)
        {
            Side = side;
        }

        public Side Side { get; private set; }
    }

    public class AutoDetectionCompletedArgs : AutoDetectionArgs
    {
        public AutoDetectionCompletedArgs(Side side, IPhoneModelsContainer[] detections) : base(side)
        {
            Detections = detections;
        }

        /// <summary>
        /// The array is stored as given, with no null check or copy, so handlers see any later
        /// changes the caller makes to it.
        /// </summary>
        public IPhoneModelsContainer[] Detections { get; private set; }
    }

    /// <summary>
    /// Only completion uses the derived args.
    /// </summary>
    public class AutoDetectionCompleted : CompositeEvent<AutoDetectionCompletedArgs> { }
    public class AutoDetectionError : CompositeEvent<AutoDetectionArgs> { }
    public class AutoDetectionStarted : CompositeEvent<AutoDetectionArgs> { }
}
