/*
 * Keeps two XML-persisted lists of remembered phone models, one per transfer side, and answers
 * which phone families and model containers may be offered for a side. GetStore loads the file at
 * StorePath or falls back to an empty instance. Callers change the lists with AddModel and
 * RemoveModel, then write them back with Save. Every list operation reaches its list through
 * GetSide. The family and container queries read application settings and helpers rather than the
 * stored lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Exodus.Types;
using log4net;

namespace Exodus.Core.Configuration
{
    /// <summary>
    /// The root element name and namespace form part of the file format; a file written under other
    /// values fails to deserialize, and GetStore then returns an empty store.
    /// </summary>
    [XmlRoot("ExodusCustomListStore", Namespace = "http://www.zalvetor.com")]
    public class CustomListStore
    {
        private static readonly XmlSerializer customListSerializer = new XmlSerializer(typeof(CustomListStore));
        private static ILog mLog = LogManager.GetLogger(typeof(CustomListStore));

        public static readonly string StorePath = Path.Combine(SharedAppData.ProgramPaths.PathCommonPersistentFolder, "customList.xml");

        /// <summary>
        /// Entries are written as repeated sourceModel elements directly under the root, with no
        /// wrapper element; targetModels does the same with targetModel.
        /// </summary>
        [XmlElement("sourceModel")]
        public List<StoredModelInfo> sourceModels = new List<StoredModelInfo>();

        [XmlElement("targetModel")]
        public List<StoredModelInfo> targetModels = new List<StoredModelInfo>();

        /// <summary>
        /// Private, so outside code obtains instances only through GetStore.
        /// </summary>
        private CustomListStore()
        {
        }

        /// <summary>
        /// Returns the live list, not a copy, so AddModel and RemoveModel change the store through
        /// it; any value other than Source or Target throws.
        /// </summary>
        public IList<StoredModelInfo> GetSide(Side side)
        {
            switch (side)
            {
                case Side.Source:
                    return this.sourceModels;
                case Side.Target:
                    return this.targetModels;
                default:
                    throw new ArgumentOutOfRangeException("side");
            }
        }
        
        /// <summary>
        /// Validation is all-or-nothing. If the second of three source entries reports IsValid
        /// false, the target loop is skipped and the whole file is discarded, not just that entry.
        /// A read or deserialization error is logged and also yields an empty store, while a
        /// missing file yields one without logging. Nothing is written here, so the file on disk is
        /// unchanged until Save runs.
        /// </summary>
        public static CustomListStore GetStore()
        {
            if (File.Exists(StorePath))
            {
                try
                {
                    using (FileStream fs = File.OpenRead(StorePath))
                    {
                        CustomListStore store = (CustomListStore)customListSerializer.Deserialize(fs);
                        bool valid = true;
                        foreach (StoredModelInfo pastModel in store.sourceModels)
                        {
                            if (!pastModel.IsValid)
                            {
                                valid = false;
                                break;
                            }
                        }
                        if (valid)
                        {
                            foreach (StoredModelInfo pastModel in store.targetModels)
                            {
                                if (!pastModel.IsValid)
                                {
                                    valid = false;
                                    break;
                                }
                            }
                        }
                        if (valid)
                        {
                            return store;
                        }
                    }
                }
                catch(Exception e)
                {
                    mLog.Error("CustomListStore.GetStore() failed with exception: " + e.ToString());
                    mLog.Error("Empty CustomListStore is returned instead of corrupted one");
                }
            }
            return new CustomListStore();
        }
        
        public bool Save()
        {
            try
            {
                // FileMode.Create replaces any existing file, and FileShare.None blocks other
                // opens during the write. Serializer failures (InvalidOperationException) and open
                // failures (IOException, UnauthorizedAccessException) all return false; other
                // exceptions propagate.
                using (FileStream fs = File.Open(StorePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    try
                    {
                        customListSerializer.Serialize(fs, this);
                        return true;
                    }
                    catch (InvalidOperationException)
                    {
                        return false;
                    }
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        #region Custom code

        /// <summary>
        /// Duplicates are judged by StoredModelInfo.RefersTo, so an already present model keeps its
        /// position. A new model is inserted at index 0, which keeps each list newest-first.
        /// </summary>
        public void AddModel(Side side, IPhoneModel phoneModel)
        {
            bool exists = false;

            IList<StoredModelInfo> list = this.GetSide(side);

            foreach (StoredModelInfo el in list)
            {
                if (el.RefersTo(phoneModel))
                {
                    exists = true;
                    break;
                }
            }

            if (!exists)
            {
                StoredModelInfo modelInfo = new StoredModelInfo(phoneModel);
                list.Insert(0, modelInfo);
            }
        }

        public void RemoveModel(Side side, IPhoneModel phoneModel)
        {
            IList<StoredModelInfo> list = this.GetSide(side);

            for (int i = 0; i < list.Count; i++)
            {
                StoredModelInfo info = list[i];
                if (info.RefersTo(phoneModel))
                {
                    list.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Uses exact, case-sensitive equality of the stored family name with family.Name, and
        /// returns a new list, so changing the result leaves the store unchanged.
        /// </summary>
        public IList<StoredModelInfo> GetModelInfosByFamily(Side side, IPhoneFamily family)
        {
            List<StoredModelInfo> list = new List<StoredModelInfo>();

            foreach (StoredModelInfo info in this.GetSide(side))
            {
                if (info.familyName == family.Name)
                {
                    list.Add(info);
                }
            }
            return list;
        }

        /// <summary>
        /// Both branches filter by the side's call log feature, CallLogOut for Source and CallLogIn
        /// for Target. A null result from either provider is turned into an
        /// InvalidOperationException naming the family, so this method never returns null.
        /// </summary>
        public IList<IPhoneModelsContainer> GetAllowedModelsContainers(IPhoneFamily family, Side side)
        {
            IList<IPhoneModelsContainer> list;

            if (Core.Properties.Settings.Default.ApplicationType == ApplicationType.NewFlow)
            {
                list = NewFlowModel.PhonesProvider.GetFilteredModelsContainer(family, side, (side == Side.Source) ? PhoneFeatures.CallLogOut : PhoneFeatures.CallLogIn, null, TransferType.Unspecified);
            }
            else
            {
                list = Core.Helpers.PhoneModelHelper.GetListOfModelsContainers(family, side, (side == Side.Source) ? PhoneFeatures.CallLogOut : PhoneFeatures.CallLogIn, null, TransferType.Unspecified);
            }

            if (list == null)
            {
                throw new InvalidOperationException(string.Format("Unable to load list of models for family {0}", family.Name));
            }

            return list;
        }

        public IList<IPhoneFamily> GetListOfFamilies(Side side)
        {
            List<IPhoneFamily> families;
            if (Core.Properties.Settings.Default.ApplicationType == ApplicationType.NewFlow)
            {
                // In NewFlow mode families are not filtered by feature, and a SIM reader family,
                // if one is found, is moved to index 0 so it is listed first.
                families = Core.Helpers.PhoneFamilyHelper.GetFilteredFamilies(PhoneFeatures.None, side, null, false, true);

                IPhoneFamily simReaderFamily = families.FirstOrDefault(f => f.IsSimReaderFamily());
                if (simReaderFamily != null)
                {
                    families.Remove(simReaderFamily);
                    families.Insert(0, simReaderFamily);
                }
            }
            else
            {
                // The other mode filters by the side's call log feature, as
                // GetAllowedModelsContainers does, and does not reorder.
                families = Core.Helpers.PhoneFamilyHelper.GetFilteredFamilies((side == Side.Source) ? PhoneFeatures.CallLogOut : PhoneFeatures.CallLogIn, side, null);
            }
            return families;
        }
        #endregion
    }
}
