/*
 * COM exception that carries the generic E_FAIL HRESULT, which Cancel raises when RAPI was not
 * initialized.
 */
namespace Zalvetor.Interop
{
    using System.Runtime.InteropServices;

    public class RapiNotInitializedException : COMException
    {
        private const int E_FAIL = unchecked((int)0x80004005);

        public RapiNotInitializedException()
            : base("RAPI was not initialized.", E_FAIL)
        {
        }
    }
}
