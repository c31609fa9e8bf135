/*
 * Runs the screen where the operator picks content categories to copy, driven by events from the
 * timing state. ConnectToState loads the allowed categories and the target's free space, fills the
 * board, and subscribes to updates for counts and times, timing completion, free space and
 * reselection; each handler moves onto the UI thread through the owner. Every change of selection
 * or data goes through UpdateRequiredDiskSpace, which recomputes required space and total time,
 * sets the enough-space flag and then the enable rule. Start and cancel both end in CloseInternal,
 * which restores the caption, raises Close and later unsubscribes.
 */
using Zalvetor.Exodus.UI.Controls;
using Exodus.Controls.ExtensionMethods;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Exodus.UMETouch
{
	public partial class PageSelectTimedContentType : UIPageBase
	{
		#region Members
		private readonly StateSelectTimedContentTypes state;
		public event Action<bool> Close;
		/// <summary>
		/// Set to true only by ContentTimingDone and never reset, so the enable rule stays false
		/// until timing has finished.
		/// </summary>
		private bool startTransferAllowed;
		/// <summary>
		/// Written only by UpdateRequiredDiskSpace; it starts false and keeps its last value while
		/// the target's free space is still not calculated.
		/// </summary>
		private bool thereIsEnoughFreeSpace;
		/// <summary>
		/// Caption saved in ConnectToState before it is replaced, and put back by CloseInternal.
		/// </summary>
		private string captionBackup;
		private readonly Color LabelForeColor = Exodus.UMETouch.Properties.Settings.Default.LabelForeColor;
		/// <summary>
		/// Snapshot taken once in ConnectToState; the space check reads the latest free space,
		/// kept in targetFreeSpace and refreshed by TargetFreeSpaceUpdated.
		/// </summary>
		private StateSelectContentTypesBase.ContentTypesDescriptor OriginalDescriptor { get; set; }
		private SpaceQuantityDescriptor targetFreeSpace;
		#endregion

		public PageSelectTimedContentType(MainWindow owner, StateSelectTimedContentTypes state)
			: base(owner, state)
		{
			InitializeComponent();

			this.state = state;
			ShowCancelButton = true;
			ShowStartButton = true;
			// Stays disabled until ContentTimingDone enables it.
			buttonCancel.Enabled = false;

			labelSource.ForeColor = LabelForeColor;
			labelTarget.ForeColor = LabelForeColor;
			labelSourceInfo.ForeColor = LabelForeColor;
			labelTargetInfo.ForeColor = LabelForeColor;
			buttonTotalAndRequired.ForeColor = LabelForeColor;

			// Set here, before ConnectToState assigns the board's items.
			boardContentTypes.Converter = new TimedContentTypeConverter();

			this.SizeChanged += OnPageSelectContentType_SizeChanged;
		}
		#region Helpers
		/// <summary>
		/// On low resolution the panels are undocked by AdaptResolutions, so their sizes are set by
		/// hand here before the contents are centred.
		/// </summary>
		private void OnPageSelectContentType_SizeChanged(object sender, EventArgs e)
		{
			if (LowresHelper.IsLowRes)
			{
				roundedDialogTarget.Width = roundedDialogSource.Width;
				roundedDialogSource.Height = roundedDialogSource.Parent.Height - roundedDialogSource.Margin.Vertical;
				roundedDialogTarget.Height = roundedDialogTarget.Parent.Height - roundedDialogTarget.Margin.Vertical;
				panelTransferData.Height = panelTransferData.Parent.Height - panelTransferData.Margin.Vertical;
			}

			StretchAndCenterControls(roundedDialogSource, labelSource, pictureSource, labelSourceInfo);
			StretchAndCenterControls(roundedDialogTarget, labelTarget, pictureTarget, labelTargetInfo);
		}

		private void StretchAndCenterControls(Control parent, Label labelTitle, PictureBox picture, Label labelInfo)
		{
			labelTitle.Left = 0;
			labelTitle.Width = parent.Width;

			picture.Left = 0;
			picture.Width = parent.Width;

			labelInfo.Left = 0;
			labelInfo.Width = parent.Width;

			const int offset = 10;
			// The title height is added as an offset and the space left below the title is split
			// evenly. Example: parent 200, title 20, picture 100, info 30 gives Top =
			// 20 + (200 - 20 - 100 - 10 - 30) / 2 = 40, and labelInfo.Top = 150.
			picture.Top = labelTitle.Height + (parent.Height - labelTitle.Height - picture.Height - offset - labelInfo.Height) / 2;
			labelInfo.Top = picture.Top + picture.Height + offset;
		}
		#endregion

		#region State interaction
		public override void ConnectToState()
		{
			base.ConnectToState();

			// Must run before InitContentTypesSelector, which reads OriginalDescriptor.
			OriginalDescriptor = state.GetAllowedContentAndMemoryTypes();

			InitContentTypesSelector();
			AdaptResolutions();

			TransferSetup transferSetup = state.Context.TransferSetup;

			pictureSource.Image = TransferSetupExtension.GetPhoneImage(transferSetup, (Side.Source));
			pictureTarget.Image = TransferSetupExtension.GetPhoneImage(transferSetup, (Side.Target));

			labelSourceInfo.Text = GetDeviceCaption(Side.Source, true);
			labelTargetInfo.Text = GetDeviceCaption(Side.Target, true);

			captionBackup = _owner.Caption;
			_owner.Caption = FormatStandardCaption(Strings.PageSelectContent_Caption, Side.Both, false, false);

			// Handlers are attached last, after the board and labels are set up, and CloseInternal
			// detaches them.
			state.ContentTypeIdentifierUpdated += ContentTypeIdentifierUpdated;
			state.ContentTimingDone += ContentTimingDone;
			state.TargetFreeSpaceUpdated += TargetFreeSpaceUpdated;
			state.ReselectContentType += OnReselectContentType;
		}

		public void ForceClose()
		{
			CloseInternal(cancel: true);
		}

		private void ContentTypeIdentifierUpdated(ContentTypeCheckBoxIdentifier data)
		{
			_owner.InvokeIfRequired(() =>
			{
				// Matches buttons by the content type held in their Tag, so every board button
				// must carry a ContentTypeCheckBoxIdentifier.
				ContentButton button = boardContentTypes.BoardControls.OfType<ContentButton>().FirstOrDefault(b =>
																												((ContentTypeCheckBoxIdentifier)b.Tag).ContentType == data.ContentType);
				if (button != null)
				{
					// Replacing the Tag makes later selection and space totals use the new counts
					// and times.
					button.Tag = data;
					button.Waiting = false;
					button.ItemsSizeText = string.Empty;
					if (data.CountersAvailabilityStatus == AvailabilityEnum.Available)
					{
						// Format 0.## with an empty negative section: 1.456 becomes 1.46 and zero
						// becomes 0.
						button.ContentItemsText = string.Format("{0} {1} ({2:0.##;;0} {3})",
							data.ItemCount, data.ItemLocalizedText, data.ContentSizeUnitsCount, data.SizeLocalizedText);

						if (data.EstimatedTime.Ticks > 0)
						{
							button.ItemsSizeText = string.Format("{0}: {1:00}:{2:00}:{3:00}",
							data.TimeLocalizedText, (int)data.EstimatedTime.TotalHours, data.EstimatedTime.Minutes, data.EstimatedTime.Seconds);
						}
					}
					else
					{
						button.ContentItemsText = Strings.PageSelectTimedContentType_DataCannotBeRetrieved;
					}

					if (data.ItemCount == 0)
					{
						// We always fear about empty selected types...belt and suspenders
						button.Selected = false;
					}

					UpdateRequiredDiskSpace();
				}
			});
		}

		private void OnReselectContentType(EMemoryContentMask contentType, bool isSelected)
		{
			_owner.InvokeIfRequired(() =>
			{
				ContentButton button = boardContentTypes.BoardControls.OfType<ContentButton>().FirstOrDefault(b =>
																												((ContentTypeCheckBoxIdentifier)b.Tag).ContentType == contentType);
				if (button != null)
				{
					if (button.Selected != isSelected)
					{
						// avoid infinite loop
						button.Selected = isSelected;
						UpdateRequiredDiskSpace();
					}
				}
			});
		}

		private void ContentTimingDone()
		{
			_owner.InvokeIfRequired(() =>
			{
				buttonCancel.Enabled = true;
				startTransferAllowed = true;
				UpdateRequiredDiskSpace();
				UpdateStartTransferButtonState();
			});

			// Board clicks toggle selection only once this handler is attached, which happens
			// after timing is done.
			boardContentTypes.ControlClick += boardContentTypes_ControlClick;
		}

		private void TargetFreeSpaceUpdated(SpaceQuantityDescriptor space)
		{
			_owner.InvokeIfRequired(() =>
			{
				UpdateTotalFreeDiskSpace(space);
				targetFreeSpace = space;
				UpdateRequiredDiskSpace();
			});
		}

		private void UpdateStartTransferButtonState()
		{
			int count = GetContentSelected().Count();
			// All three are needed: timing finished, enough space, and at least one selected
			// category.
			buttonStart.Enabled = startTransferAllowed && thereIsEnoughFreeSpace && (count > 0);
		}
		#endregion

		#region User actions
		private void boardContentTypes_ControlClick(Control control, object item)
		{
			ContentButton button = control as ContentButton;
			ContentTypeCheckBoxIdentifier contentTypeIdentifier = (ContentTypeCheckBoxIdentifier)item;

			ContentTypeTransferStatus contentTypesStatus;
			// A category not in TotalContentToTransfer, or one never attempted, can be toggled;
			// one whose transfer was already attempted ignores clicks.
			if (!(state.Context.TransferSetup.TotalContentToTransfer.TryGetValue(contentTypeIdentifier.ContentType, out contentTypesStatus) && contentTypesStatus.HasBeenAttemptedTransfer))
			{
				button.Selected = !button.Selected;
				UpdateRequiredDiskSpace();
			}
		}
		#endregion

		#region Content Types updaters
		private void InitContentTypesSelector()
		{
			boardContentTypes.Items = OriginalDescriptor.ContentTypes;
			targetFreeSpace = OriginalDescriptor.TargetFreeSpaceQuantity;
			UpdateTotalFreeDiskSpace(OriginalDescriptor.TargetFreeSpaceQuantity);
			UpdateRequiredDiskSpace();
		}

		private IEnumerable<ContentTypeCheckBoxIdentifier> GetContentSelected()
		{
			// Lazy query: each enumeration reads the buttons' current Selected and Tag values
			// again.
			return boardContentTypes.BoardControls.OfType<ContentButton>().Where(b => b.Selected).Select(b => (ContentTypeCheckBoxIdentifier)b.Tag);
		}

		private void UpdateTotalFreeDiskSpace(SpaceQuantityDescriptor freeSpace)
		{
			string freeSpaceAsString = null;
			switch (freeSpace.AvailabilityStatus)
			{
				case AvailabilityEnum.Available:
					freeSpaceAsString = string.Format("{0:0.##;;0} {1}",
						freeSpace.UnitsQuantity, freeSpace.UnitLocalizedText);
					break;
				case AvailabilityEnum.Unavailable:
					freeSpaceAsString = Strings.PageSelectTimedContentType_Unavailable;
					break;
				case AvailabilityEnum.NotCalculated:
					freeSpaceAsString = Strings.PageSelectTimedContentType_Calculating;
					break;
				default:
					// Any status beyond the three handled ones throws.
					throw new NotSupportedException();
			}

			buttonTotalAndRequired.ContentItemsText = string.Format("{0}: {1}",
				Strings.PageSelectTimedContentType_TotalFreeDiskSpace, freeSpaceAsString);
		}

		private void UpdateRequiredDiskSpace()
		{
			// Enumerated twice below, once for the space and once for the time sum; both passes
			// see the same selection because nothing changes it in between.
			var contentSelected = GetContentSelected();
			SpaceQuantityDescriptor requiredSpace = state.GetRequiredSpace(contentSelected);
			buttonTotalAndRequired.ItemsSizeText = string.Format("{0}: {1:0.##;;0} {2}",
				Strings.PageSelectTimedContentType_RequiredDiskSpace,
				requiredSpace.UnitsQuantity, requiredSpace.UnitLocalizedText);

			long seconds = 0;
			// All is used only to visit every item, since the lambda always returns true. Example:
			// 0:02:30 and 0:01:45 add up to 150 + 105 = 255 seconds, shown as 0:04:15.
			contentSelected.Where(s => s.CountersAvailabilityStatus == AvailabilityEnum.Available)
				.All(s => 
				{

					seconds += (long)s.EstimatedTime.Days * 86400 + s.EstimatedTime.Hours * 3600 + s.EstimatedTime.Minutes * 60 + s.EstimatedTime.Seconds;
					return true;
				});
			string estimatedTimeAsString;
			// Before timing finishes, a zero total reads as still calculating; after it finishes,
			// zero goes to the formatter.
			if (!startTransferAllowed && seconds == 0)
			{
				estimatedTimeAsString = Strings.PageSelectTimedContentType_Calculating;
			}
			else
			{
				var timespan = TimeSpan.FromSeconds(seconds);
				estimatedTimeAsString = GetEstimatedTimeAsString(timespan);
			}
			buttonTotalAndRequired.ContentTypeText = string.Format("{0}: {1}",
				Strings.PageSelectTimedContentType_TotalEstimatedTime, estimatedTimeAsString);
			if (targetFreeSpace.AvailabilityStatus == AvailabilityEnum.Available)
			{
				// Strictly greater, so free space exactly equal to the required bytes counts as
				// not enough.
				thereIsEnoughFreeSpace = targetFreeSpace.TotalSizeInBytes > requiredSpace.TotalSizeInBytes;
			}
			else if (targetFreeSpace.AvailabilityStatus == AvailabilityEnum.Unavailable)
			{
				// When free space cannot be read, the check is skipped and space counts as enough.
				thereIsEnoughFreeSpace = true;
			}

			buttonTotalAndRequired.ContentItemsForeColor =
			buttonTotalAndRequired.ItemsSizeForeColor = thereIsEnoughFreeSpace ? LabelForeColor : Color.Red;
			UpdateStartTransferButtonState();
		}

		private string GetEstimatedTimeAsString(TimeSpan timespan)
		{
			string estimatedTimeAsString = FormatHelpers.GetEstimatedTimeAsString(timespan);
			// An empty result from the helper is shown as unavailable.
			if (estimatedTimeAsString.Length == 0)
			{
				estimatedTimeAsString = Strings.PageSelectTimedContentType_Unavailable;
			}
			return estimatedTimeAsString;
		}
		#endregion

		protected override void OnStartClicked()
		{
			try
			{
				try
				{
					var contentSelected = GetContentSelected();
					List<EMemoryContentMask> selectedMemoriesAndContentTypes = new List<EMemoryContentMask>(contentSelected.Select(s => s.ContentType));

					state.SetUserSelection(selectedMemoriesAndContentTypes);
				}
				catch (Exception ex)
				{
					// Errors are logged and not rethrown; the finally block still closes the page
					// as not cancelled.
					_log.ErrorFormat("Error during transfer:\r\n{0}", ex);
				}
			}
			finally
			{
				CloseInternal(false);
			}
		}

		protected override void OnCancelClicked()
		{
			// The page closes before timing is cancelled.
			CloseInternal(cancel: true);
			state.CancelContentTiming();
		}

		private void CloseInternal(bool cancel)
		{
			_owner.Caption = captionBackup;
			_owner.RemoveLeftControl(buttonCancel);
			_owner.RemoveRightControl(buttonStart);

			// Listeners receive true on cancel or forced close, and false after Start.
			if (Close != null)
				Close(obj: cancel);

			// Handlers are detached on a pool thread after a 100 ms pause, so an event raised in
			// that window can still reach this page.
			ThreadPool.QueueUserWorkItem((o) =>
			{
				try
				{
					Thread.Sleep(100);
					state.ContentTypeIdentifierUpdated -= ContentTypeIdentifierUpdated;
					state.ContentTimingDone -= ContentTimingDone;
					state.TargetFreeSpaceUpdated -= TargetFreeSpaceUpdated;
					state.ReselectContentType -= OnReselectContentType;
				}
				catch (Exception ex)
				{
					_log.ErrorFormat("Error during unregister on thread:\r\n{0}", ex);
				}
			});
		}

		protected override void AdaptResolutions()
		{
			if (LowresHelper.IsLowRes)
			{
				LowResSupport.AdaptRoundedCorners(roundedDialogSource, roundedDialogTarget);
				LowResSupport.AdaptRoundedDialogsTitleHeight(roundedDialogSource, roundedDialogTarget);

				roundedDialogSource.Dock = DockStyle.None;
				roundedDialogTarget.Dock = DockStyle.None;
				panelTransferData.Dock = DockStyle.None;

				// Undocked panels are then sized by OnPageSelectContentType_SizeChanged.
				panelTransferData.Width -= 40;

				buttonTotalAndRequired.Padding = new Padding(3);
				LowResSupport.AdaptContentButton(buttonTotalAndRequired);

				LowResSupport.AdaptContentButtonsBoard(boardContentTypes);
			}
			// The base adaptation runs after the low-resolution changes on this page.
			base.AdaptResolutions();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
