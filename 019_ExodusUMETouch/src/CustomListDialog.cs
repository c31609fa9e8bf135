/*
 * Lets an operator build the list of allowed phone models for one side, source or target, in two
 * steps on one dialog: pick a maker on the family board, then toggle that maker's models on the
 * model board. Every model toggle is written at once to the shared CustomListStore for the current
 * _side. Choosing a maker also matches the side's stored entries against the models allowed for
 * that maker, and drops stored entries that have no match. Finish calls Save on the store and
 * Cancel only closes. The radio buttons set _side and reload the maker board, so _side must be set
 * before any board event arrives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.UMETouch
{
    /// <summary>
    /// CustomListDialog
    /// </summary>
    public sealed partial class CustomListDialog : LightboxDialog
    {
        #region fields

        private readonly CustomListStore _store;
        /// <summary>
        /// Chosen only by radio_CheckedChanged; every store call in this dialog reads it, so both
        /// boards always work on the same side.
        /// </summary>
        private Side _side;

        #endregion fields

        #region ctor

        /// <summary>
        /// Constructs a new instance of the CustomListDialog class.
        /// </summary>
        public CustomListDialog()
        {
            InitializeComponent();

            // Runs before the image rectangle below is computed, so that rectangle uses the
            // pressed image size as it stands after adapting.
            AdaptResolutions();

            _store = CustomListStore.GetStore();
            tsButtonsBoardModels.CustomFormatter = new ButtonsBoardModelFormatter();
            tsButtonsBoardFamilies.CustomFormatter = new ButtonsBoardVendorFormatter();

            // Insets the maker logo 15 pixels on each side: a 200x100 pressed image gives a 170x70
            // area at (15,15).
            tsButtonsBoardFamilies.ImageRectangle = new Rectangle(15, 15,
                tsButtonsBoardFamilies.PressedButtonImage.Width - 30,
                tsButtonsBoardFamilies.PressedButtonImage.Height - 30);

            // enables multiple selection
            tsButtonsBoardFamilies.MultipleSelectable = true;
        }

        #endregion ctor

        #region methods

        private void AdaptResolutions()
        {
            LowResSupport.AdaptSizes(roundedDialog1);
            LowResSupport.AdaptRoundedDialogsTitleHeight(roundedDialog1);
            LowResSupport.AdaptRoundedCorners(roundedDialog1);

            LowResSupport.AdaptAnchoredLocationsAndSizes(
                new Control[]
                {
                    labelTitle,
                    panelSourceOrTarget,
                    tsButtonsBoardFamilies,
                    tsButtonsBoardModels,
                    panelLeft,
                    panelRight,
                },
                roundedDialog1);

            LowResSupport.AdaptTsButtonBoard(tsButtonsBoardFamilies);
            LowResSupport.AdaptTsButtonBoard(tsButtonsBoardModels);
        }

        #endregion methods

        /// <summary>
        /// Format item of <see cref="tsButtonsBoardModels"/> control.
        /// </summary>
        private class ButtonsBoardModelFormatter : ITsButtonsBoardCustomFormatter
        {
            /// <summary>
            /// Formats the model
            /// </summary>
            public void Format(object item, out string text, out Image image)
            {
                if (item is Exodus.Types.IPhoneModelsContainer)
                {
                    Exodus.Types.IPhoneModelsContainer container = item as Exodus.Types.IPhoneModelsContainer;
                    text = container.Name;
                }
                else
                {
                    // Any item that is not a container is shown by its ToString and, like
                    // containers, gets no image.
                    text = item.ToString();
                }
                image = null;
            }
        }

        /// <summary>
        /// Format item of <see cref="tsButtonsBoardFamilies"/>
        /// </summary>
        private class ButtonsBoardVendorFormatter : ITsButtonsBoardCustomFormatter
        {
            /// <summary>
            /// Formats the vendor
            /// </summary>
            public void Format(object item, out string text, out Image image)
            {
                if (item is Exodus.Types.IPhoneFamily)
                {
                    Exodus.Types.IPhoneFamily vendor = item as Exodus.Types.IPhoneFamily;

                    // When the helper finds a logo, the text is left empty so the logo stands
                    // alone; otherwise the maker's name is shown with whatever image the helper
                    // returned.
                    if (!PhoneFamilyHelper.GetFamilyImage(vendor, out image))
                    {
                        text = vendor.Name;
                    }
                    else
                    {
                        text = string.Empty;
                    }
                }
                else
                {
                    text = item.ToString();
                    image = null;
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Set before base.OnLoad so that, when this changes the check state, CheckedChanged
            // sets _side and fills the maker board before the dialog first shows.
            radioButtonSource.Checked = true;

            base.OnLoad(e);

            // In extraction mode only the buttons are hidden; source stays checked, so the dialog
            // always edits the source side.
            if (Exodus.UMETouch.Properties.Settings.Default.ApplicationType == ApplicationType.Extraction)
            {
                radioButtonSource.Visible = false;
                radioButtonTarget.Visible = false;
            }
        }

        #region Models tab

        private void tsButtonsBoardModels_DataItemSelected(object selectedItem)
        {
            IPhoneModelsContainer selectedModel = (IPhoneModelsContainer)selectedItem;

            foreach (var phoneModel in selectedModel.PhoneModels)
            {
                // Adds every model in the toggled container, so one button stands for a whole
                // group of stored models.
                _store.AddModel(_side, phoneModel);
            }
        }

        private void tsButtonsBoardModels_DataItemDeselected(object selectedItem)
        {
            IPhoneModelsContainer selectedModel = (IPhoneModelsContainer)selectedItem;

            foreach (var phoneModel in selectedModel.PhoneModels)
            {
                _store.RemoveModel(_side, phoneModel);
            }
        }

        #endregion Models tab

        #region Manufacturers tab

        private void tsButtonsBoardFamilies_DataItemSelected(object selectedItem)
        {
            IPhoneFamily selectedFamily = (IPhoneFamily)selectedItem;

            // Allowed containers for the maker, family entries already stored for this side, and
            // the side's whole stored list; the loop below records where each family entry sits in
            // that whole list.
            IList<IPhoneModelsContainer> modelsContainerList = _store.GetAllowedModelsContainers(selectedFamily, _side);
            List<IPhoneModelsContainer> containersToAddToSide = new List<IPhoneModelsContainer>();
            List<IPhoneModelsContainer> boardContainers = new List<IPhoneModelsContainer>(modelsContainerList);
            IList<StoredModelInfo> familyModels = _store.GetModelInfosByFamily(_side, selectedFamily);

            Dictionary<StoredModelInfo, ModelCache> models = new Dictionary<StoredModelInfo, ModelCache>();
            IList<StoredModelInfo> containerModels = _store.GetSide(_side);
            int index = 0;
            foreach (StoredModelInfo model in containerModels)
            {
                ModelCache modelCache = new ModelCache(index);
                int idx = familyModels.IndexOf(model);
                if (idx != -1)
                {
                    modelCache.IndexInFamily = idx;
                    models.Add(model, modelCache);
                }
                ++index;

            }

            // Copies, from each allowed container, only the models whose AutoPk matches a stored
            // entry, clearing ToRemove on that entry; containers with no match stay on the board
            // with their full list and start unselected.
            foreach (IPhoneModelsContainer modelContainer in modelsContainerList)
            {
                PhoneModelsContainer newModelsContainer = null;

                foreach (var phoneModel in modelContainer.PhoneModels)
                {
                    foreach (var storedModel in familyModels)
                    {
                        if (phoneModel.AutoPk == storedModel.autoPk)
                        {
                            if (null == newModelsContainer)
                            {
                                newModelsContainer = new PhoneModelsContainer(modelContainer);
                            }

                            newModelsContainer.PhoneModels.Add(phoneModel);

                            models[storedModel].ToRemove = false;

                            break;
                        }
                    }
                }

                if (null != newModelsContainer)
                {
                    // A copy holding only the matched models takes the container's place on the
                    // board, and it is preselected on the model board.
                    boardContainers[modelsContainerList.IndexOf(modelContainer)] = newModelsContainer;
                    containersToAddToSide.Add(newModelsContainer);
                }
            }

            // Entries of this maker that matched no allowed model are dropped from the side list.
            List<int> indicesToRemove = new List<int>();
            foreach (var modelToRemove in models)
            {
                if (modelToRemove.Value.IndexInFamily == -1)
                    continue;
                if (!modelToRemove.Value.ToRemove)
                    continue;
                indicesToRemove.Add(modelToRemove.Value.Index);
            }
            // Removing from the highest position down keeps the lower positions valid: positions 2
            // and 5 are removed as 5, then 2.
            indicesToRemove.Sort();
            for (int i = indicesToRemove.Count - 1; i >= 0; --i)
            {
                containerModels.RemoveAt(indicesToRemove[i]);
            }

            PhoneModelHelper.SortModelsList(boardContainers);
            // Items are set before SelectedItems so the preselected containers are already on the
            // board.
            tsButtonsBoardModels.Items = boardContainers;
            tsButtonsBoardModels.SelectedItems = containersToAddToSide;

            SwitchToModels();
        }

        /// <summary>
        /// Per stored entry: Index is its position in the side list, IndexInFamily its position in
        /// the maker's list or -1, and ToRemove stays true until a matching allowed model is found.
        /// </summary>
        private class ModelCache
        {
            public int Index;
            public int IndexInFamily;
            public bool ToRemove;

            public ModelCache(int id)
            {
                Index = id;
                IndexInFamily = -1;
                ToRemove = true;
            }
        }

        /// <summary>
        /// Highlights every maker that still has at least one stored model for the current side,
        /// after clearing all highlights.
        /// </summary>
        private void UpdateFamilyBadges()
        {
            tsButtonsBoardFamilies.ClearBadges();
            foreach (IPhoneFamily family in tsButtonsBoardFamilies.Items)
            {
                if (0 != _store.GetModelInfosByFamily(_side, family).Count)
                    tsButtonsBoardFamilies.Select(family);
            }
        }

        #endregion Manufacturers tab

        /// <summary>
        /// Wired to both buttons, so it also runs for the button losing its check; each run uses
        /// whichever button is checked, and if neither is, _side keeps its old value.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonSource.Checked)
            {
                _side = Side.Source;
            }
            else if (radioButtonTarget.Checked)
            {
                _side = Side.Destination;
            }

            IList<IPhoneFamily> families = _store.GetListOfFamilies(_side);
            tsButtonsBoardFamilies.Items = families;
            // Switching sides always returns to the maker step, so the model board never shows
            // models of the other side.
            SwitchToFamilies();
        }

        private void SwitchToModels()
        {
            tsButtonsBoardFamilies.Hide();
            tsButtonsBoardModels.Show();
            buttonCancel.Hide();
            buttonFinish.Hide();
            buttonBack.Show();
        }

        private void SwitchToFamilies()
        {
            tsButtonsBoardModels.Hide();
            // Refreshed on every return to the maker step, so the highlights show the toggles just
            // made.
            UpdateFamilyBadges();
            tsButtonsBoardFamilies.Show();
            buttonCancel.Show();
            buttonFinish.Show();
            buttonBack.Hide();
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            SwitchToFamilies();
        }

        private void buttonFinish_Click(object sender, EventArgs e)
        {
            // Save comes before Close; Cancel below closes without calling Save.
            _store.Save();
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
