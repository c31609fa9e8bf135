/*
 * Holds a session's module name, key, family and unit serial in read-only fields set once in the
 * constructor; the constants give the module name values.
 */
namespace Exodus.Core.Helpers
{
    public class SessionData
    {
        public const string MODULE_DIAGNOSTICS = "Diagnostics";
        public const string MODULE_BUYBACK = "Buyback";
        public const string MODULE_BUYBACK_AFTER_TBR = "BuyBackTBR";

        public readonly string Module;
        public readonly string AutoPK;
        public readonly string FamilyId;
        public readonly string UnitSerial;

        public SessionData(string module, string autoPK, string familyId, string unitSerial)
        {
            Module = module;
            AutoPK = autoPK;
            FamilyId = familyId;
            UnitSerial = unitSerial;
        }

    }
}
