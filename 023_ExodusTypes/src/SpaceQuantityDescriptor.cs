using System;

namespace Exodus.Types
{
    /// <summary>
    /// An amount of storage space and whether it is known yet, shown as a number of the largest
    /// unit (B, KB, MB, GB, TB) that keeps it at 1 or more.
    /// </summary>
    public class SpaceQuantityDescriptor
    {
        private static readonly string[] UnitNames =
        {
            Strings.Space_Bytes, Strings.Space_KB, Strings.Space_MB, Strings.Space_GB, Strings.Space_TB
        };

        public SpaceQuantityDescriptor()
        {
            AvailabilityStatus = AvailabilityEnum.NotCalculated;
        }

        public SpaceQuantityDescriptor(ulong totalSizeInBytes)
        {
            Set(totalSizeInBytes);
        }

        public AvailabilityEnum AvailabilityStatus { get; set; }

        public ulong TotalSizeInBytes { get; private set; }

        public double UnitsQuantity
        {
            get { return TotalSizeInBytes / Math.Pow(1024, UnitIndex); }
        }

        public string UnitLocalizedText
        {
            get { return UnitNames[UnitIndex]; }
        }

        public void Set(ulong totalSizeInBytes)
        {
            TotalSizeInBytes = totalSizeInBytes;
            AvailabilityStatus = AvailabilityEnum.Available;
        }

        private int UnitIndex
        {
            get
            {
                int index = 0;
                for (double size = TotalSizeInBytes; size >= 1024 && index < UnitNames.Length - 1; size /= 1024)
                    index++;
                return index;
            }
        }
    }
}
