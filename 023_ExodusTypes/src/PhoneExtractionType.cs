/*
 * Whether extraction is logical, the zero default, or physical.
 */
namespace Exodus.Types
{
    public enum PhoneExtractionType
    {
        Logical,
        Physical
    }
}
