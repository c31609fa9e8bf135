/*
 * Lets the operator choose which content types to copy, and on which memory areas, for the current
 * transfer. ConnectToState fills two content-type columns, the per-side memory selectors and the
 * source memory-type list from the state's descriptor. Every checkbox change goes through
 * CheckStateChanged, which keeps memory-selector visibility, the Select All caption and the Next
 * button in step. Content types and source memory types are linked both ways through the context's
 * ContentMemoryLinkMappingController. Next hands the checked types to the state, may ask whether
 * to append to or overwrite the contact list and confirm erasing it, then calls
 * ContentTypesSelected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.UMETouch.Helpers;
using Exodus.UMETouch.Properties;
using Exodus.Types;
using Strings = Exodus.UMETouch.Properties.Strings;
using Zalvetor.UFEDPermissionManager.Managers;
using Exodus.Controls.MetaData;
using ToolTip = System.Windows.Forms.ToolTip;

namespace Exodus.UMETouch
{
    /// <summary>
    /// Page bound to one StateSelectContentTypes. Controls are built in InitializeComponent, and
    /// the state-dependent content is filled later in ConnectToState.
    /// </summary>
    public class PageSelectContentType : UIPageBase
    {
        /// <summary>
        /// Shared with the base page. It supplies the transfer setup, the allowed types, the
        /// validation and the navigation.
        /// </summary>
        private readonly StateSelectContentTypes _state;
        /// <summary>
        /// Set only in ConnectToState. Until then it is null, so FirstHalfOfContentTypes and
        /// InitMemorySelector must not run before it.
        /// </summary>
        private StateSelectContentTypesBase.ContentTypesDescriptor _descriptor;
        /// <summary>
        /// The same instance is added to the owner's right-hand controls and is later matched by
        /// reference in HandleNavigationButton.
        /// </summary>
        private readonly Exodus.Controls.MetaData.ButtonMetadata buttonSelectAll;

        /// <summary>
        /// Static readonly, so it is read from settings once per type. Settings changes made after
        /// that do not reach new pages.
        /// </summary>
        private static readonly Color LabelForeColor = Settings.Default.LabelForeColor;
        /// <summary>
        /// True only while InitContentTypesSelector adds checkboxes. It makes CheckStateChanged
        /// skip the counting and button updates.
        /// </summary>
        private bool _bulkCheck;
        /// <summary>
        /// A single list instance handed to both content-type columns, so they share one parent
        /// list.
        /// </summary>
        private readonly List<CheckBoxList> _listParent = new List<CheckBoxList>(2);

        public PageSelectContentType(MainWindow owner, StateSelectContentTypes state)
            : base(owner, state)
        {
            // Must come first. Every control touched below is created in InitializeComponent.
            InitializeComponent();

            _state = state;

            // Triage backups offer Cancel instead of Back. Next is shown in both cases.
            if (_state.Context.TransferSetup.TransferType != TransferType.TriageBackup)
            {
                ShowBackButton = true;
            }
            else
            {
                ShowCancelButton = true;
            }

            ShowNextButton = true;
            buttonSelectAll = new Exodus.Controls.MetaData.ButtonMetadata("buttonSelectAll", Strings.PageSelectContent_SelectAll, true, true);

            // Replaces the designer's fixed label colour with the configured one.
            labelSource.ForeColor = LabelForeColor;
            labelTarget.ForeColor = LabelForeColor;
            labelSourceInfo.ForeColor = LabelForeColor;
            labelTargetInfo.ForeColor = LabelForeColor;

            // Both columns get the same list object, not a copy each.
            checkContentTypesSelector.ListParent = _listParent;
            checkContentTypesSelector2.ListParent = _listParent;

            // Called with false so the link keeps its designer position. The resize handler calls
            // it again with true to lay the link over the label.
            showChangeBackupPathLinks(false);

        }

        /// <summary>
        /// Shows a folder-change link only on a PC whose phone data location is a local disk
        /// folder. The target link is used for data transfer and Send Results when the backup-path
        /// feature is allowed. Otherwise the source link is used for restores when the restore-path
        /// feature is allowed.
        /// </summary>
        private void showChangeBackupPathLinks(bool bAdjustLinkPosition)
        {
            if (HardwareDescriptor.IsPc)
            {
                TransferSetup transferSetup = _state.Context.TransferSetup;
                PhoneDataLocation targetDataLocation = transferSetup.PhoneDataLocation;
                if (targetDataLocation != null && targetDataLocation.GetIntID() == (int)TransferSetup.PhoneDataLocationTypes.LocalDiskFolder)
                {
                    if (Properties.Settings.Default.AllowFeature_ChangeBackupLocalDiskPath)
                    {
                        if (transferSetup.TransferType == Types.TransferType.DataTransfer || transferSetup.TransferType == Types.TransferType.SendResults)
                        {
                            //to enable the Send Results transfer type to change backup path settings
                            showChangeBackupPathLink(transferSetup, linkTargetInfo, labelTargetInfo, toolTipTargetInfo, bAdjustLinkPosition);
                            // Stops once the target link is shown, so the restore check below is
                            // reached only when this branch did not apply.
                            return;
                        }
                    }

                    if (Properties.Settings.Default.AllowFeature_ChangeRestoreLocalDiskPath && transferSetup.TransferType == Types.TransferType.RestoreFromBackup)
                    {
                        showChangeBackupPathLink(transferSetup, linkSourceInfo, labelSourceInfo, toolTipSourceInfo, bAdjustLinkPosition);
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the info label for the link. With bAdjustLinkPosition true, the link takes the
        /// label's left, width and top first, so it sits where the label was.
        /// </summary>
        private void showChangeBackupPathLink(TransferSetup transferSetup, LinkLabel linkInfo, Label labelInfo, ToolTip toolTip, bool bAdjustLinkPosition)
        {
            if (bAdjustLinkPosition)
            {
                linkInfo.Left = labelInfo.Left;
                linkInfo.Width = labelInfo.Width;
                linkInfo.Top = labelInfo.Top;
            }

            // Cloned so the link holds its own Font object rather than the label's instance.
            linkInfo.Font = (Font)labelInfo.Font.Clone();
            // The tooltip shows the location's path. When that path is empty it falls back to the
            // settings' LocalBackupPath.
            toolTip.SetToolTip(linkInfo, transferSetup.PhoneDataLocation.Path.Length > 0 ? transferSetup.PhoneDataLocation.Path : _state.Context.Settings.LocalBackupPath);
            linkInfo.Visible = true;
            labelInfo.Visible = false;
        }

        /// <summary>
        /// Need for Low Resolution devices.
        /// </summary>
        private void OnPageSelectContentType_SizeChanged(object sender, EventArgs e)
        {
            // Only low-resolution screens get manual sizing: the target dialog takes the source
            // width, and each dialog fills its parent's height less its vertical margins.
            if (LowresHelper.IsLowRes)
            {
                roundedDialogTarget.Width = roundedDialogSource.Width; // Equalate their width manually
                roundedDialogSource.Height = roundedDialogSource.Parent.Height - roundedDialogSource.Margin.Vertical; // And their heights
                roundedDialogTarget.Height = roundedDialogTarget.Parent.Height - roundedDialogTarget.Margin.Vertical;
            }

            // Repeated on every resize so a visible link is realigned with its label's current
            // bounds.
            showChangeBackupPathLinks(true);
        }

        /// <summary>
        /// Order matters here. The descriptor must be fetched before the selectors are filled. The
        /// content columns must be filled before InitMemorySelector, which reads whether the
        /// Phonebook checkbox is checked.
        /// </summary>
        public override void ConnectToState()
        {
            _owner.AddRightControl(buttonSelectAll);

            base.ConnectToState();

            // Lists the content and memory types this transfer allows, with their enabled state,
            // labels and default check state.
            _descriptor = _state.GetAllowedContentAndMemoryTypes();

            InitContentTypesSelector();
            InitMemorySelector(Side.Source);
            InitMemorySelector(Side.Target);           

            // The source memory-type list is built only for the Standard application type.
            if (Settings.Default.ApplicationType == ApplicationType.Standard)
            {
                InitMemoryTypesButtons();
            }

            roundedDialogSource.Visible = _state.ShouldShowSourceSide;          


            // The arrow is always hidden on this page.
            pictureBoxArrow.Visible = false;


            // Phone images and captions come from the transfer setup. The window caption combines
            // both sides.
            var transferSetup = _state.Context.TransferSetup;
            pictureSource.Image = transferSetup.GetPhoneImage(Side.Source);
            pictureTarget.Image = transferSetup.GetPhoneImage(Side.Target);
            labelSourceInfo.Text = GetDeviceCaption(Side.Source, true);
            labelTargetInfo.Text = GetDeviceCaption(Side.Target, true);
            _owner.Caption = FormatStandardCaption(Strings.PageSelectContent_Caption, Side.Combined, false, true);
        }

        /// <summary>
        /// Counts every content type in the descriptor, including types later dropped by
        /// IsContentTypeAllowed. With 10 types of which 2 are not allowed, this yields 5, so the 8
        /// shown split 5 left and 3 right.
        /// </summary>
        private int FirstHalfOfContentTypes { get { return _descriptor.ContentTypes.Count / 2; } }

        private void InitContentTypesSelector()
        {
            // ReSharper disable BitwiseOperatorOnEnumWithoutFlags
            var checkedType = EMemoryContentMask.Phonebook;

            if (Settings.Default.AutoSelectSmsContentType)
            {
                checkedType |= EMemoryContentMask.Sms;
            }

            // ReSharper restore BitwiseOperatorOnEnumWithoutFlags
            var i = 0;

            // Suppresses the count-based updates in CheckStateChanged while boxes are added. The
            // single call with a null sender below then sets the Select All caption and Next state
            // once.
            _bulkCheck = true;
            foreach (var contentType in _descriptor.ContentTypes.Where(IsContentTypeAllowed))
            {
                if (i < FirstHalfOfContentTypes)
                {
                    // The counter i advances only for allowed types, so the split is made over the
                    // filtered sequence.
                    checkContentTypesSelector.Add((int)contentType.ContentType, contentType.LocalizedText, contentType.Enabled, contentType.Enabled && ((contentType.ContentType & checkedType) > 0));
                }
                else
                {
                    checkContentTypesSelector2.Add((int)contentType.ContentType, contentType.LocalizedText, contentType.Enabled, contentType.Enabled && ((contentType.ContentType & checkedType) > 0));
                }

                i++;
            }

            _bulkCheck = false;
            CheckStateChanged(null);
        }

        /// <summary>
        /// Maps a content mask to the current user's permission for it. Masks with no case here,
        /// and no permission, are allowed.
        /// </summary>
        private bool IsContentTypeAllowed(ContentTypeCheckBoxIdentifier contentType)
        {
            var result = true;

            switch (contentType.ContentType)
            {
                case EMemoryContentMask.Picture:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_Pictures.IsAllowed;
                    break;
                case EMemoryContentMask.Ringtones:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_Ringtones.IsAllowed;
                    break;
                case EMemoryContentMask.AudioMusic:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_AudioMusic.IsAllowed;
                    break;
                case EMemoryContentMask.Video:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_Videos.IsAllowed;
                    break;
                case EMemoryContentMask.Phonebook:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_Phonebook.IsAllowed;
                    break;
                case EMemoryContentMask.Sms:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_SMS.IsAllowed;
                    break;
                case EMemoryContentMask.CallLogs:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_CallLogs.IsAllowed;
                    break;
                // The three calendar masks, alone or combined, all fall under the single Calendar
                // permission.
                case EMemoryContentMask.Event:
                case EMemoryContentMask.Todos:
                case EMemoryContentMask.Meetings:
                case EMemoryContentMask.Event | EMemoryContentMask.Todos | EMemoryContentMask.Meetings:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_Calendar.IsAllowed;
                    break;
                case EMemoryContentMask.Mms:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_MMS.IsAllowed;
                    break;
                case EMemoryContentMask.Email:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_Email.IsAllowed;
                    break;
                case EMemoryContentMask.Im:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_InstantMessaging.IsAllowed;
                    break;
                case EMemoryContentMask.ApplicationData:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_ApplicationData.IsAllowed;
                    break;
                case EMemoryContentMask.UserDictionary:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_UserDictionary.IsAllowed;
                    break;
                case EMemoryContentMask.BrowsingData:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_BrowsingData.IsAllowed;
                    break;
                case EMemoryContentMask.Multimedia:
                    result = UsersManager.Current.PermissionsCache.LogicalExtractionContentType_Multimedia.IsAllowed;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Fills the memory selector for one side. Any side other than Source or Target throws. A
        /// null memory list hides the selector.
        /// </summary>
        private void InitMemorySelector(Side side)
        {
            IEnumerable<StateSelectContentTypesBase.MemoryTypeCheckBoxIdentifier> memoryTypes;
            CheckBoxList container;

            switch (side)
            {
                case Side.Source:
                    container = checkSourceMemorySelector;
                    memoryTypes = _descriptor.SourceMemoryTypes;
                    break;
                case Side.Target:
                    container = checkTargetMemorySelector;
                    memoryTypes = _descriptor.TargetMemoryTypes;
                    break;

                default: throw new ArgumentOutOfRangeException("side");
            }
            if (memoryTypes == null)
            {
                container.Visible = false;
                return;
            }

            foreach (var mem in memoryTypes)
            {
                // The last argument is the default check state given by the descriptor.
                container.Add((int)mem.MemoryStorageType, mem.LocalizedText, mem.Enabled, mem.IsCheckedByDefault);
            }

            // Searches both columns for a checked Phonebook box, because it may sit in either
            // column depending on the split.
            bool bPhoneBookContentType = false;
            foreach( var cb in checkContentTypesSelector.CheckBoxes )
            {
                if (cb.Id == (int)EMemoryContentMask.Phonebook)
                {
                    if (cb.Checked)
                    {
                        bPhoneBookContentType = true;
                        break;
                    }
                }
            }
            if (bPhoneBookContentType == false)
            {
                foreach (var cb in checkContentTypesSelector2.CheckBoxes)
                {
                    if (cb.Id == (int)EMemoryContentMask.Phonebook)
                    {
                        if (cb.Checked)
                        {
                            bPhoneBookContentType = true;
                            break;
                        }
                    }
                }
            }

                // The state decides visibility from the side and whether Phonebook is checked.
                container.Visible = _state.ShouldShowMemorySelection(side, bPhoneBookContentType);
        }


        /// <summary>
        /// Builds the source memory-type list only when there are at least two source memory types.
        /// It also reveals the list's label.
        /// </summary>
        private void InitMemoryTypesButtons()
        {
            if (_state.SourceMemoryTypes.Count <= 1)
            {
                return;
            }

            sourceMemLabel.Visible = true;

            // Two one-time flags. The first item gets a separator, and so does the first item
            // whose mask overlaps MTP, PTP or Custom. Given three types where the second is MTP
            // and the third is Custom, the first and second get one and the third does not.
            bool separatorAdded = false;
            bool manufacturerSeparatorAdded = false;

            var converter = new UnionCopyMemoryMaskToLocalizedStringConverter();

            foreach (CopyMemoryMask memoryEnum in _state.SourceMemoryTypes)
            {
                bool useSeparator = false;

                if (!separatorAdded)
                {
                    useSeparator = true;
                    separatorAdded = true;
                }

                // ReSharper disable BitwiseOperatorOnEnumWithoutFlags
                if (!manufacturerSeparatorAdded && (((int)memoryEnum & (int)(CopyMemoryMask.MTP | CopyMemoryMask.PTP | CopyMemoryMask.Custom)) != 0))
                {
                    // ReSharper restore BitwiseOperatorOnEnumWithoutFlags
                    useSeparator = true;
                    manufacturerSeparatorAdded = true;
                }

                // The separator flag computed above goes in as the last argument. Every item is
                // added enabled.
                _memoryTypes.Add((int)memoryEnum, converter.Convert(memoryEnum), true, useSeparator);
            }
        }

       

        /// <summary>
        /// Both content columns feed the same handler, with the changed checkbox as sender.
        /// </summary>
        private void checkContentTypesSelector_CheckStateChanged(object sender, EventArgs e)
        {
            CheckStateChanged(sender);
	    }

        private void checkContentTypesSelector2_CheckStateChanged(object sender, EventArgs e)
        {
            CheckStateChanged(sender);
        }

        /// <summary>
        /// The sender is null only for the call made after bulk initialisation, which skips the
        /// per-checkbox part. Toggling Phonebook re-evaluates both memory selectors using that
        /// box's new state.
        /// </summary>
        private void CheckStateChanged(object sender)
        {
            if (sender != null)
            {
                
                   
                var cb = (CheckBoxList.CheckBox) sender;

                if (cb.Id == (int) EMemoryContentMask.Phonebook)
                {
                    checkSourceMemorySelector.Visible = _state.ShouldShowMemorySelection(Side.Source, cb.Checked);
                    checkTargetMemorySelector.Visible = _state.ShouldShowMemorySelection(Side.Target, cb.Checked);
                }                   


                // Checking a content type also checks every source memory type that the mapping
                // controller says supports it. Unchecking a content type never unchecks memory
                // types here.
                if (cb.Checked)
                {
                    EMemoryContentMask contentMask = (EMemoryContentMask)cb.Id;

                    UpdateCheckeboxes(
                        _memoryTypes.CheckBoxes,
                        checkBoxToUpdate => _state.Context.ContentMemoryLinkMappingController.IsAnyMemoryTypeSupported(Side.Source, (CopyMemoryMask)checkBoxToUpdate.Id, contentMask),
                        true);
                    _memoryTypes.Refresh();
                }
            }

            if (_bulkCheck )
            {
                return;
            }

            // Only enabled boxes count. With 6 enabled boxes all checked, the button reads
            // Unselect All; with 5 of 6 checked, it reads Select All.
            IEnumerable<CheckBoxList.CheckBox> checkBoxes =
                checkContentTypesSelector.CheckBoxes.Where(checkbox => checkbox.Enabled).Union
                    (checkContentTypesSelector2.CheckBoxes.Where(checkbox => checkbox.Enabled));


            int itemsChecked = checkBoxes.Count(checkbox => checkbox.Checked);
            var allItemsAreChecked = itemsChecked == checkBoxes.Count();

            buttonSelectAll.Text = allItemsAreChecked ? Strings.PageSelectContent_UnSelectAll : Strings.PageSelectContent_SelectAll;

            // Next is enabled while at least one enabled content type is checked.
            buttonStart.Enabled = buttonNext.Enabled = itemsChecked > 0;
        }

        /// <summary>
        /// Collects checked ids from both columns, with no Enabled filter, and passes them to the
        /// state. Validation failures raised by the state are caught below, and the page stays with
        /// an error shown.
        /// </summary>
        protected override void OnNextClicked()
        {
            var items1 = checkContentTypesSelector.CheckBoxes.Where(checkbox => checkbox.Checked).
                Select(checkbox => (EMemoryContentMask)checkbox.Id);

            var items2 = checkContentTypesSelector2.CheckBoxes.Where(checkbox => checkbox.Checked).
                Select(checkbox => (EMemoryContentMask)checkbox.Id);

            var items = items1.Union(items2);

            try
            {
                _state.SetUserSelection(items);

                // When the state needs the append-or-overwrite choice, a two-item list dialog asks
                // for it. Index 0 means append and index 1 means overwrite, handled in
                // PBModeDialogSelect_Closed.
                if(_state.UserHasToSelectAppendOverwritePB)
                {
                    var listItems = new List<GetItemFromListDialog.ListItem>(2)
                                        {
                                            new GetItemFromListDialog.ListItem { Text = Strings.SelectPhoneBookOperationDialog_Append, ShowAs = GetItemFromListDialog.ListItemDisplayType.BoardItem },
                                            new GetItemFromListDialog.ListItem { Text = Strings.SelectPhoneBookOperationDialog_Overwrite, ShowAs = GetItemFromListDialog.ListItemDisplayType.BoardItem }
                                        };
                    var getItem2OpenInPdfViewerDialog = new GetItemFromListDialog(Strings.SelectPhoneBookOperationDialog_Title, true, listItems) { InfoLabel = Strings.Warning_OverwriteTargetPB };
                    getItem2OpenInPdfViewerDialog.Closed += PBModeDialogSelect_Closed;
                    getItem2OpenInPdfViewerDialog.ShowDialog(MainWindow.PageContainer);
                }
                else
                {
                    // Without that choice, the flow goes straight to the erase-confirmation step.
                    ConfirmOverwritePB();
                }
            }
            catch (StateSelectContentTypesBase.NoContentTypeSelectedException)
            {
                ShowErrorAndStay(Strings.PageSelectContent_NoContentTypeSelected);
            }
            catch (StateSelectContentTypesBase.NoSourceMemoryTypeSelectedException)
            {
                ShowErrorAndStay(Strings.PageSelectContent_NoSourceMemoryType);
            }
            catch (StateSelectContentTypesBase.NoTargetMemoryTypeSelectedException)
            {
                ShowErrorAndStay(Strings.PageSelectContent_NoTargetMemoryType);
            }
        }

        /// <summary>
        /// Asks the operator to confirm erasing the target contact list only when the state
        /// requires it. The answer is handled in ConfirmOverwriteDialog_Closed. Otherwise the
        /// selection is committed at once.
        /// </summary>
        private void ConfirmOverwritePB()
        {
            var asks4ErasePhoneBookConfirmation = _state.Ask4ErasePhoneBookConfirmation();
            if(asks4ErasePhoneBookConfirmation)
            {
                var yesNoDialog = new YesNoDialog { Caption = Strings.ConfirmOverwritePhoneBookDialog_Title, Message = Strings.ConfirmOverwritePhoneBookDialog_Message };
                yesNoDialog.Closed += ConfirmOverwriteDialog_Closed;
                yesNoDialog.ShowDialog(_owner.DialogContainer);
            }
            else
            {
                _state.ContentTypesSelected();
            }
        }

        /// <summary>
        /// Stores the picked mode and commits the selection. Any index other than 0 or 1 sends the
        /// state home without committing.
        /// </summary>
        void PBModeDialogSelect_Closed(LightboxDialog dialog, DialogResult result)
        {
            var selectedIndex = ((GetItemFromListDialog)dialog).SelectedIndex;
            if (0 == selectedIndex)
            {
                _state.AppendPb = TransferSetup.AppendPbMode.Append;
            }
            else if (1 == selectedIndex)
            {
                _state.AppendPb = TransferSetup.AppendPbMode.Overwrite;
            }
            else
            {
                _state.GoHome();
                return;
            }

            _state.ContentTypesSelected();
        }

        /// <summary>
        /// Yes commits as chosen. Any other result removes the contact list from the transfer and
        /// commits if other content remains.
        /// </summary>
        void ConfirmOverwriteDialog_Closed(LightboxDialog dialog, DialogResult result)
        {
            if (dialog.DialogResult == DialogResult.Yes)
            {
                _state.ContentTypesSelected();
            }
            else
            {
                _state.UnSelectPhoneBookInTransfer();

                if (_state.isContentLeft())
                {
                    _state.ContentTypesSelected();
                }
                else
                {
                    // With nothing left to transfer, every enabled box is cleared and the page
                    // stays, so the operator must choose again.
                    IEnumerable<CheckBoxList.CheckBox> checkBoxes =
                    checkContentTypesSelector.CheckBoxes.Where(checkbox => checkbox.Enabled).Union
                        (checkContentTypesSelector2.CheckBoxes.Where(checkbox => checkbox.Enabled));

                    foreach (CheckBoxList.CheckBox checkbox in checkBoxes)
                    {
                        checkbox.Checked = false;
                    }

                    checkContentTypesSelector.Refresh();
                    checkContentTypesSelector2.Refresh();
                }
            }
        }
        

        /// <summary>
        /// Start follows the same validation and dialog path as Next.
        /// </summary>
        protected override void OnStartClicked()
        {
            OnNextClicked();
        }

        protected override void OnCancelClicked()
        {
            ButtonInfo[] buttons = 
            {
                new ButtonInfo(new UIString(Strings.Yes), VirtualKey.VK_YES),
                new ButtonInfo(new UIString(Strings.No), VirtualKey.VK_NO)
            };
            // The prompt's answer is delivered to OnTerminateQuestionClosed.
            ShowMessage(Side.Source, Strings.Diagnostics, Strings.OperationCancelPrompt, buttons, OnTerminateQuestionClosed, null, string.Empty);
        }

        private void OnTerminateQuestionClosed(VirtualKey vk)
        {
            if (vk != VirtualKey.VK_YES)
            {
                return;
            }

            _state.SelectionCanceled();
        }

        /// <summary>
        /// Toggles all enabled content types together. If every enabled box is checked they are all
        /// cleared; otherwise all are checked. With 5 enabled and 3 checked, all 5 end up checked.
        /// Disabled boxes are left as they are.
        /// </summary>
        private void OnSelectAll_Click()
        {
            IEnumerable<CheckBoxList.CheckBox> checkBoxes =
                checkContentTypesSelector.CheckBoxes.Where(checkbox => checkbox.Enabled).Union
                    (checkContentTypesSelector2.CheckBoxes.Where(checkbox => checkbox.Enabled));

            var countCheckedCheckboxes = checkBoxes.Count(checkbox => checkbox.Checked);
            var allItemsAreChecked = countCheckedCheckboxes == checkBoxes.Count();

            bool setFlag = !allItemsAreChecked;

            foreach (CheckBoxList.CheckBox checkbox in checkBoxes)
            {
                checkbox.Checked = setFlag;
            }

            checkContentTypesSelector.Refresh();
            checkContentTypesSelector2.Refresh();
        }

        /// <summary>
        /// Caps each picture at its image's size, so both pictures need an Image assigned by the
        /// time this runs.
        /// </summary>
        protected override void AdaptResolutions()
        {
            LowResSupport.AdaptRoundedCorners(roundedDialogSource, roundedDialogTarget);
            LowResSupport.AdaptRoundedDialogsTitleHeight(roundedDialogSource, roundedDialogTarget);
            pictureSource.MaximumSize = pictureSource.Image.Size;
            pictureTarget.MaximumSize = pictureTarget.Image.Size;

            base.AdaptResolutions();
        }

        /// <summary>
        /// The picker returns true only when a folder was chosen and accepted. The tooltip then
        /// shows the new location path.
        /// </summary>
        private void linkTargetInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TransferSetup transferSetup = _state.Context.TransferSetup;
            if (MiscUtils.GetAndVerifyDataLocationFolder(folderBrowserTargetInfo, transferSetup, _log, App.MainWindow.DialogContainer))
            {
                toolTipTargetInfo.SetToolTip(linkTargetInfo, transferSetup.PhoneDataLocation.Path);
            }
        }

        private void linkSourceInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TransferSetup transferSetup = _state.Context.TransferSetup;
            // Reuses the same folder browser dialog as the target link.
            if (MiscUtils.GetAndVerifyDataLocationFolder(folderBrowserTargetInfo, transferSetup, _log, App.MainWindow.DialogContainer))
            {
                toolTipSourceInfo.SetToolTip(linkSourceInfo, transferSetup.PhoneDataLocation.Path);
            }
        }

        #region PageBase
        /// <summary>
        /// Select All is handled here by reference match. Every other navigation button goes to the
        /// base page.
        /// </summary>
        public override void HandleNavigationButton(Exodus.Controls.MetaData.ButtonMetadata navigationButtonInfo)
        {
            if (navigationButtonInfo == buttonSelectAll)
            {
                OnSelectAll_Click();
            }
            else
            {
                base.HandleNavigationButton(navigationButtonInfo);
            }
        }
        #endregion

        #region Mange checkMemoryBoxList items

        /// <summary>
        /// Keeps the source side's memory mask in step with the memory-type list. An Id of 0 is
        /// ignored, as the inline comment notes.
        /// </summary>
        private void OnMemoryTypeStateChanged(object sender, EventArgs e)
        {
            var cb = (CheckBoxList.CheckBox) sender;

            if (cb.Id == 0)
            {
                return; // If this check box was the "unselect all"
            }

            var changedMemoryMask = (CopyMemoryMask) cb.Id;
            TransferSideSetup source = _state.Context.TransferSetup.Source;

            if (cb.Checked)
            {
                // Checking adds that memory's bits to source.Memory. It does not check any content
                // types.
                source.Memory |= changedMemoryMask;
                
            }
            else
            {
                // The mask is updated before the predicate below runs, so the predicate sees only
                // the memory types that remain selected.
                source.Memory &= ~changedMemoryMask;

                // ReSharper disable ImplicitlyCapturedClosure
                IEnumerable<CheckBoxList.CheckBox> checkBoxes = checkContentTypesSelector.CheckBoxes.Union(checkContentTypesSelector2.CheckBoxes).Where(cb1 => cb1.Enabled);
                // Unchecks each enabled content type that the removed memory supported and no
                // remaining memory supports. A type also supported by another selected memory
                // stays checked.
                UpdateCheckeboxes(
                    checkBoxes,
                    checkBoxToUpdate =>
                        {
                            var newContentMask = (EMemoryContentMask)checkBoxToUpdate.Id;
                            var mapper = _state.Context.ContentMemoryLinkMappingController;
                            
                            return (mapper.IsAnyMemoryTypeSupported(Side.Source, changedMemoryMask, newContentMask))
                                && !mapper.IsAnyMemoryTypeSupported(Side.Source, source.Memory, newContentMask);
                        },
                    false);
            }
            
            checkContentTypesSelector.Refresh();
            checkContentTypesSelector2.Refresh();
            // ReSharper restore ImplicitlyCapturedClosure
        }

        /// <summary>
        /// Sets the given state only on boxes the predicate selects. Boxes already in that state
        /// are not reassigned.
        /// </summary>
        private void UpdateCheckeboxes(
            IEnumerable<CheckBoxList.CheckBox> checkBoxes,
            Func<CheckBoxList.CheckBox, bool> needToUpdate,
            bool @checked)
        {
            foreach (CheckBoxList.CheckBox checkboxToUpdate in checkBoxes)
            {
                if (needToUpdate(checkboxToUpdate) && (checkboxToUpdate.Checked != @checked))
                {
                    checkboxToUpdate.Checked = @checked;
                }
            }
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // components owns the two tooltips created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Programmer UI

        /// <summary>
        /// Builds the layout. The source and target dialogs sit in table columns 0 and 6 and span
        /// both rows. The content columns sit in columns 2 and 4. The memory-type flow sits in row
        /// 1 and spans three columns. Each info label and its link share cell (0, 2), and
        /// showChangeBackupPathLink shows only one of them. The two memory selectors and the arrow
        /// are added to the page directly, outside the table. The content columns, memory-type list
        /// and links are wired to their handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(PageSelectContentType));
            this.panelMainLayout = new DoubleBufferedTableLayoutPanel();
            this.roundedDialogSource = new RoundedDialog();
            this.tableLayoutPanelSource = new DoubleBufferedTableLayoutPanel();
            this.labelSource = new Label();
            this.pictureSource = new PictureBox();
            this.labelSourceInfo = new Label();
            this.linkSourceInfo = new LinkLabel();
            this.checkContentTypesSelector = new CheckBoxList();
            this.checkContentTypesSelector2 = new CheckBoxList();
            this.roundedDialogTarget = new RoundedDialog();
            this.tableLayoutPanelTarget = new DoubleBufferedTableLayoutPanel();
            this.labelTarget = new Label();
            this.pictureTarget = new PictureBox();
            this.labelTargetInfo = new Label();
            this.linkTargetInfo = new LinkLabel();
            this.MemoryTypesLayout = new DoubleBufferedFlowLayoutPanel();
            this.sourceMemLabel = new Label();
            this._memoryTypes = new CheckBoxList();
            this.checkSourceMemorySelector = new CheckBoxList();
            this.checkTargetMemorySelector = new CheckBoxList();
            this.pictureBoxArrow = new PictureBox();
            this.folderBrowserTargetInfo = new FolderBrowserDialog();
            this.toolTipTargetInfo = new ToolTip(this.components);
            this.toolTipSourceInfo = new ToolTip(this.components);
            this.panelMainLayout.SuspendLayout();
            this.roundedDialogSource.SuspendLayout();
            this.tableLayoutPanelSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSource)).BeginInit();
            this.roundedDialogTarget.SuspendLayout();
            this.tableLayoutPanelTarget.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget)).BeginInit();
            this.MemoryTypesLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMainLayout
            // 
            resources.ApplyResources(this.panelMainLayout, "panelMainLayout");
            this.panelMainLayout.Controls.Add(this.roundedDialogSource, 0, 0);
            this.panelMainLayout.Controls.Add(this.checkContentTypesSelector, 2, 0);
            this.panelMainLayout.Controls.Add(this.checkContentTypesSelector2, 4, 0);
            this.panelMainLayout.Controls.Add(this.roundedDialogTarget, 6, 0);
            this.panelMainLayout.Controls.Add(this.MemoryTypesLayout, 2, 1);
            this.panelMainLayout.Name = "panelMainLayout";
            // 
            // roundedDialogSource
            // 
            resources.ApplyResources(this.roundedDialogSource, "roundedDialogSource");
            this.roundedDialogSource.ContentBackColor = Color.White;
            this.roundedDialogSource.Controls.Add(this.tableLayoutPanelSource);
            this.roundedDialogSource.Name = "roundedDialogSource";
            this.roundedDialogSource.RoundedCornerRadius = 10;
            this.panelMainLayout.SetRowSpan(this.roundedDialogSource, 2);
            this.roundedDialogSource.TitleBackColor = Color.WhiteSmoke;
            this.roundedDialogSource.TitleHeight = 25;
            // 
            // tableLayoutPanelSource
            // 
            resources.ApplyResources(this.tableLayoutPanelSource, "tableLayoutPanelSource");
            this.tableLayoutPanelSource.Controls.Add(this.labelSource, 0, 0);
            this.tableLayoutPanelSource.Controls.Add(this.pictureSource, 0, 1);
            this.tableLayoutPanelSource.Controls.Add(this.labelSourceInfo, 0, 2);
            this.tableLayoutPanelSource.Controls.Add(this.linkSourceInfo, 0, 2);
            this.tableLayoutPanelSource.Name = "tableLayoutPanelSource";
            // 
            // labelSource
            // 
            resources.ApplyResources(this.labelSource, "labelSource");
            this.labelSource.Font = TouchUI.Default.MessageText;
            this.labelSource.ForeColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelSource.Name = "labelSource";
            // 
            // pictureSource
            // 
            this.pictureSource.BackColor = Color.Transparent;
            resources.ApplyResources(this.pictureSource, "pictureSource");
            this.pictureSource.Name = "pictureSource";
            this.pictureSource.TabStop = false;
            // 
            // labelSourceInfo
            // 
            resources.ApplyResources(this.labelSourceInfo, "labelSourceInfo");
            this.labelSourceInfo.BackColor = Color.Transparent;
            this.labelSourceInfo.Font = TouchUI.Default.MessageText;
            this.labelSourceInfo.ForeColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelSourceInfo.Name = "labelSourceInfo";
            // 
            // linkSourceInfo
            // 
            resources.ApplyResources(this.linkSourceInfo, "linkSourceInfo");
            this.linkSourceInfo.Font = TouchUI.Default.MessageText;
            this.linkSourceInfo.Name = "linkSourceInfo";
            this.linkSourceInfo.TabStop = true;
            this.linkSourceInfo.UseMnemonic = false;
            this.linkSourceInfo.LinkClicked += this.linkSourceInfo_LinkClicked;
            // 
            // checkContentTypesSelector
            // 
            resources.ApplyResources(this.checkContentTypesSelector, "checkContentTypesSelector");
            this.checkContentTypesSelector.BackColor = Color.Transparent;
            this.checkContentTypesSelector.Name = "checkContentTypesSelector";
            this.checkContentTypesSelector.VerticalButtonMargin = 5;
            this.checkContentTypesSelector.CheckStateChanged += checkContentTypesSelector_CheckStateChanged;
            // 
            // checkContentTypesSelector2
            // 
            resources.ApplyResources(this.checkContentTypesSelector2, "checkContentTypesSelector2");
            this.checkContentTypesSelector2.BackColor = Color.Transparent;
            this.checkContentTypesSelector2.Name = "checkContentTypesSelector2";
            this.checkContentTypesSelector2.VerticalButtonMargin = 5;
            this.checkContentTypesSelector2.CheckStateChanged += checkContentTypesSelector2_CheckStateChanged;
            // 
            // roundedDialogTarget
            // 
            resources.ApplyResources(this.roundedDialogTarget, "roundedDialogTarget");
            this.roundedDialogTarget.ContentBackColor = Color.White;
            this.roundedDialogTarget.Controls.Add(this.tableLayoutPanelTarget);
            this.roundedDialogTarget.Name = "roundedDialogTarget";
            this.roundedDialogTarget.RoundedCornerRadius = 10;
            this.panelMainLayout.SetRowSpan(this.roundedDialogTarget, 2);
            this.roundedDialogTarget.TitleBackColor = Color.WhiteSmoke;
            this.roundedDialogTarget.TitleHeight = 25;
            // 
            // tableLayoutPanelTarget
            // 
            resources.ApplyResources(this.tableLayoutPanelTarget, "tableLayoutPanelTarget");
            this.tableLayoutPanelTarget.Controls.Add(this.labelTarget, 0, 0);
            this.tableLayoutPanelTarget.Controls.Add(this.pictureTarget, 0, 1);
            this.tableLayoutPanelTarget.Controls.Add(this.labelTargetInfo, 0, 2);
            this.tableLayoutPanelTarget.Controls.Add(this.linkTargetInfo, 0, 2);
            this.tableLayoutPanelTarget.Name = "tableLayoutPanelTarget";
            // 
            // labelTarget
            // 
            resources.ApplyResources(this.labelTarget, "labelTarget");
            this.labelTarget.Font = TouchUI.Default.MessageText;
            this.labelTarget.ForeColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelTarget.Name = "labelTarget";
            // 
            // pictureTarget
            // 
            this.pictureTarget.BackColor = Color.Transparent;
            resources.ApplyResources(this.pictureTarget, "pictureTarget");
            this.pictureTarget.Name = "pictureTarget";
            this.pictureTarget.TabStop = false;
            // 
            // labelTargetInfo
            // 
            resources.ApplyResources(this.labelTargetInfo, "labelTargetInfo");
            this.labelTargetInfo.BackColor = Color.Transparent;
            this.labelTargetInfo.Font = TouchUI.Default.MessageText;
            this.labelTargetInfo.ForeColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelTargetInfo.Name = "labelTargetInfo";
            // 
            // linkTargetInfo
            // 
            resources.ApplyResources(this.linkTargetInfo, "linkTargetInfo");
            this.linkTargetInfo.Font = TouchUI.Default.MessageText;
            this.linkTargetInfo.Name = "linkTargetInfo";
            this.linkTargetInfo.TabStop = true;
            this.linkTargetInfo.UseMnemonic = false;
            this.linkTargetInfo.LinkClicked += this.linkTargetInfo_LinkClicked;
            // 
            // MemoryTypesLayout
            // 
            resources.ApplyResources(this.MemoryTypesLayout, "MemoryTypesLayout");
            this.panelMainLayout.SetColumnSpan(this.MemoryTypesLayout, 3);
            this.MemoryTypesLayout.Controls.Add(this.sourceMemLabel);
            this.MemoryTypesLayout.Controls.Add(this._memoryTypes);
            this.MemoryTypesLayout.Name = "MemoryTypesLayout";
            // 
            // sourceMemLabel
            // 
            resources.ApplyResources(this.sourceMemLabel, "sourceMemLabel");
            this.sourceMemLabel.Font = TouchUI.Default.MessageText;
            this.sourceMemLabel.ForeColor = Color.Transparent;
            this.sourceMemLabel.Name = "sourceMemLabel";
            // 
            // _memoryTypes
            // 
            resources.ApplyResources(this._memoryTypes, "_memoryTypes");
            this._memoryTypes.BackColor = Color.Transparent;
            this.MemoryTypesLayout.SetFlowBreak(this._memoryTypes, true);
            this._memoryTypes.Name = "_memoryTypes";
            this._memoryTypes.VerticalButtonMargin = 5;
            this._memoryTypes.CheckStateChanged += OnMemoryTypeStateChanged;
            // 
            // checkSourceMemorySelector
            // 
            resources.ApplyResources(this.checkSourceMemorySelector, "checkSourceMemorySelector");
            this.checkSourceMemorySelector.BackColor = Color.Transparent;
            this.checkSourceMemorySelector.Name = "checkSourceMemorySelector";
            this.checkSourceMemorySelector.VerticalButtonMargin = 5;
            // 
            // checkTargetMemorySelector
            // 
            resources.ApplyResources(this.checkTargetMemorySelector, "checkTargetMemorySelector");
            this.checkTargetMemorySelector.BackColor = Color.Transparent;
            this.checkTargetMemorySelector.Name = "checkTargetMemorySelector";
            this.checkTargetMemorySelector.VerticalButtonMargin = 5;
            // 
            // pictureBoxArrow
            // 
            this.pictureBoxArrow.BackColor = Color.Transparent;
            this.pictureBoxArrow.Image = global::Exodus.UMETouch.Properties.Resources.content_source_target_arrow;
            resources.ApplyResources(this.pictureBoxArrow, "pictureBoxArrow");
            this.pictureBoxArrow.Name = "pictureBoxArrow";
            this.pictureBoxArrow.TabStop = false;
            // 
            // PageSelectContentType
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.DarkBlue;
            this.Controls.Add(this.panelMainLayout);
            this.Controls.Add(this.pictureBoxArrow);
            this.Controls.Add(this.checkSourceMemorySelector);
            this.Controls.Add(this.checkTargetMemorySelector);
            this.Name = "PageSelectContentType";
            this.panelMainLayout.ResumeLayout(false);
            this.panelMainLayout.PerformLayout();
            this.roundedDialogSource.ResumeLayout(false);
            this.roundedDialogSource.PerformLayout();
            this.tableLayoutPanelSource.ResumeLayout(false);
            this.tableLayoutPanelSource.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSource)).EndInit();
            this.roundedDialogTarget.ResumeLayout(false);
            this.roundedDialogTarget.PerformLayout();
            this.tableLayoutPanelTarget.ResumeLayout(false);
            this.tableLayoutPanelTarget.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget)).EndInit();
            this.MemoryTypesLayout.ResumeLayout(false);
            this.MemoryTypesLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();


        }

        #endregion

        #region Controls

        private IContainer components;
        private DoubleBufferedTableLayoutPanel panelMainLayout;
        private Label labelTargetInfo;
        private CheckBoxList checkContentTypesSelector;
        /// <summary>
        /// Per-side memory selectors filled by InitMemorySelector. Their visibility follows the
        /// Phonebook checkbox through the state.
        /// </summary>
        private CheckBoxList checkSourceMemorySelector;
        private CheckBoxList checkTargetMemorySelector;
        private PictureBox pictureSource;
        private PictureBox pictureTarget;
        private RoundedDialog roundedDialogSource;
        private RoundedDialog roundedDialogTarget;
        private Label labelSource;
        private Label labelTarget;
        private PictureBox pictureBoxArrow;
        private CheckBoxList checkContentTypesSelector2;
        private LinkLabel linkTargetInfo;
        private FolderBrowserDialog folderBrowserTargetInfo;
        private ToolTip toolTipTargetInfo;
        private DoubleBufferedTableLayoutPanel tableLayoutPanelSource;
        private DoubleBufferedTableLayoutPanel tableLayoutPanelTarget;
        private Label labelSourceInfo;
        private LinkLabel linkSourceInfo;
        private ToolTip toolTipSourceInfo;
        private DoubleBufferedFlowLayoutPanel MemoryTypesLayout;
        /// <summary>
        /// The source memory-type list filled by InitMemoryTypesButtons. Its changes update the
        /// source memory mask in OnMemoryTypeStateChanged.
        /// </summary>
        private CheckBoxList _memoryTypes;
        private Label sourceMemLabel;

        #endregion
    }
}
