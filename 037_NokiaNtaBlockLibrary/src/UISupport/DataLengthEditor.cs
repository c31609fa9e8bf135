using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// Editor of a data size: the blocks record the length of their data array in dataArrayCount
    /// when it is read, and the editor's button sets the size to that length.
    /// </summary>
    public class DataLengthEditor : UITypeEditor
    {
        public static ushort dataArrayCount;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value == null)
                return value;
            return Convert.ChangeType(dataArrayCount, value.GetType());
        }
    }
}
