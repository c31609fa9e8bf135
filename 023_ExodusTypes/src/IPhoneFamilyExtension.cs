/*
 * Classifies phone families by numeric FamilyID, and a null family belongs to no class. Dump
 * families are the ordinary ID plus DUMP_FAMILY_SHIFT, so iPhone 37 has the dump twin 10037 and
 * SIM reader 6 has 10006.
 */
namespace Exodus.Types
{
    public static class IPhoneFamilyExtension
    {
        public const int DUMP_FAMILY_SHIFT = 10000;
        public const int DEVICE_TOOLS_FAMILY_ID = 0;
        public const int SIM_READER_FAMILY_ID = 6;
        public const int DUMP_SIM_READER_FAMILY_ID = 10006;

        /// <summary>
        /// Families that need special handling, by their id in the product database.
        /// </summary>
        public enum DefinedIPhoneFamilies
        {
            iPhone = 37,
            iPhoneDump = DUMP_FAMILY_SHIFT + iPhone,
        }

        public static bool IsSimReaderFamily(this IPhoneFamily family)
        {
            if (family == null)
            {
                return false;
            }
            return SIM_READER_FAMILY_ID == family.FamilyID ||
                   DUMP_SIM_READER_FAMILY_ID == family.FamilyID;
        }

        public static bool IsDeviceToolsFamily(this IPhoneFamily family)
        {
            if (family == null)
            {
                return false;
            }
            return DEVICE_TOOLS_FAMILY_ID == family.FamilyID;
        }

        public static bool IsDumpFamily(this IPhoneFamily family)
        {
            if (family == null)
            {
                return false;
            }
            // Any ID of 10000 or more counts, so 10006 is both a dump family and a SIM-reader
            // family.
            return family.FamilyID >= DUMP_FAMILY_SHIFT;
        }
    }
}
