namespace msclr
{
  namespace interop
  {
    // A base class that is used to keep a static
    // state shared with every context node.
    internal class context_node_base
    {
      public static bool _Needs_Context = true;
    }
  }
}
