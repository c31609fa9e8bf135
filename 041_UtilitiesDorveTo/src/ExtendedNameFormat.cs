/*
 * Mirrors the Windows EXTENDED_NAME_FORMAT numbering used by name APIs such as GetUserNameEx,
 * including its gaps at 4, 5 and 11.
 */
namespace Utilities.DorveTo
{
    public enum ExtendedNameFormat
    {
        NameUnknown = 0,
        NameFullyQualifiedDn = 1,
        NameSamCompatible = 2,
        NameDisplay = 3,
        NameUniqueId = 6,
        NameCanonical = 7,
        NameUserPrincipal = 8,
        NameCanonicalEx = 9,
        NameServicePrincipal = 10,
        NameDnsDomain = 12,
    }
}
