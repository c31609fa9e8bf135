/*
 * Shows the content types chosen for a transfer with item counts, sizes and estimated times that
 * arrive asynchronously, and lets a transfer thread block until the user confirms.
 * UpdateContentCounters and SetTargetFreeSpace run on thread-pool threads, modify the shared
 * _ContentTypesDescriptor in place and raise events for the UI. ContentTimingDone fires once no
 * entry still has a pending counter status. GetContentTypeSelection waits in
 * WaitForContentApproval, then copies the selection into the caller's records and returns whether
 * to start. PostUserSelectionMade or CancelContentTiming release that wait through
 * OnContentTimingDone, and OnStateEntry resets the handshake so that each entry waits afresh.
 */
namespace Exodus.Core.States
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;

	using Connector;

	using log4net;

	using Zalvetor.Exodus.Utilities;

	using Exodus.Core.ContentCounters;
	using Exodus.Core.Helpers;
	using Exodus.Core.Properties;

	using Exodus.Types;

	public class StateSelectTimedContentTypes : StateSelectContentTypesGenericBase<StateSelectTimedContentTypesCreationData>
	{
		#region Fields
        
		/// <summary>
		/// Raised on a thread-pool thread with the updated entry after its counters arrive.
		/// </summary>
		public event ContentTypeIdentifierUpdatedDelegate ContentTypeIdentifierUpdated;
		/// <summary>
		/// Raised by every counter update that leaves no entry pending.
		/// </summary>
		public event System.Action ContentTimingDone;
		/// <summary>
		/// Raised on a thread-pool thread with the target free-space descriptor after
		/// SetTargetFreeSpace changes it.
		/// </summary>
		public event SpaceUpdatedDelegate TargetFreeSpaceUpdated;
		/// <summary>
		/// Raised by UpdateContentSelection to ask listeners to check or uncheck a content type.
		/// </summary>
		public event ReselectContentTypeDelegate ReselectContentType;

		/// <summary>
		/// Set by OnContentTimingDone. WaitForContentApproval polls it, but its loop ends only on
		/// _contentTimingDone.
		/// </summary>
		private AutoResetEvent _userSelectionMadeEvent = new AutoResetEvent(false);
		
		/// <summary>
		/// Returned by GetContentTypeSelection. It is false only after CancelContentTiming.
		/// </summary>
		private bool _shouldStartTransfer = true;

		private bool _contentTimingDone;

		#endregion

		#region Ctor

		public StateSelectTimedContentTypes(StateSelectTimedContentTypesCreationData constructionData) : base(constructionData)
		{
		}

		/// <summary>
		/// Has no body, so this call does nothing in this state. Confirmation is handled through
		/// PostUserSelectionMade instead.
		/// </summary>
		public override void ContentTypesSelected()
		{
		}

		/// <summary>
		/// Sums the sizes of descriptor entries whose counters are Available and whose type appears
		/// in content. Pending or unavailable types add nothing. For example, selected Contacts
		/// available at 2,000,000 bytes and Photos still pending give 2,000,000. Returns null for
		/// null content or no descriptor.
		/// </summary>
		public SpaceQuantityDescriptor GetRequiredSpace(IEnumerable<ContentTypeCheckBoxIdentifier> content)
		{
			if(content == null || !_ContentTypesDescriptor.HasValue)
			{
				return null;
			}

			long spaceNeeded = _ContentTypesDescriptor.Value.ContentTypes.Where(
			                                                                    c =>
			                                                                    c.CountersAvailabilityStatus == AvailabilityEnum.Available &&
			                                                                    content.Any(selected => selected.ContentType == c.ContentType))
			                                          .Sum(c => (long) c.ContentTotalSizeInBytes);

			return new SpaceQuantityDescriptor((ulong) spaceNeeded);
		}

		public override void OnStateEntry()
		{
			base.OnStateEntry();
			// All three values are reset so that a completion or cancel from an earlier entry
			// cannot release the next wait immediately.
			_contentTimingDone = false;
			_userSelectionMadeEvent.Reset();
			_shouldStartTransfer = true;
		}

		public void CancelContentTiming()
		{
			// Releases the waiting thread with a no-start decision, so GetContentTypeSelection
			// returns false.
			OnContentTimingDone(false);
		}

		protected override void PostUserSelectionMade(IEnumerable<EMemoryContentMask> contentTypes)
		{
			base.PostUserSelectionMade(contentTypes);

			// After the base has applied the user's selection, the waiting thread is released with
			// a start decision.
			OnContentTimingDone(true);
		}

		private void OnContentTimingDone(bool startTransfer)
		{
			// The decision is stored before the done flag, so a waiter that sees the flag already
			// has the decision.
			_shouldStartTransfer = startTransfer;
			_contentTimingDone = true;
			_userSelectionMadeEvent.Set();
		}

		protected override void OnStateEntryWithPredefinedParams()
		{
			// Do nothing - if the params were given - the content were already selected
		}

		protected override bool IsContentEnabled4Transfer(EMemoryContentMask availableContentMask)
		{
			// A type counts as enabled only if it is a key in TotalContentToTransfer.
			return Context.TransferSetup.TotalContentToTransfer.ContainsKey(availableContentMask);
		}

		protected override void PostProcessContentTypesDescriptor()
		{
			base.PostProcessContentTypesDescriptor();

			// when Extended Extraction has been selected we still don't know the target free space...
			SpaceQuantityDescriptor space = _ContentTypesDescriptor.Value.TargetFreeSpaceQuantity;

			// Free space stays Pending while any file-system or extended content is selected, so
			// SetTargetFreeSpace can fill it later. Otherwise it becomes NotAvailable. The
			// descriptor's space object is changed in place.
			space.AvailabilityStatus = Context.TransferSetup.ContentToTransfer.IsAnySet(EMemoryContentMask.FileSystemAndExtended)
				                           ? AvailabilityEnum.Pending
				                           : AvailabilityEnum.NotAvailable;
		}

		protected override ContentTypeCheckBoxIdentifier InitContentTypeCheckBoxIdentifier(
			EMemoryContentMask availableContentMask)
		{
			ContentTypeCheckBoxIdentifier checkBoxIdentifier = base.InitContentTypeCheckBoxIdentifier(availableContentMask);

			// The item label is replaced only when the creation data supplies a callback;
			// otherwise the base value stays.
			if(_constructionData != null && _constructionData.GetItemsLocalizedName != null)
			{
				checkBoxIdentifier.ItemLocalizedText = _constructionData.GetItemsLocalizedName(availableContentMask);
			}


			checkBoxIdentifier.TimeLocalizedText = DataSource.GetString(StringId.ETimeW2);
			if(checkBoxIdentifier.TimeLocalizedText != null)
			{
				// Colons are stripped from the time label. A null string is left as null.
				checkBoxIdentifier.TimeLocalizedText = checkBoxIdentifier.TimeLocalizedText.Replace(":", string.Empty);
			}

			return checkBoxIdentifier;
		}

		protected override void ProcessCurrentContentType(ref ContentTypeCheckBoxIdentifier checkBoxIdentifierClone)
		{
			base.ProcessCurrentContentType(ref checkBoxIdentifierClone);

			var supplier = ContentCountersSupplierFactory.ContentCountersSupplier;
			var areContentCountersSupportedOnSource = supplier.IsContentCountersSupportedOnSource(checkBoxIdentifierClone.ContentType);
			var contentSelectedToTransfer = Context.TransferSetup.ContentToTransfer & checkBoxIdentifierClone.ContentType;

			// Only types that the source can count and that remain in ContentToTransfer after the
			// bitwise AND become Pending. Pending entries are the ones UpdateContentCounters fills
			// in and that ContentTimingDone waits for.
			if (areContentCountersSupportedOnSource && contentSelectedToTransfer != EMemoryContentMask.Undefined)
			{
				// it's good old <Don't calculate to the UI>
				checkBoxIdentifierClone.CountersAvailabilityStatus = AvailabilityEnum.Pending;
			}
			else
			{
				// we don't care about the time estimation on this scenario and it will propagate to UI
				checkBoxIdentifierClone.CountersAvailabilityStatus = AvailabilityEnum.NotAvailable;
			}
		}

		public void UpdateContentCounters(EMemoryContentMask eContentMask, long count, long totalSize)
		{
			// The work is queued so the caller returns at once. lock(this) serializes concurrent
			// updates, and any exception is logged rather than thrown.
			ThreadPool.QueueUserWorkItem(
			                             o =>
				                             {
					                             lock(this)
					                             {
						                             try
						                             {
							                             if(!ContentCountersEnabled())
							                             {
								                             return;
							                             }

							                             if(!_ContentTypesDescriptor.HasValue)
							                             {
								                             mLog.ErrorFormat("No content descriptor - can't update content for {0}", eContentMask);
								                             return;
							                             }

							                             IList<ContentTypeCheckBoxIdentifier> contentTypes = _ContentTypesDescriptor.Value.ContentTypes;
							                             // The entry is a struct, so FirstOrDefault returns a
							                             // copy, and a missing type compares equal to
							                             // default. The edited copy must be written back at
							                             // its index.
							                             ContentTypeCheckBoxIdentifier checkBoxIdentifier = contentTypes.FirstOrDefault(c => c.ContentType == eContentMask);
					                             
							                             if(checkBoxIdentifier.Equals(default(ContentTypeCheckBoxIdentifier)))
							                             {
								                             mLog.ErrorFormat("Got content counters for unselected content {0}", eContentMask);
								                             return;
							                             }

							                             // The index is found before the copy is edited,
							                             // because afterwards the copy no longer equals the
							                             // stored entry.
							                             var index = _ContentTypesDescriptor.Value.ContentTypes.IndexOf(checkBoxIdentifier);
							                             checkBoxIdentifier.ItemCount = count;
							                             checkBoxIdentifier.ContentTotalSizeInBytes = (ulong) totalSize;

							                             double dResult;
							                             ByteSizeUnits units;
							                             UnitConversionHelper.GetFormatForByteSize(checkBoxIdentifier.ContentTotalSizeInBytes, out dResult, out units);
							                             checkBoxIdentifier.ContentSizeUnitsCount = dResult;
							                             checkBoxIdentifier.SizeLocalizedText = Converters.ByteSizeUnitsToLocalizedStringConverter.Convert(units);

							                             EstimateTime(ref checkBoxIdentifier);
							                             // Marking the entry Available makes it count in
							                             // GetRequiredSpace and removes it from the pending
							                             // tally below.
							                             checkBoxIdentifier.CountersAvailabilityStatus = AvailabilityEnum.Available;
							                             // Removing and inserting at the same index writes
							                             // the modified copy back while keeping the list
							                             // order.
							                             _ContentTypesDescriptor.Value.ContentTypes.RemoveAt(index);
							                             _ContentTypesDescriptor.Value.ContentTypes.Insert(index, checkBoxIdentifier);

							                             if(ContentTypeIdentifierUpdated != null)
							                             {
								                             ContentTypeIdentifierUpdated(checkBoxIdentifier);
							                             }

							                             // Counts entries whose status is neither Available
							                             // nor NotAvailable. When the count reaches zero,
							                             // ContentTimingDone fires, and it fires again on any
							                             // later update that also leaves zero.
							                             int count2 = _ContentTypesDescriptor.Value.ContentTypes.Count(c => !(AvailabilityEnum.Available | AvailabilityEnum.NotAvailable).IsSet(c.CountersAvailabilityStatus));
							                             mLog.DebugFormat("Left with {0} contents to calculate timeing", count2);

							                             if(count2 < 1 && ContentTimingDone != null)
							                             {
								                             ContentTimingDone();
							                             }
						                             }
						                             catch(Exception e)
						                             {
							                             mLog.Error("Error on UpdateContentCounters", e);
						                             }
					                             }
				                             });
		}

		public void WaitForContentApproval()
		{
			// With counters disabled, nothing would ever signal, so the method returns at once.
			if(!ContentCountersEnabled())
			{
				mLog.Debug("Content counters disabled - won't wait.");
				return;
			}

			mLog.DebugFormat("Waiting for user's content selection");

			// The flag, not the event, ends the loop. The 100 ms timeout means a signal raised
			// before the wait began still ends it within one poll.
			while(!_contentTimingDone)
			{
				_userSelectionMadeEvent.WaitOne(100);
			}

			mLog.DebugFormat("Done waiting for user's content selection");
		}

		private void EstimateTime(ref ContentTypeCheckBoxIdentifier content)
		{
			if(TimeEstimator.Instance == null)
			{
				// Reset is called when no estimator instance exists, before Instance is
				// dereferenced below.
				TimeEstimator.Reset();
			}

			content.EstimatedTime = TimeEstimator.Instance.EstimateTime(content.ContentTotalSizeInBytes);

			// When the estimator yields zero for real content, fixed rates apply. For example, 200
			// contacts take 60 s, 1000 messages take 150 s, and 50 files totalling 10 MB take 5 +
			// 30 = 35 s. Other types stay at zero.
			if(content.EstimatedTime.Ticks == 0 && content.ContentTotalSizeInBytes > 0 && content.ItemCount > 0)
			{
				switch(content.ContentType)
				{
					case EMemoryContentMask.Contacts:
					case EMemoryContentMask.Calendar:
						content.EstimatedTime = TimeSpan.FromSeconds(content.ItemCount * 0.3);
						break;
					case EMemoryContentMask.Messages:
						content.EstimatedTime = TimeSpan.FromSeconds(content.ItemCount * 0.15);
						break;
					default: // for everything else, we assume about 3 seconds per MB and 100ms per file
						if(EMemoryContentMask.FileSystemAndExtended.IsAnySet(content.ContentType))
						{
							content.EstimatedTime = TimeSpan.FromSeconds(content.ItemCount * 0.1 + content.ContentTotalSizeInBytes / (1024d * 1024d) * 3);
						}

						break;
				}
			}

			// A 5-second allowance is added for contacts, calendar and messages only when the
			// estimate is non-zero, so 200 contacts become 65 s.
			if(content.EstimatedTime.Ticks > 0)
			{
				switch(content.ContentType)
				{
					case EMemoryContentMask.Contacts:
					case EMemoryContentMask.Calendar:
					case EMemoryContentMask.Messages:
						content.EstimatedTime += TimeSpan.FromSeconds(5);
						break;
				}
			}

			// A positive milliseconds part is rounded up to the next whole second, so 6.5 s
			// becomes 7 s.
			if(content.EstimatedTime.Milliseconds > 0)
			{
				content.EstimatedTime = new TimeSpan(content.EstimatedTime.Days, content.EstimatedTime.Hours, content.EstimatedTime.Minutes, content.EstimatedTime.Seconds + 1);
			}

			mLog.DebugFormat("Content {0} timing: {1}", content.ContentType, content.EstimatedTime);
		}

		internal bool GetContentTypeSelection(ContentTypeInfo[] records)
		{
			// With counters disabled, the method returns true without waiting and without touching
			// records.
			if(!ContentCountersEnabled())
			{
				mLog.Debug("Content counters disabled - continue.");
				return true;
			}

			// Blocks until the user confirms or the timing is cancelled.
			WaitForContentApproval();

			if(!_ContentTypesDescriptor.HasValue)
			{
				mLog.Warn("No content type descriptors - cancelling");
				return false;
			}

			for(int i = 0; i < records.Length; i++)
			{
				// The record type is cast through int to the mask, and selected reflects
				// ContentToTransfer after the user's choice.
				var eMemoryContentMask = (EMemoryContentMask) (int) records[i].type;
				records[i].selected = Context.TransferSetup.ContentToTransfer.IsSet(eMemoryContentMask);
			}
			
			// False only when CancelContentTiming released the wait.
			return _shouldStartTransfer;
		}

		private static bool ContentCountersEnabled()
		{
			return Settings.Default.EnableContentCounters;
		}

		internal void SetTargetFreeSpace(ulong freeSpace)
		{
			ThreadPool.QueueUserWorkItem(o =>
				                             {
					                             try
					                             {
						                             if(!_ContentTypesDescriptor.HasValue)
						                             {
							                             mLog.Debug("No _ContentTypesDescriptor - won't set free space");
							                             return;
						                             }

						                             SpaceQuantityDescriptor space = _ContentTypesDescriptor.Value.TargetFreeSpaceQuantity;

						                             // ulong.MaxValue marks an unknown free space, which
						                             // sets NotAvailable instead of storing a value.
						                             if(freeSpace == ulong.MaxValue)
						                             {
							                             mLog.Debug("Target free space unavailable");
							                             space.AvailabilityStatus = AvailabilityEnum.NotAvailable;
						                             }
						                             else
						                             {
							                             space.Set(freeSpace);
						                             }

						                             if(TargetFreeSpaceUpdated != null)
						                             {
							                             TargetFreeSpaceUpdated(space);
						                             }
					                             }
					                             catch(Exception e)
					                             {
						                             mLog.Error("Error on SetTargetFreeSpace", e);
					                             }
				                             });
		}

		public void UpdateContentSelection(EMemoryContentMask contentType, bool isSelected)
		{
			// Copying the handler to a local prevents a race where a listener unsubscribes between
			// the null check and the call.
			ReselectContentTypeDelegate handler = ReselectContentType;

			if(handler != null)
			{
				handler(contentType, isSelected);
			}
		}

		protected override void SetSelection(IEnumerable<EMemoryContentMask> selectedContentTypes)
		{
			TransferSetup transferSetup = Context.TransferSetup;

			// ToList copies the keys, so removing entries from the dictionary inside the loop does
			// not break the enumeration.
			IEnumerable<EMemoryContentMask> totalContentDescriptorsInernal = transferSetup.TotalContentToTransfer.Keys.ToList();

			foreach(EMemoryContentMask contentMask in totalContentDescriptorsInernal)
			{
				if(!selectedContentTypes.Contains(contentMask))
				{
					mLog.DebugFormat("SetSelection - user removed: {0}", contentMask);
					transferSetup.TotalContentToTransfer.Remove(contentMask);
				}
			}
		}

		protected override void SetContentToTransfer(EMemoryContentMask userSelectedContent)
		{
			mLog.DebugFormat("SetContentToTransfer - before: {0}", Context.TransferSetup.ContentToTransfer);
			mLog.DebugFormat("SetContentToTransfer - User: {0}", userSelectedContent);
			// The bitwise AND can only narrow the selection. For example, Contacts|Messages
			// combined with a user choice of Contacts|Photos leaves Contacts.
			Context.TransferSetup.ContentToTransfer &= userSelectedContent;
			mLog.DebugFormat("SetContentToTransfer - After: {0}", Context.TransferSetup.ContentToTransfer);
		}

		#endregion

		public delegate void ContentTypeIdentifierUpdatedDelegate(ContentTypeCheckBoxIdentifier contentTypes);

		public delegate void ReselectContentTypeDelegate(EMemoryContentMask contentMask, bool isSelected);

		public delegate void SpaceUpdatedDelegate(SpaceQuantityDescriptor space);
	}
}
