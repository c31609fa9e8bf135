/*
 * Shows help topics in a list beside a browser that renders the selected topic. Entries are read
 * from the HelpProvider once, in the constructor. List positions match positions in _helpEntries,
 * which is how a selection finds its content.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Helpers;
using Exodus.Connector;
using HelpProvider = Exodus.Connector.HelpProvider;
using Exodus.Types;
using UIString = Exodus.Types.UIString;

namespace Exodus.UMETouch.GenesisUI
{
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public partial class HelpDialog : LightboxDialog
    {
        readonly IList<HelpEntry> _helpEntries;

        private static int HelpFontSize
        {
            // Point size passed to HelpUtils.GetHtml: 22 on normal screens, 18 on low-resolution
            // ones.
            get { return LowresHelper.IsNotLowRes ? 22 : 18; }
        }

        public HelpDialog(UIString title, HelpProvider helpProvider)
        {
            InitializeComponent();
            // Runs after InitializeComponent because it resizes the controls created there.
            AdaptResolutions();

            labelTitle.Text = title.ToString();

            _helpEntries = helpProvider.HelpEntries;
            foreach (HelpEntry entry in helpProvider.HelpEntries)
            {
                listBoxTopics.Items.Add(entry.topic);
            }
            if (_helpEntries.Count > 0)
            {
                // Selecting the first topic raises SelectedIndexChanged, so the browser shows it
                // without a click; with no entries nothing is selected and the browser stays
                // empty.
                listBoxTopics.SelectedIndex = 0;
            }

            // A single topic needs no list, so hiding it and setting the first column's width to
            // zero gives the whole row to the content.
            if (_helpEntries.Count == 1)
            {
                listBoxTopics.Visible = false;
                tableLayoutPanel.ColumnStyles[0].Width = 0;
            }

            buttonContinue.Text = Strings.ButtonContinue_Text + " »";
        }

        private void AdaptResolutions()
        {
            LowResSupport.AdaptSizes(this);
            LowResSupport.AdaptSizes(roundedDialog);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { labelIcon, labelTitle, tableLayoutPanel, panelButtons}, roundedDialog);
            LowResSupport.AdaptRoundedCorners(roundedDialog, roundedPanelCenter);
            LowResSupport.AdaptRoundedDialogsTitleHeight(roundedDialog);
        }

        private void listBoxTopics_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int selectedIndex = listBoxTopics.SelectedIndex;
            // Skips indexes past the loaded entries.
            if (selectedIndex >= _helpEntries.Count)
                return;

            bool isHtml;
            string value = HelpUtils.GetHtml(_helpEntries[selectedIndex], HelpFontSize, out isHtml);

            // GetHtml returns either markup, loaded directly, or an address for the browser to
            // open.
            if (isHtml)
                webBrowserHelp.DocumentText = value;
            else
                webBrowserHelp.Navigate(value);
        }

        private void buttonContinue_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
