using System;
using System.ComponentModel.Design;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// Collection editor for the point lists of the blocks; the item form shows the point's own
    /// text (its ToString) and allows several points to be selected.
    /// </summary>
    public class CustomCollectionEditor : CollectionEditor
    {
        public CustomCollectionEditor(Type type)
            : base(type)
        {
        }

        protected override bool CanSelectMultipleInstances()
        {
            return true;
        }

        protected override string GetDisplayText(object value)
        {
            return value == null ? string.Empty : value.ToString();
        }
    }
}
