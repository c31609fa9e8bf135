/*
 * Carries the display data for one content-type choice: whether it is enabled, its item count,
 * size and estimated time, each with localized text, and whether those counters are available.
 * Being a struct, it is copied on assignment.
 */
using System;

namespace Exodus.Types
{
    public struct ContentTypeCheckBoxIdentifier
    {
        public string LocalizedText { get; set; }
        public bool Enabled { get; set; }
        public EMemoryContentMask ContentType { get; set; }
        public long ItemCount { get; set; }
        public string ItemLocalizedText { get; set; }
        public double ContentSizeUnitsCount { get; set; }
        public string SizeLocalizedText { get; set; }
        public ulong ContentTotalSizeInBytes { get; set; }
        public TimeSpan EstimatedTime { get; set; }
        public string TimeLocalizedText { get; set; }
        public AvailabilityEnum CountersAvailabilityStatus { get; set; }
    }
}
