/*
 * Copies a managed string into unmanaged global memory as UTF-16 and writes the raw pointer to the
 * caller's slot; the memory stays valid until Dispose or the finalizer frees it.
 */
using System;
using System.Runtime.InteropServices;

namespace msclr
{
  namespace interop
  {
    // Helper class to automatically free an allocated Unicode string
    internal class StringMarshaler : context_node_base, IDisposable
    {
      private IntPtr _ip;

      public unsafe StringMarshaler(char** _to_object, string _from_object)
      {
        // For a null string StringToHGlobalUni returns IntPtr.Zero, so the caller receives a null
        // pointer and nothing is freed later.
        _ip = Marshal.StringToHGlobalUni(_from_object);
        *_to_object = (char*)_ip.ToPointer();
      }

      private void FreeOnFinalize()
      {
        if (_ip != IntPtr.Zero)
          Marshal.FreeHGlobal(_ip);
      }

      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
        {
          if (_ip != IntPtr.Zero)
          {
            Marshal.FreeHGlobal(_ip);
            // Zeroing the pointer makes a repeated Dispose, or the skipped finalizer path, free
            // nothing twice.
            _ip = IntPtr.Zero;
          }
        }
        else
        {
          FreeOnFinalize();
        }
      }

      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }

      ~StringMarshaler()
      {
        Dispose(false);
      }
    }
  }
}
