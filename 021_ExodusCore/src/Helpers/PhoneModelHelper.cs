using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Exodus.Configuration;
using Exodus.Connector;
using Exodus.Core.Configuration;
using Exodus.Core.NewFlowModel;
using Exodus.Core.Properties;
using Exodus.Types;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// The phone models of the product database as the selection pages list them: the models
    /// containers of a family that fit a side, its required features and an operator, the stored
    /// (recently used, custom list) models, and the picture shown for a phone or a backup location.
    /// The pictures are set by the UI at start-up.
    /// </summary>
    public static class PhoneModelHelper
    {
        private const string AllOperators = "ALL";

        public static Image DefaultPhoneImage { get; set; }
        public static Dictionary<SimReaderType, Image> SimReaderImages { get; set; }
        public static Image GeneralStoragePicture { get; set; }
        public static Image GeneralDrivePicture { get; set; }
        public static Image RemovableStoragePicture { get; set; }
        public static Image FlashDrivePicture { get; set; }
        public static Image LocalFolderPicture { get; set; }
        public static Image DisplayOnlyPicture { get; set; }
        public static Image ComputerPicture { get; set; }
        public static Image Web { get; set; }

        /// <summary>The models by GUID (family and AutoPk) read from the cache file by LoadGuidImageMapFromCache.</summary>
        public static Dictionary<Guid, FamilyIdAutoPkDictinaryEntry> GuidImageMap { get; private set; }

        public static IList<IPhoneModelsContainer> GetListOfModelsContainers(IPhoneFamily family, Side side, PhoneFeatures requiredFeatures)
        {
            return GetListOfModelsContainers(family, side, requiredFeatures, GenesisSettings.GetDefaultOperatorBySide(side), TransferType.Unspecified);
        }

        public static IList<IPhoneModelsContainer> GetListOfModelsContainers(IPhoneFamily family, Side side, PhoneFeatures requiredFeatures, string operatorName, TransferType transferType)
        {
            return GetListOfModelsContainers(family, side, requiredFeatures, operatorName, false, transferType);
        }

        /// <summary>
        /// The models containers of the family that hold a model fitting the side, the features and
        /// the operator; with filterCables, models with no link (cable) to connect them are left out.
        /// </summary>
        public static IList<IPhoneModelsContainer> GetListOfModelsContainers(IPhoneFamily family, Side side, PhoneFeatures requiredFeatures, string operatorName, bool filterCables, TransferType transferType)
        {
            if (family == null)
            {
                return null;
            }
            IList<IPhoneModelsContainer> containers = DataSource.GetModelsContainersList(family, GenesisSettings.Region, operatorName, GenesisSettings.Customer, side, transferType);
            return FilterContainers(containers, side, requiredFeatures, operatorName, filterCables);
        }

        public static IList<IPhoneModelsContainer> GetFilteredModelsContainers(IList<IPhoneModelsContainer> modelsContainers, Side side, PhoneFeatures requiredFeatures)
        {
            return FilterContainers(modelsContainers, side, requiredFeatures, null, false);
        }

        public static IList<IPhoneModelsContainer> GetContainersOfStoredModels(IList<StoredModelInfo> storedModels, PhoneFeatures requiredFeatures, Side phoneSide, TransferType transferType)
        {
            return GetFilteredContainersOfStoredModels(storedModels, requiredFeatures, phoneSide, null, transferType);
        }

        /// <summary>The stored models still in the database that fit the side, the features and the operator, in the stored order.</summary>
        public static IList<IPhoneModelsContainer> GetFilteredContainersOfStoredModels(IList<StoredModelInfo> storedModels, PhoneFeatures requiredFeatures, Side phoneSide, string selectedOperator, TransferType transferType)
        {
            var containers = new List<IPhoneModelsContainer>();
            foreach (StoredModelInfo storedModel in storedModels.Where(info => info.IsValid))
            {
                IPhoneFamily family = DataSource.GetFamily(storedModel.familyName);
                if (family == null)
                {
                    continue;
                }
                IPhoneModelsContainer container = DataSource.GetModelsContainer(family, storedModel.autoPk, GenesisSettings.Region, selectedOperator,
                                                                                GenesisSettings.Customer, phoneSide, transferType);
                if (container != null)
                {
                    containers.Add(container);
                }
            }
            return FilterContainers(containers, phoneSide, requiredFeatures, selectedOperator, false);
        }

        public static bool IsRecentlyUsedListNoneEmpty(Side side, PhoneFeatures requiredFeatures, string operatorName, TransferType transferType)
        {
            RecentlyUsedStore store = RecentlyUsedStore.GetStore(transferType, side);
            return GetFilteredContainersOfStoredModels(store.models, requiredFeatures, side, operatorName, transferType).Count > 0;
        }

        public static bool WipeSupported(IPhoneModel model)
        {
            return model != null && model.Family != null && model.Family.EraseSupported;
        }

        /// <summary>
        /// The picture of the phone on a side; with no phone, or for an evidence file, the picture of
        /// the place the data is kept.
        /// </summary>
        public static Image GetPhoneImage(IPhoneModel model, PhoneDataLocation phoneDataLocation, bool isEvidenceFile, out string imageSource)
        {
            imageSource = null;
            if (model == null || isEvidenceFile)
            {
                return GetLocationImage(phoneDataLocation);
            }
            Image image;
            if (model.Family.IsSimReaderFamily() && SimReaderImages != null
                && SimReaderImages.TryGetValue(Settings.Default.SimReaderType, out image))
            {
                return image;
            }
            return model.GetImage(out imageSource) ?? DefaultPhoneImage;
        }

        public static Image GetPhoneModelsContainerImage(IPhoneModelsContainer modelsContainer, out string imageSource)
        {
            return modelsContainer.GetPhoneImage(out imageSource) ?? DefaultPhoneImage;
        }

        public static void SortModelsList(List<IPhoneModelsContainer> modelsContainers)
        {
            if (modelsContainers != null)
            {
                modelsContainers.Sort((first, second) => string.Compare(first.Name4Sort, second.Name4Sort, StringComparison.OrdinalIgnoreCase));
            }
        }

        public static void LoadGuidImageMapFromCache()
        {
            if (GuidImageMap == null)
            {
                GuidImageMap = PhoneFamilyHelper.LoadCacheGuidImageMap();
            }
        }

        private static Image GetLocationImage(PhoneDataLocation phoneDataLocation)
        {
            if (phoneDataLocation is RemovablePhoneDataLocation)
            {
                return RemovableStoragePicture;
            }
            if (phoneDataLocation is CDPhoneDataLocation)
            {
                return GeneralDrivePicture;
            }
            if (phoneDataLocation is LocalPhoneDataLocation)
            {
                return LocalFolderPicture;
            }
            if (phoneDataLocation is ComputerPhoneDataLocation)
            {
                return ComputerPicture;
            }
            if (phoneDataLocation is WebPhoneDataLocation)
            {
                return Web;
            }
            return GeneralStoragePicture;
        }

        private static IList<IPhoneModelsContainer> FilterContainers(IEnumerable<IPhoneModelsContainer> containers, Side side, PhoneFeatures requiredFeatures, string operatorName, bool filterCables)
        {
            if (containers == null)
            {
                return null;
            }
            return containers.Where(container => container.PhoneModels.Any(model => Fits(model, side, requiredFeatures, operatorName, filterCables))).ToList();
        }

        /// <summary>The model rules of PhoneFamilyHelper.GetFilteredFamilies, for one model.</summary>
        private static bool Fits(IPhoneModel model, Side side, PhoneFeatures requiredFeatures, string operatorName, bool filterCables)
        {
            if (model.ShowIn == ShowIn.Hide)
            {
                return false;
            }
            if ((requiredFeatures.IsSet(PhoneFeatures.DDDirect) && !model.MemoryDumpSupported)
                || (requiredFeatures.IsSet(PhoneFeatures.NvDB) && !model.FileDumpSupported)
                || (requiredFeatures.IsSet(PhoneFeatures.PSA) && !model.ExtractPasswordsSupported)
                || (requiredFeatures.IsSet(PhoneFeatures.Erase) && !WipeSupported(model))
                || (requiredFeatures.IsSet(PhoneFeatures.UploadApps) && model.AppUploadSupport == AppUploadSupportType.None))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(operatorName) && model.Operators != null
                && !model.Operators.Contains(operatorName) && !model.Operators.Contains(AllOperators))
            {
                return false;
            }
            return !filterCables || (model.Links != null && model.Links.Length > 0);
        }
    }
}
