using System;
using System.ComponentModel.Design;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// Array editor for the data arrays of the blocks (numbers), with the items listed by index.
    /// </summary>
    public class CustomArrayEditor : ArrayEditor
    {
        public CustomArrayEditor(Type type)
            : base(type)
        {
        }

        protected override string GetDisplayText(object value)
        {
            return value == null ? string.Empty : value.ToString();
        }
    }
}
