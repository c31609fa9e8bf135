using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Exodus.Types;
using log4net;

namespace Exodus.Core.Configuration
{
    /// <summary>
    /// The phone models last used for a transfer type on one side, newest first, kept in the common
    /// persistent folder (one file per transfer type and side).
    /// </summary>
    [XmlRoot("ExodusRecentlyUsedStore", Namespace = "http://www.zalvetor.com")]
    public class RecentlyUsedStore
    {
        private const int MaxModels = 10;

        private static readonly XmlSerializer recentlyUsedSerializer = new XmlSerializer(typeof(RecentlyUsedStore));
        private static readonly ILog mLog = LogManager.GetLogger(typeof(RecentlyUsedStore));

        [XmlElement("model")]
        public List<StoredModelInfo> models = new List<StoredModelInfo>();

        private string _path;

        private RecentlyUsedStore()
        {
        }

        public static RecentlyUsedStore GetStore(TransferType transferType, Side side = Side.Source)
        {
            string path = Path.Combine(SharedAppData.ProgramPaths.PathCommonPersistentFolder,
                string.Format("recentlyUsed_{0}_{1}.xml", transferType.FirstName(), side.FirstName()));
            RecentlyUsedStore store = null;
            if (File.Exists(path))
            {
                try
                {
                    using (FileStream fs = File.OpenRead(path))
                    {
                        store = (RecentlyUsedStore)recentlyUsedSerializer.Deserialize(fs);
                    }
                    if (store.models.Exists(model => !model.IsValid))
                    {
                        store = null;
                    }
                }
                catch (Exception e)
                {
                    mLog.Error("RecentlyUsedStore.GetStore() failed with exception: " + e);
                    store = null;
                }
            }
            store = store ?? new RecentlyUsedStore();
            store._path = path;
            return store;
        }

        /// <summary>
        /// Puts the side's model first; false when it was first already or there is no model.
        /// </summary>
        public bool AddRecentlyUsed(TransferSideSetup sideSetup)
        {
            IPhoneModel phoneModel = sideSetup.Model;
            if (phoneModel == null || (models.Count > 0 && models[0].RefersTo(phoneModel)))
            {
                return false;
            }
            models.RemoveAll(model => model.RefersTo(phoneModel));
            models.Insert(0, new StoredModelInfo(phoneModel));
            if (models.Count > MaxModels)
            {
                models.RemoveRange(MaxModels, models.Count - MaxModels);
            }
            return true;
        }

        public void Clear()
        {
            models.Clear();
            Save();
        }

        public bool Save()
        {
            try
            {
                using (FileStream fs = File.Open(_path, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    recentlyUsedSerializer.Serialize(fs, this);
                    return true;
                }
            }
            catch (Exception e)
            {
                mLog.Error("RecentlyUsedStore.Save() failed: " + e.Message);
                return false;
            }
        }
    }
}
