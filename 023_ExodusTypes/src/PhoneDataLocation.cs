/*
 * Base for places where phone data is stored. A location's Path is its subclass-supplied RootPath
 * joined with an instance folder name. That name is either the constant used under Fixed naming or
 * a value set later through the setter. Subclasses supply the ID used for keyed lookups and may
 * override clearing and flushing, which do nothing here.
 */
using System;
using log4net;
using System.IO;

namespace Exodus.Types
{
    public abstract class PhoneDataLocation : IIdable
    {
        public enum InstanceNamingType
        {
            Rolling,
            Fixed,
            Predefined,
            GuidFolderName,
            Normal,
            SameDirForSingle,
            RootPath,
            FolderSelection,
            NONE
        }

        protected static ILog _log = log4net.LogManager.GetLogger("PhoneDataLocation");

        public abstract String RootPath { get; }

        /// <summary>
        /// Under Fixed naming the getter always returns the constant name and the setter throws.
        /// Otherwise the getter returns whatever was last set, which is null until then.
        /// </summary>
        public virtual String InstanceFolderName
        {
            get
            {
                if (InstanceNaming == null)
                {
                    _log.Error("Instance naming type is not set.");
                    throw new ApplicationException("Instance naming type is not set.");
                }

                if (InstanceNaming == InstanceNamingType.Fixed)
                {
                    _log.Info("Instance Naming Type set to 'Fixed'");
                    return "UME_Touch_Phone_Backup";
                }
                else
                {
                    return this._instanceFolderName;
                }
            }
            set
            {
                if (InstanceNaming == null)
                {
                    _log.Error("Instance naming type must be set before setting instance folder name.");
                    throw new ApplicationException("Instance naming type must be set before setting instance folder name.");
                }

                if (InstanceNaming == InstanceNamingType.Fixed)
                {
                    _log.Error("The fixed instance folder name cannot be set.");
                    throw new ApplicationException("The fixed instance folder name cannot be set.");
                }

                this._instanceFolderName = value;
            }
        }

        /// <summary>
        /// With no instance folder name, Path is RootPath alone. Otherwise the two are joined, so
        /// root "D:\Data" and folder "abc" give "D:\Data\abc". Every read is logged at Info level.
        /// </summary>
        public virtual String Path
        {
            get
            {
                String p = this.RootPath;
                if (String.IsNullOrEmpty(this.InstanceFolderName) == false)
                {
                    p = System.IO.Path.Combine(this.RootPath, this.InstanceFolderName);
                }

                _log.Info("PhoneDataLocation path is: " + p);
                return p;
            }
        }

        public virtual int GetIntID()
        {
            return (int)PhoneDataLocationType.Undefined;
        }

        /// <summary>
        /// Satisfies IIdable by returning the subclass's location type ID.
        /// </summary>
        public int GetIntKey()
        {
            return this.GetIntID();
        }

        private String _instanceFolderName;

        public InstanceNamingType? InstanceNaming { get; private set; }
        protected PhoneDataLocation(InstanceNamingType instanceNaming)
        {
            InstanceNaming = instanceNaming;
        }

        public virtual void ClearDataLocation()
        {
        }

        public virtual void FlushBuffers() { }
    }
}
