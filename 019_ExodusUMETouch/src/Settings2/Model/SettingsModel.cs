/*
 * Base class for every settings entry. A model is shown when Visible is true and is enabled
 * exactly when it is visible. The constructor calls the virtual Initialize only for visible
 * models, so a subclass that hides itself never loads its state. Any Initialize override runs
 * before the subclass's own constructor body. UfedWithHub is true only for the UFED application
 * type running on PC hardware.
 */
using System;
using Exodus.Types;
using log4net;

namespace Exodus.UMETouch.Settings2.Model
{
    public class SettingsModel : IDisposable
    {
        #region Logger

        public static readonly ILog Log = LogManager.GetLogger("SettingsModel");

        #endregion

        #region Properties

        public virtual bool Visible
        {
            get
            {
                return true;
            }
        }

        public bool UfedWithHub
        {
            get
            {
                return (Properties.Settings.Default.ApplicationType == ApplicationType.UFED
                        && Exodus.Core.HardwareDescriptor.IsPc);
            }
        }

        public bool Enabled
        {
            get
            {
                return this.Visible;
            }
        }
        #endregion

        #region Public methods

        public virtual void Dispose()
        {

        }

        public virtual void Initialize()
        {

        }

        #endregion

        #region Ctor

        public SettingsModel()
        {
            // Visible and Initialize are virtual, so this uses the most derived overrides while
            // the base part of the object is still being constructed.
            if (Visible)
                Initialize();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Standard function that should be uesd to cast a uint SDK flag to bool.
        /// Note that MCD flags are usually type of uint.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected static bool ToBool(uint value)
        {
            // 0 maps to false; any other value, for example 1 or 0xFFFFFFFF, maps to true.
            return value != 0;
        }

        #endregion
    }
}
