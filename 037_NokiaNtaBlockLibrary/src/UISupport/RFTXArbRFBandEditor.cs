/*
 * Property grid drop-down editor for picking a band for an ArbTXRequest from the band enum that
 * matches the request's RF system. EditValue finds the system, fills one shared ListBox with the
 * enum names, keeps the matching values in an array and opens the list through the editor service.
 * The selection handler records the chosen position in index and closes the list. EditValue then
 * maps that position to a band value. The index field and the stored editor service are the state
 * the two methods share.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace Nokia.NtaBlockLibrary.UISupport
{
    class RFTXArbRFBandEditor : UITypeEditor
    {
        private ListBox lisBox;

        private short index = 0;

        private IWindowsFormsEditorService edSvc;


        public RFTXArbRFBandEditor()
        {

            lisBox = new ListBox();
            lisBox.BorderStyle = BorderStyle.None;
            lisBox.SelectedIndexChanged += new EventHandler(lisBox_SelectedIndexChanged);

        }

        void lisBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A -1 index means nothing is selected, so it is ignored and the list stays open. Only
            // a real choice is recorded, and only a real choice closes the drop-down.
            if (lisBox.SelectedIndex < 0)
            {
                return;
            }
            index = (short)lisBox.SelectedIndex;

            edSvc.CloseDropDown();
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            short[] bandArr = null;

            if ((context != null) &&
                (context.Instance != null) &&
                (provider != null))
            {
                RFMode system = RFMode.GSM;

                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                ArbTXRequest request = context.Instance as ArbTXRequest;
                if (request != null)
                {
                    system = request.System;
                }
                else
                {
                    // Otherwise the instance is expected to be an array of blocks. Every block
                    // must have the same system as the first, or editing is refused with an
                    // exception.
                    SubBlock[] blocks = context.Instance as SubBlock[];
                    if (blocks == null)
                    {
                        throw new InvalidOperationException("The RfAlignRFBandEditor can be only asigned in RFTXArbRequest blocks.");
                    }
                    else
                    {
                        ArbTXRequest firstRequest = blocks[0] as ArbTXRequest;
                        for (int index = 1; index < blocks.Count(); index++)
                        {
                            ArbTXRequest otherRequest = blocks[index] as ArbTXRequest;
                            if (firstRequest.System != otherRequest.System)
                            {
                                throw new InvalidOperationException("The selected blocks are for different RF Modes. Band info can not be modified on differnt protocols.");
                            }
                        }
                        system = firstRequest.System;
                    }
                }

                if (edSvc != null)
                {
                    lisBox.Items.Clear();
                    // Reset before opening, so closing the list without a choice leaves index at
                    // -1 and the original value is returned.
                    index = -1;
                    switch (system)
                    {
                        case RFMode.GSM:								
								lisBox.Items.AddRange(Enum.GetNames(typeof(GsmBand)));
								bandArr = (short[])(Enum.GetValues(typeof(GsmBand)));
								break;
                        case RFMode.WCDMA:
								lisBox.Items.AddRange(Enum.GetNames(typeof(WcdmaBand)));
								bandArr = (short[])(Enum.GetValues(typeof(WcdmaBand)));
								break;
                        case RFMode.TDSCDMA:
								lisBox.Items.AddRange(Enum.GetNames(typeof(TdScdmaBand)));
								bandArr = (short[])(Enum.GetValues(typeof(TdScdmaBand)));
								break;
                        case RFMode.CDMA2K:
								lisBox.Items.AddRange(Enum.GetNames(typeof(Cdma2kBand)));
								bandArr = (short[])(Enum.GetValues(typeof(Cdma2kBand)));
								break;
                        case RFMode.LTE:
								lisBox.Items.AddRange(Enum.GetNames(typeof(LteBand)));
								bandArr = (short[])(Enum.GetValues(typeof(LteBand)));
								break;
                        default:
								break;
                    }
                    // Blocks until the drop-down closes, either through the selection handler or
                    // by the user leaving it.
                    edSvc.DropDownControl(lisBox);
                }
            }
            // Names and values come from the same enum in the same order, so list position i is
            // band bandArr[i]; choosing the third name returns the third value. For a system
            // outside the five cases the list is empty and the value comes back unchanged.
            return index >= 0 ? bandArr[index] : value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
