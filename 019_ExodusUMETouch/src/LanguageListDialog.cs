/*
 * Shows a single-choice board of interface languages, with English first and the caller's
 * additional cultures after it, and exposes the chosen culture through SelectedCultureInfo. The
 * constructors set the initial selection, and the Load handler builds the board and preselects the
 * matching culture. Each tap on the board updates the property immediately.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Exodus.UMETouch.Helpers;
using System.Linq;
using System.Globalization;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Helpers;

namespace Exodus.UMETouch
{
    public sealed partial class LanguageListDialog : LightboxDialog
    {
        public CultureInfo SelectedCultureInfo { get; private set; }
        /// <summary>
        /// Built from the caller's culture names and set only by the public constructors;
        /// InitButtonsBoardLanguages relies on it being set.
        /// </summary>
        IEnumerable<CultureInfo> _additionalLanguages;

        public LanguageListDialog(StringCollection additionalLanguages)
            : this()
        {
            _additionalLanguages = LocalizationHelpers.GetCultureInfoCollection(additionalLanguages);
        }

        /// <summary>
        /// Replaces the current-UI-culture default that the private constructor sets.
        /// </summary>
        public LanguageListDialog(StringCollection additionalLanguages, CultureInfo cultureToSelect)
            : this(additionalLanguages)
        {
            SelectedCultureInfo = cultureToSelect;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        LanguageListDialog()
        {
            InitializeComponent();

            this.Load += new EventHandler(LanguageListDialog_Load);
            // The private constructor's body runs before the chained public constructors' bodies,
            // so the default is the current UI culture until they replace it.
            if (SelectedCultureInfo == null)
            {
                SelectedCultureInfo = CultureInfo.CurrentUICulture;
            }
        }

        void LanguageListDialog_Load(object sender, EventArgs e)
        {
            this.SuspendLayout();

            AdaptResolutions();
            InitButtonsBoardLanguages();

            this.ResumeLayout();
        }

        private void InitButtonsBoardLanguages()
        {
            List<CultureInfo> languages = new List<CultureInfo>{CultureInfo.GetCultureInfo("en")};
            languages.AddRange(_additionalLanguages);
            tsButtonsBoardLanguages.CustomFormatter = new ButtonsBoardFormatter();
            tsButtonsBoardLanguages.Items = languages;
            tsButtonsBoardLanguages.MultipleSelectable = false;
            // Matches by LCID rather than by reference, so a culture passed in by the caller
            // matches the list entry for the same language. SingleOrDefault allows at most one
            // match, so the list must not hold the same LCID twice.
            var cultureInfo = tsButtonsBoardLanguages.Items.Cast<object>().
                        SingleOrDefault(
                                    item => (((CultureInfo)item).LCID ==
                                        SelectedCultureInfo.LCID));
            if (cultureInfo != null)
            {
                tsButtonsBoardLanguages.Select(cultureInfo);
            }
        }

        private void AdaptResolutions()
        {

            LowResSupport.AdaptSizes(new RoundedDialog[] { roundedDialog1 });
            LowResSupport.AdaptRoundedDialogsTitleHeight(new RoundedDialog[] { roundedDialog1 });
            LowResSupport.AdaptRoundedCorners(new RoundedDialog[] { roundedDialog1 });

            if (LowresHelper.IsLowRes)
            {
                // On low-resolution screens the board grows by 150 pixels in each direction before
                // the shared anchoring adjustment.
                tsButtonsBoardLanguages.Width += 150;
                tsButtonsBoardLanguages.Height += 150;
            }


            LowResSupport.AdaptAnchoredLocationsAndSizes(
                new Control[] { labelTitle, tsButtonsBoardLanguages, panelLeft, panelRight }, roundedDialog1);

            LowResSupport.AdaptTsButtonBoard(tsButtonsBoardLanguages);
        }

        /// <summary>
        /// Stores the selected culture
        /// </summary>
        private void tsButtonsBoardModels_DataItemSelected(object selectedItem)
        {
            // Written on every tap, so after Cancel the property still holds the last tapped
            // language; DialogResult, not this property, tells whether the user confirmed.
            SelectedCultureInfo = (CultureInfo)selectedItem;
        }

        /// <summary>
        /// Deselection leaves SelectedCultureInfo at the last selected culture.
        /// </summary>
        private void tsButtonsBoardModels_DataItemDeselected(object selectedItem)
        {
        }

        private void buttonFinish_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        class ButtonsBoardFormatter : ITsButtonsBoardCustomFormatter
        {
            #region ITsButtonsBoardCustomFormatter Members

            public void Format(object item, out string text, out Image image)
            {
                if (item is CultureInfo)
                {
                    CultureInfo ci = (CultureInfo)item;
                    string name = ci.NativeName;
                    // ar-AE is shown under the neutral Arabic culture's native name. TextInfo then
                    // title-cases the name using the item's own casing rules.
                    if (ci.Name.Equals("ar-AE"))
                    {
                        name = new CultureInfo("ar").NativeName;
                    }
                    text = ci.TextInfo.ToTitleCase(name);
                }
                else
                {
                    // Items that are not cultures fall back to ToString, and no button is given an
                    // image.
                    text = item.ToString();
                }
                image = null;
            }
            #endregion
        }
    }
}
