/*
 * Holds objects registered for cleanup and, on Dispose, disposes every IDisposable entry in list
 * order, skips the rest, then empties the list. There is no finalizer, so only an explicit Dispose
 * releases them.
 */
using System;
using System.Collections.Generic;

namespace msclr
{
  namespace interop
  {
    internal class marshal_context : IDisposable
    {
      internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

      private void ReleaseResources()
      {
        foreach (object obj in _clean_up_list)
        {
          IDisposable d = obj as IDisposable;
          if (d != null)
            d.Dispose();
        }
        _clean_up_list.Clear();
      }

      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
          ReleaseResources();
      }

      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }

      public class Nested
      {
      }
    }
  }
}
