/*
 * Works out which places phone data can be saved to for the current transfer, and records the one
 * chosen in the transfer setup. Each read of Locations rebuilds the list from the application
 * type, the Context settings and the current user's permissions, using fresh location objects. On
 * entry, a single candidate is chosen at once and the UI is skipped. Otherwise the UI calls the
 * public SelectLocation, which stores the location and fires LocationSelected. For Flash
 * transfers, entry and exit also set whether the target content mapping may load.
 */
using System.Collections.Generic;
using System.IO;
using Zalvetor.UFEDPermissionManager.Managers;
using Exodus.Core.Configuration;
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.States
{
	public class StateSelectPhoneDataLocation : StateWithUi
	{
		/// <summary>
		/// Read only outside the kiosk-on-PC branch, where it lets the display-only
		/// NullPhoneDataLocation be offered if that location is permitted.
		/// </summary>
		private readonly bool _nullPhoneDataLocationEnabled;

		public static readonly Trigger LocationSelected = new Trigger("StateSelectPhoneDataLocation.LocationSelected");

		public StateSelectPhoneDataLocation(StateConstructionData stateConstructionData, bool nullPhoneDataLocationEnabled)
			: base(stateConstructionData)
		{
			_nullPhoneDataLocationEnabled = nullPhoneDataLocationEnabled;
		}

		/// <summary>
		/// Defaults the flag to false, so outside kiosk-on-PC no display-only location is offered.
		/// </summary>
		public StateSelectPhoneDataLocation(StateConstructionData stateConstructionData) : this(stateConstructionData, false)
		{
		}

		public override void OnStateExit()
		{
			// IsReadyToLoad ends up true only when a Flash transfer leaves this state going
			// forward. Going back, or any other transfer type, clears it. Entry also clears it for
			// Flash, so the mapping cannot load while this screen is active.
			if (Context.TransferSetup.TransferType == TransferType.Flash && !Context.BackPressed)
			{
				Context.ContentMemoryLinkMappingController.TargetMapping.IsReadyToLoad = true;
			}
			else
			{
				Context.ContentMemoryLinkMappingController.TargetMapping.IsReadyToLoad = false;
			}

			base.OnStateExit();
		}

		public override void OnStateEntry()
		{
			base.OnStateEntry();

            if (Context.TransferSetup.TransferType == TransferType.Flash)
            {
                Context.ContentMemoryLinkMappingController.TargetMapping.IsReadyToLoad = false;
            }

            // Locations builds a new list on every read, so one snapshot is taken so that the
            // count and the index refer to the same list.
            var locationsAvailable = Locations;

            // With exactly one candidate the user has nothing to choose. With zero or several,
            // nothing happens here and the state waits for the UI to call SelectLocation.
            if (locationsAvailable.Count == 1)
			{
				// Passes false so the trigger is not fired twice; SetNotRequiresUiAndFire fires it
				// below.
				SelectLocation(locationsAvailable[0], false);

				SetNotRequiresUiAndFire(LocationSelected);
            }
		}

        public virtual IList<PhoneDataLocation> Locations
        {
            get
            {
                var locations = new List<PhoneDataLocation>();

                // Kiosk on a PC can offer only the display-only location (for password extraction)
                // and the local one. Otherwise the adding order sets the list order: with
                // everything enabled and allowed it is null, local, removable, web, computer.
                if (Settings.Default.ApplicationType == ApplicationType.Kiosk && HardwareDescriptor.IsPc)
                {
                    if(Context.TransferSetup.TransferType == TransferType.PasswordExtraction && IsDisplayOnlyLocationAllowed())
                        locations.Add(new NullPhoneDataLocation());

                    if (Context.Settings.EnableLocalPhoneData && IsLocalLocationAllowed())
                        locations.Add(LocalPhoneDataLocation);
                }
                else
                {
                    if (_nullPhoneDataLocationEnabled && IsDisplayOnlyLocationAllowed())
                        locations.Add(new NullPhoneDataLocation());

                    Settings settings = Context.Settings;

                    if (settings.EnableLocalPhoneData && IsLocalLocationAllowed())
                        locations.Add(LocalPhoneDataLocation);

                    if (settings.EnableRemovablePhoneData && IsRemovableLocationAllowed())
                        locations.Add(RemovablePhoneDataLocation);

                    // Web needs only the setting; no permission is checked.
                    if (settings.EnableWebPhoneData)
                        locations.Add(WebPhoneDataLocation);

                    if (EnablePCDataLocation() && Zalvetor.UFEDPermissionManager.Managers.UsersManager.Current.PermissionsCache.ExtractionLocation_PC.IsAllowed)
                        locations.Add(new ComputerPhoneDataLocation());
                }

                return locations;
            }
        }

        private bool IsDisplayOnlyLocationAllowed()
        {
            // For any transfer type other than password extraction, display-only is allowed
            // without a permission check.
            return Context.TransferSetup.TransferType != TransferType.PasswordExtraction || UsersManager.Current.PermissionsCache.PasswordExtraction_DisplayOnly.IsAllowed;
        }

        private bool IsLocalLocationAllowed()
        {
            // Password extraction has its own permissions for the local drive, separate from the
            // ordinary extraction-location permissions.
            if (Context.TransferSetup.TransferType == TransferType.PasswordExtraction)
                return UsersManager.Current.PermissionsCache.PasswordExtraction_LocalDrive.IsAllowed;

            return UsersManager.Current.PermissionsCache.ExtractionLocation_LocalFolder.IsAllowed;
        }

        private bool IsRemovableLocationAllowed()
        {
            if (Context.TransferSetup.TransferType == TransferType.PasswordExtraction)
                return UsersManager.Current.PermissionsCache.PasswordExtraction_RemovableDrive.IsAllowed;

            return UsersManager.Current.PermissionsCache.ExtractionLocation_RemovableDrive.IsAllowed;
        }

        // dynamic
        private static WebPhoneDataLocation WebPhoneDataLocation
		{
			get { return new WebPhoneDataLocation(); }
		}

		// dynamic
		private LocalPhoneDataLocation LocalPhoneDataLocation
		{
			get
			{
				// With predefined params in use, the local location becomes a
				// PredefinedPhoneDataLocation at the param's path, and the naming type is not
				// applied.
				if (Core.Configuration.PredefinedParams.Instance.AreUsed) // in case of predefined params
				{
					string localBackupPath = GetLocalBackupPathFromPredefinedParams();

					return new PredefinedPhoneDataLocation(localBackupPath);
				}

			    return new LocalPhoneDataLocation(PhoneDataInstanceNamingType, Context.Settings.LocalBackupPath);
			}
		}

		private string GetLocalBackupPathFromPredefinedParams()
		{
			// A missing param throws here, so reading Locations and OnStateEntry throw too.
			var backupDirPath = Core.Configuration.PredefinedParams.Instance.Get("/backupdirpath");
			if (backupDirPath == null)
			{
				throw new InvalidPredefinedParamException("backupdirpath not specified");
			}

			// A relative value is placed under LocalBackupPath, for example "case1" with
			// "D:\Backups" gives "D:\Backups\case1". A rooted value is returned unchanged.
			bool isPathAbsolute = Path.IsPathRooted(backupDirPath.ParamValue);
			if (!isPathAbsolute)
			{
				return Path.Combine(Context.Settings.LocalBackupPath, backupDirPath.ParamValue);
			}
			return backupDirPath.ParamValue;
		}

		// dynamic
		public RemovablePhoneDataLocation RemovablePhoneDataLocation
		{
			get { return new RemovablePhoneDataLocation(PhoneDataInstanceNamingType); }
		}

		private PhoneDataLocation.InstanceNamingType PhoneDataInstanceNamingType
		{
			get
			{
				// The same naming type is used for both local and removable locations.
				if (Context.Settings.SingleBackupLocation)
					return PhoneDataLocation.InstanceNamingType.SameDirForSingle;

				return PhoneDataLocation.InstanceNamingType.Normal;
			}
		}

		private void SelectLocation(PhoneDataLocation location, bool fireTrigger)
		{
			// Stored before firing, so the state the trigger leads to already sees the chosen
			// location.
			Context.TransferSetup.PhoneDataLocation = location;

			if (fireTrigger)
				Fire(LocationSelected);
		}

		public void SelectLocation(PhoneDataLocation location)
		{
			SelectLocation(location, true);
		}

		private bool EnablePCDataLocation()
		{
			return Context.Settings.EnablePCDataLocation;
		}
	}
}
