/*
 * Declares the public class NtaMath, which has no members and no behavior.
 */
namespace Nokia.NtaBlockLibrary
{
   public class NtaMath
    {
    }
}
