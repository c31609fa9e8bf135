/*
 * Declares an empty public helper class with no members.
 */
namespace Exodus.Core.Helpers
{
    public class CryptoHelper
    { 
    }
}
