using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// Drop-down editor for a [Flags] enumeration (time-slot, sub-frame and channel masks): one
    /// check box per single-bit member, the checked ones make up the value.
    /// </summary>
    public class FlagEnumUIEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = provider == null ? null :
                (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc == null || value == null || !value.GetType().IsEnum)
                return value;

            Type enumType = value.GetType();
            ulong current = Convert.ToUInt64(value);
            CheckedListBox list = new CheckedListBox();
            list.CheckOnClick = true;
            foreach (object member in Enum.GetValues(enumType))
            {
                ulong bits = Convert.ToUInt64(member);
                if (bits != 0 && (bits & (bits - 1)) == 0)
                    list.Items.Add(member, (current & bits) != 0);
            }
            edSvc.DropDownControl(list);

            ulong result = 0;
            foreach (object member in list.CheckedItems)
                result |= Convert.ToUInt64(member);
            return Enum.ToObject(enumType, result);
        }
    }
}
