using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// Drop-down editor for a per-time-slot bit mask held in a number (bit 0 = TS0 ... bit 7 = TS7).
    /// </summary>
    public class EnumPropertyUiEditor : UITypeEditor
    {
        private const int TimeSlots = 8;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = provider == null ? null :
                (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc == null || value == null)
                return value;

            ulong current = Convert.ToUInt64(value);
            CheckedListBox list = new CheckedListBox();
            list.CheckOnClick = true;
            for (int slot = 0; slot < TimeSlots; slot++)
                list.Items.Add("TS" + slot, (current & (1UL << slot)) != 0);
            edSvc.DropDownControl(list);

            ulong result = current & ~((1UL << TimeSlots) - 1);
            foreach (int slot in list.CheckedIndices)
                result |= 1UL << slot;
            return Convert.ChangeType(result, value.GetType());
        }
    }
}
