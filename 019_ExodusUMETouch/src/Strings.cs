/*
 * The application's localized texts under the name that most of the code reads them by
 * (Exodus.UMETouch.Strings, or plain Strings inside Exodus.UMETouch): the resource class
 * Properties.Strings, whose static members this name carries.
 */
namespace Exodus.UMETouch
{
    internal class Strings : Properties.Strings
    {
    }
}
