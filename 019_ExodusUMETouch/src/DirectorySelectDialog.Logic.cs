/*
 * Lets the user pick one directory from a list of paths, shown on two boards at once. The two-row
 * button board gets the full paths and shows only their last segment through a shared formatter.
 * The hosted one-row board gets just the last segments, sorted. A choice on either board is stored
 * in SelectedDirectory, the result is set to OK and the dialog closes; Cancel sets the result to
 * Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Types;
using System.IO;

namespace Exodus.UMETouch
{
    public sealed partial class DirectorySelectDialog : LightboxDialog
    {
        private class ButtonsBoardFormatter : ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out System.Drawing.Image image)
            {
                // The board hands back the path strings it was given, and GetFileName keeps only
                // the last segment: C:\Data\Backup shows as Backup, while a path ending in a
                // separator shows as empty text.
                string directoryName = (string)item;
                text = Path.GetFileName(directoryName);
                image = null;
            }
        }

        /// <summary>
        /// The formatter holds no state, so one instance serves every dialog.
        /// </summary>
        private static readonly ButtonsBoardFormatter buttonsBoardFormatter = new ButtonsBoardFormatter();

        public DirectorySelectDialog(string[] directories) 
        {
            if (directories == null)
            {
                // The check runs before any controls are built, so a null list fails without
                // creating the form.
                throw new ArgumentNullException("directories");
            }
            InitializeComponent();
            
            // Fill the 2 row board with the directories
            foldersList.CustomFormatter = buttonsBoardFormatter;
            foldersList.Items = directories;

            // Fill the 1 row board with the sorted directory names
            singleRowItemsBoard1.Items = FormatItems(directories);
            singleRowItemsBoard1.ItemSelected += singleRowItemsBoard1_ItemSelected;
        }

        /// <summary>
        /// Takes the last segment of each path and sorts with the default string comparer, keeping
        /// duplicates: {C:\b\x, C:\a\x} gives {x, x}, and the two can't be told apart.
        /// </summary>
        private List<string> FormatItems(string[] pStringList)
        {
            List<string> items = new List<string>();
            foreach (var item in pStringList)
            {
                items.Add(Path.GetFileName(item));
            }

            items.Sort();

            return items;
        }

        void singleRowItemsBoard1_ItemSelected(object selectedItem)
        {
            // This board holds names only, so here SelectedDirectory gets a name, not one of the
            // full paths given to the constructor.
            SelectedDirectory = (string)selectedItem;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void AdaptResolutions()
        {
            // Adapt 2 row board
            foldersList.Dock = DockStyle.Fill;

            LowResSupport.AdaptSizes(new[] { panelDialog });
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { labelTitle }, panelDialog);
            LowResSupport.AdaptRoundedDialogsTitleHeight(new[] { panelDialog });
            LowResSupport.AdaptRoundedCorners(new[] { panelDialog });           
        }

        /// <summary>
        /// Directory that was chosen
        /// </summary>
        public string SelectedDirectory { get; set; }

        /// <summary>
        /// Buttons board item selected
        /// </summary>
        /// <param name="selectedItem"></param>
        private void foldersList_ItemSelected(object selectedItem)
        {
            // This board's items are the full paths from the constructor, so here the full path is
            // stored.
            SelectedDirectory = (string)selectedItem;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
