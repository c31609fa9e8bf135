/*
 * Styles an existing ContentButton to show one content type: its text, fonts, state images,
 * whether it is enabled and selected, and whether it shows a waiting indicator or a time label.
 * GetControl supplies no control, so the button must already exist when Convert is called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    public class TimedContentTypeConverter : IContentToControlConverter
    {
        public Control GetControl(object item)
        {
            return null;
        }

        public void Convert(object item, Control control)
        {
            // The item must be a ContentTypeCheckBoxIdentifier, or the cast throws
            // InvalidCastException before the control is checked.
            Types.ContentTypeCheckBoxIdentifier cbCtb = (Types.ContentTypeCheckBoxIdentifier)item;            
            ContentButton btn = control as ContentButton;
            if (btn == null)
            {
                throw new ArgumentException("Control is not a ContentButton.", "control");
            }
            // Low-resolution screens get tighter padding and a 1-pixel margin; otherwise the
            // margin is left as it was.
            if (Core.Helpers.LowresHelper.IsLowRes)
            {
                btn.Padding = new Padding(5, 5, 10, 5);
                btn.Margin = new Padding(1);
            }
            else
            {
                btn.Padding = new Padding(8, 8, 15, 8);
            }
            btn.Dock = DockStyle.Fill;
            btn.BackgroundImageLayout = ImageLayout.Stretch;
            
            btn.SelectedImage = Properties.Resources.content_selected_new;
            btn.UnselectedImage = Properties.Resources.content_off_new;
            btn.DisabledImage = Properties.Resources.content_disabled_new;
            btn.WaitingImage = Properties.Resources.content_loading;
            btn.ContentTypeFont = new Font("Arial", 13.0f, FontStyle.Bold);
            btn.ContentTypeForeColor = Color.White;
            btn.ContentTypeText = cbCtb.LocalizedText;
            btn.ContentItemsFont = new Font("Arial", 11.0f, FontStyle.Regular);
            btn.ContentItemsForeColor = Color.White;
            btn.ItemsSizeFont = new Font("Arial", 11.0f, FontStyle.Regular);
            btn.ItemsSizeForeColor = Color.White;
            btn.Enabled = cbCtb.Enabled;
            // Enabled items start selected; a disabled item's Selected value is left unchanged.
            if(cbCtb.Enabled)
                btn.Selected = true;
            // Any status other than available shows the waiting animation. An available one shows
            // the time text, for example "Today" becomes "Today : N/A", and clears the items text.
            if (cbCtb.CountersAvailabilityStatus != Types.AvailabilityEnum.available)
            {
                btn.UseWaiting = true;
                btn.Waiting = true;
            }
            else
            {
                btn.UseWaiting = false;
                btn.Waiting = false;
                btn.ItemsSizeText = cbCtb.TimeLocalizedText + " : N/A";
                btn.ContentItemsText = "";
            }
        }
    }    
}
